/*
 * Invoice list entry with an integer id, an invoice date and a provider name string.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class CustomerInvoiceDto
    {
        public Int32 InvoiceId { get; set; }

		public DateTime InvoiceDate { get; set; }

		public String ProviderName { get; set; }
	}
}
