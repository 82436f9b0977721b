/*
 * Passes a contract id, call type, telephone and typed data to a page; Title is derived, giving
 * "Request an appointment" when IsAppointment is true and "Message a GP" otherwise.
 */
namespace Zalnetra.Mobile.PageModelParameters
{
    public class RemoteGPParameter<T>
    {
        public int SelectedContractId { get; set; }
        public bool IsAppointment { get; set; }
        public string Title => IsAppointment ? "Request an appointment" : "Message a GP";
        public T Data { get; set; }
        public string TypeOfCall { get; set; }
        public string Telephone { get; set; }
    }
}
