/*
 * Declares measuring a string's rendered width at a given font size.
 */
namespace Rentetra.Dependencies
{
    public interface IStringWidthMeasure
    {
        float GetWidth(string str, double fontSize);
    }
}
