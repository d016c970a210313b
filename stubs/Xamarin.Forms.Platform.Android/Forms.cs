// Stand-in for the Forms Android platform (Xamarin.Forms.Platform.Android): Forms.Init, the
// activity that shows App.MainPage on the stand-in phone, and the renderer base class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices(activity);
            DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
            // Registers only ExportRenderer attributes; Forms.Init on Android also registers
            // cells, image source handlers and fonts.
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        class ResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class AndroidPlatformServices : IPlatformServices
        {
            readonly Context context;

            public AndroidPlatformServices(Context context) => this.context = context;

            public string RuntimePlatform => Device.Android;
            public bool IsInvokeRequired => !Phone.IsMainThread;
            public void BeginInvokeOnMainThread(Action action) => Phone.Post(action);
            public Ticker CreateTicker() => new LooperTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            /// <summary>
            /// Every named size is 14 here, where Forms on Android gives each NamedSize its own
            /// size.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

            public void OpenUriAction(Uri uri) =>
                context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri.AbsoluteUri)).SetFlags(ActivityFlags.NewTask));

            /// <summary>
            /// Always Unspecified here, where Forms on Android reports the system's light or dark
            /// theme.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
            /// <summary>
            /// These services throw NotSupportedException here, where Forms on Android carries each
            /// of them out.
            /// </summary>
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Color GetNamedColor(string name) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
        }

        /// <summary>Animation frames, every 16 ms on the main thread.</summary>
        class LooperTicker : Ticker
        {
            Timer timer;

            protected override void EnableTimer() => timer = new Timer(_ => Phone.Post(() => SendSignals()), null, 16, 16);

            protected override void DisableTimer() => timer?.Dispose();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer : IRegisterable
    {
        object View { get; }
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> : IVisualElementRenderer where TView : View where TNativeView : class
    {
        protected ViewRenderer(Context context) => Context = context;

        protected Context Context { get; }
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }
        object IVisualElementRenderer.View => Control;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }

        /// <summary>
        /// Only stores the control, where Forms on Android also adds it as the renderer's child
        /// view.
        /// </summary>
        protected void SetNativeControl(TNativeView control) => Control = control;
    }

    /// <summary>Shows App.MainPage on the stand-in phone, with its alerts, and takes its touches.</summary>
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        readonly Dictionary<Element, IVisualElementRenderer> renderers = new Dictionary<Element, IVisualElementRenderer>();
        readonly Dictionary<string, Element> named = new Dictionary<string, Element>();
        readonly List<AlertArguments> alerts = new List<AlertArguments>();
        Application application;
        Page shown;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                alerts.Add(alert);
                Phone.Redraw();
            });
            application.MainPage.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(NavigationPage.CurrentPage)) ShowCurrentPage();
            };
            ShowCurrentPage();
        }

        void ShowCurrentPage()
        {
            var main = application.MainPage;
            var page = (main as NavigationPage)?.CurrentPage ?? main;
            if (page == shown) return;
            shown?.SendDisappearing();
            shown = page;
            main.IsPlatformEnabled = true;
            Render(page, new StringBuilder());
            main.SendAppearing();
            page.SendAppearing();
        }

        protected override void OnDestroy()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            shown?.SendDisappearing();
        }

        public override void OnBackPressed()
        {
            if (!application.MainPage.SendBackButtonPressed()) base.OnBackPressed();
        }

        public override string Screen
        {
            get
            {
                var screen = new StringBuilder();
                Render(shown, screen);
                foreach (var alert in alerts) screen.AppendLine($"!! {alert.Title}: {alert.Message} [{alert.Accept ?? alert.Cancel}]");
                return screen.ToString().TrimEnd();
            }
        }

        public override bool Touch(string[] command)
        {
            if (command[0] == "ok" && alerts.Count > 0)
            {
                var alert = alerts[alerts.Count - 1];
                alerts.Remove(alert);
                alert.SetResult(alert.Accept != null);
                return true;
            }
            if (alerts.Count > 0 || command.Length < 2) return false;
            named.Clear();
            Render(shown, new StringBuilder());
            named.TryGetValue(command[1], out var element);
            switch (element)
            {
                case Button button when command[0] == "tap":
                    ((IButtonController)button).SendClicked();
                    return true;
                case Entry entry when command[0] == "type":
                    entry.Text = command.Length > 2 ? command[2] : "";
                    return true;
                case Picker picker when command[0] == "pick":
                    picker.SelectedIndex = int.Parse(command[2]);
                    return true;
            }
            return false;
        }

        /// <summary>Each visible element, with its renderer's native view when one is registered for it.</summary>
        void Render(Element element, StringBuilder screen)
        {
            if (element is VisualElement visual)
            {
                if (!visual.IsVisible) return;
                visual.IsPlatformEnabled = true;
            }
            if (!renderers.TryGetValue(element, out var renderer))
            {
                renderers[element] = renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, this);
                renderer?.SetElement((VisualElement)element);
            }
            var text = renderer != null ? renderer.View?.ToString() : element switch
            {
                Page page => $"== {page.GetType().Name}",
                Button button => $"[{button.Text}]",
                Label label => label.Text,
                Entry entry => entry.Text,
                Picker picker => picker.SelectedItem?.ToString(),
                _ => element.ToString() == element.GetType().FullName ? null : element.ToString(),
            };
            if (element.StyleId != null) named[element.StyleId] = element;
            if (!string.IsNullOrEmpty(text) || element.StyleId != null && !(element is Layout))
                screen.AppendLine($"{element.StyleId} {text}".Trim());
            foreach (var child in ((IElementController)element).LogicalChildren) Render(child, screen);
        }
    }
}
