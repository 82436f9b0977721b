/*
 * Shows a customer's secure messages under one of three filters. Each filtered list is loaded from
 * the communication client whenever the page appears or the filter command changes the filter.
 * Prepare stores the navigation parameter and takes the customer id from it, and that id scopes
 * every email request built here. LoadEmails clears MessageList, builds the Read, Unread or Sent
 * request for the filter, and awaits a shared loader that wraps the call in the busy indicator and
 * returns an empty list on failure. Tapping a message or sending a new one navigates onward,
 * copying the policy, customer and contract ids from the stored parameter when there is one.
 */
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Enums;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.Common.Entities.Communication.Requests;
using Zalnetra.Mobile.Common.Entities.Communication.Responses;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Messages
{
    public class MessagesPageModel : BasePageModel<MessagesParameter>
    {
        #region Fields
        private readonly ICommunicationClient _communicationClient;
        /// <summary>
        /// Kept from Prepare so the tap and send commands can pass its policy, customer and
        /// contract ids on; it stays null if the page was opened without a parameter.
        /// </summary>
        private MessagesParameter _parameter;
        #endregion

        #region Properties
        private EmailsDto[] _messageList;

        public string Description => "Messages shown are restricted to the last 18 months";
        /// <summary>
        /// Private, so only LoadEmails sets it; its setter raises NewMessagesInfo so the banner
        /// text refreshes.
        /// </summary>
        private int CountOfNewMessages
        {
            get { return _countOfNewMessages; }
            set
            {
                _countOfNewMessages = value;
                RaisePropertyChanged(() => NewMessagesInfo);
            }
        }

        /// <summary>
        /// Uses the singular only for exactly one: 1 gives "1 New Secure Message", while 0 or 3
        /// give the plural form.
        /// </summary>
        public string NewMessagesInfo =>
            CountOfNewMessages == 1 ?
            $"{CountOfNewMessages} New Secure Message" :
            $"{CountOfNewMessages} New Secure Messages";

        /// <summary>
        /// Setting this also raises NewMessagesInfo. LoadEmails sets it to null first and then to
        /// the loaded array, so bound views see an empty list while a load runs.
        /// </summary>
        public EmailsDto[] MessageList
        {
            get { return _messageList; }
            set
            {
                _messageList = value;
                RaisePropertyChanged(() => MessageList);
                RaisePropertyChanged(() => NewMessagesInfo);
            }
        }

        private MessagesFilterEnum _filterBy;
        public MessagesFilterEnum FilterBy
        {
            get { return _filterBy; }
            set
            {
                _filterBy = value;
                RaisePropertyChanged(() => FilterBy);
            }
        }

        private bool _isReadMsg;

        /// <summary>
        /// Set by LoadEmails for each filter: false only for Unread, and true for Read and Sent.
        /// </summary>
        public bool IsReadMsg
        {
            get { return _isReadMsg; }
            set
            {
                _isReadMsg = value;
                RaisePropertyChanged(() => IsReadMsg);
            }
        }
        #endregion

        #region Constructors
        public MessagesPageModel(IMvxNavigationService navigationService, ICommunicationClient communicationClient)
              : base(navigationService)
        {
            PageTitle = "Secure Messages";
            _communicationClient = communicationClient;
            // Reads the base CustomerId at construction; Prepare overwrites _customerId when its
            // parameter carries a customer id, and otherwise it keeps this value or 0.
            if(CustomerId != null)
            {
                _customerId = (int)CustomerId;
            }
        }

        /// <summary>
        /// Reloads with the current filter on every appearance, so returning from a message page
        /// fetches the list again.
        /// </summary>
        public override void ViewAppearing()
        {
            LoadEmails(FilterBy);
            base.ViewAppeared();
        }
        #endregion

        #region Commands
        private ICommand _filterMessageCommand;
        /// <summary>
        /// Created lazily and cached, so bindings always get the same command instance.
        /// </summary>
        public ICommand FilterMessageCommand =>
                _filterMessageCommand ?? (_filterMessageCommand = new Command<MessagesFilterEnum>(parameter =>
                {
                    HandleFilterMessageCommand(parameter);
                }));

        private void HandleFilterMessageCommand(MessagesFilterEnum parameter)
        {
            // The filter is stored before loading so this reload and any later ViewAppearing use
            // the same filter.
            FilterBy = parameter;
            LoadEmails(FilterBy);
        }

        private ICommand _messageTappedCommand;
        public ICommand MessageTappedCommand =>
                _messageTappedCommand ?? (_messageTappedCommand = new Command<EmailsDto>(async x =>
                {
                    await HandleMessageTappedCommand(x);
                }));

        /// <summary>
        /// A null tapped item does nothing; otherwise the email travels to ViewMessagePageModel as
        /// Data, with the ids added only if a parameter was stored.
        /// </summary>
        private async Task HandleMessageTappedCommand(EmailsDto email)
        {
            if (email != null)
            {
                var parameters = new MessagesParameter<EmailsDto>();
                parameters.Data = email;
                if (_parameter != null)
                {
                    parameters.PolicyId = _parameter.PolicyId;
                    parameters.CustomerId = _parameter.CustomerId;
                    parameters.ContractId = _parameter.ContractId;
                }

                await _MvxNavigationService.Navigate<ViewMessagePageModel, MessagesParameter<EmailsDto>>(parameters);
            }
        }

        private ICommand _sendNewMessageCommand;
        public ICommand SendNewMessageCommand =>
                _sendNewMessageCommand ?? (_sendNewMessageCommand = new Command(async () =>
                {
                    await HandleSendNewMessageCommand();
                }));

        /// <summary>
        /// Without a stored parameter, SendMessagePageModel opens with no parameter; with one, it
        /// receives a parameter that has no Data but carries the copied ids.
        /// </summary>
        private async Task HandleSendNewMessageCommand()
        {
            if (_parameter == null)
            {
                await _MvxNavigationService.Navigate<SendMessagePageModel>();
            }
            else
            {
                var parameters = new MessagesParameter<EmailsDto>();
                if (_parameter != null)
                {
                    parameters.PolicyId = _parameter.PolicyId;
                    parameters.CustomerId = _parameter.CustomerId;
                    parameters.ContractId = _parameter.ContractId;
                }
                await _MvxNavigationService.Navigate<SendMessagePageModel, MessagesParameter<EmailsDto>>(parameters);
            }
        }
        #endregion

        #region private fields
        private int _countOfNewMessages;
        private int _customerId;
        #endregion

        #region private methods
        /// <summary>
        /// pageNum defaults to 1 and no caller here passes another value, so each load requests the
        /// first page only.
        /// </summary>
        private async void LoadEmails(MessagesFilterEnum filterBy, int pageNum = 1)
        {
            MessageList = null;
            var messageDataList = new List<EmailsDto>();

            switch (filterBy)
            {
                case MessagesFilterEnum.Read:
                    IsReadMsg = true;
                    messageDataList = await LoadReadEmails(pageNum);
                    break;
                case MessagesFilterEnum.Unread:
                    IsReadMsg = false;
                    messageDataList = await LoadUnReadEmails(pageNum);
                    // Only the Unread filter updates the unread count, so the banner keeps the last
                    // Unread result while Read or Sent is shown.
                    if (messageDataList != null)
                    {
                        // The count is the size of the returned list, so it covers only the unread
                        // messages on the page fetched; a failed call returns an empty list and
                        // sets the count to 0.
                        CountOfNewMessages = messageDataList.Count;
                    }
                    break;
                case MessagesFilterEnum.Sent:
                    IsReadMsg = true;
                    messageDataList = await LoadSentEmails(pageNum);
                    break;
            }

            // If a loader hands back null, MessageList stays null; a failed call yields an empty
            // array instead.
            MessageList = messageDataList?.ToArray();
        }

        /// <summary>
        /// Read and Unread requests use the same two folder codes and differ only in the Read flag;
        /// all three builders scope the request to the single _customerId.
        /// </summary>
        private async Task<List<EmailsDto>> LoadReadEmails(int pageNum = 1)
        {
            var req = new EmailsRequest
            {
                CustomerIds = new int[] { _customerId },
                WebFolders = new string[] { "I", "A" },
                Read = true,
                PageNumber = pageNum
            };

            return await LoadEmails(req);
        }

        private async Task<List<EmailsDto>> LoadUnReadEmails(int pageNum = 1)
        {
            var req = new EmailsRequest
            {
                CustomerIds = new int[] { _customerId },
                WebFolders = new string[] { "I", "A" },
                Read = false,
                PageNumber = pageNum
            };

            return await LoadEmails(req);
        }

        /// <summary>
        /// Sent uses its own folder code and leaves Read null, so this request sets no read state.
        /// </summary>
        private async Task<List<EmailsDto>> LoadSentEmails(int pageNum = 1)
        {
            var req = new EmailsRequest
            {
                CustomerIds = new int[] { _customerId },
                WebFolders = new string[] { "S" },
                Read = null,
                PageNumber = pageNum
            };

            return await LoadEmails(req);
        }

        /// <summary>
        /// Shared by the three builders. The busy indicator wraps only the client call. On failure
        /// the response goes to the base validation and the error log before an empty list is
        /// returned, so the failure path never yields null.
        /// </summary>
        private async Task<List<EmailsDto>> LoadEmails(EmailsRequest requestData)
        {
            await _BusyManager.SetBusy();
            var response = await _communicationClient.LoadEmails(requestData);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }

            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling LoadEmails:{Message}", response.ResponseMessage);

            return new List<EmailsDto>();
        }

        /// <summary>
        /// Called with the navigation parameter; a null parameter, or one without a customer id,
        /// leaves _customerId as the constructor set it.
        /// </summary>
        public override void Prepare(MessagesParameter parameter)
        {
            base.Prepare(parameter);
            _parameter = parameter;

            if (parameter != null)
            {
                if(parameter.CustomerId != null)
                {
                    _customerId = (int)parameter.CustomerId;
                }
            }
        }
        #endregion
    }
}
