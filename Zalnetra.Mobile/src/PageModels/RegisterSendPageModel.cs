/*
 * Collects an email address or phone number for registration and moves on to the confirmation page
 * when SendCommand runs. Both inputs feed CanSend, which the view can bind to so that it knows
 * when sending is allowed.
 */
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.PageModels.Base;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels
{
    public class RegisterSendPageModel : BasePageModel
    {
        #region Private Variables
        private string _phoneNumber;
        private string _email;
        private ICommand _sendCommand;
        #endregion
        #region Constructor
        public RegisterSendPageModel(IMvxNavigationService navigationService)
            : base(navigationService)
        {
        }

        #endregion

        #region Properties
        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set
            {
                _phoneNumber = value;
                RaisePropertyChanged("PhoneNumber");
                // CanSend depends on this value, so a change to it is raised too; Email does the
                // same.
                RaisePropertyChanged("CanSend");
            }
        }
        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                RaisePropertyChanged("Email");
                RaisePropertyChanged("CanSend");
            }
        }

        public bool CanSend
        {
            get
            {
                // True when either field is non-empty and passes its validator. A filled email
                // alone is enough even if the phone number is empty, and the reverse also holds.
                return (
                    (!string.IsNullOrEmpty(Email) && ValidateEmail()) ||
                    (!string.IsNullOrEmpty(PhoneNumber) && ValidatePhoneNumber())
                    );
            }
        }

        public ICommand SendCommand
        {
            get
            {
                return _sendCommand ?? (_sendCommand = new Command(x =>
                {
                    ExecuteSendCommand();
                }));
            }
        }
        #endregion

        #region Functions
        private async void ExecuteSendCommand()
        {
            // Navigates without passing on the entered email or phone number.
            await _MvxNavigationService.Navigate<RegisterConfirmationPageModel>();
        }

        private bool ValidatePhoneNumber()
        {
            return true;
        }
        private bool ValidateEmail()
        {
            return true;
        }
        #endregion
    }
}
