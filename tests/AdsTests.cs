/*
 * Scripts the app to the generator and back twice, by the btBack button and by the back key, then
 * to the scanner, and counts the ads shown.
 */
namespace QR_PROJECT.Tests;

public class AdsTests
{
    [Fact]
    public void EachPageShowsItsBannerAndLeavingTheGeneratorShowsTheInterstitial()
    {
        var screen = Phone.Run("tap buttonQrGenerator", "tap btBack", "tap buttonQrGenerator", "back", "tap buttonScan");

        var interstitial = "interstitial ad ca-app-pub-XXXXXXXXXXXXXXXX/ANDROID_INTERSTITIAL_UNIT_ID\n== MainPage";
        // A split's parts, less one, count the matches.
        Assert.Equal(2, screen.Split(interstitial).Length - 1);
        Assert.Equal(3, screen.Split("AdUnitId banner ad <ADMOB_ANDROID_AD_UNIT_ID>").Length - 1);
        Assert.Equal(2, screen.Split("AdUnitId banner ad ca-app-pub-XXXXXXXXXXXXXXXX/ANDROID_BANNER_UNIT_ID").Length - 1);
        Assert.EndsWith("AdUnitId banner ad YOUR_ANDROID_AD_UNIT_ID\n", screen);
    }
}
