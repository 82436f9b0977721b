/*
 * Hosts the tabbed menu. Prepare records the tab to select and an optional page to open
 * afterwards. On the first ViewAppearing it opens the five tab page models concurrently under the
 * busy indicator and then sets NavigateTo to the chosen tab. If a follow-up page was given, it
 * navigates there too. A flag makes later appearances skip this setup.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModels.Scheme;
using Zalnetra.Mobile.PageModels.Claims;

namespace Zalnetra.Mobile.PageModels
{
    public class TabbedMenuPageModel : BasePageModel<TabbedMenuParameter>
    {
        #region Constructor
        public TabbedMenuPageModel(IMvxNavigationService mvxNavigationService) : base(mvxNavigationService)
        {
        }
        #endregion Constructor
        #region Private Preoperies

        private Type _selectedPage;

        private Type _navigateTo;

        private Type _shouldBeNavigateAfterInitMenu;

        /// <summary>
        /// Set once the tabs have been created, so later appearances do not open them again.
        /// </summary>
        private bool viewModelsInitialised;

        /// <summary>
        /// Exposed with change notification so the view can react when the selected tab type is
        /// assigned.
        /// </summary>
        public Type NavigateTo
        {
            get
            {
                return _navigateTo;
            }
            set
            {
                _navigateTo = value;
                RaisePropertyChanged("NavigateTo");
            }
        }
        #endregion Private Preoperies
        #region Overrides
        public override async void ViewAppearing()
        {
            // The tab setup is awaited before the base appearing logic runs.
            await ShowInitialViewModels();
            base.ViewAppearing();
        }

        public override void Prepare(TabbedMenuParameter parameter)
        {
            // A null parameter leaves both types null, so NavigateTo is later set to null and no
            // follow-up navigation happens.
            if (parameter != null)
            {
                _selectedPage = parameter.SelectedType;
                _shouldBeNavigateAfterInitMenu = parameter.NavigateTo;
            }
            base.Prepare(parameter);
        }

        private async Task ShowInitialViewModels()
        {
            if (!viewModelsInitialised)
            {
                await _BusyManager.SetBusy();
               
                // All five navigations start together, and the code waits until every one has
                // completed.
                await Task.WhenAll(new List<Task>() {
                    _MvxNavigationService.Navigate<HomePageModel>(),
                    _MvxNavigationService.Navigate<MyBenefitsPageModel>(),
                    _MvxNavigationService.Navigate<ClaimsPageModel>(),
                    _MvxNavigationService.Navigate<ContactUsPageModel>(),
                    _MvxNavigationService.Navigate<SettingsPageModel>()
                });

                NavigateTo = _selectedPage;
                if (_shouldBeNavigateAfterInitMenu != null)
                {
                    // The follow-up page is opened by its type only after the tabs exist and the
                    // selected tab has been set.
                    await _MvxNavigationService.Navigate(_shouldBeNavigateAfterInitMenu);
                }

                viewModelsInitialised = true;
                await _BusyManager.SetUnBusy();
            }
        }
        #endregion Overrides
    }
}
