// Stand-in for MvvmCross: the navigation service. It builds the view model through IoC, prepares
// and initializes it, and hands its page to the Forms presenter; all on the main thread.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Base;
using MvvmCross.Forms.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation
{
    public interface IMvxNavigationService
    {
        Task<bool> Navigate<TViewModel>() where TViewModel : IMvxViewModel;
        Task<bool> Navigate(Type viewModelType);
        Task<bool> Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>;
        Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param) where TViewModel : IMvxViewModel<TParameter, TResult>;
        Task<bool> Close(IMvxViewModel viewModel);
        Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result);
    }

    /// <summary>
    /// Unlike the MvvmCross navigation service, this stub raises no WillNavigate, DidNavigate,
    /// WillClose or DidClose events, and its methods take no presentation bundle or cancellation
    /// token.
    /// </summary>
    public class MvxNavigationService : IMvxNavigationService
    {
        // View models closed before their page was shown (Initialize may close at once).
        private readonly ConditionalWeakTable<IMvxViewModel, object> _closedEarly = new ConditionalWeakTable<IMvxViewModel, object>();

        public Task<bool> Navigate<TViewModel>() where TViewModel : IMvxViewModel => Navigate(typeof(TViewModel));

        public Task<bool> Navigate(Type viewModelType) => Show(viewModelType, viewModel => { });

        public Task<bool> Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>
            => Show(typeof(TViewModel), viewModel => ((IMvxViewModel<TParameter>)viewModel).Prepare(param));

        public async Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param) where TViewModel : IMvxViewModel<TParameter, TResult>
        {
            var result = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            await Show(typeof(TViewModel), viewModel =>
            {
                ((IMvxViewModelResult<TResult>)viewModel).CloseCompletionSource = result;
                ((IMvxViewModel<TParameter>)viewModel).Prepare(param);
            });
            return await result.Task is TResult typed ? typed : default(TResult);
        }

        public Task<bool> Close(IMvxViewModel viewModel) => MvxMainThread.RunAsync(async () =>
        {
            if (await MvxFormsPagePresenter.Close(viewModel))
                return true;
            if (!_closedEarly.TryGetValue(viewModel, out _))
                _closedEarly.Add(viewModel, null);
            return false;
        });

        public Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result)
        {
            viewModel.CloseCompletionSource?.TrySetResult(result);
            return Close(viewModel);
        }

        private Task<bool> Show(Type viewModelType, Action<IMvxViewModel> prepare) => MvxMainThread.RunAsync(async () =>
        {
            var viewModel = MvxFormsPagePresenter.LoadViewModel(viewModelType, prepare);
            if (_closedEarly.TryGetValue(viewModel, out _))
                return false;
            await MvxFormsPagePresenter.Show(MvxFormsPagePresenter.CreatePage(viewModel));
            return true;
        });
    }
}
