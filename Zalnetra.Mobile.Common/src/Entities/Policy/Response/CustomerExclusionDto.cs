/*
 * Exclusion list plus a text to use when there are none.
 */
namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class CustomerExclusionDto
    {
        public ExclusionDto[] Exclusions { get; set; }

        public string NoExclusionsText { get; set; }


    }
}
