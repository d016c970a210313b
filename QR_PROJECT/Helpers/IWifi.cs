/*
 * Contract to join a Wi-Fi network by SSID and password, and check one by SSID.
 */
namespace QR_PROJECT.Helpers
{
    public interface IWifi
    {

        void ConnectToWifi(string ssid, string password);

        bool VerifyWiFi(string ssid);

    }
}
