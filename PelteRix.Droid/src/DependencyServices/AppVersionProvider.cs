/*
 * Reports the installed package's version code and version name as strings, for the
 * IAppVersionProvider dependency service. PackageInfo is read once, in the constructor.
 */
using PelteRix.DependencyServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Android.Content.PM;
using Xamarin.Forms.Platform.Android;

[assembly: Dependency(typeof(PelteRix.Droid.DependencyServices.AppVersionProvider))]

namespace PelteRix.Droid.DependencyServices
{
    public class AppVersionProvider
        : IAppVersionProvider
    {

        private readonly PackageInfo _packageInfo;

        public AppVersionProvider()
        {
            var context = Android.App.Application.Context;
            _packageInfo = context.PackageManager.GetPackageInfo(context.PackageName, 0);
        }
        public string GetBuildNumber()
        {
            // The integer version code becomes its decimal string, e.g. 12 gives "12".
            return _packageInfo.VersionCode.ToString();
        }

        public string GetVersionNumber()
        {
            return _packageInfo.VersionName;
        }
    }
}
