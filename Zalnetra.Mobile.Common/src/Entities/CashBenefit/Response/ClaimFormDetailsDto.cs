/*
 * A document with an integer DocumentId and FileName; its content sits in Bytes as a string, not a
 * byte array.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class ClaimFormDetailsDto
    {
        public ClaimFormDetailsDto()
        {
        }

        public int DocumentId { get; set; }
        public string FileName { get; set; }
        public string Bytes { get; set; }
    }
}
