/*
 * One selected benefit item: id, screen text, date and double Amount; RuleRequest,
 * SaveClaimRequest and SaveDeclarationRequest carry lists of it.
 */
using System;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Request
{
    public class CahsBenefitBenefitItemRequest
    {
        public CahsBenefitBenefitItemRequest()
        {
        }

        public int ItemId { get; set; }
        public string ScreenDescription { get; set; }
        public DateTime ReceiptOrTreatmentDate { get; set; }
        public double Amount { get; set; }
    }
}
