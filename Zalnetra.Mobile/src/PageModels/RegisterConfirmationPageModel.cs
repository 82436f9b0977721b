/*
 * Shows a registration confirmation step whose ConfirmCommand opens the username page, passing it
 * a new empty parameter for that page to fill.
 */
using MvvmCross.Navigation;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels
{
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
                // Created once on first read; each execution starts navigation without awaiting
                // it.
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
            // The username page writes the chosen name into its parameter, so it is given one.
            await _MvxNavigationService.Navigate<RegisterChangeUsernamePageModel, RegisterChangeUsernameParameter>(new RegisterChangeUsernameParameter());
        }

        #endregion
    }
}
