// Stand-in for ZXing.Net.Mobile.Forms: the scanner view decodes what the stand-in phone's camera
// sees with ZXing.Net; the other views show on the stand-in screen as text.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SkiaSharp;
using Xamarin.Forms;
using ZXing.Common;
using ZXing.Mobile;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; }
        public bool? TryHarder { get; set; }
        public int DelayBetweenAnalyzingFrames { get; set; } = 150;
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        volatile bool scanning;

        public MobileBarcodeScanningOptions Options { get; set; } = new MobileBarcodeScanningOptions();

        public bool IsAnalyzing { get; set; }

        /// <summary>
        /// Only a flag here, where in ZXing.Net.Mobile turning it on lights the camera torch.
        /// </summary>
        public bool IsTorchOn { get; set; }

        /// <summary>While on, a background thread analyzes a camera frame every DelayBetweenAnalyzingFrames ms.</summary>
        public bool IsScanning
        {
            get => scanning;
            set
            {
                var start = value && !scanning;
                scanning = value;
                if (start) new Thread(Scan) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Does nothing here, where ZXing.Net.Mobile asks the camera to focus.
        /// </summary>
        public void AutoFocus() { }

        public void RaiseScanResult(Result result) => OnScanResult?.Invoke(result);

        void Scan()
        {
            while (scanning)
            {
                Thread.Sleep(Options.DelayBetweenAnalyzingFrames);
                var camera = Android.Phone.Camera;
                if (!IsAnalyzing || camera == null) continue;
                using (var frame = SKBitmap.Decode(camera))
                {
                    if (frame == null) continue;
                    var rgb = frame.Pixels.SelectMany(pixel => new[] { pixel.Red, pixel.Green, pixel.Blue }).ToArray();
                    var reader = new BarcodeReaderGeneric();
                    reader.Options.PossibleFormats = Options.PossibleFormats;
                    reader.Options.TryHarder = Options.TryHarder ?? false;
                    var result = reader.Decode(new RGBLuminanceSource(rgb, frame.Width, frame.Height, RGBLuminanceSource.BitmapFormat.RGB24));
                    if (result != null && scanning && IsAnalyzing) RaiseScanResult(result);
                }
            }
        }

        public override string ToString() => $"camera {(scanning ? "scanning" : "off")}, torch {(IsTorchOn ? "on" : "off")}";
    }

    public class ZXingDefaultOverlay : View
    {
        public string TopText { get; set; }
        public string BottomText { get; set; }
        public bool ShowFlashButton { get; set; }

        public override string ToString() => $"{TopText} {BottomText}".Trim();
    }

    /// <summary>
    /// Draws no picture here: it shows as its format and value, where ZXing.Net.Mobile renders the
    /// barcode as an image.
    /// </summary>
    public class ZXingBarcodeImageView : Image
    {
        public BarcodeFormat BarcodeFormat { get; set; }
        public EncodingOptions BarcodeOptions { get; set; }
        public string BarcodeValue { get; set; }

        public override string ToString() => $"{BarcodeFormat} {BarcodeValue}";
    }
}
