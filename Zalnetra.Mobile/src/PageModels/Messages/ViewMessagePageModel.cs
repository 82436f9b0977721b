/*
 * Shows one email passed in the navigation parameter. Prepare fills the subject, date and sender
 * from the parameter at once, then fetches the full message by document and print job id. When
 * that fetch succeeds, it sets the body HTML and the attachment names. Reply passes the same
 * parameter on to the send page. Opening an attachment downloads its bytes for the current email
 * and hands them, with the file name, to the PDF viewer. Both commands read the state Prepare
 * stored, so they depend on it having run with a non-null parameter.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common.Entities.Communication.Requests;
using Zalnetra.Mobile.Common.Entities.Communication.Responses;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModels.Scheme;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;

namespace Zalnetra.Mobile.PageModels.Messages
{
    public class ViewMessagePageModel: BasePageModel<MessagesParameter<EmailsDto>>
    {
        private readonly ICommunicationClient _communicationClient;
        /// <summary>
        /// Kept whole so Reply can hand the unchanged parameter to the send page.
        /// </summary>
        private MessagesParameter<EmailsDto> _parameter;
        /// <summary>
        /// Its DocumentId and PrintJobId identify the message for both the body load and each
        /// attachment download.
        /// </summary>
        private EmailsDto _currentEmail;
        private string[] attachments;
        private DateTime _sentDate;
        private string body;
        private string _subject;
        private string _from;
        private ICommand _replyCommand;
        private ICommand _openAttachmentCommand;

        public string Subject
        {
            get => _subject;
            set
            {
                _subject = value;
                RaisePropertyChanged(()=>Subject);
            }
        }

        public string Body
        {
            get => body;
            set
            {
                body = value;
                RaisePropertyChanged(()=>Body);
            }
        }

        public DateTime SentDate
        {
            get => _sentDate;
            set
            {
                _sentDate = value;
                RaisePropertyChanged(()=>SentDate);
            }
        }

        public string From
        {
            // The getter returns the stored sender behind a fixed "From   " prefix, so reading
            // From never gives back exactly what was set.
            get => $"From   {_from}";
            set
            {
                _from = value;
                RaisePropertyChanged(()=>From);
            }
        }

        public string[] Attachments
        {
            get => attachments;
            set
            {
                attachments = value;
                RaisePropertyChanged(()=>Attachments);
            }
        }

        public ViewMessagePageModel(IMvxNavigationService mvxNavigationService, ICommunicationClient communicationClient) : base(mvxNavigationService)
        {
            PageTitle = "View Message";
            _communicationClient = communicationClient;
        }

        public override async void Prepare(MessagesParameter<EmailsDto> parameter)
        {
            _parameter = parameter;

            // A null parameter leaves every property unset, and the commands then have no email to
            // work on.
            if (parameter != null)
            {
                _currentEmail = parameter.Data;
                // The header fields come straight from the parameter before the body request, so
                // they are shown while the load is under way.
                Subject = _currentEmail.Subject;
                SentDate = _currentEmail.SentDate;
                From = _currentEmail.From;

                var requestData = new EmailRequest()
                {
                    DocumentId = _currentEmail.DocumentId,
                    PrintJobId = _currentEmail.PrintJobId
                };

                var response =  await LoadEmail(requestData);

                if (response != null)
                {
                    // The text in _font is inserted right after the last <head> tag. For
                    // "<html><head>", LastIndexOf returns 6, and adding the tag's six characters
                    // gives 12, the position just past the tag. Without a <head> tag the HTML is
                    // used unchanged.
                    if (response.Html.Contains("<head>"))
                    {
                        var insertFontPoint = response.Html.LastIndexOf("<head>", StringComparison.CurrentCulture) + 6;
                        Body = response.Html.Insert(insertFontPoint, _font);    
                    }
                    else
                    {
                        Body = response.Html;
                    }

                    // Set only when the load succeeds; otherwise the attachments and the body keep
                    // their previous values.
                    Attachments = response.Attachments.ToArray();
                }
            }
        }

        public ICommand ReplyCommand
        {
            get
            {
                _replyCommand ??= new Command(async () =>
                {
                    await Reply();
                });
                return _replyCommand;
            }
        }

        private async Task Reply()
        {
            await _MvxNavigationService.Navigate<SendMessagePageModel, MessagesParameter<EmailsDto>>(_parameter);
        }

        public ICommand OpenAttachmentCommand
        {
            get
            {
                _openAttachmentCommand ??= new Command<string>(async parameter =>
                {
                    await OpenAttachment(parameter);
                });
                return _openAttachmentCommand;
            }
        }

        /// <summary>
        /// The tapped attachment's name is sent with the current email's ids, and the same name
        /// labels the document in the viewer.
        /// </summary>
        private async Task OpenAttachment(string parameter)
        {
            var request = new DocumentRequest()
            {
                FileName = parameter,
                DocumentId = _currentEmail.DocumentId,
                PrintJobId = _currentEmail.PrintJobId
            };

            // On failure this is null, and the PDF viewer is then not opened.
            var response = await DownloadEmailAttachment(request);

            if (response == null)
            {
                return;
            }

            var pdfParameter = new DocumentParameter
            {
                FileName = parameter,
                ArrayBytes = response
            };

            await  _MvxNavigationService.Navigate<PdfViewerPageModel, DocumentParameter>(pdfParameter);
        }

        /// <summary>
        /// Busy is cleared before the outcome is checked. On failure the base handler runs, the
        /// message is logged and null is returned, which Prepare treats as no body.
        /// </summary>
        private async Task<EmailDto> LoadEmail(EmailRequest requestData)
        {
            await _BusyManager.SetBusy();
            var response = await _communicationClient.LoadEmail(requestData);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling LoadEmail:{Message}",
                response.ResponseMessage);

            return null;
        }
        
        /// <summary>
        /// Follows the same busy, check, handle-and-log pattern and returns the attachment's bytes,
        /// or null on failure.
        /// </summary>
        private async Task<byte[]> DownloadEmailAttachment(DocumentRequest requestData)
        {
            await _BusyManager.SetBusy();
            var response = await _communicationClient.DownloadEmailAttachment(requestData);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling LoadEmail:{Message}",
                response.ResponseMessage);

            return null;
        }
    }
}
