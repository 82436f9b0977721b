/*
 * Fair processing notice identified by an integer id, with its text.
 */
using System;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class FairProcessingNoticeDto
    {
        public Int32 FairProcessingNoticeId { get; set; }

		public String Text { get; set; }
	}
}
