/*
 * Response holding only a TransactionId string.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class TransactionDto
    {
        public TransactionDto()
        {
        }

        public string TransactionId { get; set; }
    }
}
