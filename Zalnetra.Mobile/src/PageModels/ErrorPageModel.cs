/*
 * Shows an error screen whose title and message lines are chosen by the ErrorType passed in at
 * navigation. The try-again command rechecks connectivity and then asks the unavailable service
 * for the session config. It closes the page once the service reports that it is available.
 * Otherwise it calls Prepare again to change the text in place, and the property setters refresh
 * the view.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Windows.Input;
using Plugin.Connectivity;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Services.UnavailableService;
using Zalnetra.Mobile.PageModels.Base;

namespace Zalnetra.Mobile.PageModels
{
    public class ErrorPageModel : BasePageModel<ErrorType>
    {
        IUnavailableService _unavailableService;        

        public ErrorPageModel(IMvxNavigationService mvxNavigationService, IUnavailableService unavailableService) : base(mvxNavigationService)
        {
            _unavailableService = unavailableService;
        }

        #region Members

        private string _title;
        private string[] _messagesSource;

        #endregion

        #region Properties
        
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        /// <summary>
        /// Each entry is one message line. Replacing the array raises the change, but editing a
        /// single element would not.
        /// </summary>
        public string[] MessagesSource
        {
            get => _messagesSource;
            set
            {
                _messagesSource = value;
                RaisePropertyChanged(() => MessagesSource);
            }
        }        
        #endregion

        #region Command

        private Xamarin.Forms.Command _tryAgainCommand;
        public ICommand TryAgainCommand
        {
            // Created on first read and cached. The command parameter x is ignored.
            get => _tryAgainCommand ?? (_tryAgainCommand = new Xamarin.Forms.Command(async x => await ExecuteTryAgainCommand()));
        }

        #endregion

        #region Methods

        #region Try Again Command

        /// <summary>
        /// With no connection, it shows the offline text without calling the service. Any exception
        /// from the config call switches the page to the generic error text. If the call succeeds
        /// but the service is still not available, nothing changes and the current message stays.
        /// </summary>
        protected async Task ExecuteTryAgainCommand()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    await _unavailableService.GetSessionConfigAsync(_MvxNavigationService, true);

                    if (_unavailableService.IsAvailableService)
                    {
                        await _MvxNavigationService.Close(this);
                    }
                }
                catch
                {
                    Prepare(ErrorType.Error);
                }
            }
            else
            {
                Prepare(ErrorType.Offline);
            }
        }

        #endregion

        #endregion

        #region Prepare

        /// <summary>
        /// Also called from ExecuteTryAgainCommand. A value without a case leaves the previous
        /// title and messages unchanged, and these are null on first use.
        /// </summary>
        public override void Prepare(ErrorType parameter)
        {
            switch (parameter)
            {
                case ErrorType.Error:
                    Title = "Sorry";
                    MessagesSource = new string[] { "An error has occurred, please try again." };
                    break;
                case ErrorType.Offline:
                    Title = "Offline";
                    MessagesSource = new string[] { "You must be connected to the internet to use GALLATRO Health." };
                    break;
                case ErrorType.Deployment:
                    Title = "GALLATRO Health maintenance";
                    MessagesSource = new string[] { "We’re currently performing some essential maintenance to GALLATRO Health.", "Normal service will resume shortly.", "We apologise for any inconvenience." };
                    break;
                case ErrorType.ObsoleteVersion:
                    Title = "New update available";
                    MessagesSource = new string[] { "It looks like you’re using an older version of GALLATRO Health.", "There is a new version available for download. Please visit the App Store or Google Play Store to update to the latest version." };
                    break;
                default:
                    break;
            }
        }

        #endregion
    }
}
