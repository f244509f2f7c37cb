using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Naylah.Xamarin.Services.NavigationService;


namespace FenroRio.Mvvm
{
    /// <summary>
    /// Base for all view models. The navigation hooks are completed no-ops by default, so
    /// subclasses override only the ones they need.
    /// </summary>
    public abstract class ViewModelBase : GalaSoft.MvvmLight.ViewModelBase, INavigable
    {
        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is the same.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy; set
            {
                _isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        public string PageTitle
        {
            get => _pageTitle; set
            {
                _pageTitle = value;
                RaisePropertyChanged(nameof(PageTitle));
            }
        }

        /// <summary>
        /// Invoked when this page is about to be displayed to retrieve any required
        /// data.
        /// </summary>
        /// <param name="parameter">Parameter</param>
        /// <param name="mode">Navigation Mode</param>
        public virtual async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// Invoked just before moving from this page.
        /// </summary>
        public virtual async Task OnNavigatedFromAsync()
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// Invoked when this page is navigating to as the primary target.
        /// </summary>
        /// <param name="parameter">Parameter received</param>
        /// <param name="mode">Navigating Mode</param>
        public virtual async Task OnNavigatingToAsync(object parameter, NavigationMode mode)
        {
            await Task.CompletedTask;
        }


        private bool _isBusy;
        private string _pageTitle;
    }
}
