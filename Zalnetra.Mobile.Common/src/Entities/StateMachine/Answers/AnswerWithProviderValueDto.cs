/*
 * Provider answer holding a ProviderValueDto Value plus an optional decimal latitude and longitude
 * in LatitudeFrom and LongitudeFrom.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    public class AnswerWithProviderValueDto : AnswerBase
    {
        public ProviderValueDto Value { get; set; }

        public decimal? LatitudeFrom { get; set; }

        public decimal? LongitudeFrom { get; set; }
    }
}
