/*
 * Content view that only stores the ad unit ID passed to its constructor.
 */
using Xamarin.Forms;

namespace QR_PROJECT.Views
{
    public class AdmobBannerView : ContentView
    {

        public string AdUnitID { get;set; }
        
        public AdmobBannerView(string adUnitID)
        {
            AdUnitID = adUnitID;
        }


    }


}
