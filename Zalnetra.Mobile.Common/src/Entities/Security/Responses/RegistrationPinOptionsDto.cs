/*
 * One send option as an integer id paired with its text.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Responses
{
    public class RegistrationPinOptionsDto
    {
        public int sendOptionId { get; set; }

        public string text { get; set; }
    }
}
