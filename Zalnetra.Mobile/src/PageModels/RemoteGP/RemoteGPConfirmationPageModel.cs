/*
 * Final page of the remote GP flow, confirming that an appointment request or a GP message was
 * sent. Prepare sets the title, cancel text and two messages depending on whether the parameter is
 * an appointment. CompleteCommand leaves the flow for the tabbed menu with the claims tab
 * selected.
 */
using MvvmCross.Navigation;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModels.Claims;
using Zalnetra.Mobile.PageModels.RemoteGP;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.RemoteGP
{
    using Parameters = PageModelParameters;

    public class RemoteGPConfirmationPageModel : BasePageModelProcess<Parameters.RemoteGPParameter<Common.Entities.Policy.Response.GpAppointmentDetailDto>>
    {
        private string _message;
        private string _confirmationMessage;

        private ICommand _completeCommand;

        public RemoteGPConfirmationPageModel(IMvxNavigationService navigationService)
             : base(navigationService)
        {
            // Cancel is hidden because the description page opens this page only after its send
            // has succeeded.
            CancelButtonVisible = false;
        }

        #region Public Properties

        public string ConfirmationMessage
        {
            get => _confirmationMessage;
            set
            {
                _confirmationMessage = value;
                RaisePropertyChanged(() => ConfirmationMessage);
            }
        }

        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        public ICommand CompleteCommand => _completeCommand ?? (_completeCommand = new Command(ExecuteCompleteCommand));

        #endregion

        #region Methods

        private async void ExecuteCompleteCommand()
        {
            // SelectedType tells the tabbed menu which tab to open, which here is the claims page.
            var parameter = new Parameters.TabbedMenuParameter { SelectedType = typeof(ClaimsPageModel) };
            await _MvxNavigationService.Navigate<TabbedMenuPageModel, Parameters.TabbedMenuParameter>(parameter);
        }

        public override void Prepare(Parameters.RemoteGPParameter<Common.Entities.Policy.Response.GpAppointmentDetailDto> parameter)
        {
            base.Prepare(parameter);

            PageTitle = parameter.Title;

            // IsAppointment picks the wording. An appointment request promises an email with the
            // next available slot within 4 hours, and a GP message promises a reply by the next
            // working day.
            if (parameter.IsAppointment)
            {
                CancelDisplayText = APPOINTMENT_CANCEL_TEXT;
                ConfirmationMessage = $"We’ve received your request for an appointment. ";
                Message = "We will send you an email with the next available appointment, within 4 hours of your request. ";
            }
            else
            {
                CancelDisplayText = REMOTE_GP_CANCEL_TEXT;
                ConfirmationMessage = $"Your message has been sent.";
                Message = "A doctor will respond to your email address the next working day.";
            }
        }

        #endregion
    }
}
