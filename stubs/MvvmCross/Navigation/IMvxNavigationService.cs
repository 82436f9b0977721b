// Stands in for MvvmCross (Navigation): the navigation service interface, with the forms the app calls.
using System;
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation
{
    /// <summary>
    /// Opens the page of a page model and closes it again. Navigate builds the page model, prepares
    /// it with the parameter (only the parameter forms do), initialises it, then builds, binds and
    /// shows its page; it completes with true once the page is shown.
    /// </summary>
    public interface IMvxNavigationService
    {
        Task<bool> Navigate<TViewModel>() where TViewModel : IMvxViewModel;

        Task<bool> Navigate(Type viewModelType);

        Task<bool> Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>;

        /// <summary>
        /// Completes with the result the page model is closed with, or with the default value when
        /// its page goes away otherwise (back, or a page that became the new root).
        /// </summary>
        Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param) where TViewModel : IMvxViewModel<TParameter, TResult>;

        /// <summary>
        /// Removes the page of the page model; false when it is not shown or is the only page.
        /// </summary>
        Task<bool> Close(IMvxViewModel viewModel);

        /// <summary>
        /// Hands the result to the navigation that opened the page model, then closes it.
        /// </summary>
        Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result);
    }
}
