/*
 * Launcher activity that shows the splash theme in portrait and starts MainActivity while
 * MvvmCross runs app startup; NoHistory keeps it off the back stack.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using MvvmCross.Forms.Platforms.Android.Views;

namespace PelteRix.Droid
{
    [Activity(Label = "PelteRix"
        ,MainLauncher = true
        , NoHistory = true
        , ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait
        , Theme = "@style/Theme.Splash"
        )]
    public class SplashScreen : MvxFormsSplashScreenActivity<Setup, CoreApp, App>
    {
        public SplashScreen()
            : base(0)
        {
            
        }

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            // Forms flags only take effect before Forms is initialised, so this call comes ahead
            // of the base OnCreate.
            Xamarin.Forms.Forms.SetFlags("SwipeView_Experimental");

            base.OnCreate(bundle);
            
            // If this activity is launched into a task that already has other activities, it
            // closes instead of starting the app a second time.
            if (!IsTaskRoot)
            {
                Finish();
            }
        }

        protected override System.Threading.Tasks.Task RunAppStartAsync(Android.OS.Bundle bundle)
        {
            
            
            // MvxForms only works after having a main activity which is a FormsApplicationActivity
            StartActivity(typeof(MainActivity));
            // App startup still runs through the base after MainActivity is launched.
            return base.RunAppStartAsync(bundle);
        }
    }
}
