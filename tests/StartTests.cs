/*
 * Checks the starting menu, the error for opening the placeholder result, and the scanner's open
 * and close paths.
 */
namespace QR_PROJECT.Tests;

public class StartTests
{
    [Fact]
    public void StartsOnTheMainMenuAndOpensTheScanner()
    {
        var screen = Phone.Run("tap OpenButton", "ok", "tap buttonScan", "tap btClose", "tap buttonScan", "back");

        Assert.StartsWith("== MainPage\nbuttonScan [Scan]\nresultText Result of the scanner\nOpenButton [OPEN FILE]\nbuttonQrGenerator [Generate QR]\n", screen);
        Assert.Contains("== ScannerView\nzxing camera scanning, torch off\noverlay Center the image to scan\n", screen);
        // Each entry is a screen, with any dialog shown on it appended after "!!".
        Assert.Equal(["MainPage", "MainPage !! Error: Invalid result content, scan again [Ok]", "MainPage", "ScannerView", "MainPage", "ScannerView", "MainPage"],
            Phone.Screens(screen));
    }
}
