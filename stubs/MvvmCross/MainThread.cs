// Stand-in for MvvmCross: the main-thread dispatcher, over Xamarin.Forms' Device (the host sets its platform services).
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MvvmCross.Base
{
    public static class MvxMainThread
    {
        public static bool IsMainThread => Device.PlatformServices == null || !Device.IsInvokeRequired;

        /// <summary>Runs the action on the main thread: at once when already there, else queued.</summary>
        public static Task Run(Action action) => RunAsync(() => { action(); return Task.FromResult(true); });

        public static Task<T> RunAsync<T>(Func<Task<T>> action)
        {
            if (IsMainThread)
                return action();
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Device.BeginInvokeOnMainThread(async () =>
            {
                try { done.SetResult(await action()); }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task;
        }
    }
}
