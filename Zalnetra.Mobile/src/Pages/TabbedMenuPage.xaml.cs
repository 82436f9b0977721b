/*
 * Root tabbed page with no history, whose view model can change the selected tab by setting a
 * page-model type. Once the page appears, the view model's NavigateTo is bound to the NavigateTo
 * bindable property, and each change selects the child whose view model has exactly that type. On
 * Android the tab bar sits at the bottom, and switching tabs calls ViewAppeared on a page model
 * not yet marked visible.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zalnetra.Mobile.PageModels;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using Zalnetra.Mobile.PageModels.Base;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Plugin.Fingerprint;

namespace Zalnetra.Mobile.Pages
{
    [MvxTabbedPagePresentation(TabbedPosition = TabbedPosition.Root, Animated = true, NoHistory = true)]
    public partial class TabbedMenuPage : MvxTabbedPage<TabbedMenuPageModel>
    {
        /// <summary>
        /// Two-way by default, so the binding made on appearing also writes values back to the view
        /// model; a null value or a type matching no child leaves the current tab as it is.
        /// </summary>
        public static readonly BindableProperty NavigateToProperty = BindableProperty.Create(nameof(NavigateTo),
            typeof(Type),
            typeof(TabbedMenuPage),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is TabbedMenuPage page)
                {
                    if (newValue is Type pageModelType)
                    {
                        // Compares exact runtime types, so a view model deriving from the
                        // requested type does not match; the first matching child wins.
                        var pageToPresentOn = page.Children.FirstOrDefault(n => (n as MvxContentPage).ViewModel.GetType() == pageModelType);
                        if (pageToPresentOn != null)
                        {
                            page.CurrentPage = pageToPresentOn;
                        }
                    }
                }
            });

        public TabbedMenuPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);//to hide the NavigationBar

            if (Device.RuntimePlatform == Device.Android)
            {
                //to show the tab bar on Android
                this.On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            }
        }

        protected override void OnAppearing()
        {

            // Uses the ViewModel present at appearance as the source; on each appearance a fresh
            // binding replaces the previous one on this property.
            SetBinding(NavigateToProperty, new Binding("NavigateTo", source: ViewModel));

            base.OnAppearing();
        }

        protected override void OnCurrentPageChanged()
        {
            if (CurrentPage.BindingContext is BasePageModel pageModel)
            {
                // Only page models not already flagged visible are notified, and only on Android;
                // other platforms get no call from here.
                if (!pageModel.ViewVisible)
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        pageModel.ViewAppeared();
                    }
                }
            }
        }

        /// <summary>
        /// CLR wrapper over NavigateToProperty; assigning a new value runs the tab-switch callback
        /// above.
        /// </summary>
        public Type NavigateTo
        {
            get { return (Type)GetValue(NavigateToProperty); }
            set { SetValue(NavigateToProperty, value); }
        }
    }
}
