/*
 * Base view model that, on construction, resolves the account and application services from the
 * app container and runs Initialize. It then exposes navigation, dialog and messenger services and
 * a loading state. Outside the class, SetIsLoading is the only way to change IsLoading: it updates
 * the message, flips the flag and refreshes commands only on a real change, and raises
 * LoadingChanged on every call.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Account;
using FenroRio.Services.Application;
using XLabs.Ioc;

namespace FenroRio.Mvvm
{
    [AppViewModel(AutomaticRegistration = true)]
    [Obsolete("Use FenroRioViewModelBase?")]
    public abstract class AppViewModelBase : ViewModelBase
    {
        private bool _isRefreshing;
        public ApplicationUser CurrentApplicationUser => AccountService?.CurrentAccount?.User;
        public AccountService AccountService { get; set; }
        public ApplicationService ApplicationService { get; set; }
        /// <summary>
        /// Calls GetService on every read, so the container decides which instance is returned.
        /// </summary>
        public Naylah.Xamarin.Services.NavigationService.INavigationService NavigationService => GetService<Naylah.Xamarin.Services.NavigationService.INavigationService>();
        public Xamarin.Forms.INavigation XamarinNavigation => GetService<Xamarin.Forms.INavigation>();
        public IUserDialogs UserDialogService => UserDialogs.Instance;
        public string ErrorMessage => "Algo de errado aconteceu, tente novamente mais tarde";
        public GalaSoft.MvvmLight.Messaging.IMessenger MessengerService => MessengerInstance;

        public AppViewModelBase()
        {
            AccountService = GetService<AccountService>();
            ApplicationService = GetService<ApplicationService>();
            // Initialize is virtual and runs from this constructor, so an override executes before
            // the derived class's constructor body.
            Initialize();
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => Set(ref _isRefreshing, value);
        }
        public void ShowProgressDialog(string message)
        {
            UserDialogs.Instance.ShowLoading(message);
        }
        public void HideProgressDialog()
        {
            UserDialogs.Instance.HideLoading();
        }
        public T GetService<T>()
        {
            return App.Resolve<T>();
        }
        private bool isLoading;
        string _loadingMessage;

        public event EventHandler<bool> LoadingChanged = null;

        public bool IsLoading
        {
            get => isLoading;
            // Private so that outside code changes loading through SetIsLoading, which also
            // updates commands and raises LoadingChanged.
            private set
            {
                Set(ref isLoading, value);
            }
        }

        public string LoadingMessage
        {
            get => _loadingMessage;
            set => Set(ref _loadingMessage, value);
        }
         bool _lottieLoading;
        public bool LottieLoading {
            get { return _lottieLoading; }
            // Set raises PropertyChanged only on a change, and the extra RaisePropertyChanged
            // fires on every assignment. A changed value therefore notifies twice and an unchanged
            // one once.
            set { 
                Set(ref _lottieLoading, value);
                RaisePropertyChanged(() => LottieLoading);
            }
        }



        public void SetIsLoading(bool isLoading = true, string message = "")
        {
            LoadingMessage = message;

            if (this.IsLoading != isLoading)
            {
                this.IsLoading = isLoading;

                UpdateCommands();
            }

            // Raised even when the value did not change, so listeners also hear repeated calls
            // with the same state.
            RaiseLoadingChanged(IsLoading);
        }

        public void RaiseLoadingChanged(bool loading)
        {
            LoadingChanged?.Invoke(this, loading);
        }

        protected virtual void UpdateCommands() { }

        protected virtual void Initialize()
        {
            // Design-time items are loaded only when MvvmLight reports design mode.
            if (IsInDesignMode)
                this.InitializeDesignItems();
        }

        protected virtual void InitializeDesignItems() { }

        protected virtual void RaisePropertiesChanged<T>(
          params Expression<Func<T>>[] propertiesExpression)
        {
            foreach (var propertyExpression in propertiesExpression)
                this.RaisePropertyChanged(propertyExpression);
        }

        public async Task NavigateBack()
        {
            // Does nothing when there is no page to go back to; otherwise it goes back without
            // animation.
            if (NavigationService.CanGoBack)
                await NavigationService.GoBack(animated: false);
        }

    }
}
