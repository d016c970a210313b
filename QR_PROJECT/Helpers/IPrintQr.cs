/*
 * Contract for saving an Android Bitmap under a given file name.
 */
using Android.Graphics;

namespace QR_PROJECT.Helpers
{
    public interface IPrintQr
    {
        void SaveQr(Bitmap data, string filename);
    }
}
