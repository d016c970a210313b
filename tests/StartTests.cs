namespace QR_PROJECT.Tests;

public class StartTests
{
    [Fact]
    public void StartsOnTheMainMenuAndOpensTheScanner()
    {
        var screen = Phone.Run("tap OpenButton", "ok", "tap buttonScan", "tap btClose", "tap buttonScan", "back");

        var menu = "== MainPage\nbuttonScan [Scan]\nresultText Result of the scanner\nOpenButton [OPEN FILE]\nbuttonQrGenerator [Generate QR]";
        var screens = screen.Split("== ").Select(s => "== " + s.Trim()).Skip(1).ToArray();
        Assert.Equal(7, screens.Length);
        Assert.StartsWith(menu, screens[0]);
        Assert.EndsWith("!! Error: Invalid result content, scan again [Ok]", screens[1]);
        Assert.DoesNotContain("!!", screens[2]);
        Assert.Contains("overlay Center the image to scan", screens[3]);
        Assert.StartsWith(menu, screens[4]);
        Assert.Contains("overlay Center the image to scan", screens[5]);
        Assert.StartsWith(menu, screens[6]);
    }
}
