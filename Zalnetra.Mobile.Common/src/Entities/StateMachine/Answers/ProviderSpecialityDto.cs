/*
 * A speciality reduced to its single description string.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    public class ProviderSpecialityDto
    {
        public string Description { get; set; }
    }
}
