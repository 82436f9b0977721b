/*
 * Carries one FairProcessingNoticeId; same shape as the customer variant.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
	public class FairProcessingNoticeSpecificRequest
	{
		public Int32 FairProcessingNoticeId { get; set; }
	}
}
