// Stand-in for the Xamarin.Forms Android platform (Xamarin.Forms.Platform.Android): Forms.Init, the
// activity that hosts the app, and the part of the platform that shows pages. Nothing is drawn: pages
// and dialogs are written to the device log, and the person holding the phone (StandIn.DeviceUser)
// answers the dialogs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using StandIn;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Context = Android.Content.Context;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        static readonly object _dialogs = new object();
        static bool _subscribed;

        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            if (_subscribed)
                return;
            _subscribed = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(_dialogs, Page.AlertSignalName, (page, args) =>
                DeviceUser.Show($"Alert: {args.Title} | {args.Message} [{args.Accept}|{args.Cancel}]", button => args.SetResult(button == args.Accept)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(_dialogs, Page.ActionSheetSignalName, (page, args) =>
                DeviceUser.Show($"ActionSheet: {args.Title} [{string.Join("|", args.Buttons)}|{args.Cancel}]", args.SetResult));
        }

        class AndroidPlatformServices : IPlatformServices
        {
            static readonly HttpClient _http = new HttpClient();

            public bool IsInvokeRequired => !MainLooper.Instance.IsCurrent;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// This stub always reports Light, whereas Xamarin.Forms on Android reports the theme
            /// selected by the device's night mode setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => MainLooper.Instance.Post(_ => action(), null);
            public Ticker CreateTicker() => new LooperTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => _http.GetStreamAsync(uri, cancellationToken);
            public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();
            /// <summary>
            /// This stub returns an empty SizeRequest for every view, unlike Xamarin.Forms on
            /// Android, which measures the view's native renderer against the given constraints.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
            /// <summary>
            /// This stub only writes the URI to the log, whereas the real platform starts an
            /// Android activity with a view intent for it.
            /// </summary>
            public void OpenUriAction(Uri uri) => DeviceLog.Write("OpenUri: " + uri.OriginalString);
            /// <summary>
            /// This stub only writes to the log; the real platform finishes the hosting activity.
            /// </summary>
            public void QuitApplication() => DeviceLog.Write("QuitApplication");

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    default: return 14;
                }
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => MainLooper.Instance.Post(__ =>
                {
                    if (callback())
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else
                        timer.Dispose();
                }, null), null, interval, Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>The app's own files, in its personal folder.</summary>
        class AppStorage : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        class LooperTicker : Ticker
        {
            Timer _timer;
            protected override void EnableTimer() => _timer = new Timer(_ => MainLooper.Instance.Post(__ => SendSignals(-1), null), null, 16, 16);
            protected override void DisableTimer() => _timer?.Dispose();
        }

        class AndroidDeviceInfo : DeviceInfo
        {
            /// <summary>
            /// The screen size and scaling factor are fixed here, unlike Xamarin.Forms, which reads
            /// them from the device's display metrics.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// This stub returns an empty dictionary; the real provider fills it with the
            /// platform's named text styles, such as TitleStyle and BodyStyle.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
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

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        void SetElement(VisualElement element);
    }

    public class ButtonRenderer : global::Android.Views.View, IVisualElementRenderer
    {
        public ButtonRenderer(Context context) : base(context) { }

        public Button Element { get; private set; }
        public global::Android.Widget.Button Control { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (Button)element;
            OnElementChanged(new ElementChangedEventArgs<Button>(old, Element));
        }

        /// <summary>
        /// This stub only creates the native button and routes its Click to SendClicked. Unlike the
        /// real ButtonRenderer, it copies no text, colour or font from the Forms Button to the
        /// control.
        /// </summary>
        protected virtual void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            if (Control != null)
                return;
            Control = new global::Android.Widget.Button(Context);
            Control.Click += (sender, args) => ((IButtonController)Element).SendClicked();
        }
    }

    public class FormsAppCompatActivity : Activity
    {
        Application _application;
        bool _started;

        protected void LoadApplication(Application application)
        {
            _application = application;
            Xamarin.Forms.Application.Current = application;
            Platform.Attach(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_started)
                _application?.SendResume();
            else
                _application?.SendStart();
            _started = true;
            if (_application != null)
                DeviceLog.Write("Properties: " + string.Join(", ", _application.Properties.Select(p => $"{p.Key}={p.Value}")));
        }

        protected override void OnResume()
        {
            base.OnResume();
            Platform.Update(_application);
        }
    }

    /// <summary>
    /// Shows the application's pages: marks each element IsPlatformEnabled as it joins, creates the
    /// renderers that [ExportRenderer] names, and sends Appearing and Disappearing as pages are
    /// shown and hidden (MainPage replaced, push, pop, tab, Detail or menu change, modals).
    /// </summary>
    public static class Platform
    {
        static readonly ConditionalWeakTable<Element, object> _joined = new ConditionalWeakTable<Element, object>();
        static Application _application;
        static List<Page> _shown = new List<Page>();

        public static IVisualElementRenderer GetRenderer(VisualElement element) =>
            _joined.TryGetValue(element, out var renderer) ? renderer as IVisualElementRenderer : null;

        internal static void Attach(Application application)
        {
            _application = application;
            _shown = new List<Page>();
            application.DescendantAdded += (sender, e) => Join(e.Element);
            application.ModalPushed += (sender, e) => { Join(e.Modal); Update(application); };
            application.ModalPopped += (sender, e) => Update(application);
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    Join(application.MainPage);
                    Update(application);
                }
            };
            Join(application.MainPage);
        }

        internal static void Update(Application application)
        {
            if (application != _application || application.MainPage == null)
                return;
            var shown = Shown(application.MainPage.Navigation.ModalStack.LastOrDefault() ?? application.MainPage).ToList();
            foreach (var page in _shown.Except(shown).Reverse())
                page.SendDisappearing();
            var appearing = shown.Except(_shown).ToList();
            _shown = shown;
            foreach (var page in appearing)
            {
                if (!string.IsNullOrEmpty(page.Title))
                    DeviceLog.Write("Page: " + page.Title);
                page.SendAppearing();
            }
        }

        static IEnumerable<Page> Shown(Page page)
        {
            if (page == null)
                yield break;
            yield return page;
            var inner = page is FlyoutPage flyout ? (flyout.IsPresented ? new[] { flyout.Flyout, flyout.Detail } : new[] { flyout.Detail })
                : page is IPageContainer<Page> container ? new[] { container.CurrentPage } : new Page[0];
            foreach (var child in inner.SelectMany(Shown))
                yield return child;
        }

        static void Join(Element element)
        {
            if (element == null || _joined.TryGetValue(element, out _))
                return;
            object renderer = null;
            if (element is VisualElement visual)
            {
                visual.IsPlatformEnabled = true;
                var type = Registrar.Registered.GetHandlerType(element.GetType());
                if (type != null && typeof(IVisualElementRenderer).IsAssignableFrom(type))
                {
                    renderer = Activator.CreateInstance(type, Forms.Context);
                    ((IVisualElementRenderer)renderer).SetElement(visual);
                }
            }
            _joined.Add(element, renderer ?? new object());
            var application = _application;
            if (element is Page page)
                page.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "CurrentPage" || e.PropertyName == "Detail" || e.PropertyName == "IsPresented")
                        Update(application);
                };
            foreach (var child in element.LogicalChildren)
                Join(child);
        }
    }
}
