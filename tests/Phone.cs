using QR_PROJECT.Droid;

// The app keeps static state (Settings, Application.Current, DependencyService).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QR_PROJECT.Tests;

/// <summary>Starts MainActivity on the stand-in phone, as the launcher does, and returns its screen.</summary>
static class Phone
{
    public static readonly string Storage = Directory.CreateTempSubdirectory("qr-storage").FullName;

    /// <summary>Each step is a command line, or an action run between two commands while the app runs.</summary>
    public static string Run(params object[] steps)
    {
        // The test waits on a pool thread, where the app's own ContinueWith tasks must run too.
        ThreadPool.SetMinThreads(8, 8);
        Environment.SetEnvironmentVariable("ANDROID_STORAGE", Storage);
        var screen = new StringWriter();
        Android.Phone.Screen = screen;
        Android.Phone.Camera = null;
        Android.Phone.Run(new MainActivity(), new Script(new Queue<object>(steps)));
        return screen.ToString();
    }

    /// <summary>Each screen shown, in short: its page, and the alert open on it; the same screen twice in a row counts once.</summary>
    public static List<string> Screens(string output)
    {
        var screens = new List<string>();
        foreach (var screen in output.Split("== ").Skip(1))
        {
            var alert = screen.Split('\n').FirstOrDefault(line => line.StartsWith("!!"));
            var shown = screen.Split('\n')[0] + (alert == null ? "" : " " + alert);
            if (screens.LastOrDefault() != shown) screens.Add(shown);
        }
        return screens;
    }

    class Script(Queue<object> steps) : TextReader
    {
        public override string? ReadLine()
        {
            while (steps.TryDequeue(out var step))
            {
                if (step is string command) return command;
                ((Action)step)();
            }
            return null;
        }
    }
}
