// Stand-in for the phone that Android runs on: its main thread (a looper), its screen (lines of
// text on Screen), its touch (one command a line of input), its camera and its Wi-Fi radio.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using Android.App;

namespace Android
{
    public static class Phone
    {
        static BlockingCollection<Action> looper;
        static Thread main;
        static Activity activity;

        public static TextWriter Screen = Console.Out;

        /// <summary>The image file that the camera sees.</summary>
        public static string Camera;

        public static bool IsMainThread => Thread.CurrentThread == main;

        public static void Post(Action action)
        {
            try { looper.Add(action); }
            catch (InvalidOperationException) { } // the app has closed
        }

        public static void Show(string text)
        {
            lock (Screen) Screen.WriteLine(text);
        }

        /// <summary>Something opened on the screen, such as an alert.</summary>
        public static void Redraw() => Show(activity.Screen);

        /// <summary>Starts the activity, then runs each command of the input until it ends or the app closes.</summary>
        public static void Run(Activity app, TextReader input)
        {
            looper = new BlockingCollection<Action>();
            main = new Thread(Loop) { IsBackground = true };
            main.Start();
            activity = app;
            Invoke(() => app.OnCreate(null));
            Settle();
            for (string line; activity != null && (line = input.ReadLine()) != null;)
            {
                var words = line.Trim().Split(new[] { ' ' }, 3);
                switch (words[0])
                {
                    case "camera":
                        Camera = line.Trim().Substring(6).Trim();
                        break;
                    case "back":
                        Invoke(() => activity.OnBackPressed());
                        break;
                    case "tap": case "type": case "pick": case "ok":
                        // waits, as a person would, until the screen shows what the command touches
                        for (var i = 0; !Invoke(() => activity?.Touch(words) ?? true); i++)
                        {
                            if (i == 100) { Show($"nothing to {line}"); break; }
                            Thread.Sleep(50);
                        }
                        break;
                    default:
                        Show("commands: tap NAME, type NAME TEXT, pick NAME INDEX, back, ok, camera FILE");
                        break;
                }
                Settle();
            }
            if (activity != null) Invoke(() => activity.OnDestroy());
            looper.CompleteAdding();
        }

        internal static void Close()
        {
            activity.OnDestroy();
            activity = null;
            Show("(the app has closed)");
        }

        static void Loop()
        {
            foreach (var action in looper.GetConsumingEnumerable())
            {
                try { action(); }
                catch (Exception e)
                {
                    if (activity == null) continue;
                    activity = null;
                    Show("the app has stopped: " + e);
                }
            }
        }

        static T Invoke<T>(Func<T> func)
        {
            var result = default(T);
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { result = func(); } finally { done.Set(); } });
                done.Wait();
            }
            return result;
        }

        static void Invoke(Action action) => Invoke(() => { action(); return 0; });

        /// <summary>Waits until the screen stays the same for a moment, then shows it.</summary>
        static void Settle()
        {
            string screen = null;
            for (int i = 0, same = 0; i < 100 && same < 6 && activity != null; i++)
            {
                Thread.Sleep(50);
                var now = Invoke(() => activity?.Screen);
                same = now == screen ? same + 1 : 0;
                screen = now;
            }
            if (activity != null) Show(screen);
        }
    }
}
