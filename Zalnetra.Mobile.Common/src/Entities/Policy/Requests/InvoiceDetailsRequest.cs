/*
 * Request keyed by one integer InvoiceId.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
    public class InvoiceDetailsRequest
    {
        public Int32 InvoiceId { get; set; }
    }
}
