// Stand-in for Acr.UserDialogs: confirms go through Xamarin.Forms' page dialogs, so whatever hosts
// Forms shows them and returns the answer; the loading text and toasts stay readable for the host.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public enum ToastPosition { Bottom, Top }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
    }

    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; }
        public Color BackgroundColor { get; set; }
        public Color MessageTextColor { get; set; }
        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(3);
        public ToastPosition Position { get; set; }
    }

    public interface IUserDialogs
    {
        Task<bool> ConfirmAsync(ConfirmConfig config);
        IDisposable Loading(string title = "Loading...");
        IDisposable Toast(ToastConfig config);
    }

    public class UserDialogs : IUserDialogs
    {
        /// <summary>
        /// This instance works without any set-up call; on Android, Acr.UserDialogs needs
        /// UserDialogs.Init with an activity before Instance can be used.
        /// </summary>
        public static IUserDialogs Instance { get; } = new UserDialogs();

        private readonly List<string> _loading = new List<string>();
        private readonly List<ToastConfig> _toasts = new List<ToastConfig>();

        /// <summary>The loading text now shown, or null.</summary>
        public string LoadingText
        {
            get { lock (_loading) return _loading.Count == 0 ? null : _loading[_loading.Count - 1]; }
        }

        /// <summary>The toasts still within their duration.</summary>
        public IList<ToastConfig> OpenToasts
        {
            get { lock (_toasts) return _toasts.ToArray(); }
        }

        /// <summary>An empty CancelText makes an OK-only alert, which answers true.</summary>
        public Task<bool> ConfirmAsync(ConfirmConfig config)
        {
            var answer = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var page = Application.Current.MainPage;
                    if (string.IsNullOrEmpty(config.CancelText))
                    {
                        await page.DisplayAlert(config.Title, config.Message, config.OkText);
                        answer.SetResult(true);
                    }
                    else
                    {
                        answer.SetResult(await page.DisplayAlert(config.Title, config.Message, config.OkText, config.CancelText));
                    }
                }
                catch (Exception e)
                {
                    answer.SetException(e);
                }
            });
            return answer.Task;
        }

        public IDisposable Loading(string title = "Loading...")
        {
            lock (_loading) _loading.Add(title);
            return new Disposer(() => { lock (_loading) _loading.Remove(title); });
        }

        public IDisposable Toast(ToastConfig config)
        {
            lock (_toasts) _toasts.Add(config);
            var shown = new Disposer(() => { lock (_toasts) _toasts.Remove(config); });
            Task.Delay(config.Duration).ContinueWith(t => shown.Dispose());
            return shown;
        }

        private class Disposer : IDisposable
        {
            private Action _action;

            public Disposer(Action action)
            {
                _action = action;
            }

            public void Dispose()
            {
                _action?.Invoke();
                _action = null;
            }
        }
    }
}
