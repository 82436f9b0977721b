/*
 * Single flag for whether the make-a-new-claim option is visible.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class MakeANewClaimAvailabilityDto
    {
        public Boolean IsMakeANewClaimVisible { get; set; }
    }
}
