using System;
using Color = Xamarin.Forms.Color;
using Naylah.Xamarin.Collections;
using Naylah.Xamarin.Controls.Pages;
using Naylah.Xamarin.ViewModels;
using Xamarin.Forms;
using FenroRio.Views;
using Naylah.Xamarin.Constants;
using GalaSoft.MvvmLight.Messaging;

namespace FenroRio.Common.AppShell
{
    /// <summary>
    /// App shell: side menu in Master and a navigation stack in Detail.
    /// </summary>
    public class MainMasterDetailPage : MasterDetailNavigationPage
    {
        public MainMasterDetailViewModel Vm
        {
            get
            {
                // Throws InvalidCastException if BindingContext is replaced with another type.
                return (MainMasterDetailViewModel)BindingContext;
            }
        }

        private MenuPage MasterAsMenuPage
        {
            get
            {
                return Master as MenuPage;
            }
        }

        public MainMasterDetailPage()
        {
            // Any sender posting "open" with this page type opens the side menu.
            MessagingCenter.Subscribe<MainMasterDetailPage>(this, "open", (s) =>
            {
                IsPresented = true;
            });

            // Popover keeps the menu over the detail instead of side by side on wide screens.
            MasterBehavior = MasterBehavior.Popover;
            // The bar colours are set on the detail present before this point and set again on the
            // new NavigationPage assigned just after.
            BindingContext = App.Resolve<MainMasterDetailViewModel>();
            ((NavigationPage)Detail).BarBackgroundColor = App.Current.StyleKit.PrimaryColor;
            ((NavigationPage)Detail).BarTextColor = App.Current.StyleKit.TextColorOfPrimaryColor;
            // Note this will end up the detail page to be wrapped in the master page and also in another navigation page   
            Master = new MenuPage() ;
            Detail = new NavigationPage(new StartPage()) {
                BarBackgroundColor = App.Current.StyleKit.PrimaryColor,
                BarTextColor = App.Current.StyleKit.TextColorOfPrimaryColor
            };

            // Swipe-to-open is turned off for this app selection only; the menu then opens through
            // the "open" message or code.
            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TalraVia)
            {
                IsGestureEnabled = false;
            }
            else
            {
                IsGestureEnabled = true;
            }

            // Master is set just above, so the cast in MasterAsMenuPage is not null here.
            MasterAsMenuPage.MenusItemTapped += async (s, i) =>
            {
                // Note the list of items in the actual list view are NavMenuItems so we can use MVVM and not expose 
                // any list or events back to the view.
                await this.Vm.NavigateToSelectedMenuItem(i.Item as NavMenuItem);
                // after the selection we want to close the menu
                IsPresented = false;
            };


        }

        /// <summary>
        /// Closes the menu whenever navigation starts; errors from doing so are ignored.
        /// </summary>
        public void NavigationService_Navigating(object sender, EventArgs e)
        {
            // this gets called when the navigation service goes to and from pages
            try
            {
                // For now we just close the open nav panel
                
                IsPresented = false;
                
            }
            catch (Exception)
            {
                
            }
        }
    }
}
