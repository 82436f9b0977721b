/*
 * Result of saving provider details, holding only the name of the NextStep.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class SaveProviderDetailsDto
    {
        public SaveProviderDetailsDto()
        {
        }

        public string NextStep { get; set; }
    }
}
