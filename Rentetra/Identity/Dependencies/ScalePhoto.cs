/*
 * Static pass-throughs to the platform IScalePhoto service from DependencyService. One resizes an
 * image file to a given width, and the other compresses bytes within a maxSize limit.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Rentetra.Identity.Dependencies;
namespace Rentetra.Identity.Dependencies
{
    public class ScalePhoto
    {
        public static Task<System.IO.Stream> ResizeImageAsync(string filePath, double width)
        {
            return DependencyService.Get<IScalePhoto>().ResizeImageAsync(filePath, width);
        }

        public static Task<byte[]> CompressImageAsync(byte[] bytes, int maxSize)
        {
            return DependencyService.Get<IScalePhoto>().CompressImageAsync(bytes, maxSize);
        }
    }
}
