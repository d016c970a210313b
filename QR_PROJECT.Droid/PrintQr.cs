/*
 * Saves QR code bitmaps as full-quality JPEGs in the Pictures folder of external storage, for
 * Forms code that reaches it through the DependencyService as IPrintQr.
 */
using Android.Graphics;
using QR_PROJECT.Droid;
using QR_PROJECT.Helpers;
using System.IO;

[assembly: Xamarin.Forms.Dependency(typeof(PrintQr))]
namespace QR_PROJECT.Droid
{
    public class PrintQr : IPrintQr
    {
        // Writes <external storage>/Pictures/<filename>, the path that Share sends.
        public void SaveQr(Bitmap data, string filename)
        {
            var pictures = Android.OS.Environment.ExternalStorageDirectory + "/" + Android.OS.Environment.DirectoryPictures;
            Directory.CreateDirectory(pictures);

            // FileMode.Create replaces an earlier file of the same name.
            using (var stream = new FileStream(Path.Combine(pictures, filename), FileMode.Create))
            {
                data.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
            }
        }
    }
}
