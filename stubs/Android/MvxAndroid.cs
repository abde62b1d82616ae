// Stand-in for MvvmCross' Android glue: the setup that builds the core app, the splash activity
// that runs it and then the app start, and the Forms activity that loads the Forms app.
using System.Threading.Tasks;
using MvvmCross.Forms.Core;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Core
{
    /// <summary>The one setup of the process, shared by the splash and the Forms activity.</summary>
    public static class MvxAndroidSetupSingleton
    {
        public static MvvmCross.Core.MvxSetup Setup { get; internal set; }
    }
}

namespace MvvmCross.Forms.Platforms.Android.Core
{
    public class MvxFormsAndroidSetup<TApplication, TFormsApplication> : MvxFormsSetup<TApplication, TFormsApplication>
        where TApplication : class, IMvxApplication, new()
        where TFormsApplication : Xamarin.Forms.Application, new()
    {
    }
}

namespace MvvmCross.Forms.Platforms.Android.Views
{
    using MvvmCross.Platforms.Android.Core;

    public class MvxFormsSplashScreenActivity<TSetup, TApplication, TFormsApplication> : global::Android.App.Activity
        where TSetup : MvvmCross.Core.MvxSetup, new()
        where TApplication : class, IMvxApplication, new()
        where TFormsApplication : Xamarin.Forms.Application, new()
    {
        protected MvxFormsSplashScreenActivity(int resourceId) { }

        /// <summary>Runs the setup once, then the app start.</summary>
        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            if (MvxAndroidSetupSingleton.Setup == null)
            {
                var setup = new TSetup();
                setup.Initialize();
                MvxAndroidSetupSingleton.Setup = setup;
            }
            RunAppStartAsync(bundle).ContinueWith(t => System.Console.Error.WriteLine(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }

        protected virtual Task RunAppStartAsync(global::Android.OS.Bundle bundle)
            => Mvx.IoCProvider.Resolve<IMvxAppStart>().StartAsync();
    }

    public class MvxFormsAppCompatActivity<TSetup, TApplication, TFormsApplication> : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
        where TSetup : MvvmCross.Core.MvxSetup, new()
        where TApplication : class, IMvxApplication, new()
        where TFormsApplication : Xamarin.Forms.Application, new()
    {
        /// <summary>Inits Forms and loads the Forms app that the setup creates.</summary>
        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            Xamarin.Forms.Forms.Init(this, bundle);
            var setup = (MvxFormsSetup<TApplication, TFormsApplication>)MvxAndroidSetupSingleton.Setup;
            LoadApplication(setup.FormsApplication ?? setup.LoadFormsApplication());
        }
    }
}
