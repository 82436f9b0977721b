/*
 * Declares one awaitable Show that takes a title, a message and a file path.
 */
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.FileHelper
{
    public interface IShare
    {
        Task Show(string title, string message, string filePath);
    }
}
