// Stands in for MvvmCross (Forms views): the tabbed page bound to a page model.
using MvvmCross.ViewModels;
using Xamarin.Forms;

namespace MvvmCross.Forms.Views
{
    /// <summary>
    /// A tabbed page whose binding context is its page model; it tells the page model when it
    /// appears and disappears. Navigation adds the tab pages to its children.
    /// </summary>
    public class MvxTabbedPage<TViewModel> : TabbedPage, IMvxPage where TViewModel : class, IMvxViewModel
    {
        private TViewModel _viewModel;

        public TViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                _viewModel = value;
                BindingContext = value;
                value?.ViewCreated();
            }
        }

        IMvxViewModel IMvxPage.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (TViewModel)value; }
        }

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
}
