/*
 * Measures a string's width at a font size through the platform IStringWidthMeasure service.
 */
using Xamarin.Forms;
namespace Rentetra.Dependencies
{
    public class StringWidthMeasure
    {
        public static float GetWidth (string str ,double fontSize)
        {
            return DependencyService.Get<IStringWidthMeasure> ().GetWidth (str, fontSize);
        }
    }
}
