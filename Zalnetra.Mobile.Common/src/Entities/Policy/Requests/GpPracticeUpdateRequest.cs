/*
 * Practice change for a customer: a practice id and a not-found type id.
 */
namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
    public class GpPracticeUpdateRequest
    {
        public int CustomerId { get; set; }
        public int PracticeId { get; set; }
        public int PracticeNotFoundTypeId { get; set; }
    }
}
