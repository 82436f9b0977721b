/*
 * Result of rule checks on claim lines: date and amount field labels, failed rules, valid lines,
 * flags for skipping the submit-invoices page, authorisation and allowing receipt upload,
 * submit-invoice messages and wording strings for the receipt upload choices.
 */
using System.Collections.Generic;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Declaration;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class RulesDto
    {
        public RulesDto()
        {
        }

        public string DateField { get; set; }
        public string AmountField { get; set; }
        public FailedRuleDto FailedRules { get; set; }
        public IList<CashBenefitValidLineDto> ValidLines { get; set; }
        public bool ShouldSkipSubmitInvoicesPage { get; set; }
        public bool ClaimWasAuthorised { get; set; }
        /// <summary>
        /// An array rather than an IList like the other collections here, so its length is fixed
        /// once assigned.
        /// </summary>
        public DecorationMessageDto[] SubmitInvoiceMessages { get; set; }

        public string SkippedReceiptUploadWording { get; set; }
        public string TakePhotoWording { get; set; }
        public string SelectFromWording { get; set; }
        public bool AllowReceiptsUpload { get; set; }
    }
}
