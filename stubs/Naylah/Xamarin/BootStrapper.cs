// Stand-in for the Naylah framework: application base that installs the navigation root and answers hardware back.
using System.Threading.Tasks;
using Naylah.Xamarin.Controls.Customizations;
using Naylah.Xamarin.Controls.Pages;
using Naylah.Xamarin.Controls.Style;
using Naylah.Xamarin.Services.NavigationService;
using Xamarin.Forms;

namespace Naylah.Xamarin.Common
{
    public abstract class BootStrapper : Application
    {
        FormsNavigationService navigation;

        public StyleKitBase StyleKit { get; set; }

        public INavigationService NavigationService { get; protected set; }

        public bool Initialized { get; private set; }

        public virtual Task InitializeApp()
        {
            Initialized = true;
            return Task.CompletedTask;
        }

        public virtual INavigationService NavigationServiceFactory(MasterDetailPage page) => Install(page);

        public virtual INavigationService NavigationServiceFactory(NavigationPage page) => Install(page);

        INavigationService Install(Page page)
        {
            navigation = navigation ?? new FormsNavigationService(this);
            NavigationService = navigation;
            navigation.SetRoot(page);
            return navigation;
        }

        public static Task<bool?> CallHardwareBackPressed()
        {
            var page = (Current as BootStrapper)?.NavigationService?.CurrentPage;
            if (!(page is IPageBase pageBase))
                return Task.FromResult<bool?>(true);
            if ((page as ContentPage)?.Content is ContentLoader loader && loader.HandlePageBack && loader.IsLoading)
                return Task.FromResult<bool?>(false);
            return Task.FromResult(pageBase.HandleBack);
        }
    }
}
