/*
 * PIN page modes: Default, which is the zero value, or ChangePin.
 */
namespace Zalnetra.Mobile.PageModels
{
    public enum PinPageMode
    {
        Default,
        ChangePin
    }
}
