// Stands in for MvvmCross (Forms views): the content page bound to a page model.
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;
using Xamarin.Forms;

namespace MvvmCross.Forms.Views
{
    /// <summary>
    /// A content page whose binding context is its page model; it tells the page model when it
    /// appears and disappears.
    /// </summary>
    public class MvxContentPage : ContentPage, IMvxPage
    {
        private IMvxViewModel _viewModel;

        /// <summary>
        /// Setting it sets the Mvx binding context first and then the Forms one (both to the page
        /// model), so OnBindingContextChanged can read <see cref="BindingContext"/>; then the page
        /// model hears that its view was created.
        /// </summary>
        public IMvxViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                _viewModel = value;
                BindingContext = new MvxBindingContext(value);
                base.BindingContext = value;
                value?.ViewCreated();
            }
        }

        /// <summary>
        /// The Mvx binding context; its DataContext is the page model.
        /// </summary>
        public new IMvxBindingContext BindingContext { get; private set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            MvxPage.Appearing(this);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MvxPage.Disappearing(this);
        }
    }

    public class MvxContentPage<TViewModel> : MvxContentPage where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }
}
