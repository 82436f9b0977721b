/*
 * Seven PIN outcomes numbered 1 to 7; the default value 0 names none of them.
 */
namespace Zalnetra.Mobile
{
    public enum PinCompleteState
    {
        CorrectPin = 1,

        ReenterPin = 2,

        FailReenterShouldReenterPin = 3,

        FailConfirmShouldReenterPin = 4,

        FailReenterShouldRelogin = 5,

        FailConfirmShouldRelogin = 6,

        EnterNewPin = 7
    }
}
