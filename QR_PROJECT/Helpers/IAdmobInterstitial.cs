/*
 * Contract for loading an interstitial ad by unit id, then showing it.
 */
namespace QR_PROJECT.Helpers
{
    public interface IAdmobInterstitial
    {
        void Load(string adUnit);
        void ShowAdd();
    }
}
