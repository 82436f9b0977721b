/*
 * Email page query by customer id and web folder arrays; Read is nullable, so it can be left
 * unset.
 */
using System;

namespace Zalnetra.Mobile.Common.Entities.Communication.Requests
{
    public class EmailsRequest
    {
        public Int32[] CustomerIds { get; set; }

        public String[] WebFolders { get; set; }

        public Boolean? Read { get; set; }

        public Int32 PageNumber { get; set; }
    }
}
