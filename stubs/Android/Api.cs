// Stand-in for the Android API (Mono.Android): only the members that the app calls. What it
// would do to a phone, it does to the stand-in phone (Phone.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using SkiaSharp;

namespace Android.OS
{
    public class Bundle { }

    public static class Environment
    {
        public const string DirectoryPictures = "Pictures";

        /// <summary>The setting ANDROID_STORAGE, else a folder in the temporary folder.</summary>
        public static string ExternalStorageDirectory =>
            System.Environment.GetEnvironmentVariable("ANDROID_STORAGE") ?? Path.Combine(Path.GetTempPath(), "android-storage");
    }
}

namespace Android.App
{
    public static class Application
    {
        public static Context Context { get; } = new Context();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Context
    {
        protected internal virtual void OnCreate(OS.Bundle savedInstanceState) { }

        protected internal virtual void OnDestroy() { }

        public virtual void OnBackPressed() => Finish();

        /// <summary>
        /// Here OnDestroy runs at once inside Finish, where Android calls it later, after the
        /// activity has finished.
        /// </summary>
        public void Finish() => Phone.Close();

        /// <summary>Stand-in for the window: the text that it shows.</summary>
        public virtual string Screen => "";

        /// <summary>Stand-in for a touch: false when the screen has nothing it can take.</summary>
        public virtual bool Touch(string[] command) => false;
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { ClearTop = 0x4000000, NewTask = 0x10000000 }

    public class Context
    {
        public const string WifiService = "wifi";
        static readonly Net.Wifi.WifiManager wifi = new Net.Wifi.WifiManager();

        /// <summary>
        /// Only the Wi-Fi service exists here; any other name gives null, where Android returns the
        /// matching system service.
        /// </summary>
        public object GetSystemService(string name) => name == WifiService ? wifi : null;

        /// <summary>
        /// Launches nothing: it prints the intent, where Android starts the activity that handles
        /// it.
        /// </summary>
        public void StartActivity(Intent intent) => Phone.Show("activity: " + intent);
    }

    public class Intent
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        readonly List<string> extras = new List<string>();
        readonly string action;
        readonly Net.Uri data;
        string type;
        ActivityFlags flags;

        public Intent(string action, Net.Uri data = null)
        {
            this.action = action;
            this.data = data;
        }

        public static Intent CreateChooser(Intent target, string title) =>
            new Intent("android.intent.action.CHOOSER").PutExtra("android.intent.extra.TITLE", title).PutExtra("android.intent.extra.INTENT", $"({target})");

        public Intent SetType(string type) { this.type = type; return this; }

        public Intent SetFlags(ActivityFlags flags) { this.flags = flags; return this; }

        public Intent PutExtra(string name, object value) { extras.Add($"{name}={value}"); return this; }

        public override string ToString() =>
            string.Join(" ", new object[] { action, data, type, flags == 0 ? null : (object)flags }.Concat(extras).Where(part => part != null));
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;

        Uri(string text) => this.text = text;

        public static Uri Parse(string text) => new Uri(text);

        public override string ToString() => text;
    }
}

namespace Android.Net.Wifi
{
    public class WifiConfiguration
    {
        public string Ssid { get; set; }
        public string PreSharedKey { get; set; }
        public int NetworkId { get; internal set; }
    }

    /// <summary>The phone's saved networks and its connection.</summary>
    public class WifiManager
    {
        readonly List<WifiConfiguration> saved = new List<WifiConfiguration>();

        public IList<WifiConfiguration> ConfiguredNetworks => saved.ToList();

        public int AddNetwork(WifiConfiguration config)
        {
            config.NetworkId = saved.Count;
            saved.Add(config);
            return config.NetworkId;
        }

        WifiConfiguration connected;

        public bool Disconnect()
        {
            if (connected != null) Phone.Show("wifi: disconnected from " + connected.Ssid);
            connected = null;
            return true;
        }

        public bool EnableNetwork(int netId, bool attemptConnect)
        {
            var config = saved.FirstOrDefault(n => n.NetworkId == netId);
            if (config == null || !attemptConnect) return config != null;
            connected = config;
            Phone.Show("wifi: connected to " + config.Ssid);
            return true;
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        readonly uint argb;

        Color(uint argb) => this.argb = argb;

        public static Color Black => new Color(0xFF000000);
        public static Color White => new Color(0xFFFFFFFF);

        public int ToArgb() => (int)argb;
    }

    /// <summary>Keeps the pixels written to it, and encodes them with SkiaSharp.</summary>
    public class Bitmap
    {
        public enum Config { Rgb565 }
        public enum CompressFormat { Jpeg }

        readonly SKBitmap pixels;

        Bitmap(int width, int height) => pixels = new SKBitmap(width, height);

        /// <summary>
        /// The config is ignored: pixels keep 32-bit colour here, where Android's Rgb565 stores 16
        /// bits per pixel.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);

        public void SetPixel(int x, int y, Color color) => pixels.SetPixel(x, y, (uint)color.ToArgb());

        public bool Compress(CompressFormat format, int quality, Stream stream) =>
            pixels.Encode(stream, (SKEncodedImageFormat)Enum.Parse(typeof(SKEncodedImageFormat), format.ToString()), quality);
    }
}
