// Stand-in for the Naylah framework: navigation service over Xamarin.Forms' NavigationPage, MasterDetailPage and modal stack.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Naylah.Xamarin.Common;
using Xamarin.Forms;

namespace Naylah.Xamarin.Services.NavigationService
{
    public enum NavigationMode { New = 0, Forward = New, Back = 1, Refresh = 2 }

    public interface INavigable
    {
        Task OnNavigatingToAsync(object parameter, NavigationMode mode);
        Task OnNavigatedToAsync(object parameter, NavigationMode mode);
        Task OnNavigatedFromAsync();
    }

    public interface INavigationService
    {
        event EventHandler Navigating;
        bool CanGoBack { get; }
        Page CurrentPage { get; }
        Task NavigateAsync(Page page, object parameter = null, bool animated = true, bool withoutNavigation = false, bool addOnStack = true);
        Task NavigateModalAsync(Page page, object parameter = null, bool animated = true);
        Task NavigateSetRootAsync(Page page, object parameter = null, bool animated = true);
        Task GoBack(bool animated = true);
        Task ModalGoBack(bool animated = true);
        Task ModalClearHistory(bool animated = true);
        Task ClearHistory(bool animated = true);
        Task AppResetNavigation();
    }

    internal sealed class FormsNavigationService : INavigationService
    {
        readonly BootStrapper app;
        Page root, firstPage;
        int popping;

        public FormsNavigationService(BootStrapper app)
        {
            this.app = app;
            app.ModalPushed += (s, e) => Watch(e.Modal as NavigationPage);
            app.ModalPopped += (s, e) => OnNativePop(null);
        }

        public event EventHandler Navigating;

        internal Task RootHooks { get; private set; } = Task.CompletedTask;

        NavigationPage Driven => (root is MasterDetailPage mdp ? mdp.Detail : root) as NavigationPage;

        IReadOnlyList<Page> Modals => app.MainPage?.Navigation.ModalStack ?? new Page[0];

        NavigationPage Top => Modals.Count > 0 ? Modals[Modals.Count - 1] as NavigationPage : Driven;

        public Page CurrentPage => Shown(Modals.LastOrDefault() ?? Driven);

        public bool CanGoBack => Modals.Count > 0 || Top?.Navigation.NavigationStack.Count > 1;

        static Page Shown(Page page) => page is NavigationPage nav ? nav.CurrentPage : page;

        internal void SetRoot(Page page)
        {
            popping++;
            try
            {
                foreach (var _ in Modals.ToList())
                    app.MainPage.Navigation.PopModalAsync(false);
            }
            finally { popping--; }
            root = page;
            app.MainPage = page;
            Watch(Driven);
            firstPage = Driven?.Navigation.NavigationStack.FirstOrDefault();
            RootHooks = To(Shown(page), null, null);
        }

        public Task NavigateAsync(Page page, object parameter = null, bool animated = true, bool withoutNavigation = false, bool addOnStack = true) =>
            page is MasterDetailPage mdp ? Reroot(mdp) : Forward(page, parameter, async () =>
            {
                var nav = Top;
                var replaced = nav.CurrentPage;
                await nav.PushAsync(page, animated);
                if (!addOnStack && replaced != null && replaced != page)
                    nav.Navigation.RemovePage(replaced);
            });

        public Task NavigateModalAsync(Page page, object parameter = null, bool animated = true) =>
            Forward(page, parameter, () => app.MainPage.Navigation.PushModalAsync(page is NavigationPage ? page : new NavigationPage(page), animated));

        public Task NavigateSetRootAsync(Page page, object parameter = null, bool animated = true) =>
            page is MasterDetailPage mdp ? Reroot(mdp) : Forward(page, parameter, async () =>
            {
                var nav = Top;
                var old = nav.Navigation.NavigationStack.ToList();
                await nav.PushAsync(page, animated);
                foreach (var p in old.Where(p => p != page))
                    nav.Navigation.RemovePage(p);
            });

        public Task GoBack(bool animated = true) => Back(async () =>
        {
            var nav = Top;
            if (nav?.Navigation.NavigationStack.Count > 1)
                await nav.PopAsync(animated);
            else if (Modals.Count > 0)
                await app.MainPage.Navigation.PopModalAsync(animated);
            else
                return false;
            return true;
        });

        public Task ModalGoBack(bool animated = true) => Back(async () =>
        {
            if (Modals.Count == 0)
                return false;
            await app.MainPage.Navigation.PopModalAsync(animated);
            return true;
        });

        public Task ModalClearHistory(bool animated = true) => Back(async () =>
        {
            var count = Modals.Count;
            for (var i = 0; i < count; i++)
                await app.MainPage.Navigation.PopModalAsync(animated);
            return count > 0;
        });

        public Task ClearHistory(bool animated = true) => OnMain(() =>
        {
            Navigating?.Invoke(this, EventArgs.Empty);
            var nav = Top;
            if (nav != null)
                foreach (var p in nav.Navigation.NavigationStack.Where(p => p != nav.CurrentPage).ToList())
                    nav.Navigation.RemovePage(p);
            return Task.CompletedTask;
        });

        public Task AppResetNavigation() => OnMain(async () =>
        {
            Navigating?.Invoke(this, EventArgs.Empty);
            popping++;
            try
            {
                while (Modals.Count > 0)
                    await app.MainPage.Navigation.PopModalAsync(false);
                var nav = Driven;
                if (nav != null && firstPage != null)
                {
                    var old = nav.Navigation.NavigationStack.ToList();
                    if (old[0] == firstPage)
                        await nav.PopToRootAsync(false);
                    else
                    {
                        await nav.PushAsync(firstPage, false);
                        foreach (var p in old)
                            nav.Navigation.RemovePage(p);
                    }
                }
            }
            finally { popping--; }
            await To(Shown(root), null, null);
        });

        Task Reroot(MasterDetailPage page) => OnMain(async () =>
        {
            Navigating?.Invoke(this, EventArgs.Empty);
            app.NavigationServiceFactory(page);
            await RootHooks;
        });

        Task Forward(Page page, object parameter, Func<Task> show) => OnMain(async () =>
        {
            Navigating?.Invoke(this, EventArgs.Empty);
            await To(Shown(page), parameter, show);
        });

        static async Task To(Page page, object parameter, Func<Task> show)
        {
            var vm = page?.BindingContext as INavigable;
            if (vm != null)
                await vm.OnNavigatingToAsync(parameter, NavigationMode.New);
            if (show != null)
                await show();
            if (vm != null)
                await vm.OnNavigatedToAsync(parameter, NavigationMode.New);
        }

        Task Back(Func<Task<bool>> pop) => OnMain(async () =>
        {
            Navigating?.Invoke(this, EventArgs.Empty);
            bool popped;
            popping++;
            try { popped = await pop(); }
            finally { popping--; }
            if (popped)
                await Returned();
        });

        Task Returned() => (CurrentPage?.BindingContext as INavigable)?.OnNavigatedFromAsync() ?? Task.CompletedTask;

        void Watch(NavigationPage nav)
        {
            if (nav == null)
                return;
            nav.Popped -= OnPopped;
            nav.Popped += OnPopped;
            nav.PoppedToRoot -= OnPopped;
            nav.PoppedToRoot += OnPopped;
        }

        void OnPopped(object sender, NavigationEventArgs e) => OnNativePop(sender);

        void OnNativePop(object sender)
        {
            if (popping == 0 && (sender == null || sender == Top))
                _ = Returned();
        }

        static Task OnMain(Func<Task> action)
        {
            if (!Device.IsInvokeRequired)
                return action();
            var done = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                try { await action(); done.SetResult(true); }
                catch (Exception ex) { done.SetException(ex); }
            });
            return done.Task;
        }
    }
}
