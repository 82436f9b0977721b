/*
 * Claim form reference within a confirmation: integer Id, a header message and the form Name.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Confirmation
{
    public class ConfirmationClaimFormDto
    {
        public ConfirmationClaimFormDto()
        {
        }

        public int Id { get; set; }
        public string HeaderMessage { get; set; }
        public string Name { get; set; }
    }
}
