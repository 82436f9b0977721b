/*
 * Response for the bank-details step: the payable account from BaseBankDetails, single message
 * strings plus one list of messages for missing details, and two flags, CanChangePaymentDetails
 * and SkipClaimPaymentStep. The flags are plain bools, so an unset value reads as false.
 */
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class ClaimBankDetailsDto
    {
        public ClaimBankDetailsDto()
        {
        }
        
        public PayAblesDetailsDto PayablesDetails { get; set; }
        public string SpeedyOfPaymenyMessage { get; set; }
        public string UpdateBankDetailsMessage { get; set; }
        public IList<string> BankAccountDetailsMissingAndCannotBeAddedMessages { get; set; }
        public string AreTheAboveBankAccounDetailsCorrectMessage { get; set; }
        public bool CanChangePaymentDetails { get; set; }
        public bool SkipClaimPaymentStep { get; set; }
    }
}
