using QR_PROJECT.Helpers;
using SkiaSharp;
using ZXing;

namespace QR_PROJECT.Tests;

public class GenerateTests
{
    const string Empty = "!! There's required fields empty: Complete the required fields [Ok]";

    [Fact]
    public void GeneratesSavesAndSharesAWifiCodeAndATextCode()
    {
        var pictures = Path.Combine(Phone.Storage, "Pictures");
        // Clears earlier pictures so both files decoded below come from this run.
        if (Directory.Exists(pictures)) Directory.Delete(pictures, true);

        var screen = Phone.Run("tap buttonQrGenerator", "type etName HomeNet", "type etPass s3cret!", "tap Generate", "ok", "tap bPrint", "tap bShare",
            "back", "tap buttonQrGenerator", "pick typePicker 1", "type etName https://example.org", "tap Generate", "ok", "tap bPrint");

        var wifi = screen.Split('\n').First(line => line.StartsWith("QR_CODE CRMV.")).Substring("QR_CODE ".Length);
        // Substring(5) drops the five characters CRMV. before decrypting with Settings.criptoKey.
        Assert.Equal("BARCODE_SCANNER;WiFi;HomeNet;s3cret!", new Cripto().DecryptString(wifi.Substring(5), Settings.criptoKey));
        Assert.Equal(wifi, Decode(Path.Combine(pictures, "Qr Code_HomeNet.jpg")));
        Assert.Contains($"android.intent.extra.TITLE=Sharing QR android.intent.extra.INTENT=(android.intent.action.SEND application/octet-stream android.intent.extra.STREAM=file://{pictures}/Qr Code_HomeNet.jpg", screen);
        Assert.Contains("QR_CODE https://example.org", screen);
        Assert.Equal("https://example.org", Decode(Path.Combine(pictures, "Qr Code.jpg")));
    }

    [Fact]
    public void RefusesEmptyFields()
    {
        var screen = Phone.Run("tap buttonQrGenerator", "tap Generate", "ok", "type etName HomeNet", "tap Generate", "ok",
            "type etName", "type etPass s3cret!", "tap Generate", "ok", "pick typePicker 1", "tap Generate");

        // Four attempts meet an empty field: nothing filled, only the name, only the password,
        // then picker index 1 with the name still empty.
        Assert.Equal(4, Phone.Screens(screen).Count(shown => shown == "QrGenerator " + Empty));
        Assert.DoesNotContain("QR_CODE", screen);
    }

    /// <summary>
    /// Turns the JPEG into RGB bytes for ZXing and returns the decoded text, or null when no code
    /// is found.
    /// </summary>
    static string? Decode(string file)
    {
        using var image = SKBitmap.Decode(file);
        var rgb = image.Pixels.SelectMany(pixel => new[] { pixel.Red, pixel.Green, pixel.Blue }).ToArray();
        return new BarcodeReaderGeneric().Decode(new RGBLuminanceSource(rgb, image.Width, image.Height, RGBLuminanceSource.BitmapFormat.RGB24))?.Text;
    }
}
