/*
 * Shows the text held in Settings.resultText and offers one button that either opens it as a URI
 * or joins a Wi-Fi network, plus buttons that push the scanner and generator pages. Each time the
 * page appears, OnAppearing clears the Wi-Fi fields, decrypts text prefixed "CRMV." with the
 * shared key, and keeps fields 2 and 3 as SSID and password. OpenButton_Clicked and the button
 * label both branch on WiFissid, so they rely on OnAppearing having run first.
 */
using ZXing.Net.Mobile.Forms;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Common;
using ZXing;
using System.Security.Cryptography;
using QR_PROJECT.Helpers;

namespace QR_PROJECT.Views
{   
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Null unless the current result decrypted into Wi-Fi data.
        /// </summary>
        string WiFissid;
        string WiFipass;
        public MainPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            Title = "Qr Scanner Menu";
            // Default text, shown by OnAppearing until something else replaces this shared value.
            Settings.resultText = "Result of the scanner";
            // On any other platform the ad unit ID is left as it was.
            if (Device.RuntimePlatform == "iOS")
            {
                AdUnitId.AdUnitId = "<ADMOB_IOS_AD_UNIT_ID>";
            }
            else if (Device.RuntimePlatform == "Android")
            {
                AdUnitId.AdUnitId = "<ADMOB_ANDROID_AD_UNIT_ID>";
            }

            buttonScan.Clicked += ButtonScan_Clicked;
            OpenButton.Clicked += OpenButton_Clicked;
            buttonQrGenerator.Clicked += ButtonQrGenerator_Clicked;

        }

        private void ShareButton_Clicked(object sender, EventArgs e)
        {
            // new Uri rejects relative or malformed text, and any exception from that or from the
            // share service becomes the same alert.
            try
            {
                // Share code or File
                DependencyService.Get<IShare>().Show("Qr Scanner", "Qr Scanner Sharing", new Uri(resultText.Text).AbsolutePath);
            }
            catch
            {
                DisplayAlert("Error", "Invalid result content, scan again", "Ok");
            }
        }

        private void ButtonQrGenerator_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new QrGenerator());
        }

        private void OpenButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Open link or file
                if (WiFissid != null)
                {
                    // The alert appears at once, and nothing here waits for or checks the
                    // connection outcome.
                    DependencyService.Get<IWifi>().ConnectToWifi(WiFissid,WiFipass);
                    DisplayAlert("The network will connect automatically", "If the network doesn't connect in 1 minute, try again", "Ok");
                    
                }
                else
                {
                    // Plain text that is not an absolute URI throws UriFormatException, which the
                    // first catch handles.
                    Device.OpenUri(new Uri(resultText.Text));
                }
            }
            catch (UriFormatException)
            {
                DisplayAlert("Error", "Invalid result content, scan again", "Ok");
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }

        }

        private void WifiConnect(string ssid, string password)
        {
        }

        private void ButtonScan_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ScannerView());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            //  The criptografia is used to take the access to the wifi 
            WiFissid = null;
            // Only this branch can set WiFissid, so results without the prefix count as non-Wi-Fi.
            if (Settings.resultText.StartsWith("CRMV."))
            {
                try
                {
                    Cripto cripto = new Cripto();
                

                    // Replace removes every "CRMV." occurrence, not only the leading one, before
                    // decrypting, and any failure lands in the catch.
                    var decriptedString = cripto.DecryptString(Settings.resultText.Replace("CRMV.", string.Empty), Settings.criptoKey);
                    // The password is the rest of the payload, so a semicolon in it stays
                    var decriptedData = decriptedString.Split(new[] { ';' }, 4);

                    // For "a;b;Home;pa;ss" the parts are a, b, Home and pa;ss. With only three
                    // parts, index 3 throws after these two lines ran, and the catch undoes them.
                    resultText.Text = "Connect to " + decriptedData[2] + " network";
                    WiFissid = decriptedData[2];
                    WiFipass = decriptedData[3];
                }
                catch (Exception)
                {
                    //  A code that this key did not make, or with fewer fields, shows as it is
                    WiFissid = null;
                    resultText.Text = Settings.resultText;
                }
            }
            else
            {
                //  Any other QRCode provides the content of the readed qrcode
                resultText.Text = Settings.resultText; 
            }
                

            // The label follows the same WiFissid test that OpenButton_Clicked uses.
            if (WiFissid != null)
                OpenButton.Text = "CONNECT TO WIFI";
            else
                OpenButton.Text = "OPEN FILE";

        }
    }
}
