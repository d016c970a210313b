/*
 * Opens the Android share sheet for a file in the external storage Pictures folder, and is
 * registered as the Xamarin.Forms dependency for IShare. Show picks a MIME type from the file
 * extension, builds a send intent carrying the file URI, the message and a fixed subject, wraps it
 * in a chooser titled by the caller, and starts it from the application context.
 */
using QR_PROJECT.Droid;
using QR_PROJECT.Helpers;
using System;
using System.IO;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(Share))]
namespace QR_PROJECT.Droid
{
    public class Share : IShare
    {
        readonly Android.Content.Context _context;
        public Share()
        {
            _context = Android.App.Application.Context;
        }

        public Task Show(string title, string message, string filePath)
        {

            // Takes the text after the last dot, lower-cased, so "Code.PNG" gives "png"; with no
            // dot, LastIndexOf returns -1 and the whole name is used.
            string extension = filePath.Substring(filePath.LastIndexOf(".") + 1).ToLower();
            string type = string.Empty;

            // The caller passes a name relative to Pictures, and it is resolved only after the
            // extension has been read.
            filePath = Path.Combine(Android.OS.Environment.ExternalStorageDirectory + "/" + Android.OS.Environment.DirectoryPictures, filePath);

            switch (extension)
            {
                case "pdf":
                    type = "application/pdf";
                    break;

                case "png":
                    type = "image/png";
                    break;

                default:
                    type = "application/octet-stream";
                    break;
            }

            Android.Content.Intent shareIntent = new Android.Content.Intent(Android.Content.Intent.ActionSend);
            shareIntent.SetType(type);
            shareIntent.PutExtra(Android.Content.Intent.ExtraStream, Android.Net.Uri.Parse($"file://{ filePath }"));
            shareIntent.PutExtra(Android.Content.Intent.ExtraText, message ?? string.Empty);
            shareIntent.PutExtra(Android.Content.Intent.ExtraSubject, "QR Scanner From Northwind Labs");

            Android.Content.Intent chooserIntent = Android.Content.Intent.CreateChooser(shareIntent, title ?? string.Empty);
            chooserIntent.SetFlags(Android.Content.ActivityFlags.ClearTop);
            chooserIntent.SetFlags(Android.Content.ActivityFlags.NewTask);
            _context.StartActivity(chooserIntent);

            return Task.FromResult(true);
        }
    }
}
