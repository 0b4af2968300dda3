/*
 * Declares rendering text as a barcode image stream that reports the real size it produced.
 */
using System.IO;

namespace Rentetra.Dependencies
{
	public interface IBarcodeService
	{
		Stream ConvertImageStream(string text, int width, int height, out int realWidth, out int realHeight, int margin = 0);
	}
}
