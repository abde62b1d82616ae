// Stand-in for Android (Mono.Android): the members of the Android, Java and AndroidX APIs that
// PelteRix.Droid calls. Activities run on the main Looper; toasts, tones and sounds are recorded so
// that the host that plays the phone can show them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public global::Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public string Theme { get; set; }
    }

    /// <summary>The app's process-wide context, read from the app's AndroidManifest.xml.</summary>
    public class Application : global::Android.Content.Context
    {
        public static global::Android.Content.Context Context { get; } = new Application();
    }

    public class Activity : global::Android.Content.Context
    {
        public bool IsTaskRoot => ActivityThread.Activities.FirstOrDefault() == this;
        public bool IsFinishing { get; private set; }

        /// <summary>
        /// Empty here. On Android the base OnCreate, OnStart and OnResume do framework work, and an
        /// override that does not call them throws.
        /// </summary>
        protected virtual void OnCreate(global::Android.OS.Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }

        /// <summary>The hardware back key; by default the activity closes.</summary>
        public virtual void OnBackPressed() => Finish();

        /// <summary>
        /// The activity leaves the stack at once, with no lifecycle callbacks. Android finishes it
        /// later and calls OnPause, OnStop and OnDestroy.
        /// </summary>
        public void Finish()
        {
            IsFinishing = true;
            ActivityThread.Remove(this);
        }

        internal void Create(global::Android.OS.Bundle bundle)
        {
            OnCreate(bundle);
            OnStart();
            OnResume();
        }
    }

    /// <summary>Starts activities and keeps the task's back stack.</summary>
    public static class ActivityThread
    {
        private static readonly List<Activity> Stack = new List<Activity>();

        public static IReadOnlyList<Activity> Activities => Stack.ToList();
        public static Activity Current => Stack.LastOrDefault();

        /// <summary>What the launcher does: the activity marked MainLauncher in the app assembly.</summary>
        public static Activity LaunchMain(Assembly app)
        {
            // An installed app has its data folder.
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            var launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            return Start(launcher, null);
        }

        internal static Activity Start(Type type, Activity from)
        {
            var activity = (Activity)Activator.CreateInstance(type);
            Stack.Add(activity);
            // The new activity is created, started and resumed before Start returns, and the
            // previous one gets no OnPause. On Android, StartActivity only queues the launch.
            activity.Create(null);
            // An activity without history closes once the user has left it.
            if (from != null && from.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                global::Android.OS.Looper.MainLooper.Post(from.Finish);
            return activity;
        }

        internal static void Remove(Activity activity) => Stack.Remove(activity);
    }
}

namespace Android.Content
{
    public class Context
    {
        private static XElement _manifest;

        internal static XElement Manifest => _manifest ??= XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;

        public string PackageName => (string)Manifest.Attribute("package");
        public global::Android.Content.Res.AssetManager Assets { get; } = new global::Android.Content.Res.AssetManager();
        public global::Android.Content.PM.PackageManager PackageManager { get; } = new global::Android.Content.PM.PackageManager();
        public global::Android.Content.Res.Resources.Theme Theme { get; } = new global::Android.Content.Res.Resources.Theme();

        public void StartActivity(Type type) => global::Android.App.ActivityThread.Start(type, this as global::Android.App.Activity);

        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => BroadcastReceiver.Register(receiver, filter);
        public void UnregisterReceiver(BroadcastReceiver receiver) => BroadcastReceiver.Unregister(receiver);

        /// <summary>Delivered on the main thread to each receiver whose filter names the action.</summary>
        public void SendBroadcast(Intent intent) => BroadcastReceiver.Deliver(this, intent);
    }

    public class Intent
    {
        private readonly Dictionary<string, string> _extras = new Dictionary<string, string>();

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }

        public Intent PutExtra(string name, string value)
        {
            _extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var value) ? value : null;
    }

    public class IntentFilter
    {
        public IntentFilter(string action)
        {
            Action = action;
        }

        public string Action { get; }
    }

    public abstract class BroadcastReceiver
    {
        private static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> Receivers = new List<(BroadcastReceiver, IntentFilter)>();

        public abstract void OnReceive(Context context, Intent intent);

        internal static void Register(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (Receivers) Receivers.Add((receiver, filter));
        }

        internal static void Unregister(BroadcastReceiver receiver)
        {
            lock (Receivers) Receivers.RemoveAll(r => r.Receiver == receiver);
        }

        internal static void Deliver(Context context, Intent intent)
        {
            List<BroadcastReceiver> targets;
            lock (Receivers) targets = Receivers.Where(r => r.Filter.Action == intent.Action).Select(r => r.Receiver).ToList();
            foreach (var receiver in targets)
                global::Android.OS.Looper.MainLooper.Post(() => receiver.OnReceive(context, intent));
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified, Portrait, Landscape }

    [Flags]
    public enum PackageInfoFlags { None = 0 }

    public class PackageInfo
    {
        public int VersionCode { get; internal set; }
        public string VersionName { get; internal set; }
    }

    public class PackageManager
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        /// <summary>
        /// A package other than the manifest's throws InvalidOperationException here, where Android
        /// throws PackageManager.NameNotFoundException.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var manifest = global::Android.Content.Context.Manifest;
            if ((string)manifest.Attribute("package") != packageName)
                throw new InvalidOperationException("Package not installed: " + packageName);
            return new PackageInfo
            {
                VersionCode = (int)manifest.Attribute(AndroidNs + "versionCode"),
                VersionName = (string)manifest.Attribute(AndroidNs + "versionName")
            };
        }
    }
}

namespace Android.Content.Res
{
    public class AssetFileDescriptor
    {
        public global::Java.IO.FileDescriptor FileDescriptor { get; internal set; }
        public long StartOffset => 0;
        public long Length { get; internal set; }
        public void Close() { }
    }

    /// <summary>The app's assets: the files in Assets/ beside the app.</summary>
    public class AssetManager
    {
        public AssetFileDescriptor OpenFd(string fileName)
        {
            var path = Path.Combine(AppContext.BaseDirectory, "Assets", fileName);
            if (!File.Exists(path))
                throw new global::Java.IO.FileNotFoundException(fileName);
            return new AssetFileDescriptor { FileDescriptor = new global::Java.IO.FileDescriptor(path), Length = new FileInfo(path).Length };
        }
    }

    public class Resources
    {
        public class Theme
        {
        }

        /// <summary>
        /// Every id gives a new blank drawable here, where Android throws
        /// Resources.NotFoundException for an id it does not know.
        /// </summary>
        public global::Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme) => new global::Android.Graphics.Drawables.Drawable();
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb)
        {
            ToArgb = argb;
        }

        public int ToArgb { get; }
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Gray => new Color(unchecked((int)0xFF888888));
        public static Color Argb(int a, int r, int g, int b) => new Color((a << 24) | (r << 16) | (g << 8) | b);
        /// <summary>
        /// Full alpha is forced on, so an eight-digit #AARRGGBB value loses its alpha, and colour
        /// names such as red throw FormatException. Android's ParseColor keeps the given alpha and
        /// accepts those names.
        /// </summary>
        public static Color ParseColor(string color) => new Color(unchecked((int)(0xFF000000 | Convert.ToUInt32(color.TrimStart('#'), 16))));
    }

    public class PorterDuff
    {
        public sealed class Mode
        {
            public static Mode SrcIn { get; } = new Mode();
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        public void SetColorFilter(global::Android.Graphics.Color color, global::Android.Graphics.PorterDuff.Mode mode) { }
    }
}

namespace Android.Media
{
    public enum Stream { Notification, Alarm }

    public enum Tone { CdmaAlertCallGuard, CdmaSoftErrorLite, SupError }

    /// <summary>Tones are recorded (Played) for the host to report.</summary>
    public class ToneGenerator
    {
        public static readonly List<string> Played = new List<string>();

        public ToneGenerator(Stream stream, int volume) { }

        public bool StartTone(Tone tone, int durationMs)
        {
            lock (Played) Played.Add(tone.ToString());
            return true;
        }

        public void Release() { }
    }

    public class MediaPlayer
    {
        private string _source;

        public event EventHandler Prepared;
        public event EventHandler Completion;

        public void SetDataSource(global::Java.IO.FileDescriptor fd, long offset, long length) => _source = fd.Path;
        public void Prepare() => Prepared?.Invoke(this, EventArgs.Empty);

        public void Start()
        {
            lock (ToneGenerator.Played) ToneGenerator.Played.Add(Path.GetFileName(_source));
            // Completion fires as soon as playback starts, where Android raises it only when
            // playback ends.
            Completion?.Invoke(this, EventArgs.Empty);
        }

        public void Release() => _source = null;
    }
}

namespace Android.Net
{
    public class SSLSessionCache { }

    public static class SSLCertificateSocketFactory
    {
        public static global::Javax.Net.Ssl.SSLSocketFactory GetInsecure(int handshakeTimeoutMillis, SSLSessionCache cache) => new global::Javax.Net.Ssl.SSLSocketFactory();
    }
}

namespace Android.OS
{
    public class Bundle { }

    public enum BuildVersionCodes { P = 28, Q = 29, R = 30, S = 31 }

    /// <summary>What this phone says about itself.</summary>
    public static class Build
    {
        /// <summary>
        /// Fixed values on whatever machine runs this; on a device they come from the hardware and
        /// its system image.
        /// </summary>
        public static string Serial => "SIM-HH-0001";
        public static string Model => "TC52";
        public static string Manufacturer => "Zebra Technologies";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
            public static string Release => "11";
        }
    }
}

namespace Android.OS.Storage
{
    public class StorageManager { }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.Text
{
    public interface ISpanned : global::Java.Lang.ICharSequence { }
}

namespace Android.Views
{
    public class View
    {
        public global::Android.Graphics.Drawables.Drawable Background { get; set; } = new global::Android.Graphics.Drawables.Drawable();
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public global::Android.Content.Context Context => global::Android.App.Application.Context;
        public global::Android.Content.Res.Resources Resources { get; } = new global::Android.Content.Res.Resources();

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        /// <summary>
        /// Any id gives a new view and never null. Android returns the existing view from the
        /// layout, or null when none has that id.
        /// </summary>
        public T FindViewById<T>(int id) where T : View => Activator.CreateInstance<T>();
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short, Long }

    public class TextView : global::Android.Views.View
    {
        public void SetTextColor(global::Android.Graphics.Color color) { }
    }

    public class EditText : TextView
    {
        public void SetHintTextColor(global::Android.Graphics.Color color) { }
    }

    public class SeekBar : global::Android.Views.View
    {
        public bool SplitTrack { get; set; }
        public void SetProgressDrawableTiled(global::Android.Graphics.Drawables.Drawable drawable) { }
        public void SetThumb(global::Android.Graphics.Drawables.Drawable drawable) { }
    }

    /// <summary>A toast stays in Showing for its length (2 s short, 3.5 s long).</summary>
    public class Toast
    {
        private static readonly List<(string Text, DateTime Until)> Shown = new List<(string, DateTime)>();
        private readonly string _text;
        private readonly ToastLength _length;

        private Toast(string text, ToastLength length)
        {
            _text = text;
            _length = length;
        }

        public global::Android.Views.View View { get; } = new TextView();

        public static Toast MakeText(global::Android.Content.Context context, string text, ToastLength length) => new Toast(text, length);
        public static Toast MakeText(global::Android.Content.Context context, global::Java.Lang.ICharSequence text, ToastLength length) => new Toast(text.ToString(), length);

        public void Show()
        {
            lock (Shown) Shown.Add((_text, DateTime.Now.AddMilliseconds(_length == ToastLength.Long ? 3500 : 2000)));
        }

        public static IList<string> Showing
        {
            get
            {
                lock (Shown)
                {
                    Shown.RemoveAll(t => t.Until < DateTime.Now);
                    return Shown.Select(t => t.Text).ToList();
                }
            }
        }
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Id
        {
            public const int Message = 16908299;
        }
    }
}

namespace AndroidX.Core.Text
{
    public static class HtmlCompat
    {
        public const int FromHtmlModeLegacy = 0;

        /// <summary>Keeps the text and drops the markup.</summary>
        public static global::Android.Text.ISpanned FromHtml(string source, int flags)
            => new Spanned(System.Text.RegularExpressions.Regex.Replace(source, "<[^>]*>", string.Empty).Trim());

        private class Spanned : global::Java.Lang.Object, global::Android.Text.ISpanned
        {
            private readonly string _text;

            public Spanned(string text)
            {
                _text = text;
            }

            /// <summary>
            /// Only the tags are removed, so entities such as &amp;amp; stay as written and line
            /// breaks are dropped; Android's FromHtml decodes entities and turns br into new lines.
            /// </summary>
            public override string ToString() => _text;
        }
    }
}

namespace Java.Lang
{
    public class Object { }

    public interface ICharSequence { }
}

namespace Java.IO
{
    public class FileDescriptor
    {
        public FileDescriptor(string path)
        {
            Path = path;
        }

        internal string Path { get; }
    }

    public class FileNotFoundException : System.IO.FileNotFoundException
    {
        public FileNotFoundException(string message) : base(message) { }
    }
}

namespace Javax.Net.Ssl
{
    public class SSLSocketFactory { }

    public class HttpsURLConnection { }

    public interface ISSLSession { }

    public interface IHostnameVerifier
    {
        bool Verify(string hostname, ISSLSession session);
    }
}

namespace Xamarin.Android.Net
{
    /// <summary>The platform's HTTP handler; certificate checks go through its hooks.</summary>
    public class AndroidClientHandler : System.Net.Http.HttpClientHandler
    {
        public AndroidClientHandler()
        {
            ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) =>
                errors == System.Net.Security.SslPolicyErrors.None
                || (GetSSLHostnameVerifier(new global::Javax.Net.Ssl.HttpsURLConnection())?.Verify(message.RequestUri.Host, null) ?? false);
        }

        /// <summary>
        /// Never called here, unlike in the Android handler, which uses the factory it returns for
        /// HTTPS connections; here only the hostname verifier can accept a certificate that failed
        /// the .NET checks.
        /// </summary>
        protected virtual global::Javax.Net.Ssl.SSLSocketFactory ConfigureCustomSSLSocketFactory(global::Javax.Net.Ssl.HttpsURLConnection connection) => null;

        protected virtual global::Javax.Net.Ssl.IHostnameVerifier GetSSLHostnameVerifier(global::Javax.Net.Ssl.HttpsURLConnection connection) => null;
    }
}
