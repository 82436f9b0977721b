/*
 * Request keyed by the contract id for the start wording.
 */
namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
    public class StartWordingRequest
    {
        public int ContractId { get; set; }
    }
}
