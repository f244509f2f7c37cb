/*
 * Lists customers from the view model, with pull-to-refresh, a toolbar button to add a customer,
 * and a search bar that another toolbar button shows and hides. The search text is two-way bound
 * to SearchInput. Typing, pressing search and closing the bar each run SearchCommand with no
 * parameter, so the view model filters from SearchInput itself. Tapping a row passes that customer
 * to SelectedClientCommand.
 */
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Controls.Extras;
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using FenroRio.ViewModels;
using FenroRio.Views.SubPages;
using System;
using Xamarin.Forms;

namespace FenroRio.Views
{
    public class CustomerListPage : ContentPageDataBase<CustomerListViewModel>
    {
        public CustomerListPage() : base(true)
        {
        }

        public override void OnCreate()
        {
            Title = "Clientes";

            var addCustomer = new ToolbarItem
            {
                IconImageSource =
                    new CustomFontImageSource(FontAwesomeSolid.UserPlus, type: IconHelper.FontAwesomeType.solid),
                Text = "Adicionar Cliente"
            };
            addCustomer.SetBinding(MenuItem.CommandProperty, CreateBinding(x => x.CreateNewCustomerCommand));
            ToolbarItems.Add(addCustomer);

            var searchBar = new SearchBarView
            {
                Placeholder = "Pesquisar...",
                TextColor = App.Current.StyleKit.TextColorOfPrimaryColor,
                PlaceholderColor = App.Current.StyleKit.TextColorOfPrimaryColor,
                BackgroundColor = App.Current.StyleKit.PrimaryColor,
                IsVisible = false,
                CancelButtonColor = App.Current.StyleKit.TextColorOfPrimaryColor
            };
            searchBar.SetBinding(SearchBar.TextProperty, CreateBinding(x => x.SearchInput, BindingMode.TwoWay));
            searchBar.IsVisible = false;
            searchBar.SearchButtonPressed += SearchBar_SearchButtonPressed;
            searchBar.TextChanged += Search_TextChanged;

            // The toggle has two states. From hidden, a tap shows the bar and focuses it so the
            // keyboard opens. From shown, a tap hides the bar, clears SearchInput and runs the
            // search again.
            var addSearch = new ToolbarItem
            {
                BindingContext = searchBar,
                Text = "Pesquisar",
                IconImageSource =
                   new CustomFontImageSource(FontAwesomeSolid.Search, IconColor.OnPrimaryColor, type: IconHelper.FontAwesomeType.solid),
                Command = new Command(() =>
                {
                    searchBar.IsVisible = !searchBar.IsVisible;

                    if (!searchBar.IsVisible)
                    {
                        // The input is cleared before searching, so the rerun searches with no
                        // text rather than the last query.
                        Vm.SearchInput = null;

                        this.SearchBar_SearchButtonPressed(searchBar, EventArgs.Empty);

                        return;
                    }

                    searchBar.Focus();
                })
            };

            ToolbarItems.Add(addSearch);

            // Rows use ClientListCell and may differ in height.
            var bannerList = new ListView(ListViewCachingStrategy.RetainElement)
            {
                ItemTemplate = new DataTemplate(typeof(ClientListCell)),
                HasUnevenRows = true,
                RowHeight = 30,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsPullToRefreshEnabled = true,
            };
            bannerList.SetBinding(ListView.IsRefreshingProperty, Binding.Create<CustomerListViewModel>(x => x.IsBusy));
            bannerList.SetBinding(ListView.ItemsSourceProperty, Binding.Create<CustomerListViewModel>(x => x.ClientList));
            bannerList.ItemTapped += ClientList_ItemTapped;
            // Pull-to-refresh reruns the view model's navigated-to load in Refresh mode with no
            // parameter. The spinner follows IsBusy through the binding above.
            bannerList.RefreshCommand = new Command(async () => await Vm.OnNavigatedToAsync(null, Naylah.Xamarin.Services.NavigationService.NavigationMode.Refresh));

            Content = new StackLayout
            {
                Children = { searchBar, bannerList }
            };
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This fires on every keystroke, so filtering is live. The search button below runs
            // the same command.
            Vm.SearchCommand.Execute(null);
        }

        private async void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            Vm.SearchCommand.Execute(null);
        }

        private void ClientList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Every item in ClientList must be a Customer, since any other item makes this cast
            // throw.
            Vm.SelectedClientCommand.Execute((Customer)e.Item);
        }

        protected override void OnDisappearing()
        {
            GC.Collect();
        }
    }
}
