/*
 * Lets the user set a new four-digit PIN by typing it twice, and saves it through a pin service
 * created in change-PIN mode. The overrides of SaveEnabled, Validation and Save plug this page
 * into the base class's change-login-details flow.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModels.Base;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.PageModels.Users
{
    public class ChangePINPageModel : BasePageModelChangeLoginDetails
    {
        private const int LENGTH_PIN = 4;
        private const string ERROR_MATCH = "The PINs you have provided do not match";

        private readonly IPinService _pinService;
        private string _newPIN;
        private string _newConfirmPIN;

        public string Description => "Change the PIN used to access the app.";

        public string SavedMessage => "PIN successfully changed.";

        public ChangePINPageModel(IMvxNavigationService navigationService)
            : base(navigationService)
        {
            PageTitle = "Change PIN";
            _pinService = new PinService(PinPageMode.ChangePin);
        }

        #region Properties

        public string NewPIN
        {
            get
            {
                return _newPIN;
            }
            set
            {
                _newPIN = value;
                RaisePropertyChanged("NewPIN");
                // SaveEnabled depends on both entries, so each setter raises it.
                RaisePropertyChanged("SaveEnabled");
            }
        }
        public string NewConfirmPIN
        {
            get
            {
                return _newConfirmPIN;
            }
            set
            {
                _newConfirmPIN = value;
                RaisePropertyChanged("NewConfirmPIN");
                RaisePropertyChanged("SaveEnabled");
            }
        }

        public override bool SaveEnabled
        {
            get
            {
                // Enabled only when both entries are exactly LENGTH_PIN characters long. For
                // example, "1234" and "123" keep it off, while "1234" and "1243" turn it on but
                // then fail Validation.
                if (!string.IsNullOrEmpty(_newPIN))
                {
                    if (_newPIN?.Length == LENGTH_PIN && !string.IsNullOrEmpty(_newConfirmPIN))
                    {
                        return _newConfirmPIN?.Length == LENGTH_PIN;
                    }
                }
                return false;
            }
        }
        #endregion

        protected override Task<bool> Save()
        {
            // The PIN is updated through the pin service with no server call, and the result is
            // always true.
            _pinService.UpdatePIN(_newPIN);
            return Task.FromResult(true);               
        }

        protected override bool Validation()
        {
           bool isValid = _newPIN == _newConfirmPIN;

            // A match sets the message to empty, which clears any earlier mismatch message.
            ErrorInfo = isValid ? string.Empty : ERROR_MATCH;

            return isValid;
        }
    }
}
