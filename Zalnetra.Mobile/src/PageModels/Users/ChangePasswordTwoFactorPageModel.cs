/*
 * Shows two descriptions, a command that opens the password change page, and a two-factor switch
 * whose stored value is fetched from the security client when the view appears. The loaded value
 * goes into the backing field, so loading sends no save. Every later set of the property sends the
 * new value to the server in the background, and if that save fails it puts the old value back and
 * notifies the view. Loading and saving both go through the busy manager, and failed responses are
 * passed to ValidateFailedServiceRequest and logged.
 */
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.Entities.Security.Responses;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Users
{
    /// <summary>
    /// Links to the password change page and holds the two-factor login switch, saved as soon as it
    /// changes.
    /// </summary>
    public class ChangePasswordTwoFactorPageModel : BasePageModel
    {
        private readonly ISecurityClient _securityClient;
        private bool _allowTwoFactorAuth;

        public string ChangePasswordDescription => "Change the Password used for access to the app and your secure area of our website.";
        public string TwoFactorAuthDescription => "Two-Factor Authentication adds an extra layer of security to your account. In addition to your username and password you will be required to enter a 4 digit code, which will be sent to you by text, email or automated voice each time you login to the secure area of our website or app.";

        public bool AllowTwoFactorAuth
        {
            get
            {
                return _allowTwoFactorAuth;
            }
            set
            {
                // The value from before this set is kept so a failed save can restore it; for
                // example, switching from false to true passes value true and previous false.
                var previous = _allowTwoFactorAuth;
                _allowTwoFactorAuth = value;

                // Every set, including one from the binding, starts a save in the background
                // without awaiting; if it fails the switch is restored.
                _ = Task.Run(async () => await SaveTwoFactorAuthenticationOrRevert(value, previous));

                // The change is raised at once, before the save finishes, so the switch shows the
                // new value while the request runs.
                RaisePropertyChanged("AllowTwoFactorAuth");
            }
        }

        public ChangePasswordTwoFactorPageModel(
                IMvxNavigationService navigationService,
                ISecurityClient securityClient
        )
            : base(navigationService)
        {
            PageTitle = "Change Password";
            _securityClient = securityClient;
        }

        #region Commands
        private ICommand _navigateToChangePasswordPageCommand;
        public ICommand NavigateToChangePasswordPageCommand
        {
            get
            {
                // Created on first read and reused on every later read.
                if (_navigateToChangePasswordPageCommand == null)
                {
                    _navigateToChangePasswordPageCommand = new Command(async () =>
                    {
                        await NavigateToChangePasswordPageClick();
                    });
                }

                return _navigateToChangePasswordPageCommand;
            }
        }
        #endregion

        #region Functions

        private async Task NavigateToChangePasswordPageClick()
        {
            await _MvxNavigationService.Navigate<ChangePasswordPageModel>();
        }

        public override async void ViewAppeared()
        {

            // The base handling runs before the load starts; the method is async void, so callers
            // cannot await the load.
            base.ViewAppeared();

            var response = await LoadTwoFactorAuthentication();

            // Null means the load failed and was already reported.
            if (response is object)
            {
                // Sets the field, not the property, so loading the stored value does not trigger a
                // save.
                _allowTwoFactorAuth = response.TwoFactorAuthentication;

                await RaisePropertyChanged("AllowTwoFactorAuth");
            }
        }

        #region Service calls

        private async Task<TwoFactorAuthDto> LoadTwoFactorAuthentication()
        {
            await _BusyManager.SetBusy();
            var response = await _securityClient.LoadTwoFactorAuthentication();
            // Busy is cleared before the result is checked, so it is cleared on both success and
            // failure.
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }

            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling LoadTwoFactorAuthentication:{Message}", response.ResponseMessage);
            return null;
        }

        private async Task SaveTwoFactorAuthenticationOrRevert(bool value, bool previous)
        {
            bool saved;
            try
            {
                saved = await SaveTwoFactorAuthentication(value);
            }
            catch (Exception ex)
            {
                // Catching here keeps an exception from the save inside the background task and
                // turns it into a failed save.
                _Logger.Error("Error calling SaveTwoFactorAuthentication:{Message}", ex.Message);
                saved = false;
            }

            // The revert runs only while the field still holds the value this save sent. Example:
            // setting true (previous false) and then false (previous true) starts two saves; if
            // the first one fails, the field holds false, not true, so the later value stays.
            if (!saved && _allowTwoFactorAuth == value)
            {
                _allowTwoFactorAuth = previous;
                await RaisePropertyChanged("AllowTwoFactorAuth");
            }
        }

        private async Task<bool> SaveTwoFactorAuthentication(bool twoFactorAuthentification)
        {
            await _BusyManager.SetBusy();
            var response = await _securityClient.SaveTwoFactorAuthentication(twoFactorAuthentification);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                // Entity is dereferenced without a null check.
                return response.Entity.Success;
            }

            // A response that did not succeed counts as not saved, which makes the caller revert.
            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling SaveTwoFactorAuthentication:{Message}", response.ResponseMessage);
            return false;
        }
        #endregion
        #endregion
    }

}
