/*
 * Carries navigation parameters for cash benefit pages: a title, session and transaction ids, the
 * benefit id and optional claim ids, the target step, claim flags, important info lines and the
 * receipt upload status. The generic subclass adds a typed Data payload on top of the same fields,
 * so a page can take either form.
 */
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.PageModels.Base;

namespace Zalnetra.Mobile.PageModelParameters
{
    /// <summary>
    /// Allows parameters with additional Benefit Data as the generic Data parameter
    /// </summary>
    public class CashBenefitParameter<T> : CashBenefitParameter
    {
        public CashBenefitParameter()
        {

        }
        public T Data { get; set; }
    }

    public class CashBenefitParameter
    {
        public CashBenefitParameter()
        {

        }
        public string Title { get; set; }
        public string SessionId { get ; set ; }
        public string TransactionId { get ; set ; }
        public int BenefitId { get ; set ; }
        public int? ClaimId { get; set; }
        public int? ClaimContractId { get; set; }
        public string TargetStep { get  ; set ; }
        public bool ClaimWasAuthorised { get; set; }
        public bool IsClaimFormDownload { get; set; }
        public string[] ImportantInfo { get; set; }
        public UploadReceiptStatus UploadReceiptStatus { get; set; }
    }
}
