/*
 * Static wrapper that returns the platform's default encoding name from ICustomEncoding.
 */
using Xamarin.Forms;

namespace Branenor.Portable.Dependencies
{
    public class CustomEncoding
    {
        public static string GetDefault()
        {
            return DependencyService.Get<ICustomEncoding>().GetDefault();
        }
    }
}
