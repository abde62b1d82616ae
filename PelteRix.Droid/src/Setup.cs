/*
 * MvvmCross Forms setup for Android built on CoreApp and App; its Forms application comes from the
 * base implementation.
 */
using MvvmCross;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.IoC;
using MvvmCross.Forms.Platforms.Android.Core;
using MvvmCross.Forms.Presenters;

namespace PelteRix.Droid
{
    public class Setup : MvxFormsAndroidSetup<CoreApp, App>
	{
        protected override Xamarin.Forms.Application CreateFormsApplication() => base.CreateFormsApplication();
    }
}
