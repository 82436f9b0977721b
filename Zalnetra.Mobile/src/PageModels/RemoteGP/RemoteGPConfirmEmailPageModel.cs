/*
 * Shows the email address held for the user during the remote GP flow and lets them continue or
 * update it. Prepare stores the shared parameter and fills Email from its data. It then chooses a
 * prompt and cancel text for either the appointment path or the message path. NextCommand passes
 * the same parameter to the appointment-type page for appointments and to the description page for
 * messages. PersonalDetailsCommand sets a flag that ViewAppearing checks, so coming back from
 * personal details sends the user to the tabbed menu instead of resuming this flow.
 */
using System;
using System.Windows.Input;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.Extensions;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModels.Users;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Zalnetra.Mobile.PageModels.RemoteGP
{
    using Parameters = PageModelParameters;

    public class RemoteGPConfirmEmailPageModel : BasePageModelProcess<Parameters.RemoteGPParameter<GpAppointmentDetailDto>>
    {
        #region Fields

        /// <summary>
        /// Flow state received in Prepare; ExecuteNextCommand reads IsAppointment from it and
        /// forwards it to the next page without changing it.
        /// </summary>
        private Parameters.RemoteGPParameter<GpAppointmentDetailDto> _parameter;
        /// <summary>
        /// Set just before opening personal details and never cleared here, so every later
        /// ViewAppearing of this page navigates to the tabbed menu.
        /// </summary>
        private bool _navigatedFromDetails;
        private string _message;
        private string _email;
        private string _errorEmailText;

        private ICommand _nextCommand;
        private ICommand _personalDetailsCommand;

        #endregion

        #region Constructor

        public RemoteGPConfirmEmailPageModel(IMvxNavigationService navigationService)
            : base(navigationService)
        {
            CancelButtonVisible = true;
        }

        #endregion

        #region Public Properties

        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                // Any edit clears the previous validation error, and the Next command re-queries
                // its can-execute, so the button enables as soon as the email is non-blank.
                ErrorEmailText = string.Empty;

                ((Command)NextCommand)?.ChangeCanExecute();
                RaisePropertyChanged(() => Email);
            }
        }

        public string ErrorEmailText
        {
            get => _errorEmailText;
            set
            {
                _errorEmailText = value;
                RaisePropertyChanged(() => ErrorEmailText);
            }
        }

        /// <summary>
        /// Enabled only for a non-blank Email. The command is created lazily once, so later
        /// ChangeCanExecute casts reach the same instance the view is bound to.
        /// </summary>
        public ICommand NextCommand => _nextCommand ?? (_nextCommand = new Command(ExecuteNextCommand, () => !string.IsNullOrWhiteSpace(Email)));
        public ICommand PersonalDetailsCommand => _personalDetailsCommand ?? (_personalDetailsCommand = new Command(ExecutePersonalDetailsCommand));

        #endregion

        #region Methods

        private async void ExecuteNextCommand()
        {
            // Guards the case where the command runs while the email is blank or whitespace only;
            // it shows the required-field error instead of navigating.
            if (string.IsNullOrWhiteSpace(Email))
            {
                ErrorEmailText = ERROR_REQUIRED;
                return;
            }

            // Appointments go on to a call-type choice, while GP messages go straight to the
            // description page.
            if (_parameter.IsAppointment)
            {
                await _MvxNavigationService.Navigate<RemoteGPTypeAppointmentPageModel, Parameters.RemoteGPParameter<GpAppointmentDetailDto>>(_parameter);
            }
            else
            {
                await _MvxNavigationService.Navigate<RemoteGPDescriptionPageModel, Parameters.RemoteGPParameter<GpAppointmentDetailDto>>(_parameter);
            }
        }

        private async void ExecutePersonalDetailsCommand()
        {
            _navigatedFromDetails = true;
            await _MvxNavigationService.Navigate<PersonalDetailsPageModel>();
        }

        public override void Prepare(Parameters.RemoteGPParameter<GpAppointmentDetailDto> parameter)
        {
            base.Prepare(parameter);

            _parameter = parameter;
            PageTitle = _parameter.Title;

            if (_parameter.Data != null)
            {
                Email = _parameter.Data.Email;
                // With no email on record, the server-supplied message is shown instead of a
                // confirmation sentence, and Email is raised again for the view.
                if (string.IsNullOrWhiteSpace(Email))
                {
                    Message = _parameter.Data.UnknownEmailMessage;
                    RaisePropertyChanged(() => Email);
                }
                else if (parameter.IsAppointment)
                {
                    CancelDisplayText = APPOINTMENT_CANCEL_TEXT;
                    Message = "You will receive an email to confirm the time of your appointment. This will be sent to the following email address which we hold for you:";
                }
                else
                {
                    CancelDisplayText = REMOTE_GP_CANCEL_TEXT;
                    Message = "A GP will contact you using the following email address which we hold for you:";
                }

                ((Command)NextCommand)?.ChangeCanExecute();
            }
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();

            // used to return to the tabbed system after the personal details are updated.
            if (_navigatedFromDetails)
            {
                await _MvxNavigationService.Navigate<TabbedMenuPageModel>();
            }
        }

        #endregion
    }
}
