using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Runtime.CompilerServices;
using AppCenterAnalytics = Microsoft.AppCenter.Analytics.Analytics;

namespace Zalnetra.Mobile.PageModels.Base
{
    /// <summary>
    /// Base PageModel
    /// </summary>
    /// <seealso cref="MvvmCross.ViewModels.MvxNotifyPropertyChanged" />
    /// <seealso cref="MvvmCross.ViewModels.IMvxViewModel{T}" />
    public abstract class BasePageModel<T> : BasePageModel, IMvxViewModel<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BasePageModel{T}"/> class.
        /// </summary>
        /// <param name="mvxNavigationService">The navigation service.</param>
        public BasePageModel(IMvxNavigationService mvxNavigationService)
            : base(mvxNavigationService)
        {
        }

        /// <summary>
        /// Hack to allow for a generic way to implement the Prepare method and store in this class
        /// Was unable to get this to work by using an interface for IMvxViewModel{T}. Came up with this hack instead:
        /// https://forums.mvvmcross.com/t/generic-viewmodel-with-parameter-in-constructor-in-base-view/2749/3
        /// </summary>
        /// <param name="parameter"></param>
        public virtual void Prepare(T parameter)
        { }
    }
}
