/*
 * Hospital answer holding a HospitalsValueDto Value plus an optional decimal latitude and
 * longitude in LatitudeFrom and LongitudeFrom.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    public class AnswerWithHospitalsValueDto : AnswerBase
    {
        public HospitalsValueDto Value { get; set; }

        public decimal? LatitudeFrom { get; set; }

        public decimal? LongitudeFrom { get; set; }
    }
}
