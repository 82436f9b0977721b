using MvvmCross.Navigation;
using Zalnetra.Mobile.PageModels.Base;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels
{
    /// <summary>
    /// Confirmation step in registration; confirming goes on to username selection.
    /// </summary>
    public class RegisterConfirmationPageModel : BasePageModel
    {
        #region Private Variables

        private ICommand _confirmCommand;

        #endregion

        #region Constructor
        public RegisterConfirmationPageModel(IMvxNavigationService navigationService)
            : base(navigationService)
        {
        }

        #endregion

        #region Properties

        public ICommand ConfirmCommand
        {
            get
            {
                return _confirmCommand ?? (_confirmCommand = new Command(x =>
                {
                    ExecuteConfirmCommand();
                }));
            }
        }

        #endregion

        #region Functions
        private async void ExecuteConfirmCommand()
        {
            // Navigates without a parameter, so the username page's Prepare is not given one here.
            await _MvxNavigationService.Navigate<RegisterChangeUsernamePageModel>();
        }

        #endregion
    }
}
