using System;
using System.IO;
using Android.OS;
using MvvmCross;

namespace PelteRix.Tests
{
    /// <summary>
    /// The app's own classes as the program joins them, in this process: Forms on the Android
    /// stand-in, the container from PelteRix.Droid's Setup (CoreApp.Initialize, AppContainer), a
    /// new data folder, and the server stand-in as the backend.
    /// </summary>
    public static class InProcess
    {
        private static readonly object Gate = new object();
        private static bool _started;

        public static void Start()
        {
            lock (Gate)
            {
                if (_started)
                    return;
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
                Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("pelterix-tests").FullName);
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                // The app's main thread: a thread of its own that runs the loop.
                using (var ready = new System.Threading.ManualResetEventSlim())
                {
                    new System.Threading.Thread(() =>
                    {
                        var looper = Looper.PrepareMainLooper();
                        ready.Set();
                        while (true)
                            looper.RunFor(1000);
                    }) { IsBackground = true }.Start();
                    ready.Wait();
                }
                Xamarin.Forms.Forms.Init(new Droid.MainActivity(), null);
                new Droid.Setup().Initialize();
                App.API_BASE_URL = Harness.ServerUrl;
                App.API_KEY = Harness.ApiKey;
                App.DEVICE_ID = "HH01";
                App.APP_USE_EF_APIS = true;
                App.LOGGEDIN_EMPLOYEE_ID = "7";
                App.BADGE_NUMBER = "1001";
                _started = true;
            }
        }

        public static T Resolve<T>() where T : class
        {
            Start();
            return Mvx.IoCProvider.Resolve<T>();
        }
    }
}
