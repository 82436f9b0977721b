/*
 * Stands in for the communication REST client by returning canned results instead of making
 * network calls. Each method wraps a payload in a ServiceStatusMessage whose DidSucceed flag is
 * set, then returns it inside a task that is already complete. The two binary download methods
 * take their bytes from fake-document helpers. The header, email, email-list and pending-change
 * methods turn inline JSON text into the expected DTO through Deserialize. The methods here read
 * and write no fields, so callers can invoke them in any order.
 */
using Zalnetra.Mobile.Common.Entities.Communication.Requests;
using Zalnetra.Mobile.Common.Entities.Communication.Responses;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.RestAPI.Mocks
{
    public partial class MockCommunicationClient : BaseMockClient, ICommunicationClient
    {
        /// <summary>
        /// Returns the bytes from FakeConfirmationCashBenefitDocument as the Entity of a successful
        /// download.
        /// </summary>
        public Task<ServiceStatusMessage<byte[]>> DownloadDocument(DocumentRequest content)
        {
            // The TaskCompletionSource lets a synchronously built result satisfy the
            // Task-returning interface signature without starting any asynchronous work.
            var taskCompletionSource = new TaskCompletionSource<ServiceStatusMessage<byte[]>>();
            var serviceStatusMessage = new ServiceStatusMessage<byte[]>();
            var result = FakeConfirmationCashBenefitDocument();
            serviceStatusMessage.Entity = result;
            serviceStatusMessage.DidSucceed = true;
            // SetResult completes the task before it is returned, so an await on it continues
            // synchronously on the caller's thread instead of yielding.
            taskCompletionSource.SetResult(serviceStatusMessage);
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Follows the same flow as DownloadDocument, but the bytes come from FakeDocument.
        /// </summary>
        public Task<ServiceStatusMessage<byte[]>> DownloadEmailAttachment(DocumentRequest content)
        {
            var taskCompletionSource = new TaskCompletionSource<ServiceStatusMessage<byte[]>>();
            var serviceStatusMessage = new ServiceStatusMessage<byte[]>();
            var result = FakeDocument();
            serviceStatusMessage.Entity = result;
            serviceStatusMessage.DidSucceed = true;
            taskCompletionSource.SetResult(serviceStatusMessage);
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Follows the shared pattern for the JSON-backed calls: deserialize a string literal, mark
        /// success, then complete a task.
        /// </summary>
        public Task<ServiceStatusMessage<DocumentHeaderDto>> LoadDocumentHeader(DocumentHeaderRequest content)
        {
            string json = @"
            ";
            var result = Deserialize<DocumentHeaderDto>(json);
            // DidSucceed is set to true regardless of what Deserialize yields, so callers that
            // check only this flag always take the success path.
            var serviceStatusMessage = new ServiceStatusMessage<DocumentHeaderDto>
            {
                DidSucceed = true,
                Entity = result
            };
            var taskCompletionSource = new TaskCompletionSource<ServiceStatusMessage<DocumentHeaderDto>>();
            taskCompletionSource.SetResult(serviceStatusMessage);
            return taskCompletionSource.Task;
        }

        public Task<ServiceStatusMessage<EmailDto>> LoadEmail(EmailRequest content)
        {
            // Inside this verbatim string each doubled quote stands for one quote character, so
            // the HTML body is carried as a single escaped JSON string value. The attachments
            // array lists one file name.
            string json = @"
            {
              ""html"": ""<html><head></head><body><p>Dear Mrs Montgomery, please find your plan summary attached.</p></body></html>"",
              ""attachments"": [ ""PlanSummary.pdf"" ]
            }
            ";
            // The generic argument picks the DTO that the JSON object is bound to.
            var result = Deserialize<EmailDto>(json);
            var serviceStatusMessage = new ServiceStatusMessage<EmailDto>
            {
                DidSucceed = true,
                Entity = result
            };
            var taskCompletionSource = new TaskCompletionSource<ServiceStatusMessage<EmailDto>>();
            taskCompletionSource.SetResult(serviceStatusMessage);
            return taskCompletionSource.Task;
        }

        public Task<ServiceStatusMessage<List<EmailsDto>>> LoadEmails(EmailsRequest content)
        {
            // A one-element array, so the list result holds a single entry whose hasAttachments is
            // false.
            string json = @"
            [
              {
                ""documentId"": 947774446,
                ""printJobId"": 26958426,
                ""subject"": ""Sample Healthcare Plan"",
                ""from"": ""customer.service@insurer.example"",
                ""to"": ""jdoe@employer.example"",
                ""hasAttachments"": false,
                ""sentDate"": ""2018-08-07T00:00:00"",
                ""sentBy"": ""Email""
              }
            ]
            ";
            // Deserialize is given the List type so that the top-level JSON array binds directly
            // to the list result.
            var result = Deserialize<List<EmailsDto>>(json);
            var serviceStatusMessage = new ServiceStatusMessage<List<EmailsDto>>
            {
                DidSucceed = true,
                Entity = result
            };
            var taskCompletionSource = new TaskCompletionSource<ServiceStatusMessage<List<EmailsDto>>>();
            taskCompletionSource.SetResult(serviceStatusMessage);
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// SendEmail, SendRemoteGpAppointmentRequest and SendRemoteGpMessage all answer with a
        /// PendingChangeDto built the same way, and they report success without sending anything.
        /// </summary>
        public Task<ServiceStatusMessage<PendingChangeDto>> SendEmail(SendEmailRequest content)
        {
            string json = @"
            ";
            var result = Deserialize<PendingChangeDto>(json);
            var serviceStatusMessage = new ServiceStatusMessage<PendingChangeDto>
            {
                DidSucceed = true,
                Entity = result
            };
            var taskCompletionSource = new TaskCompletionSource<ServiceStatusMessage<PendingChangeDto>>();
            taskCompletionSource.SetResult(serviceStatusMessage);
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Identical in flow to SendEmail; only the request type differs.
        /// </summary>
        public Task<ServiceStatusMessage<PendingChangeDto>> SendRemoteGpAppointmentRequest(SendRemoteGPAppointmentRequest content)
        {
            string json = @"
            ";
            var result = Deserialize<PendingChangeDto>(json);
            var serviceStatusMessage = new ServiceStatusMessage<PendingChangeDto>
            {
                DidSucceed = true,
                Entity = result
            };
            var taskCompletionSource = new TaskCompletionSource<ServiceStatusMessage<PendingChangeDto>>();
            taskCompletionSource.SetResult(serviceStatusMessage);
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Mirrors SendRemoteGpAppointmentRequest, returning a successful PendingChangeDto message
        /// in an already-completed task.
        /// </summary>
        public Task<ServiceStatusMessage<PendingChangeDto>> SendRemoteGpMessage(SendRemoteGPMessage content)
        {
            string json = @"
            ";
            var result = Deserialize<PendingChangeDto>(json);
            var serviceStatusMessage = new ServiceStatusMessage<PendingChangeDto>
            {
                DidSucceed = true,
                Entity = result
            };
            var taskCompletionSource = new TaskCompletionSource<ServiceStatusMessage<PendingChangeDto>>();
            taskCompletionSource.SetResult(serviceStatusMessage);
            return taskCompletionSource.Task;
        }
    }
}
