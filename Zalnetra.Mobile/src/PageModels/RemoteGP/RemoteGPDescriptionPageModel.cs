/*
 * Collects the free-text description for the remote GP flow and sends it to the server, either as
 * an appointment request or as a GP message. Prepare chooses the button label, character limit,
 * cancel text and prompt from the parameter's IsAppointment flag. SendMessageCommand builds the
 * matching request from Text and from values earlier pages stored on the parameter: contract id,
 * email, and for appointments also the call type and telephone. It sends the request through the
 * communication client while the busy indicator is shown and opens the confirmation page only when
 * the call succeeded.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Communication.Requests;
using Zalnetra.Mobile.Common.Entities.Communication.Requests.Base;
using Zalnetra.Mobile.Common.Entities.Communication.Responses;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.Extensions;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModels.Base;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.RemoteGP
{
    using Parameters = PageModelParameters;

    public class RemoteGPDescriptionPageModel : BasePageModelProcess<Parameters.RemoteGPParameter<GpAppointmentDetailDto>>
    {
        #region Fields

        /// <summary>
        /// Injected client used for both the appointment request and the message send.
        /// </summary>
        private readonly ICommunicationClient _communicationClient;
        private Parameters.RemoteGPParameter<GpAppointmentDetailDto> _parameter;
        private string _message;
        private string _text;
        private string _sendButtonText;
        /// <summary>
        /// Bound limit on description length, set in Prepare to 1000 for appointments and 4000 for
        /// messages.
        /// </summary>
        private int _characterLimit;

        private ICommand _sendMessageCommand;

        #endregion

        #region Constructor

        public RemoteGPDescriptionPageModel(IMvxNavigationService navigationService,
            ICommunicationClient communicationClient)
            : base(navigationService)
        {
            CancelButtonVisible = true;
            _communicationClient = communicationClient;
        }

        #endregion

        #region Public Properties

        public int CharacterLimit
        {
            get => _characterLimit;
            set
            {
                _characterLimit = value;
                RaisePropertyChanged(()=> CharacterLimit);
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

        public string SendButtonText
        {
            get => _sendButtonText;
            set
            {
                _sendButtonText = value;
                RaisePropertyChanged(() => SendButtonText);
            }
        }

        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                // After Text is raised, the send command re-evaluates so the button follows
                // whether the text is blank.
                RaisePropertyChanged(() => Text);
                ((Command)SendMessageCommand).ChangeCanExecute();
            }
        }

        /// <summary>
        /// For appointments the description is optional and the button stays enabled; for messages
        /// it needs non-blank Text. The predicate reads _parameter, which Prepare sets.
        /// </summary>
        public ICommand SendMessageCommand => _sendMessageCommand ?? (_sendMessageCommand = new Command(ExecuteSendMessageCommand, 
                                                                           () => _parameter.IsAppointment || !string.IsNullOrWhiteSpace(Text)));

        #endregion

        #region Methods

        private async void ExecuteSendMessageCommand()
        {
            // If no parameter has been prepared, the command does nothing.
            if (_parameter != null)
            {
                var success = false;
                if (_parameter.IsAppointment)
                {
                    // Email is null when the parameter carries no data; TypeOfCall and Telephone
                    // are whatever earlier pages stored on the parameter.
                    var content = new SendRemoteGPAppointmentRequest
                    {
                        ContractId = _parameter.SelectedContractId,
                        TypeOfCall = _parameter.TypeOfCall,
                        Email = _parameter.Data?.Email,
                        Telephone = _parameter.Telephone,
                        Query = Text
                    };

                    success = await SendRemoteGpAppointmentRequestAsync(content);
                }
                else
                {
                    var content = new SendRemoteGPMessage
                    {
                        ContractId = _parameter.SelectedContractId,
                        Email = _parameter.Data?.Email,
                        Query = Text
                    };

                    success = await SendRemoteGpMessageAsync(content);
                }
                
                // On failure the user stays on this page with the text intact, because the helper
                // has already handled the error.
                if (success)
                {
                    await _MvxNavigationService.Navigate<RemoteGPConfirmationPageModel, Parameters.RemoteGPParameter<GpAppointmentDetailDto>>(_parameter);
                }
                
            }
        }

        /// <summary>
        /// Shows the busy indicator for the duration of the call and clears it before checking the
        /// result. On success it returns true. Otherwise the failed response goes to
        /// ValidateFailedServiceRequest, its message is logged and false is returned.
        /// </summary>
        private async Task<bool> SendRemoteGpAppointmentRequestAsync(SendRemoteGPAppointmentRequest content)
        {
            await _BusyManager.SetBusy();

            var response = await _communicationClient.SendRemoteGpAppointmentRequest(content);

            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.DidSucceed;
            }

            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling SendRemoteGpAppointmentRequestAsync:{Message}", response.ResponseMessage);
            return false;
        }

        /// <summary>
        /// Follows the same busy, send, validate and log sequence as the appointment helper, but
        /// for plain GP messages.
        /// </summary>
        private async Task<bool> SendRemoteGpMessageAsync(SendRemoteGPMessage content)
        {
            await _BusyManager.SetBusy();

            var response = await _communicationClient.SendRemoteGpMessage(content);

            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.DidSucceed;
            }

            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling SendRemoteGpMessageAsync:{Message}", response.ResponseMessage);
            return false;
        }

        public override void Prepare(Parameters.RemoteGPParameter<GpAppointmentDetailDto> parameter)
        {
            base.Prepare(parameter);

            _parameter = parameter;
            PageTitle = _parameter.Title;

            if (_parameter.IsAppointment)
            {
                CancelDisplayText = APPOINTMENT_CANCEL_TEXT;
                SendButtonText = "Request consultation";
                CharacterLimit = 1000;
                Message = "Please write a short description about the reason for your appointment and any relevant medication you may be taking";
            }
            else
            {
                CancelDisplayText = REMOTE_GP_CANCEL_TEXT;
                SendButtonText = "Send Message";
                CharacterLimit = 4000;
                Message = "Let us know your query for the GP:";
            }
        }

        /// <summary>
        /// Re-evaluates the send button each time the page appears, by which point Prepare has set
        /// the mode the predicate reads.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();

            ((Command)SendMessageCommand)?.ChangeCanExecute();
        }

        #endregion
    }
}
