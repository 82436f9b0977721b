// Stands in for MvvmCross (core): the static access point to the IoC container.
using MvvmCross.IoC;

namespace MvvmCross
{
    /// <summary>
    /// The framework's single IoC container; the setup replaces it with a fresh one when the
    /// framework starts.
    /// </summary>
    public static class Mvx
    {
        public static IMvxIoCProvider IoCProvider { get; internal set; } = new MvxIoCContainer();
    }
}
