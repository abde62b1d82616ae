// Stand-in for the Xamarin.Essentials members the app calls (the served portable build throws for
// them). Device facts are read from the host that runs the app, Android's Build and PackageManager,
// as Essentials does on Android; the main thread is Xamarin.Forms' one.
using System;
using System.Net.NetworkInformation;
using System.Reflection;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
    }

    public static class Connectivity
    {
        /// <summary>
        /// Here only Internet or None can come back; Xamarin.Essentials can also report Local,
        /// ConstrainedInternet or Unknown.
        /// </summary>
        public static NetworkAccess NetworkAccess => NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public static class DeviceInfo
    {
        public static string Model => AndroidHost.Static("Android.OS.Build", "Model") as string;
        public static string Manufacturer => AndroidHost.Static("Android.OS.Build", "Manufacturer") as string;
        public static string VersionString => AndroidHost.Static("Android.OS.Build+VERSION", "Release") as string;
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public static class AppInfo
    {
        public static string VersionString
        {
            get
            {
                var context = AndroidHost.Static("Android.App.Application", "Context");
                var packageInfo = AndroidHost.Member(context, "PackageManager")
                    .GetType().GetMethod("GetPackageInfo")
                    .Invoke(AndroidHost.Member(context, "PackageManager"), new object[] { AndroidHost.Member(context, "PackageName"), 0 });
                return AndroidHost.Member(packageInfo, "VersionName") as string;
            }
        }
    }

    public readonly struct DevicePlatform
    {
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public override string ToString() => _name;
    }

    internal static class AndroidHost
    {
        public static object Static(string typeName, string member)
            => Read(Type.GetType(typeName + ", Mono.Android", true), null, member);

        public static object Member(object target, string member) => Read(target.GetType(), target, member);

        private static object Read(Type type, object target, string member)
        {
            var flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;
            var property = type.GetProperty(member, flags);
            return property != null ? property.GetValue(target) : type.GetField(member, flags).GetValue(target);
        }
    }
}
