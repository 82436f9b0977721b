/*
 * Declares document, email and RemoteGp messaging calls wrapped in ServiceStatusMessage. Both
 * downloads return raw byte arrays and take a DocumentRequest, so one request type serves
 * documents and email attachments. The three sending calls each return a PendingChangeDto.
 */
using Zalnetra.Mobile.Common.Entities.Communication.Requests;
using Zalnetra.Mobile.Common.Entities.Communication.Responses;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.RestAPI.Interfaces
{
    public interface ICommunicationClient
    {
        Task<ServiceStatusMessage<byte[]>> DownloadDocument(DocumentRequest content);

        Task<ServiceStatusMessage<EmailDto>> LoadEmail(EmailRequest content);

        /// <summary>
        /// Returns a list of EmailsDto, while LoadEmail returns a single EmailDto.
        /// </summary>
        Task<ServiceStatusMessage<List<EmailsDto>>> LoadEmails(EmailsRequest content);

        Task<ServiceStatusMessage<DocumentHeaderDto>> LoadDocumentHeader(DocumentHeaderRequest content);

        Task<ServiceStatusMessage<byte[]>> DownloadEmailAttachment(DocumentRequest content);

        Task<ServiceStatusMessage<PendingChangeDto>> SendEmail(SendEmailRequest content);

        Task<ServiceStatusMessage<PendingChangeDto>> SendRemoteGpAppointmentRequest(SendRemoteGPAppointmentRequest content);

        Task<ServiceStatusMessage<PendingChangeDto>> SendRemoteGpMessage(SendRemoteGPMessage content);
    }
}
