/*
 * Invoice breakdown: total, paid and shortfall amounts, a status code and description, and reason
 * strings.
 */
using System;
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class InvoiceDetailsDto
    {
        public Int32 InvoiceId { get; set; }

        /// <summary>
        /// The three amounts are set independently; nothing here derives the shortfall from the
        /// others.
        /// </summary>
        public Double Amount { get; set; }

        public Double PaidAmount { get; set; }

        public Double ShortfallAmount { get; set; }

        public String InvoiceStatus { get; set; }

        public String InvoiceStatusDescription { get; set; }

        public List<String> Reasons { get; set; }
    }
}
