/*
 * Contact section within a confirmation, holding only a header message.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Confirmation
{
    public class ConfirmationContactDto
    {
        public ConfirmationContactDto()
        {
        }
        
        public string HeaderMessage { get; set; }
    }
}
