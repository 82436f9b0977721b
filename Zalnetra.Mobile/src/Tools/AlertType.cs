/*
 * Two alert kinds, Error and Info; Error is the default.
 */
namespace Zalnetra.Mobile.Tools
{
    public enum AlertType
    {
        Error,
        Info
    }
}
