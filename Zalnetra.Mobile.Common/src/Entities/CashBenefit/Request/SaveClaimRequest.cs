/*
 * Submits a claim: selected items, the extra question's answer, per-question answers, transaction
 * and session ids, step name and the inherited ContractId. Neither list is created by the
 * constructor, so both are null until assigned.
 */
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Request
{
    public class SaveClaimRequest : Base.BaseContractDto
    {
        public SaveClaimRequest()
        {
        }
        
        public IList<CahsBenefitBenefitItemRequest> SelectedItems { get; set; }
        public string ExtraQuestionAnswer { get; set; }
        public IList<BenefitItemQuestionAnswerRequest> ItemQuestionAnswers { get; set; }
        public string ClaimTransactionId { get; set; }
        public string SessionId { get; set; }
        public string Step { get; set; }
    }
}
