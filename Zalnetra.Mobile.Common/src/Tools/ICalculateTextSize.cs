/*
 * Declares measuring a string at a font size, returning its width and height.
 */
namespace Zalnetra.Mobile.Common.Tools
{
    public interface ICalculateTextSize
    {
        (double width, double height) CalculateSize(string text, float fontsize);
    }
}
