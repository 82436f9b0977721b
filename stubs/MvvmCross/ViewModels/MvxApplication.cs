// Stands in for MvvmCross (ViewModels): the core application the setup initialises at start.
namespace MvvmCross.ViewModels
{
    /// <summary>
    /// The app's core application: the setup runs <see cref="Initialize"/> once the framework and
    /// platform services are registered and before the Forms application is created.
    /// </summary>
    public class MvxApplication
    {
        public virtual void Initialize()
        {
        }
    }
}
