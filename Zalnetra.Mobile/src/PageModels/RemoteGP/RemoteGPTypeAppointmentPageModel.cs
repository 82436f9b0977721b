/*
 * Lets the user choose a telephone or video call for a Remote GP appointment before moving on. The
 * chosen TypeOfCall is written straight into the parameter object received in Prepare. That same
 * object is passed to RemoteGPContactAppointmentPageModel, so the choice travels with it, and the
 * Next command is enabled only once a non-blank type is chosen.
 */
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.RemoteGP
{
    public class RemoteGPTypeAppointmentPageModel : BasePageModelProcess<RemoteGPParameter<GpAppointmentDetailDto>>
    {
        #region Fields
        private RemoteGPParameter<GpAppointmentDetailDto> _parameter;
        #endregion

        #region Properties
        private string[] _typeOfCallSource;

        public string[] TypeOfCallSource
        {
            get { return _typeOfCallSource; }
            set
            {
                _typeOfCallSource = value;
                RaisePropertyChanged(() => TypeOfCallSource);
            }
        }

        private string _typeOfCall;

        public string TypeOfCall
        {
            get { return _typeOfCall; }
            set
            {
                // Each set also asks NextCommand to re-check CanExecute, so choosing a type
                // enables Next and clearing it disables it; the value reaches the shared parameter
                // only once Prepare has stored it.
                _typeOfCall = value;
                if (_parameter != null)
                {
                    _parameter.TypeOfCall = _typeOfCall;
                }
                (NextCommand as Command)?.ChangeCanExecute();
                RaisePropertyChanged(() => TypeOfCall);
            }
        }
        #endregion

        #region Constructors
        public RemoteGPTypeAppointmentPageModel(IMvxNavigationService navigationService)
            : base(navigationService)
        {
            CancelButtonVisible = true;
            TypeOfCallSource = new string[] { "Telephone", "Video" };
        }

        public override void Prepare(RemoteGPParameter<GpAppointmentDetailDto> parameter)
        {
            base.Prepare(parameter);

            _parameter = parameter;

            // Reads Title from the parameter, so Prepare expects a non-null parameter.
            PageTitle = _parameter.Title;
            CancelDisplayText = APPOINTMENT_CANCEL_TEXT;
        }

        /// <summary>
        /// Re-checks Next on every appearance, so the button state matches the stored choice when
        /// the user comes back.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();
            (NextCommand as Command)?.ChangeCanExecute();
        }
        #endregion

        #region Commands
        private ICommand _nextCommand;

        public ICommand NextCommand
        {
            get { return _nextCommand ?? (_nextCommand = new Command(ExecuteNextCommand, () => !string.IsNullOrWhiteSpace(TypeOfCall))); }
        }

        private async void ExecuteNextCommand()
        {
            // Repeats the CanExecute test, so a direct Execute with no type chosen does nothing.
            if (!string.IsNullOrWhiteSpace(TypeOfCall))
            {
                await _MvxNavigationService.Navigate<RemoteGPContactAppointmentPageModel, RemoteGPParameter<GpAppointmentDetailDto>>(
                    _parameter);
            }
        }
        #endregion
    }
}
