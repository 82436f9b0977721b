/*
 * Submits the declaration for a claim with session id, step name and selected items. It has no
 * ContractId, since it does not derive from BaseContractDto; the claim is identified by ClaimId.
 */
using System.Collections.Generic;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Declaration;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Request
{
    public class SaveDeclarationRequest
    {
        public SaveDeclarationRequest()
        {
        }
        
        public string SessionId { get; set; }
        public int ClaimId { get; set; }
        public string Step { get; set; }
        public IList<CahsBenefitBenefitItemRequest> SelectedItems { get; set; }
    }
}
