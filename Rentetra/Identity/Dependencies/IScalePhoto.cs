/*
 * Declares asynchronous image resizing from a file path to a width, and byte compression bounded
 * by a maximum size.
 */
using System.IO;
using System.Threading.Tasks;

namespace Rentetra.Identity.Dependencies
{
	/// <summary>
	/// Scale photo.
	/// </summary>
	public interface IScalePhoto
	{
		Task<Stream> ResizeImageAsync(string filePath, double width);

        Task<byte[]> CompressImageAsync(byte[] bytes, int maxSize);
	}
}
