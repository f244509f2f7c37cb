/*
 * Holds the message, animation name and callback for a Lottie animation screen, and reacts when
 * network access returns. Each arrival stores the LottieParameter and subscribes to connectivity
 * changes again. On the first change that reports Internet access, the handler unsubscribes and
 * shows a toast. For a Connectivity callback it also starts the stored task.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Services.NavigationService;
using NavigationMode = Naylah.Xamarin.Services.NavigationService.NavigationMode;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace FenroRio.ViewModels
{
    public class LottieViewModel : FenroRioViewModelBase
    {
        private LottieParameter _currentLottieParameter;
        public LottieParameter CurrentLottieParameter
        {
            get
            {
                return _currentLottieParameter;
            }
            set
            {
                Set(ref _currentLottieParameter, value, false);
            }
        }

        public LottieViewModel()
        {
            // The handler is attached again on each arrival and detached once internet access
            // returns, so it does not fire after the user leaves the screen.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        public override async Task OnNavigatingToAsync(object parameter, NavigationMode mode)
        {
            // A direct cast. A null parameter leaves CurrentLottieParameter null, which the
            // handler's null-conditional check tolerates.
            CurrentLottieParameter = (LottieParameter)parameter;
            // Removing before adding keeps a single subscription even though the constructor
            // already subscribed; the removal has no effect when no handler is attached.
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Any other state, such as Local or None, is ignored, and the handler stays attached.
            var hasInternet = (e.NetworkAccess == NetworkAccess.Internet);

            if (hasInternet)
            {
                Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
                UserDialogService.Toast("Conectado");

                if (CurrentLottieParameter?.LottieCallbackParameter?.CallBackType == CallBackType.Connectivity)
                {
                    // Invoke starts the task without awaiting it, and the handler returns at once.
                    CurrentLottieParameter.LottieCallbackParameter.CurrentTask?.Invoke();
                }
            }
                
        }
    }

    public class LottieParameter: ObservableObject
    {
        private string _message;
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                Set(ref _message, value);
            }
        }

        private string _animationName;
        public string AnimationName
        {
            get
            {
                return _animationName;
            }
            set
            {
                Set(ref _animationName, value);
            }
        }

        private LottieCallbackParameter _lottieCallbackParameter;
        public LottieCallbackParameter LottieCallbackParameter
        {
            get
            {
                return _lottieCallbackParameter;
            }
            set
            {
                Set(ref _lottieCallbackParameter, value);
            }
        }

        public LottieParameter()
        {
            // Created here so callers can set CallBackType and CurrentTask without creating the
            // object themselves.
            LottieCallbackParameter = new LottieCallbackParameter();
        }
    }

    /// <summary>
    /// Pairs an action with the event that should trigger it; CallBackType.Connectivity is the only
    /// type acted on in this file.
    /// </summary>
    public class LottieCallbackParameter:ObservableObject
    {
        private Func<Task> _currentTask;
        public Func<Task> CurrentTask
        {
            get
            {
                return _currentTask;
            }
            set
            {
                Set(ref _currentTask, value);
            }
        }

        private CallBackType _callBackType;
        public CallBackType CallBackType
        {
            get
            {
                return _callBackType;
            }
            set
            {
                Set(ref _callBackType, value);
            }
        }
    }
}
