/*
 * Offers one command that opens the sign-up page. The VereficationModeEnum value given as the
 * command parameter is passed on as the Mode of a SignUpParameter.
 */
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Enums;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Users.Forgotten
{
    public class ForgotUsernameOrPasswordPageModel: BasePageModel
    {
        #region Constructor

        ICommand _forgottenCommand;

        public ForgotUsernameOrPasswordPageModel(IMvxNavigationService mvxNavigationService) : base(mvxNavigationService)
        {
        }
        #endregion
        public ICommand ForgottenCommand
        {
            get
            {
                if (_forgottenCommand == null)
                {
                    // Built on first access and reused afterwards, and the navigation is awaited
                    // inside the handler.
                    _forgottenCommand = new Command<VereficationModeEnum>(async x => await ForgottenClick(x));
                }

                return _forgottenCommand;
            }
        }

        private async Task ForgottenClick(VereficationModeEnum mode)
        {
            await _MvxNavigationService.Navigate<SignUpPageModel, SignUpParameter>(new SignUpParameter { Mode = mode });

        }
    }
}
