/*
 * Names a document by its DocumentIdentifier string alongside the inherited ContractId;
 * ClaimFormDto has a field of the same name.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Request
{
    public class DownloadClaimFromRequest : Base.BaseContractDto
    {

        public DownloadClaimFromRequest()
        {
        }

        public string DocumentIdentifier { get; set; }
    }
}
