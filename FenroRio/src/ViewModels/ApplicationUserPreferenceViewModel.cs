/*
 * A view model that does no work when navigated to; its OnNavigatedToAsync completes at once
 * without loading anything.
 */
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Services.NavigationService;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class ApplicationUserPreferenceViewModel : FenroRioViewModelBase
    {
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
        }
    }
}
