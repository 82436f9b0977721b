/*
 * Local authentication kinds: none, Touch ID or Face ID; None is default.
 */
namespace Zalnetra.Mobile.Enums
{
    public enum LocalAuthType
    {
        None,
        TouchId,
        FaceId
    }
}
