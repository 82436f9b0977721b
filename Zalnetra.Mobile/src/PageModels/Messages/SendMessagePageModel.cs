/*
 * Composes a secure message for one member on a policy, either as a new message with a fixed
 * subject list or as a reply locked to the original subject. Prepare reads the passed policy id
 * and reply email, then Initialize loads the policy's members and fills the subject choices for a
 * new message. Send validates the member, subject and body, posts the request and closes on
 * success. Each of the three input setters clears its matching error text, so a validation error
 * shows only until that field is next edited.
 */
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Communication.Requests;
using Zalnetra.Mobile.Common.Entities.Communication.Responses;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.Tools;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.PageModels.Messages
{
    /// <summary>
    /// Compose or reply page. A reply is marked by the parameter carrying an email, whose subject
    /// becomes the only choice.
    /// </summary>
    public class SendMessagePageModel : BasePageModel<MessagesParameter<EmailsDto>>
    {
        #region Fields
        private readonly ICommunicationClient _communicationClient;
        /// <summary>
        /// Used only to look up members; the send request takes its customer and contract ids from
        /// the chosen member instead.
        /// </summary>
        private int _policyId;
        /// <summary>
        /// Read through IsReply in Send to decide how many pages to close after a successful send.
        /// </summary>
        private bool _isReply;
        #endregion

        #region Properties
        private string _subject;
        private string _body;
        private string[] _subjectSource;
        private CustomerDto[] _members;
        private CustomerDto _relatesToMember;
        private string _description;

        public string Description => @"We process emails within 4 working days, if you need treatment before then, please call us on 01632 960000";

        public string Body
        {
            get { return _body; }
            set
            {
                _body = value;
                // Any assignment clears the error, including each edit from the bound editor, so
                // an error set by ValidBody disappears on the next keystroke.
                ErrorBody = string.Empty;
                RaisePropertyChanged(() => Body);
            }
        }
        public bool IsReply
        {
            get { return _isReply; }
            set
            {
                _isReply = value;
                RaisePropertyChanged(() => IsReply);
            }
        }

        public string Subject
        {
            get { return _subject; }
            set
            {
                _subject = value;
                // Prepare assigns Subject for a reply through this setter, so a reply starts with
                // no subject error.
                ErrorSubject = string.Empty;
                RaisePropertyChanged(() => Subject);
            }
        }
        public string[] SubjectSource
        {
            get { return _subjectSource; }
            set
            {
                _subjectSource = value;
                RaisePropertyChanged(() => SubjectSource);
                // Subject is raised again without changing its value, so bindings re-read the
                // current subject against the replaced list.
                RaisePropertyChanged(() => Subject);
            }
        }
        public CustomerDto RelatesToMember
        {
            get { return _relatesToMember; }
            set
            {
                _relatesToMember = value;
                // Because Initialize preselects the first loaded member, ErrorMember normally
                // appears only when no members were loaded.
                ErrorMember = string.Empty;
                RaisePropertyChanged(() => RelatesToMember);
            }
        }

        public CustomerDto[] Members
        {
            get { return _members; }
            set
            {
                _members = value;
                RaisePropertyChanged(() => Members);
            }
        }
        #endregion

        #region Constructors
        public SendMessagePageModel(IMvxNavigationService mvxNavigationService, ICommunicationClient communicationClient)
            : base(mvxNavigationService)
        {
            PageTitle = "Send a secure message";
            _communicationClient = communicationClient;
            // Default policy from the base class, replaced in Prepare when the parameter provides
            // one.
            _policyId = PolicyId;
        }

        public override void Prepare(MessagesParameter<EmailsDto> parameter)
        {
            if (parameter != null)
            {
                if (parameter.PolicyId != null)
                {
                    _policyId = (int)parameter.PolicyId;
                }
                var email = parameter.Data;
                if (email != null)
                {
                    // A single-item list leaves the reply subject as the only choice; if the
                    // email's subject is null or blank, ValidSubject rejects it on send.
                    SubjectSource = new string[] { email.Subject };
                    Subject = SubjectSource.First();
                    // Sets the field directly, so no IsReply change is raised; Initialize reads it
                    // to keep the reply subject list.
                    _isReply = true;
                }
            }
        }

        public override async Task Initialize()
        {
            // Runs after Prepare, so _policyId already holds any passed policy; the first member
            // is preselected when any load.
            Members = await LoadMembers(_policyId);

            if (Members != null && Members.Any())
            {
                RelatesToMember = Members.FirstOrDefault();
            }

            if (!_isReply)
            {
                // Subject stays unset here, so a new message fails ValidSubject until one of the
                // two choices is picked.
                SubjectSource = GetMessageSubjects();
            }
        }
        #endregion
        #region Commands
        private MvxAsyncCommand _sendCommand;
        public MvxAsyncCommand SendCommand =>
            _sendCommand ?? (_sendCommand = new MvxAsyncCommand(
                             execute: () => Send()));

        private async Task Send()
        {
            // Non-short-circuit & so all three checks run and every field shows its error at once.
            if (ValidMember() & ValidSubject() & ValidBody())
            {
                var requestData = new SendEmailRequest
                {
                    CustomerId = RelatesToMember.CustomerId,
                    ContractId = RelatesToMember.ContractId,
                    Subject = Subject,
                    Html = Body
                };

                var result = await SendEmail(requestData);
                if (result)
                {
                    // The success alert is raised before the page closes.
                    AlertHelper.DisplayAlert("Info", "Message was sent successfully.", "OK");
                    // A reply closes twice, presumably also removing the opened message page
                    // beneath it; a new message closes only this page.
                    await _MvxNavigationService.Close(this);
                    if (IsReply)
                    {
                        await _MvxNavigationService.Close(this);
                    }
                }
            }
        }
        #endregion
        #region binding fields
        private string _errorBody;
        private string _errorMember;
        private string _errorSubject;
        public string ErrorBody
        {
            get { return _errorBody; }
            set
            {
                _errorBody = value;
                RaisePropertyChanged(() => ErrorBody);
            }
        }

        public string ErrorMember
        {
            get { return _errorMember; }
            set
            {
                _errorMember = value;
                RaisePropertyChanged(() => ErrorMember);
            }
        }
        public string ErrorSubject
        {
            get { return _errorSubject; }
            set
            {
                _errorSubject = value;
                RaisePropertyChanged(() => ErrorSubject);
            }
        }
        #endregion
        #region private methods
        private async Task<bool> SendEmail(SendEmailRequest requestData)
        {
            // SetUnBusy runs as soon as the call returns, so the busy indicator is already off
            // when the failure handling below runs.
            await _BusyManager.SetBusy();
            var response = await _communicationClient.SendEmail(requestData);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                // A succeeded response carrying a message shows an error alert and returns
                // false, so no success alert or close follows.
                if (!String.IsNullOrWhiteSpace(response?.Entity?.Message))
                {
                    AlertHelper.ErrorDisplayAlert("We're very sorry that an error has occurred. Please try again or contact us and we'll help resolve this issue", AlertType.Error);
                    return false;
                }
                return true;
            }

            // On failure the base class handles the response, the error is logged and false is
            // returned, so Send neither alerts nor closes and the entered text stays on the page.
            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling SendEmail:{Message}", response.ResponseMessage);

            return false;
        }

        private async Task<CustomerDto[]> LoadMembers(int policyId)
        {
            await _BusyManager.SetBusy();
            // The member list comes from the policy client in the base class, keyed by policy id
            // rather than by customer.
            var response = await _policyClient.LoadLoginCustomers(policyId);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                // Entity may be null, giving null Members and no preselected member.
                return response.Entity?.ToArray();
            }

            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling LoadMembers:{Message}", response.ResponseMessage);

            // A null result leaves Members null, so nothing is preselected and ValidMember reports
            // the required error on send.
            return null;
        }

        private string[] GetMessageSubjects()
        {
            // A new array is built on each call, so changes to SubjectSource never affect later
            // calls.
            return new string[] { "Claim Query", "Premium or Policy/Group Scheme Query" };
        }

        private bool ValidMember()
        {
            if (RelatesToMember == null)
            {
                // The required-field text is a shared constant from the base class.
                ErrorMember = ERROR_REQUIRED;
                return false;
            }

            return true;
        }
        private bool ValidSubject()
        {
            // Whitespace counts as empty, so a subject of "  " fails the same way as null.
            if (String.IsNullOrWhiteSpace(Subject))
            {
                ErrorSubject = "Please select what the message relates to";
                return false;
            }

            return true;
        }

        private bool ValidBody()
        {
            // Only presence is checked: "   " fails, a single character such as "a" passes, and no
            // length limit applies.
            if (String.IsNullOrWhiteSpace(Body))
            {
                ErrorBody = "Please let us know why you wish to contact us";
                return false;
            }

            return true;
        }
        #endregion
    }
}
