/*
 * Runs a full-screen camera barcode scanner with a flash toggle, a close button and an animated
 * scan line. The first decoded result only fixes the barcode format the scanner accepts. The next
 * result of that format stops scanning, shows an alert, stores its text in Settings.resultText and
 * pops the page. OnAppearing and OnDisappearing switch scanning on and off, and the scan line
 * keeps moving only while scanning stays on.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Mobile;

namespace QR_PROJECT.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScannerView : ContentPage
    {
        BoxView line;
        bool lineRunning;
        public ScannerView()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            Title = "Scanning...";

            if (Device.RuntimePlatform == Device.iOS)
            {
                AdUnitId.AdUnitId = "YOUR_IOS_AD_UNIT_ID";
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                AdUnitId.AdUnitId = "YOUR_ANDROID_AD_UNIT_ID";
            }

            var opts = new MobileBarcodeScanningOptions();

            // Null lets any supported format be read, and the result handler below treats this
            // null as its first-read marker.
            opts.PossibleFormats = null;

            this.btFlash.Clicked += BtFlash_Clicked;

            this.btClose.Clicked += BtClose_Clicked;

            opts.TryHarder = true;
            opts.DelayBetweenAnalyzingFrames = 6;

            zxing.Options = opts;

            zxing.AutoFocus();
            line = new BoxView();

            line.WidthRequest = Grid.Width;
            line.HeightRequest = 2;
            line.BackgroundColor = Color.LightGreen;
            line.VerticalOptions = LayoutOptions.Center;
            Grid.Children.Add(line, 0, 0);
            zxing.OnScanResult += (result) =>
            {
                // On a first read of, say, a QR code, PossibleFormats becomes a list holding only
                // QR_CODE, scanning stays on and nothing is reported; only a later read gets past
                // this branch.
                if (zxing.Options.PossibleFormats == null)
                {
                    //without(zxing.Options.PossibleFormats == null) catch error when scanning continuous
                    zxing.IsScanning = true;
                    zxing.IsAnalyzing = true;

                    //Saving the scanned format
                    zxing.Options.PossibleFormats =
                        new List<BarcodeFormat>() { result.BarcodeFormat };
                    return;
                }

                // Stop analysis until we navigate away so we don't keep reading barcodes
                zxing.IsScanning = false;
                zxing.IsAnalyzing = false;

                Device.BeginInvokeOnMainThread(() =>
                    {
                        // Text with the CRMV. prefix gets a fixed message instead of its raw
                        // content; both branches then store the same text and leave the page.
                        if (result.Text.StartsWith("CRMV."))
                        {
                            // The continuation runs once the alert task completes and may run off
                            // the main thread, so storing the text and navigating are posted back
                            // to it.
                            DisplayAlert("Scanned Barcode!", "Detected Wifi Network", "OK").ContinueWith((e) =>
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    Settings.resultText = result.Text;

                                    await Navigation.PopAsync();
                                });
                            });
                        }
                        else
                        {
                            DisplayAlert("Scanned Barcode!", result.Text, "OK").ContinueWith((e) =>
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    Settings.resultText = result.Text;

                                    await Navigation.PopAsync();
                                });
                            });
                        }
                    });
            };
        }

        void BtClose_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        void BtFlash_Clicked(object sender, EventArgs e)
        {
            Overlay_OnFlashButtonClicked();
        }

        void Overlay_OnFlashButtonClicked()
        {
            // The torch flips first, so the icon shows what the next tap will do: flash_off while
            // the torch is lit.
            zxing.IsTorchOn = !zxing.IsTorchOn;

            if (zxing.IsTorchOn)
            {
                btFlash.Image = "flash_off.png";
            }
            else
            {
                btFlash.Image = "flash_on.png";
            }

        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            zxing.IsScanning = true;
            zxing.IsAnalyzing = true;

            // The flag stops a second animation loop from starting if the page reappears while the
            // first loop is still moving.
            if (!lineRunning)
                runBack();
        }

        // One loop at a time moves the line, on the main thread, while the camera scans.
        async void runBack()
        {
            lineRunning = true;
            // Each pass moves the line a quarter of the scanner height above centre, then below,
            // taking 2.5 seconds per leg. IsScanning is checked only after both legs, so the line
            // may finish one more cycle after scanning stops.
            await line.TranslateTo(zxing.X, -(zxing.Height / 4), 2500);

            await line.TranslateTo(zxing.X, (zxing.Height / 4), 2500);

            if (zxing.IsScanning)
                runBack();
            else
                lineRunning = false;
        }


        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Turning scanning off also ends runBack at its next check, which clears lineRunning
            // so OnAppearing can start it again.
            zxing.IsAnalyzing = false;
            zxing.IsScanning = false;
        }


    }
}
