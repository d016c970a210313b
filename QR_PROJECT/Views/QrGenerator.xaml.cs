/*
 * Builds a page that turns either Wi-Fi credentials or free text into a QR code, shows it on
 * screen, and lets the user save or share it. The picker index decides which input fields appear
 * and which branch Generate_Clicked takes. Index 0 encrypts and prefixes a Wi-Fi payload before
 * encoding it, while index 1 encodes the text as typed. Each generation renders the same string
 * twice: once as a ZXingBarcodeImageView for display and once as an Android Bitmap kept for
 * saving. An interstitial ad is loaded in OnAppearing and shown when leaving through either back
 * path.
 */
using Android.Graphics;
using QR_PROJECT.Helpers;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Common;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

namespace QR_PROJECT.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QrGenerator : ContentPage
    {
        /// <summary>
        /// Order matters: indexes 0 and 1 are the cases switched on in both
        /// TypePicker_SelectedIndexChanged and Generate_Clicked, so reordering or inserting entries
        /// changes which branch runs.
        /// </summary>
        public List<string> _listaTipos = new List<string>()
        {
            "WiFi",
            "URL/Text"
        };

        /// <summary>
        /// File name given to both save and share, set on each successful generation; for example,
        /// SSID "Home" gives "Qr Code_Home.jpg", while text mode sets "Qr Code.jpg".
        /// </summary>
        string qrName;
        /// <summary>
        /// The QR view currently on screen, removed from QR_Container before the next one is added
        /// so only one code is shown at a time.
        /// </summary>
        View temp;
        /// <summary>
        /// Resolved in OnAppearing, so it must be set before either back handler calls ShowAdd.
        /// </summary>
        IAdmobInterstitial adInter;
        /// <summary>
        /// Bitmap of the last generated code, handed to IPrintQr.SaveQr; it stays null until a
        /// generation succeeds.
        /// </summary>
        Android.Graphics.Bitmap bitData;

        public QrGenerator()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // SelectedIndex is set before the change handler is attached below, so
            // TypePicker_SelectedIndexChanged does not run for this initial selection.
            typePicker.ItemsSource = _listaTipos;
            typePicker.SelectedIndex = 0;
            if (Device.RuntimePlatform == "iOS")
            {
                AdUnitId.AdUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/IOS_BANNER_UNIT_ID";
            }
            else if (Device.RuntimePlatform == "Android")
            {
                AdUnitId.AdUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/ANDROID_BANNER_UNIT_ID";
            }

            typePicker.SelectedIndexChanged += TypePicker_SelectedIndexChanged;
            WiFiView.IsVisible = true;

            Generate.Clicked += Generate_Clicked;

            bPrint.IsVisible = false;
            bShare.IsVisible = false;
            bPrint.Clicked += BPrint_Clicked;
            bShare.Clicked += BShare_Clicked;

            btBack.Clicked += BtBack_Clicked;

        }

        private void TypePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching type clears both entries so a value typed for one mode is not carried into
            // the other, and it hides stackPass in text mode.
            switch (typePicker.SelectedIndex)
            {
                case 0:
                    stackPass.IsVisible = true;
                    etName.Text = string.Empty;
                    etPass.Text = string.Empty;
                    etName.Placeholder = "SSID";
                    break;

                case 1:
                    stackPass.IsVisible = false;
                    etName.Text = string.Empty;
                    etPass.Text = string.Empty;
                    etName.Placeholder = "Type the content";
                    break;

            }
        }

        //Go back av
        private void BtBack_Clicked(object sender, EventArgs e)
        {
            adInter.ShowAdd();
            Navigation.PopAsync();

        }

        private void BShare_Clicked(object sender, EventArgs e)
        {
            // Only qrName is passed here; the bitmap is not handed to the share service.
            DependencyService.Get<IShare>().Show("Sharing QR", "Select the option to share the file", qrName);
        }


        private void BPrint_Clicked(object sender, EventArgs e)
        {
            DependencyService.Get<IPrintQr>().SaveQr(bitData, qrName);
        }

        protected override bool OnBackButtonPressed()
        {
            adInter.ShowAdd();
            return base.OnBackButtonPressed();
        }



        private void Generate_Clicked(object sender, EventArgs e)
        {
            int select = typePicker.SelectedIndex;

            switch (select)
            {
                // Wifi Case
                case 0:
                    stackPass.IsVisible = true;

                    etName.Placeholder = "SSID";

                    // The non-short-circuit | evaluates both checks. An empty SSID or password
                    // stops Wi-Fi generation with an alert and leaves any previous QR in place.
                    if (string.IsNullOrEmpty(etName.Text) |
                        string.IsNullOrEmpty(etPass.Text))
                    {

                        DisplayAlert("There's required fields empty", "Complete the required fields", "Ok");

                        break;
                    }

                    //To Encrypt

                    var unencryptWifi = $"BARCODE_SCANNER;WiFi;{etName.Text};{etPass.Text}";

                    Cripto cripto = new Cripto();


                    // The same encrypted, prefixed string feeds both the on-screen view and
                    // QrData, so the displayed and saved codes match.
                    var encryptedWifi = $"CRMV.{cripto.EncryptString(unencryptWifi, Settings.criptoKey)}";
                    var qrWifi = GenerateQr(encryptedWifi);

                    // Remove the previous QR
                    try
                    { if (temp != null) QR_Container.Children.Remove(temp); }
                    catch { }

                    QR_Container.Children.Add(qrWifi);
                    temp = qrWifi;

                    bitData = QrData(encryptedWifi);
                    qrName = $"Qr Code_{etName.Text}.jpg";

                    DisplayAlert("Qr Generated Successfully", "Print your QR Code!", "Ok");

                    bPrint.IsVisible = true;
                    bShare.IsVisible = true;

                    Generate.IsVisible = false;

                    break;

                // Text/URL Case
                case 1:
                    stackPass.IsVisible = false;
                    etName.Placeholder = "Type the content";

                    if (string.IsNullOrEmpty(etName.Text))
                    {

                        DisplayAlert("There's required fields empty", "Complete the required fields", "Ok");

                        break;
                    }

                    // Text mode encodes the entry verbatim, with no encryption or prefix.
                    var qr = GenerateQr(etName.Text);

                    try
                    { if (temp != null) QR_Container.Children.Remove(temp); }
                    catch { }

                    QR_Container.Children.Add(qr);

                    temp = qr;

                    bitData = QrData(etName.Text);
                    qrName = $"Qr Code.jpg";

                    DisplayAlert("Qr Generated Successfully", "Print your QR Code!", "Ok");

                    bPrint.IsVisible = true;

                    bShare.IsVisible = true;

                    Generate.IsVisible = false;

                    break;
            }

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Resolving and loading here runs on every appearance, so coming back to the page
            // loads the interstitial again.
            adInter = DependencyService.Get<IAdmobInterstitial>();

            if (Device.RuntimePlatform == "iOS")
            {
                adInter.Load("ca-app-pub-XXXXXXXXXXXXXXXX/IOS_INTERSTITIAL_UNIT_ID");
            }
            else if (Device.RuntimePlatform == "Android")
            {
                adInter.Load("ca-app-pub-XXXXXXXXXXXXXXXX/ANDROID_INTERSTITIAL_UNIT_ID");
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }



        private ZXingBarcodeImageView GenerateQr(string value)
        {
            // Display-only view that renders at 350 by 350, the same size QrData uses for the
            // saved bitmap.
            var z = new ZXingBarcodeImageView
            {
                BarcodeFormat = ZXing.BarcodeFormat.QR_CODE,
                BarcodeOptions = new QrCodeEncodingOptions
                {
                    Height = 350,
                    Width = 350
                },
                BarcodeValue = value,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 350,
            };

            return z;
        }

        private Android.Graphics.Bitmap QrData(string content)
        {
            var barcodeWriter = new MultiFormatWriter();
            // Configurar a altura, largura e codificação desejadas
            var bitMatrix = barcodeWriter.encode(content, BarcodeFormat.QR_CODE, 350, 350);

            // Rgb565 has no alpha channel, which is enough for pixels that are only black or
            // white.
            var barcodeBitmap = Android.Graphics.Bitmap.CreateBitmap(350, 350, Android.Graphics.Bitmap.Config.Rgb565);

            // Copies the 350 by 350 matrix one pixel at a time, which is 122,500 SetPixel calls
            // per generation; each true module becomes black, so a set bit at (0,0) paints the
            // top-left pixel black.
            for (int x = 0; x < 350; x++)
            {
                for (int y = 0; y < 350; y++)
                {
                    var color = bitMatrix[x, y] ? Android.Graphics.Color.Black : Android.Graphics.Color.White;
                    barcodeBitmap.SetPixel(x, y, color);
                }
            }
            return barcodeBitmap;
        }



    }
}
