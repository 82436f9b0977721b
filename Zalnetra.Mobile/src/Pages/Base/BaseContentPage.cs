/*
 * Base page for MvvmCross content pages. It turns on the iOS safe area and a white background.
 * When the binding context resolves to a BasePageModel, it subscribes to that model's
 * NavStackChecked event. The handler sets AllowPushNotificationNavigation to true when the first
 * page on the main navigation stack is a TabbedMenuPage.
 */
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.PageModels.Base;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace Zalnetra.Mobile.Pages.Base
{
    [MvxContentPagePresentation(Animated = true)]
    public class BaseContentPage<TViewModel> : MvxContentPage<TViewModel> where TViewModel : class, IMvxViewModel
    {
        private BasePageModel _viewModel;
        public BaseContentPage() : base()
        {
            On<iOS>().SetUseSafeArea(true);
            
            BackgroundColor = Color.White;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var mvxBindingContext = BindingContext as MvxBindingContext;
            if (mvxBindingContext != null)
            {
                // Binding contexts that are not an MvxBindingContext, or whose data context is not
                // a BasePageModel, leave _viewModel unchanged.
                var vm = mvxBindingContext.DataContext as BasePageModel;
                if (vm != null)
                {
                    _viewModel = vm;
                    _viewModel.NavStackChecked += NavStackChacked;
                }
            }
        }

        private void NavStackChacked(object sender, EventArgs e)
        {
            // If there is no main page, no navigation or an empty stack, the result is null and
            // nothing changes. The flag is only ever set to true here.
            var rootPage = Xamarin.Forms.Application.Current.MainPage?.Navigation?.NavigationStack?.FirstOrDefault();
            if (rootPage != null && rootPage is TabbedMenuPage)
            {
                _viewModel.AllowPushNotificationNavigation = true;
            }
        }
    }
}
