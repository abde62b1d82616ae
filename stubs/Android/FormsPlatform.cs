// Stand-in for Xamarin.Forms.Platform.Android, run headless: Forms.Init gives Xamarin.Forms its
// platform services over the main Looper, the Forms activity hosts the app, and Platform keeps
// the page lifecycle (appearing / disappearing as pages come and go on screen) and the open
// dialogs that the user has to answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    /// <summary>
    /// Forms.Init hands Xamarin.Forms its platform services, device info, system resources, ticker
    /// and renderer registry, and does so only once. The services run posted work and timers on the
    /// main Looper. The activity attaches the application to Platform. Platform is refreshed after
    /// each piece of main-thread work: it sends appearing and disappearing to pages, gives shown
    /// elements their registered renderers, and keeps alert, action sheet and prompt dialogs listed
    /// until they are answered.
    /// </summary>
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void SetFlags(params string[] flags) => Device.SetFlags(flags);

        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            if (IsInitialized)
                return;
            // The app's assemblies are loaded up front, as on a device, so that the dependency
            // service finds every [assembly: Dependency] among them.
            LoadReferences(activity.GetType().Assembly, new HashSet<string>());
            Device.PlatformServices = new Platform.Android.AndroidPlatformServices();
            Device.Info = new Platform.Android.AndroidDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.SystemResourcesProvider>();
            Ticker.SetDefault(new Platform.Android.LooperTicker());
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }

        private static void LoadReferences(Assembly assembly, HashSet<string> seen)
        {
            foreach (var reference in assembly.GetReferencedAssemblies())
            {
                if (seen.Add(reference.FullName))
                {
                    try { LoadReferences(Assembly.Load(reference), seen); }
                    catch (System.IO.FileNotFoundException) { }
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class AndroidPlatformServices : IPlatformServices
    {
        private static global::Android.OS.Looper Main => global::Android.OS.Looper.MainLooper;

        public bool IsInvokeRequired => !Main.IsCurrentThread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Always Light in this stub; the real service reports the theme from the device
        /// configuration.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Main.Post(action);

        public Ticker CreateTicker() => new LooperTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using var md5 = MD5.Create();
            return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        /// <summary>Font sizes in dp, as Android's default theme sets them.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            // The element type and useOldSizes are ignored here and the sizes are fixed, while the
            // real service takes them from the theme's text appearances.
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Header: return 96;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using var client = new HttpClient();
            var response = await client.GetAsync(uri, cancellationToken);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync() : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorageFile();

        /// <summary>
        /// Only writes the URI to the console; the real service starts an activity to view it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("(opens " + uri + ")");

        public void QuitApplication() => global::Android.App.ActivityThread.Current?.Finish();

        /// <summary>
        /// Returns 100 by 40 for every view and ignores the constraints; the real service measures
        /// the view's native control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 40));

        /// <summary>The callback runs on the main thread until it returns false.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Main.Post(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }
    }

    /// <summary>The app's isolated store (Forms' image cache keeps its files there), a folder in the app's data folder.</summary>
    public class IsolatedStorageFile : IIsolatedStorageFile
    {
        private static readonly string Root = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), ".isolated-storage");

        private static string Full(string path) => Path.Combine(Root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    public class AndroidDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// Fixed screen sizes here; the real device info reads them from the display metrics.
        /// </summary>
        public override Size PixelScreenSize => new Size(720, 1280);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 2;
    }

    public class SystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// Gives an empty dictionary, so the Device.Styles keys that the real provider fills in are
        /// not found here.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Animation frames every 16 ms on the main thread.</summary>
    public class LooperTicker : Ticker
    {
        private Timer _timer;

        protected override void EnableTimer()
            => _timer = new Timer(_ => global::Android.OS.Looper.MainLooper.Post(() => SendSignals(-1)), null, 0, 16);

        protected override void DisableTimer() => _timer?.Dispose();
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

    public class FormsEditText : global::Android.Widget.EditText { }

    public interface IVisualElementRenderer
    {
        void SetElement(VisualElement element);
    }

    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.View, IVisualElementRenderer
        where TView : View where TNativeView : global::Android.Views.View, new()
    {
        /// <summary>
        /// The context is dropped here, unlike the real renderer, which passes it on to the Android
        /// view.
        /// </summary>
        protected ViewRenderer(global::Android.Content.Context context) { }

        public TNativeView Control { get; private set; }
        public TView Element { get; private set; }

        /// <summary>Attaches the renderer to its view, creating the native control.</summary>
        public void SetElement(TView element)
        {
            var old = Element;
            Element = element;
            // The stub creates the native control itself; real renderers create it in
            // OnElementChanged and hand it over with SetNativeControl.
            Control ??= new TNativeView();
            OnElementChanged(new ElementChangedEventArgs<TView>(old, element));
        }

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TView)element);

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }
    }

    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(global::Android.Content.Context context) : base(context) { }
    }

    public class SliderRenderer : ViewRenderer<Slider, global::Android.Widget.SeekBar>
    {
        public SliderRenderer(global::Android.Content.Context context) : base(context) { }
    }

    /// <summary>The activity that hosts a Forms application.</summary>
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        protected void LoadApplication(Application application)
        {
            Platform.Attach(application);
            application.SendStart();
        }

        /// <summary>The page stack handles back first; otherwise the activity closes.</summary>
        public override void OnBackPressed()
        {
            if (Application.Current?.MainPage?.SendBackButtonPressed() != true)
                base.OnBackPressed();
        }
    }

    /// <summary>
    /// What the screen shows: the visible pages, which get their appearing and disappearing
    /// calls as they come and go, and the open dialogs, answered by the user.
    /// </summary>
    public static class Platform
    {
        private static readonly List<object> Dialogs = new List<object>();
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Element, object> Rendered = new System.Runtime.CompilerServices.ConditionalWeakTable<Element, object>();
        private static List<Page> _visible = new List<Page>();
        private static Application _application;

        public static IReadOnlyList<object> OpenDialogs
        {
            get { lock (Dialogs) return Dialogs.ToList(); }
        }

        public static IReadOnlyList<Page> VisiblePages => _visible;

        internal static void Attach(Application application)
        {
            _application = application;
            MessagingCenter.Subscribe<Page, AlertArguments>(application, Page.AlertSignalName, (page, args) => Open(args, args.Result.Task));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(application, Page.ActionSheetSignalName, (page, args) => Open(args, args.Result.Task));
            MessagingCenter.Subscribe<Page, PromptArguments>(application, Page.PromptSignalName, (page, args) => Open(args, args.Result.Task));
            global::Android.OS.Looper.AfterWork += Refresh;
            Refresh();
        }

        private static void Open(object dialog, Task answered)
        {
            lock (Dialogs) Dialogs.Add(dialog);
            answered.ContinueWith(t => { lock (Dialogs) Dialogs.Remove(dialog); });
        }

        /// <summary>
        /// Pages now on screen, outermost first: the main page, each navigation page's current
        /// page, a master-detail page's master and detail, and the top modal page.
        /// </summary>
        public static List<Page> ComputeVisiblePages()
        {
            var pages = new List<Page>();
            var root = _application?.MainPage;
            var modal = root?.Navigation.ModalStack.LastOrDefault();
            Add(modal ?? root, pages);
            return pages;
        }

        private static void Add(Page page, List<Page> pages)
        {
            if (page == null)
                return;
            pages.Add(page);
            switch (page)
            {
                case NavigationPage navigation:
                    Add(navigation.CurrentPage, pages);
                    break;
                case MasterDetailPage masterDetail:
                    Add(masterDetail.Master, pages);
                    Add(masterDetail.Detail, pages);
                    break;
            }
        }

        /// <summary>Sends appearing and disappearing for the pages that came and went.</summary>
        public static void Refresh()
        {
            var now = ComputeVisiblePages();
            var gone = _visible.Where(p => !now.Contains(p)).Reverse().ToList();
            var come = now.Where(p => !_visible.Contains(p)).ToList();
            _visible = now;
            foreach (var page in gone)
                page.SendDisappearing();
            foreach (var page in come)
            {
                page.IsPlatformEnabled = true;
                CreateRenderers(page);
                page.SendAppearing();
            }
        }

        /// <summary>
        /// Each element of a shown page (and each added to it later) that has a renderer registered
        /// (Forms' registrar) gets that renderer, which is handed its element.
        /// </summary>
        private static void CreateRenderers(Element element)
        {
            if (Rendered.TryGetValue(element, out _))
                return;
            Rendered.Add(element, null);
            if (element is Page)
                element.DescendantAdded += (s, e) => CreateRenderers(e.Element);
            if (element is VisualElement visual && Registrar.Registered.GetHandlerTypeForObject(element) is Type rendererType
                && typeof(IVisualElementRenderer).IsAssignableFrom(rendererType))
                ((IVisualElementRenderer)Activator.CreateInstance(rendererType, global::Android.App.ActivityThread.Current)).SetElement(visual);
            foreach (var child in ((IElementController)element).LogicalChildren)
                CreateRenderers(child);
        }
    }
}
