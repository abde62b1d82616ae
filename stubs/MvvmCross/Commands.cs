// Stand-in for MvvmCross: commands (sync and async, with and without a parameter).
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
        void Execute();
        bool CanExecute();
        void RaiseCanExecuteChanged();
    }

    public interface IMvxCommand<T> : IMvxCommand
    {
        void Execute(T parameter);
        bool CanExecute(T parameter);
    }

    public interface IMvxAsyncCommand : IMvxCommand
    {
        Task ExecuteAsync(object parameter = null);
    }

    public interface IMvxAsyncCommand<T> : IMvxCommand<T>
    {
        Task ExecuteAsync(T parameter);
    }

    public abstract class MvxCommandBase
    {
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// The event is raised on the calling thread in this stub, while MvvmCross by default
        /// raises it on the main thread.
        /// </summary>
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// A bound parameter of another convertible type (a XAML string, say) is converted to T;
        /// one that is not a T at all (a binding not yet resolved) gives the default.
        /// </summary>
        protected static T Convert<T>(object parameter)
        {
            if (parameter is T typed)
                return typed;
            if (parameter is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)))
                return (T)System.Convert.ChangeType(parameter, typeof(T));
            return default(T);
        }
    }

    public class MvxCommand : MvxCommandBase, IMvxCommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute() => _canExecute == null || _canExecute();
        public bool CanExecute(object parameter) => CanExecute();

        public void Execute()
        {
            if (CanExecute())
                _execute();
        }

        public void Execute(object parameter) => Execute();
    }

    public class MvxCommand<T> : MvxCommandBase, IMvxCommand<T>
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(T parameter) => _canExecute == null || _canExecute(parameter);
        public bool CanExecute() => CanExecute(default(T));
        public bool CanExecute(object parameter) => CanExecute(Convert<T>(parameter));

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
                _execute(parameter);
        }

        public void Execute() => Execute(default(T));
        public void Execute(object parameter) => Execute(Convert<T>(parameter));
    }

    public class MvxAsyncCommand : MvxCommandBase, IMvxAsyncCommand
    {
        private readonly Func<CancellationToken, Task> _execute;
        private readonly Func<bool> _canExecute;

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null)
            : this(token => execute(), canExecute) { }

        public MvxAsyncCommand(Func<CancellationToken, Task> execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute() => _canExecute == null || _canExecute();
        public bool CanExecute(object parameter) => CanExecute();

        /// <summary>
        /// Each run here gets CancellationToken.None, and a run under way does not stop another
        /// from starting; the MvvmCross command passes a token that its Cancel can cancel and,
        /// unless concurrent runs are allowed, reports CanExecute as false while a run is in
        /// progress.
        /// </summary>
        public Task ExecuteAsync(object parameter = null)
            => CanExecute() ? _execute(CancellationToken.None) : Task.FromResult(false);

        // Fire and forget, as a command bound to a view is.
        public void Execute() => ExecuteAsync();
        public void Execute(object parameter) => ExecuteAsync(parameter);
    }

    public class MvxAsyncCommand<T> : MvxCommandBase, IMvxAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(T parameter) => _canExecute == null || _canExecute(parameter);
        public bool CanExecute() => CanExecute(default(T));
        public bool CanExecute(object parameter) => CanExecute(Convert<T>(parameter));

        public Task ExecuteAsync(T parameter) => CanExecute(parameter) ? _execute(parameter) : Task.FromResult(false);

        public void Execute(T parameter) => ExecuteAsync(parameter);
        public void Execute() => ExecuteAsync(default(T));
        public void Execute(object parameter) => ExecuteAsync(Convert<T>(parameter));
    }
}
