/*
 * Carries a FairProcessingNoticeId; same shape as FairProcessingNoticeSpecificRequest.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
	public class FairProcessingNoticeCustomerRequest
	{
		public Int32 FairProcessingNoticeId { get; set; }
	}
}
