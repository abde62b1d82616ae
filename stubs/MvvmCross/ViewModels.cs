// Stand-in for MvvmCross: view models, property notification, the application and its start.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised on the main thread; the task ends once the handlers ran.</summary>
        public Task RaisePropertyChanged([CallerMemberName] string whichProperty = "")
            => MvxMainThread.Run(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(whichProperty)));

        public Task RaisePropertyChanged<T>(Expression<Func<T>> property)
            => RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);

        public Task RaiseAllPropertiesChanged() => RaisePropertyChanged(string.Empty);

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> property)
            => SetProperty(ref storage, value, ((MemberExpression)property.Body).Member.Name);
    }

    public interface IMvxViewModel : INotifyPropertyChanged
    {
        void ViewAppearing();
        void ViewAppeared();
        void ViewDisappearing();
        void ViewDisappeared();
        void ViewDestroy(bool viewFinishing = true);
        void Prepare();
        Task Initialize();
    }

    public interface IMvxViewModel<in TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    public interface IMvxViewModelResult<TResult> : IMvxViewModel
    {
        TaskCompletionSource<object> CloseCompletionSource { get; set; }
    }

    public interface IMvxViewModel<in TParameter, TResult> : IMvxViewModel<TParameter>, IMvxViewModelResult<TResult>
    {
    }

    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        public virtual void ViewAppearing() { }
        public virtual void ViewAppeared() { }
        public virtual void ViewDisappearing() { }
        public virtual void ViewDisappeared() { }
        public virtual void ViewDestroy(bool viewFinishing = true) { }
        public virtual void Prepare() { }
        public virtual Task Initialize() => Task.FromResult(true);
    }

    public abstract class MvxViewModel<TParameter> : MvxViewModel, IMvxViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }

    public abstract class MvxViewModel<TParameter, TResult> : MvxViewModel<TParameter>, IMvxViewModel<TParameter, TResult>
    {
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        /// <summary>A page that goes away without a result gives the caller the default.</summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            // MvvmCross cancels the completion source at this point, while this stub completes it
            // with the default result.
            if (viewFinishing)
                CloseCompletionSource?.TrySetResult(default(TResult));
            base.ViewDestroy(viewFinishing);
        }
    }

    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
        public MvxObservableCollection() { }
        public MvxObservableCollection(IEnumerable<T> items) : base(items) { }
    }

    public interface IMvxApplication
    {
        void Initialize();
    }

    public class MvxApplication : IMvxApplication
    {
        public virtual void Initialize() { }

        protected IEnumerable<Type> CreatableTypes() => GetType().GetTypeInfo().Assembly.CreatableTypes();

        protected void RegisterCustomAppStart<TMvxAppStart>() where TMvxAppStart : class, IMvxAppStart
            => Mvx.IoCProvider.LazyConstructAndRegisterSingleton(typeof(IMvxAppStart), typeof(TMvxAppStart));
    }

    public interface IMvxAppStart
    {
        Task StartAsync(object hint = null);
        bool IsStarted { get; }
    }

    public abstract class MvxAppStart : IMvxAppStart
    {
        protected MvxAppStart(IMvxApplication application, IMvxNavigationService navigationService)
        {
            Application = application;
            NavigationService = navigationService;
        }

        protected IMvxApplication Application { get; }
        protected IMvxNavigationService NavigationService { get; }
        public bool IsStarted { get; private set; }

        /// <summary>
        /// MvvmCross returns at once when a start has already begun, and it reports IsStarted as
        /// soon as the start begins. This stub navigates again on every call and sets IsStarted
        /// only after the first navigation has finished.
        /// </summary>
        public async Task StartAsync(object hint = null)
        {
            await NavigateToFirstViewModel(hint);
            IsStarted = true;
        }

        protected abstract Task NavigateToFirstViewModel(object hint = null);
    }
}
