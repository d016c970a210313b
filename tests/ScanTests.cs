/*
 * Drives the app through Phone.Run, a script of taps, camera images, dialog confirmations and
 * inline actions, and checks the screen text it returns. The first test feeds the camera a blank
 * image and then a QR image, and checks that the result reaches the menu and that the scan line
 * stops moving. The second raises results straight on the scanner view to check format recording
 * and Wi-Fi decoding. Image writes the PNG files that "camera" steps use.
 */
using QR_PROJECT.Helpers;
using SkiaSharp;
using Xamarin.Forms;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace QR_PROJECT.Tests;

public class ScanTests
{
    [Fact]
    public void ScansACodeWithTheCameraAndShowsItOnTheMenu()
    {
        // Set by the inline action that runs once the scanner is open, then read by the last
        // action.
        BoxView line = null!;
        var stopped = false;
        // The last action polls the main thread for up to 8000 ms until the line's TranslateTo
        // animation stops.
        var screen = Phone.Run("tap buttonScan", () => { line = Scanner().FindByName<Grid>("Grid").Children.OfType<BoxView>().Single(); },
            "camera " + Image(null), "tap btFlash", "camera " + Image("https://example.org"), "ok",
            () => { stopped = SpinWait.SpinUntil(() => !Device.InvokeOnMainThreadAsync(() => line.AnimationIsRunning("TranslateTo")).Result, 8000); });

        var torchOn = screen.IndexOf("zxing camera scanning, torch on");
        // No "!!" dialog before the torch turns on, so the blank image gave no result.
        Assert.DoesNotContain("!!", screen[..torchOn]);
        Assert.True(screen.IndexOf("!! Scanned Barcode!: https://example.org [OK]") > torchOn);
        // Text after the last "== " marker is the final screen.
        Assert.StartsWith("MainPage\nbuttonScan [Scan]\nresultText https://example.org\nOpenButton [OPEN FILE]", screen.Split("== ")[^1]);
        Assert.True(stopped, "the scanner's line goes on moving after the scanner has closed");
    }

    [Fact]
    public void TheFirstResultOnlyRecordsItsFormatAndAWifiCodeConnectsFromTheMenu()
    {
        ZXingScannerView zxing = null!;
        // Four semicolon-separated fields after the "CRMV." prefix, encrypted with
        // Settings.criptoKey.
        var wifi = "CRMV." + new Cripto().EncryptString("BARCODE_SCANNER;WiFi;HomeNet;s3cret!", Settings.criptoKey);
        var screen = Phone.Run("tap buttonScan", () =>
        {
            zxing = Scanner().FindByName<ZXingScannerView>("zxing");
            // After a first result, the scanner keeps scanning with PossibleFormats narrowed to
            // that result's format.
            zxing.RaiseScanResult(new Result("https://example.org", null, null, BarcodeFormat.QR_CODE));
            Assert.Equal([BarcodeFormat.QR_CODE], zxing.Options.PossibleFormats);
            Assert.True(zxing.IsScanning);
        }, "tap btFlash", () => zxing.RaiseScanResult(new Result(wifi, null, null, BarcodeFormat.QR_CODE)), "ok");

        Assert.DoesNotContain("!!", screen[..screen.IndexOf("torch on")]);
        Assert.Contains("!! Scanned Barcode!: Detected Wifi Network [OK]", screen);
        Assert.StartsWith("MainPage\nbuttonScan [Scan]\nresultText Connect to HomeNet network\nOpenButton [CONNECT TO WIFI]", screen.Split("== ")[^1]);

        // A code with the prefix that this key did not make, or with fewer fields, shows as it is.
        var fewerFields = "CRMV." + new Cripto().EncryptString("BARCODE_SCANNER;WiFi", Settings.criptoKey);
        // Here the camera image is set before the scanner opens.
        screen = Phone.Run("camera " + Image(fewerFields), "tap buttonScan", "ok");
        Assert.StartsWith($"MainPage\nbuttonScan [Scan]\nresultText {fewerFields}\nOpenButton [OPEN FILE]", screen.Split("== ")[^1]);
    }

    static Page Scanner() => ((NavigationPage)Application.Current.MainPage).CurrentPage;

    /// <summary>A white PNG file, with a QR code of the text when there is one.</summary>
    public static string Image(string? text)
    {
        using var image = new SKBitmap(300, 300);
        image.Erase(SKColors.White);
        // With null text there is no matrix, so the loop is skipped and the image stays white.
        var matrix = text == null ? null : new MultiFormatWriter().encode(text, BarcodeFormat.QR_CODE, 300, 300);
        for (var x = 0; x < 300 && matrix != null; x++)
            for (var y = 0; y < 300; y++)
                if (matrix[x, y]) image.SetPixel(x, y, SKColors.Black);
        // Null text gives an empty hash, so the file is ".png".
        var file = Path.Combine(Phone.Storage, $"{text?.GetHashCode()}.png");
        using (var stream = File.Create(file)) image.Encode(stream, SKEncodedImageFormat.Png, 100);
        return file;
    }
}
