using System.Text;
using Branenor.Portable.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.CustomEncodingPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// ICustomEncoding of this machine: the name of the runtime's default text encoding.
    /// </summary>
    public class CustomEncodingPlatform : ICustomEncoding
    {
        public string GetDefault()
        {
            return Encoding.Default.WebName;
        }
    }
}
