/*
 * Claim entry holding a nullable claim id, a CRN string, a condition description, a nullable
 * creation date and an integer status, plus flags for delete, new claim and showing a delete
 * button.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    using System;

    public class ClaimValueDto
    {
        public int? ClaimId { get; set; }

        public string CRN { get; set; }

        public bool Delete { get; set; }

        public string ConditionDescription { get; set; }

        public DateTime? CreatedDate { get; set; }

        public bool NewClaim { get; set; }

        public int Status { get; set; }

        public bool HasDeleteButton { get; set; }
    }
}
