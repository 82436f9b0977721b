/*
 * Paging request for document headers; customer ids and web folders are single strings here, not
 * arrays.
 */
using System;

namespace Zalnetra.Mobile.Common.Entities.Communication.Requests
{
    public class DocumentHeaderRequest
    {
        public string CustomerIds { get; set; }

        public int PageNumber { get; set; }

        public String WebFolders { get; set; }
    }
}
