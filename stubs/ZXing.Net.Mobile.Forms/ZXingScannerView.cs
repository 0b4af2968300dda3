// Stand-in for the ZXing.Net.Mobile.Forms package (served by no registry here): the scanner view
// has no camera; a frame handed to AnalyzeFrame is decoded by ZXing.Net and a hit raises
// OnScanResult, as the camera's frames did. Called members only.
using System.Collections.Generic;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerView : View
    {
        public event ScanResultDelegate OnScanResult;

        public bool IsScanning { get; set; }

        /// <summary>On by default, as the package's; IsScanning starts off.</summary>
        public bool IsAnalyzing { get; set; } = true;

        public MobileBarcodeScanningOptions Options { get; set; } = new MobileBarcodeScanningOptions();

        /// <summary>
        /// Decodes one camera frame while scanning and analyzing; a barcode found raises OnScanResult.
        /// </summary>
        public Result AnalyzeFrame(LuminanceSource frame)
        {
            if (!IsScanning || !IsAnalyzing)
                return null;
            var reader = new BarcodeReaderGeneric { AutoRotate = true };
            if (Options?.PossibleFormats != null && Options.PossibleFormats.Count > 0)
                reader.Options.PossibleFormats = Options.PossibleFormats;
            var result = reader.Decode(frame);
            if (result != null)
            {
                OnScanResult?.Invoke(result);
            }
            return result;
        }
    }
}
