/*
 * Outcome of a change: a success flag and an accompanying message.
 */
namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class PendingChangeDto
    {
        public bool Success { get; set; }

        public string Message { get; set; }
    }
}
