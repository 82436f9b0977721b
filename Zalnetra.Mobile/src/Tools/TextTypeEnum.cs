/*
 * Text kinds: plain text, phone number or URL; Text is default.
 */
namespace Zalnetra.Mobile.Tools
{
    public enum TextTypeEnum
    {
        Text,
        PhoneNumber,
        URL
    }
}
