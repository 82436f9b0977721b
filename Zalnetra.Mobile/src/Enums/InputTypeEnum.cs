/*
 * Eight input kinds; Plain is explicitly 0 and so the default.
 */
namespace Zalnetra.Mobile.Enums
{
    public enum InputTypeEnum
    {
        Plain = 0,
        Chat,
        Default,
        Email,
        Numeric,
        Telephone,
        Text,
        Url
    }
}
