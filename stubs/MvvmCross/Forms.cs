// Stand-in for MvvmCross.Forms: the pages that carry a view model, their presentation attributes,
// the presenter that shows them in Xamarin.Forms, and the core setup that the platform glue runs.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Forms.Presenters;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Xamarin.Forms;

namespace MvvmCross.Forms.Presenters.Attributes
{
    public enum MasterDetailPosition { Root, Master, Detail }

    [AttributeUsage(AttributeTargets.Class)]
    public abstract class MvxPagePresentationAttribute : Attribute
    {
        public string Title { get; set; }
        public bool NoHistory { get; set; }
        /// <summary>
        /// Animated is never read in this stub: every push and pop here runs without animation,
        /// while the MvvmCross presenter passes the attribute's value on to the navigation call.
        /// </summary>
        public bool Animated { get; set; } = true;
        public bool WrapInNavigationPage { get; set; } = true;
    }

    public class MvxContentPagePresentationAttribute : MvxPagePresentationAttribute { }

    public class MvxMasterDetailPagePresentationAttribute : MvxPagePresentationAttribute
    {
        public MvxMasterDetailPagePresentationAttribute(MasterDetailPosition position = MasterDetailPosition.Root)
        {
            Position = position;
        }

        public MasterDetailPosition Position { get; set; }
    }
}

namespace MvvmCross.Forms.Views
{
    public class MvxContentPage : ContentPage
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();
            MvxFormsPagePresenter.Appearing(this);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MvxFormsPagePresenter.Disappearing(this);
        }
    }

    public class MvxContentPage<TViewModel> : MvxContentPage where TViewModel : class, IMvxViewModel
    {
        public TViewModel ViewModel
        {
            get => BindingContext as TViewModel;
            set => BindingContext = value;
        }
    }

    public class MvxMasterDetailPage<TViewModel> : MasterDetailPage where TViewModel : class, IMvxViewModel
    {
        public TViewModel ViewModel
        {
            get => BindingContext as TViewModel;
            set => BindingContext = value;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            MvxFormsPagePresenter.Appearing(this);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MvxFormsPagePresenter.Disappearing(this);
        }
    }
}

namespace MvvmCross.Forms.Presenters
{
    public static class MvxFormsPagePresenter
    {
        private static readonly ConcurrentDictionary<Type, Type> PageTypes = new ConcurrentDictionary<Type, Type>();
        private static readonly ConditionalWeakTable<object, object> Hooked = new ConditionalWeakTable<object, object>();
        private static readonly ConditionalWeakTable<IMvxViewModel, object> Destroyed = new ConditionalWeakTable<IMvxViewModel, object>();

        /// <summary>Builds the view model through IoC, then Prepare, Prepare(param) and a started Initialize.</summary>
        public static IMvxViewModel LoadViewModel(Type viewModelType, Action<IMvxViewModel> prepare)
        {
            var viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(viewModelType);
            viewModel.Prepare();
            prepare(viewModel);
            viewModel.Initialize().ContinueWith(t => Console.Error.WriteLine(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
            return viewModel;
        }

        /// <summary>The page whose MvxContentPage&lt;T&gt; or MvxMasterDetailPage&lt;T&gt; base names the view model.</summary>
        public static Type FindPageType(Type viewModelType) => PageTypes.GetOrAdd(viewModelType, vmType =>
            AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
                {
                    try { return a.GetTypes(); }
                    catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
                })
                .FirstOrDefault(t => !t.IsAbstract && typeof(Page).IsAssignableFrom(t) && ViewModelTypeOf(t) == vmType)
            ?? throw new InvalidOperationException("No page for " + vmType.FullName));

        public static Type ViewModelTypeOf(Type pageType)
        {
            for (var t = pageType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(Views.MvxContentPage<>)
                                        || t.GetGenericTypeDefinition() == typeof(Views.MvxMasterDetailPage<>)))
                    return t.GetGenericArguments()[0];
            }
            return null;
        }

        public static Page CreatePage(IMvxViewModel viewModel)
        {
            var page = (Page)Activator.CreateInstance(FindPageType(viewModel.GetType()));
            page.BindingContext = viewModel;
            return page;
        }

        public static async Task Show(Page page)
        {
            var app = Application.Current;
            Hook(app);
            var attribute = (MvxPagePresentationAttribute)page.GetType().GetCustomAttributes(typeof(MvxPagePresentationAttribute), true).FirstOrDefault()
                            ?? new MvxContentPagePresentationAttribute();
            if (string.IsNullOrEmpty(page.Title) && attribute.Title != null)
                page.Title = attribute.Title;

            if (attribute is MvxMasterDetailPagePresentationAttribute masterDetail)
            {
                if (masterDetail.Position == MasterDetailPosition.Root)
                {
                    // Forms takes a master-detail page only with both parts; the view model's own
                    // navigation replaces these placeholders.
                    if (page is MasterDetailPage newRoot)
                    {
                        newRoot.Master ??= new ContentPage { Title = newRoot.Title ?? string.Empty };
                        newRoot.Detail ??= new ContentPage();
                    }
                    app.MainPage = Wrap(page, attribute);
                    return;
                }
                var root = FindMasterDetail(app.MainPage) ?? throw new InvalidOperationException("No master-detail page to show " + page.GetType().Name + " in");
                if (masterDetail.Position == MasterDetailPosition.Master)
                {
                    var oldMaster = root.Master;
                    root.Master = page;
                    DestroyTree(oldMaster);
                }
                else if (!attribute.NoHistory && root.Detail is NavigationPage detailNavigation)
                {
                    Hook(detailNavigation);
                    await detailNavigation.PushAsync(page, false);
                    await AfterQueuedWork();
                }
                else
                {
                    var oldDetail = root.Detail;
                    root.Detail = Wrap(page, attribute);
                    DestroyTree(oldDetail);
                }
                root.IsPresented = false;
                return;
            }

            var navigation = TopNavigationPage(app.MainPage);
            if (navigation == null)
            {
                app.MainPage = Wrap(page, attribute);
                return;
            }
            await navigation.PushAsync(page, false);
            await AfterQueuedWork();
            if (attribute.NoHistory)
            {
                foreach (var old in navigation.Navigation.NavigationStack.Where(p => p != page).ToList())
                {
                    navigation.Navigation.RemovePage(old);
                    DestroyTree(old);
                }
            }
        }

        /// <summary>Removes the view model's page from the navigation stack that holds it.</summary>
        public static async Task<bool> Close(IMvxViewModel viewModel)
        {
            var navigation = FindNavigationHolding(Application.Current?.MainPage, viewModel, out var page);
            if (navigation == null || navigation.Navigation.NavigationStack.Count < 2)
                return false;
            if (navigation.CurrentPage == page)
            {
                await navigation.PopAsync(false); // Popped destroys it
                await AfterQueuedWork();
            }
            else
            {
                navigation.Navigation.RemovePage(page);
                DestroyTree(page);
            }
            return true;
        }

        /// <summary>A page built with new gets its view model from IoC on its first appearance.</summary>
        public static void Appearing(Page page)
        {
            var viewModel = page.BindingContext as IMvxViewModel;
            if (viewModel == null && ViewModelTypeOf(page.GetType()) is Type viewModelType)
            {
                viewModel = LoadViewModel(viewModelType, vm => { });
                page.BindingContext = viewModel;
            }
            viewModel?.ViewAppearing();
            viewModel?.ViewAppeared();
        }

        public static void Disappearing(Page page)
        {
            var viewModel = page.BindingContext as IMvxViewModel;
            viewModel?.ViewDisappearing();
            viewModel?.ViewDisappeared();
        }

        /// <summary>ViewDestroy for every view model of a page tree that left the screen for good.</summary>
        public static void DestroyTree(Page page)
        {
            switch (page)
            {
                case null:
                    return;
                case NavigationPage navigation:
                    foreach (var child in navigation.Navigation.NavigationStack.ToList())
                        DestroyTree(child);
                    break;
                case MasterDetailPage masterDetail:
                    DestroyTree(masterDetail.Master);
                    DestroyTree(masterDetail.Detail);
                    break;
            }
            if (page.BindingContext is IMvxViewModel viewModel && !Destroyed.TryGetValue(viewModel, out _))
            {
                Destroyed.Add(viewModel, null);
                viewModel.ViewDestroy(true);
            }
        }

        /// <summary>
        /// Completes after the main-thread work already queued, as a push or pop does on a phone,
        /// where the page transition animates before the navigation's task completes.
        /// </summary>
        private static Task AfterQueuedWork()
        {
            var done = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(() => done.SetResult(true));
            return done.Task;
        }

        private static Page Wrap(Page page, MvxPagePresentationAttribute attribute)
        {
            if (!attribute.WrapInNavigationPage)
                return page;
            var navigation = new NavigationPage(page);
            Hook(navigation);
            return navigation;
        }

        // Pages removed by the app's own code (MainPage replaced, PopAsync) are destroyed too.
        private static void Hook(object target)
        {
            if (target == null || Hooked.TryGetValue(target, out _))
                return;
            Hooked.Add(target, null);
            if (target is Application app)
            {
                Page leaving = null;
                app.PropertyChanging += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) leaving = app.MainPage; };
                app.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName != nameof(Application.MainPage))
                        return;
                    HookNavigationPages(app.MainPage);
                    if (leaving != null && !Contains(app.MainPage, leaving))
                        DestroyTree(leaving);
                };
                HookNavigationPages(app.MainPage);
            }
            else if (target is NavigationPage navigation)
            {
                navigation.Popped += (s, e) => DestroyTree(e.Page);
                navigation.PoppedToRoot += (s, e) =>
                {
                    if (e is PoppedToRootEventArgs popped)
                        foreach (var page in popped.PoppedPages)
                            DestroyTree(page);
                };
            }
        }

        private static void HookNavigationPages(Page page)
        {
            for (var p = page; p != null; p = Child(p))
                if (p is NavigationPage navigation)
                    Hook(navigation);
        }

        private static Page Child(Page page) => page is MasterDetailPage md ? md.Detail : (page as NavigationPage)?.CurrentPage;

        private static bool Contains(Page tree, Page page)
        {
            for (var p = tree; p != null; p = Child(p))
                if (p == page)
                    return true;
            return false;
        }

        private static MasterDetailPage FindMasterDetail(Page page)
        {
            for (var p = page; p != null; p = (p as NavigationPage)?.CurrentPage)
                if (p is MasterDetailPage masterDetail)
                    return masterDetail;
            return null;
        }

        private static NavigationPage TopNavigationPage(Page page)
        {
            NavigationPage top = null;
            for (var p = page; p != null; p = Child(p))
                if (p is NavigationPage navigation)
                    top = navigation;
            Hook(top);
            return top;
        }

        private static NavigationPage FindNavigationHolding(Page tree, IMvxViewModel viewModel, out Page page)
        {
            page = null;
            for (var p = tree; p != null; p = Child(p))
            {
                if (p is NavigationPage navigation)
                {
                    page = navigation.Navigation.NavigationStack.FirstOrDefault(s => s.BindingContext == viewModel);
                    if (page != null)
                        return navigation;
                }
            }
            return null;
        }
    }
}

namespace MvvmCross.Core
{
    /// <summary>Registers the framework's singletons, creates the app and runs its Initialize.</summary>
    public abstract class MvxSetup
    {
        public virtual void Initialize()
        {
            var provider = new MvxIoCProvider();
            Mvx.IoCProvider = provider;
            // Only the messenger, the navigation service and the app are registered in this stub,
            // while MvvmCross setup also registers its own view model loader, view lookup and
            // other core services and loads plugins.
            provider.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            provider.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService());
            var app = CreateApp();
            provider.RegisterSingleton<IMvxApplication>(app);
            app.Initialize();
        }

        protected abstract IMvxApplication CreateApp();
    }
}

namespace MvvmCross.Forms.Core
{
    public abstract class MvxFormsSetup<TApplication, TFormsApplication> : MvvmCross.Core.MvxSetup
        where TApplication : class, IMvxApplication, new()
        where TFormsApplication : Application, new()
    {
        protected override IMvxApplication CreateApp() => new TApplication();

        protected virtual Application CreateFormsApplication() => new TFormsApplication();

        public Application FormsApplication { get; private set; }

        /// <summary>Creates the Forms app once Forms has its platform services.</summary>
        public Application LoadFormsApplication() => FormsApplication = CreateFormsApplication();
    }
}
