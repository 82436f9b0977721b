/*
 * Passes optional contract, customer and policy ids to message pages; the generic form also
 * carries a typed Data payload.
 */
namespace Zalnetra.Mobile.PageModelParameters
{
    public class MessagesParameter<T> : MessagesParameter
    {
        public T Data { get; set; }
    }

    public class MessagesParameter
    {
        public int? ContractId { get; set; }
        public int? CustomerId { get; set; }
        public int? PolicyId { get; set; }
    }
}
