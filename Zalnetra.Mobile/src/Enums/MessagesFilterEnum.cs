/*
 * Message filters: unread, read and sent; Unread is the zero default.
 */
namespace Zalnetra.Mobile.Enums
{
    public enum MessagesFilterEnum
    {
        Unread,
        Read,
        Sent
    }
}
