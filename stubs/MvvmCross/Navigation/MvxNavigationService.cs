// Stands in for MvvmCross (Navigation): page-model creation and lifecycle order for navigation.
using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Forms.Presenters;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using Xamarin.Forms;

namespace MvvmCross.Navigation
{
    /// <summary>
    /// Builds page models by constructor injection from the container and hands them to the page
    /// presenter once prepared, with Initialize started.
    /// </summary>
    internal class MvxNavigationService : IMvxNavigationService
    {
        private readonly MvxIoCContainer _container;
        private readonly MvxFormsPagePresenter _presenter = new MvxFormsPagePresenter();
        private int _order;

        public MvxNavigationService(MvxIoCContainer container)
        {
            _container = container;
        }

        public Task<bool> Navigate<TViewModel>() where TViewModel : IMvxViewModel
        {
            return Navigate(typeof(TViewModel));
        }

        public async Task<bool> Navigate(Type viewModelType)
        {
            var order = Interlocked.Increment(ref _order);
            var viewModel = (IMvxViewModel)_container.IoCConstruct(viewModelType);
            await Show(viewModel, order);
            return true;
        }

        public async Task<bool> Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>
        {
            var order = Interlocked.Increment(ref _order);
            var viewModel = (TViewModel)_container.IoCConstruct(typeof(TViewModel));
            viewModel.Prepare(param);
            await Show(viewModel, order);
            return true;
        }

        public async Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param) where TViewModel : IMvxViewModel<TParameter, TResult>
        {
            var order = Interlocked.Increment(ref _order);
            var viewModel = (TViewModel)_container.IoCConstruct(typeof(TViewModel));
            var closed = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            viewModel.CloseCompletionSource = closed;
            viewModel.Prepare(param);
            var page = await Show(viewModel, order);

            // A page taken off its navigation or tabbed page loses its parent; if no result was
            // set by then, the caller gets the default.
            page.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Element.Parent) && page.Parent == null)
                {
                    closed.TrySetResult(null);
                }
            };

            var result = await closed.Task;
            return result is TResult value ? value : default(TResult);
        }

        public Task<bool> Close(IMvxViewModel viewModel)
        {
            return _presenter.Close(viewModel);
        }

        public Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result)
        {
            viewModel.CloseCompletionSource?.TrySetResult(result);
            return Close(viewModel);
        }

        /// <summary>
        /// As MvvmCross starts Initialize and shows the page without waiting for it, the page is
        /// built and bound while Initialize runs; its end (or fault) is awaited after.
        /// </summary>
        private async Task<Page> Show(IMvxViewModel viewModel, int order)
        {
            var initialize = viewModel.Initialize();
            var page = await _presenter.Show(viewModel, order);
            await initialize;
            return page;
        }
    }
}
