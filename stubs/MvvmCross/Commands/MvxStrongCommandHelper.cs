// Stands in for MvvmCross (Commands): the command helper the app registers.
namespace MvvmCross.Commands
{
    /// <summary>
    /// How commands hold their CanExecuteChanged subscribers.
    /// </summary>
    public interface IMvxCommandHelper
    {
    }

    /// <summary>
    /// Subscribers are held by strong references, which is how the commands here hold them.
    /// </summary>
    public class MvxStrongCommandHelper : IMvxCommandHelper
    {
    }
}
