// Stands in for MvvmCross (ViewModels): the page-model interfaces navigation and pages work with.
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    /// <summary>
    /// A page model: initialised by navigation, told by its page when it is created, appears and
    /// disappears.
    /// </summary>
    public interface IMvxViewModel
    {
        Task Initialize();

        void ViewCreated();

        void ViewAppearing();

        void ViewAppeared();

        void ViewDisappearing();

        void ViewDisappeared();
    }

    /// <summary>
    /// A page model that navigation prepares with a parameter before initialising it.
    /// </summary>
    public interface IMvxViewModel<TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    /// <summary>
    /// A page model that returns a result to the navigation that opened it.
    /// </summary>
    public interface IMvxViewModelResult<TResult> : IMvxViewModel
    {
        /// <summary>
        /// Set by navigation; completed with the result when the page model is closed.
        /// </summary>
        TaskCompletionSource<object> CloseCompletionSource { get; set; }
    }

    public interface IMvxViewModel<TParameter, TResult> : IMvxViewModel<TParameter>, IMvxViewModelResult<TResult>
    {
    }
}
