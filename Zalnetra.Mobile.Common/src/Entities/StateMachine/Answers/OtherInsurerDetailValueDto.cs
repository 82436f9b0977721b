/*
 * Other-insurer answer with an integer policy type and insurer id, two name strings (Name and
 * OtherInsurerName), a policy customer number, a nullable subscriber flag and an
 * advised-other-insurer flag.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    public class OtherInsurerDetailValueDto
    {
        public int PolicyType { get; set; }

        public string Name { get; set; }

        public int OtherInsurerId { get; set; }

        public bool? IsSubscriber { get; set; }

        public string PolicyCustomerNumber { get; set; }

        public bool AdvisedOtherInsurer { get; set; }

        public string OtherInsurerName { get; set; }
    }
}
