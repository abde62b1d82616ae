using Android.App;
using Android.Content.PM;
using MvvmCross.Forms.Platforms.Android.Views;

namespace PelteRix.Droid
{
    /// <summary>
    /// The Forms host activity that the splash starts: it loads the Forms app that Setup creates.
    /// </summary>
    [Activity(Label = "PelteRix", Theme = "@style/MainTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : MvxFormsAppCompatActivity<Setup, CoreApp, App>
    {
    }
}
