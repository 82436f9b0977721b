/*
 * Response for the declaration step: a list of DecorationMessageDto entries with their links, plus
 * reimbursement, declare and confirm text strings.
 */
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Declaration
{
    public class DeclarationDto
    {
        public DeclarationDto()
        {
        }

        public IList<DecorationMessageDto> DeclarationMessages { get; set; }
        public string ReimbursementOfClaimsText { get; set; }
        public string IDeclareText { get; set; }
        public string ConfirmTheDeclarationText { get; set; }
    }
}
