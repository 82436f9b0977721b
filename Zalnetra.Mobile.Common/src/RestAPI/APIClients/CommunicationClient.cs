/*
 * Sends mail, remote GP requests and document queries to the service, posting each JSON-serialized
 * request to one of the named endpoint constants. Document and attachment downloads go through the
 * base class's byte-array helper, while every other call is deserialized into a DTO through the
 * object helper. The client holds no state of its own beyond those constants.
 */
using Newtonsoft.Json;
using Zalnetra.Mobile.Common.Entities.Communication.Requests;
using Zalnetra.Mobile.Common.Entities.Communication.Responses;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.RestAPI.APIClients
{
    public class CommunicationClient : BaseRestClient, ICommunicationClient
    {
        /// <summary>
        /// Public constants so other code can refer to the same endpoint names the methods post to.
        /// </summary>
        public const string ENDPOINT_DOWNLOAD_DOCUMENT            = "downloadDocument";
        public const string ENDPOINT_DOWNLOAD_EMAIL_ATTACHMENT    = "downloadEmailAttachment";
        public const string ENDPOINT_LOAD_EMAIL                   = "loadEmail";
        public const string ENDPOINT_LOAD_EMAILS                  = "loadEmails";
        public const string ENDPOINT_LOAD_DOCUMENT_HEADER         = "loadDocumentHeader";
        public const string ENDPOINT_SEND_EMAIL                   = "sendEmail";
        public const string ENDPOINT_SEND_REMOTE_GP_APPOINTMENT   = "sendRemoteGpAppointmentRequest";
        public const string ENDPOINT_SEND_REMOTE_GP_MESSAGE       = "sendRemoteGpMessage";

        /// <summary>
        /// Hands the base class the name "communication", which all the endpoint constants are
        /// passed relative to.
        /// </summary>
        public CommunicationClient() : base("communication") { }

        /// <summary>
        /// The byte-array helper's result is narrowed with "as", so if it is not a
        /// ServiceStatusMessage&lt;byte[]&gt; the caller receives null instead of an exception.
        /// </summary>
        public async Task<ServiceStatusMessage<byte[]>> DownloadDocument(DocumentRequest content)
        {
            var json     = JsonConvert.SerializeObject(content);
            var response = await MakePostRequestReturnByteArray(ENDPOINT_DOWNLOAD_DOCUMENT, json);
            return response as ServiceStatusMessage<byte[]>;
        }

        public async Task<ServiceStatusMessage<DocumentHeaderDto>> LoadDocumentHeader(DocumentHeaderRequest content)
        {
            var json     = JsonConvert.SerializeObject(content);
            var response = await MakePostRequestReturnObject<DocumentHeaderDto>(ENDPOINT_LOAD_DOCUMENT_HEADER, json);
            return response;
        }

        public async Task<ServiceStatusMessage<EmailDto>> LoadEmail(EmailRequest content)
        {
            var json     = JsonConvert.SerializeObject(content);
            var response = await MakePostRequestReturnObject<EmailDto>(ENDPOINT_LOAD_EMAIL, json);
            return response;
        }

        /// <summary>
        /// The service answers with a JSON array, deserialized into a list of summaries, while
        /// LoadEmail returns one full EmailDto.
        /// </summary>
        public async Task<ServiceStatusMessage<List<EmailsDto>>> LoadEmails(EmailsRequest content)
        {
            var json     = JsonConvert.SerializeObject(content);
            var response = await MakePostRequestReturnObject<List<EmailsDto>>(ENDPOINT_LOAD_EMAILS, json);
            return response;
        }

        /// <summary>
        /// Takes the same DocumentRequest type as DownloadDocument and differs only in endpoint, so
        /// the same request shape identifies both a document and an email attachment.
        /// </summary>
        public async Task<ServiceStatusMessage<byte[]>> DownloadEmailAttachment(DocumentRequest content)
        {
            var json     = JsonConvert.SerializeObject(content);
            var response = await MakePostRequestReturnByteArray(ENDPOINT_DOWNLOAD_EMAIL_ATTACHMENT, json);
            return response as ServiceStatusMessage<byte[]>;
        }

        /// <summary>
        /// Sending does not return the message; it returns a PendingChangeDto, as do both remote GP
        /// calls below.
        /// </summary>
        public async Task<ServiceStatusMessage<PendingChangeDto>> SendEmail(SendEmailRequest content)
        {
            var json     = JsonConvert.SerializeObject(content);
            var response = await MakePostRequestReturnObject<PendingChangeDto>(ENDPOINT_SEND_EMAIL, json);
            return response;
        }

        public async Task<ServiceStatusMessage<PendingChangeDto>> SendRemoteGpAppointmentRequest(SendRemoteGPAppointmentRequest content)
        {
            var json     = JsonConvert.SerializeObject(content);
            var response = await MakePostRequestReturnObject<PendingChangeDto>(ENDPOINT_SEND_REMOTE_GP_APPOINTMENT, json);
            return response;
        }

        public async Task<ServiceStatusMessage<PendingChangeDto>> SendRemoteGpMessage(SendRemoteGPMessage content)
        {
            var json     = JsonConvert.SerializeObject(content);
            var response = await MakePostRequestReturnObject<PendingChangeDto>(ENDPOINT_SEND_REMOTE_GP_MESSAGE, json);
            return response;
        }
    }
}
