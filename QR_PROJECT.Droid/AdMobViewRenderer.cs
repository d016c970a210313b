/*
 * Shows each Forms AdMobView on Android as a native smart-banner AdView that requests an ad for
 * the element's AdUnitId.
 */
using Android.Content;
using Android.Gms.Ads;
using QR_PROJECT.Droid;
using QR_PROJECT.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(AdMobView), typeof(AdMobViewRenderer))]
namespace QR_PROJECT.Droid
{
    public class AdMobViewRenderer : ViewRenderer<AdMobView, AdView>
    {
        public AdMobViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<AdMobView> e)
        {
            base.OnElementChanged(e);

            // The banner is built once: a later element change, with Control already set, keeps
            // the first banner and its ad unit id.
            if (e.NewElement != null && Control == null)
            {
                var adView = new AdView(Context) { AdSize = AdSize.SmartBanner, AdUnitId = Element.AdUnitId };
                adView.LoadAd(new AdRequest.Builder().Build());
                SetNativeControl(adView);
            }
        }
    }
}
