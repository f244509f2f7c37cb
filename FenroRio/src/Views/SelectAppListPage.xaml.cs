/*
 * Builds a page listing applications by category, with a search entry above the list that a
 * toolbar item shows or hides. The entry's text is two-way bound to NameTextFilter and its
 * visibility to FilterVisible, while the toolbar item runs ChangeFilterVisibilityCommand and takes
 * its icon from FilterVisible. A two-row grid stacks the entry over the list, and the grid goes
 * behind a WhiteSimple content loader.
 */
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Controls.Extras;
using FenroRio.Converters;
using FenroRio.Helpers;
using FenroRio.Services;
using FenroRio.ViewModels;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace FenroRio.Views {
    public class SelectAppListPage : ContentPageDataBase<SelectAppListViewModel> {
        public SelectAppListPage() : base(true) {
        }

        public override void OnCreate() {
            NavigationPage.SetHasNavigationBar(this, false);

            // The negative left, top and right margins pull the entry outward past the surrounding
            // padding.
            var search = new Entry { Placeholder = "Pesquisar...", BackgroundColor = App.Current.StyleKit.PrimaryColor, TextColor = App.Current.StyleKit.TextColorOfPrimaryColor, PlaceholderColor = App.Current.StyleKit.TextColorOfPrimaryColor, Margin = new Thickness(-15, -15, -15, 0) };
            search.SetBinding(Entry.TextProperty, CreateBinding((SelectAppListViewModel x) => x.NameTextFilter, BindingMode.TwoWay));
            search.SetBinding(IsVisibleProperty, CreateBinding((SelectAppListViewModel x) => x.FilterVisible));

            var searchToolbarItem = new ToolbarItem() { Text = "Pesquisar" };
            searchToolbarItem.SetBinding(MenuItem.CommandProperty, CreateBinding((SelectAppListViewModel x) => x.ChangeFilterVisibilityCommand));
            searchToolbarItem.SetBinding(MenuItem.IconProperty, CreateBinding((SelectAppListViewModel x) => x.FilterVisible, converter: new VisibilityToIconConverter()));
            searchToolbarItem.Clicked += (s, e) => {
                // Focuses the entry only when FilterVisible is true at the moment the handler
                // runs.
                if (Vm.FilterVisible) {
                    search.Focus();
                }
            };

            // The title text depends on CompanyAppInfo.IsZendania.
            var titleText = CompanyAppInfo.IsZendania ? "O que está procurando?" : "Apps - Por segmento";

            var applicationList = new CustomListViewWithTitle(new DataTemplate(typeof(AppListCategoryCell)) , titleText, Helpers.Icon.FontAwesomeSolid.MobileAlt);

            applicationList.SetBinding(CustomListViewWithTitle.ItemsSourceProperty, CreateBinding((SelectAppListViewModel x) => x.ListApplication));
            applicationList.SetBinding(ListView.IsRefreshingProperty, CreateBinding((SelectAppListViewModel x) => x.IsRefreshing));

            ToolbarItems.Add(searchToolbarItem);

            // Row 0 is Auto so it takes only the search entry's height, and row 1 is Star so the
            // list fills the rest.
            var content = new Grid { RowSpacing = 0, RowDefinitions = { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Star } } };
            content.Children.Add(search, 0, 0);
            content.Children.Add(applicationList, 0, 1);

            this.SetContentLoader(content, FenroRioContentLoader.LoaderType.WhiteSimple);
        }
    }
}
