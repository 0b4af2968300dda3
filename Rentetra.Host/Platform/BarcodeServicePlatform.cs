/*
 * Registered as the IBarcodeService implementation. ZXing renders the text as a QR pixel buffer
 * for the requested size and margin, and the method wraps those pixels in an uncompressed 32-bit
 * BMP held in memory. The buffer's actual width and height are reported through the out
 * parameters.
 */
using System;
using System.IO;
using Rentetra.Dependencies;
using ZXing;
using ZXing.QrCode;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.BarcodeServicePlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IBarcodeService of this machine: the QR code drawn by ZXing.Net, as a 32-bit BMP image.
    /// </summary>
    public class BarcodeServicePlatform : IBarcodeService
    {
        public Stream ConvertImageStream(string text, int width, int height, out int realWidth, out int realHeight, int margin = 0)
        {
            var writer = new BarcodeWriterPixelData
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new QrCodeEncodingOptions { Width = width, Height = height, Margin = margin, CharacterSet = "UTF-8" }
            };
            var pixels = writer.Write(text);
            // ZXing may return a size other than the one requested, so callers should lay out by
            // realWidth and realHeight.
            realWidth = pixels.Width;
            realHeight = pixels.Height;

            // BMP: file header, BITMAPINFOHEADER, then BGRA rows top-down (negative height).
            var stream = new MemoryStream();
            var bmp = new BinaryWriter(stream);
            // Four bytes per pixel need no row padding: 200×200 gives 160000 pixel bytes and a
            // 160054-byte file.
            int size = pixels.Width * pixels.Height * 4;
            bmp.Write((byte)'B');
            bmp.Write((byte)'M');
            // The file size comes first, then a reserved zero, then pixel offset 54, which is the
            // 14-byte file header plus the 40-byte info header.
            bmp.Write(54 + size);
            bmp.Write(0);
            bmp.Write(54);
            bmp.Write(40);
            bmp.Write(pixels.Width);
            // A negative height stores rows top-down, in the same order as ZXing's buffer.
            bmp.Write(-pixels.Height);
            bmp.Write((short)1);
            bmp.Write((short)32);
            bmp.Write(0);
            bmp.Write(size);
            // Horizontal and vertical resolution are 2835 pixels per metre (about 72 dpi); the two
            // zeros that follow mean no palette.
            bmp.Write(2835);
            bmp.Write(2835);
            bmp.Write(0);
            bmp.Write(0);
            bmp.Write(pixels.Pixels, 0, size);
            bmp.Flush();
            // The stream is rewound so the caller reads from the start; the writer is not
            // disposed, so the stream stays open.
            stream.Position = 0;
            return stream;
        }
    }
}
