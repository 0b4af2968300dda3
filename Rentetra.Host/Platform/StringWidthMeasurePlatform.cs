using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.StringWidthMeasurePlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IStringWidthMeasure of this machine, which draws no text: a wide (CJK) character takes the
    /// font size, any other about half of it.
    /// </summary>
    public class StringWidthMeasurePlatform : IStringWidthMeasure
    {
        public float GetWidth(string str, double fontSize)
        {
            double width = 0;
            foreach (var c in str ?? string.Empty)
                width += c >= 0x1100 ? fontSize : fontSize * 0.55;
            return (float)width;
        }
    }
}
