// Stand-in for Google's mobile ads SDK (Android.Gms.Ads): it serves no ads. A loaded banner shows
// on the stand-in screen as a line naming its unit id, and so does an interstitial that is shown.
using Android.Content;

namespace Android.Gms.Ads
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdView
    {
        bool loaded;

        public AdView(Context context) { }

        public string AdUnitId { get; set; }
        public AdSize AdSize { get; set; }

        public void LoadAd(AdRequest request) => loaded = true;

        public override string ToString() => loaded ? "banner ad " + AdUnitId : "";
    }

    public class InterstitialAd
    {
        public InterstitialAd(Context context) { }

        public string AdUnitId { get; set; }
        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request) => IsLoaded = true;

        public void Show() => Phone.Show("interstitial ad " + AdUnitId);
    }
}
