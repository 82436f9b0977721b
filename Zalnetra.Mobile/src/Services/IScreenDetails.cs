/*
 * Exposes the screen's width and height as float values.
 */
namespace Zalnetra.Mobile.Services
{
    public interface IScreenDetails
    {
        float GetWidth();

        float GetHeight();
    }
}
