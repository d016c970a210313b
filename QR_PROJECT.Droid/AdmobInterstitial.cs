/*
 * Android IAdmobInterstitial for the Forms DependencyService: each Load replaces the held
 * interstitial with one for the given unit and requests an ad, and ShowAdd shows it only once it
 * has loaded.
 */
using Android.Gms.Ads;
using QR_PROJECT.Droid;
using QR_PROJECT.Helpers;

[assembly: Xamarin.Forms.Dependency(typeof(AdmobInterstitial))]
namespace QR_PROJECT.Droid
{
    public class AdmobInterstitial : IAdmobInterstitial
    {
        InterstitialAd interstitialAd;

        public void Load(string adUnit)
        {
            interstitialAd = new InterstitialAd(Android.App.Application.Context) { AdUnitId = adUnit };
            interstitialAd.LoadAd(new AdRequest.Builder().Build());
        }

        public void ShowAdd()
        {
            if (interstitialAd.IsLoaded)
                interstitialAd.Show();
        }
    }
}
