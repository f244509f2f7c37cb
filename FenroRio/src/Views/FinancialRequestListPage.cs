/*
 * Builds the order list screen with a client-selection toolbar button, a status filter picker and
 * a list of sale orders that pages in more items as the user scrolls. The picker reads its choices
 * from the view model's Status collection and writes the choice back to SelectedStatus. The list
 * shows SaleOrderList, and its footer shows a loading text while IsBusy is true. When the row
 * holding the view model's LastItemOnList comes into view, LoadMoreItens runs. SearchBarFilter
 * builds a toolbar item that shows or hides a search bar, and typing or submitting in that bar
 * runs the view model's SearchCommand.
 */
using Xamarin.Forms;
using FenroRio.Controls;
using Naylah.Xamarin.Controls.Customizations;
using Naylah.Xamarin.Controls.Pickers;
using System;
using FenroRio.ViewModels;
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using FenroRio.Controls.Extras;
using static FenroRio.Helpers.Icon;
using FenroRio.Controls.CustomCells;

namespace FenroRio.Views
{
    public class FinancialRequestListPage : ContentPageDataBase<FinancialRequestListViewModel>
    {
        public FinancialRequestListPage() : base(true)
        {
        }

        public override void OnCreate()
        {
            this.Title = "Pedidos";

            var selectClientItem = new ToolbarItem
            {
                Text = "Selecionar Cliente",
                IconImageSource = new CustomFontImageSource(FontAwesomeSolid.UserPlus, null, null, IconHelper.FontAwesomeType.solid),
            };
            // The expression names a view model member, so the toolbar button runs whatever
            // NavigateToClientsCommand the bound view model exposes.
            selectClientItem.SetBinding(MenuItem.CommandProperty, CreateBinding(x => x.NavigateToClientsCommand));
            ToolbarItems.Add(selectClientItem);

            //BindablePicker
            var statusPicker = new BindablePicker();

            //Bind Picker
            statusPicker.SetBinding(BindablePicker.ItemsSourceProperty, CreateBinding(x => x.Status));
            // TwoWay lets a pick in the picker set SelectedStatus on the view model, and lets a
            // change made by the view model move the picker.
            statusPicker.SetBinding(BindablePicker.SelectedItemProperty, CreateBinding(x => x.SelectedStatus, Xamarin.Forms.BindingMode.TwoWay));
            // Each status item is shown through StatusToLabelConverter, so
            // FinancialRequestStatus.Open is shown as "Aberto" rather than as its enum name.
            statusPicker.SourceItemLabelConverter = StatusToLabelConverter;

            var statusLabeled = statusPicker.AsCustomLabeled();
            statusLabeled.Placeholder = "Filtrar status";

            //ContentLayout
            //Empty Footer
            var IsLoadingMore = new CustomLabel(new CustomLabelParameter
            {
                FontType = Helpers.FontHelper.FontType.Regular,
                Text = "Carregando...",
                FontSize = CustomLabelFontSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center,
            });
            // The footer label is visible only while IsBusy is true, so "Carregando..." shows at
            // the bottom of the list during a load.
            IsLoadingMore.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.IsBusy));

            var listView = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                ItemTemplate = new DataTemplate(typeof(HistorySaleOrderCell)),
                HasUnevenRows = true,
                Footer = IsLoadingMore
            };
            listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, CreateBinding(x => x.SaleOrderList));
            
            // Incremental paging: ItemAppearing fires for every row scrolled into view, and only
            // the row equal to LastItemOnList in a non-empty list requests more. For example, with
            // 20 orders loaded and the 20th set as LastItemOnList, showing that row runs
            // LoadMoreItens once. Scrolling away and back to it raises the event again.
            listView.ItemAppearing += (sender, e) =>
            {
                if (e.Item.Equals(Vm.LastItemOnList) && Vm?.SaleOrderList?.Count > 0)
                    Vm.LoadMoreItens.Execute(null);
            };
            listView.AsNoSelectable();

            //LayoutComposition
            var content = new StackLayout();
            content.Children.Add(statusLabeled);
            content.Children.Add(statusPicker);
            new StackLayout().Children.Add(listView);

            this.SetContentLoader(listView, FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        /// <summary>
        /// Builds a toolbar item that toggles a search bar. The bar starts hidden and is the item's
        /// BindingContext.
        /// </summary>
        ToolbarItem SearchBarFilter()
        {
            var searchBar = new SearchBarView()
            {
                Placeholder = "Nº do pedido...",
                TextColor = App.Current.StyleKit.TextColorOfPrimaryColor,
                PlaceholderColor = App.Current.StyleKit.TextColorOfPrimaryColor,
                BackgroundColor = App.Current.StyleKit.PrimaryColor,
                IsVisible = false,
                CancelButtonColor = App.Current.StyleKit.TextColorOfPrimaryColor
            };
            // TwoWay keeps SearchInput in step with what is typed, so the view model can read the
            // current text when SearchCommand runs.
            searchBar.SetBinding(SearchBar.TextProperty, CreateBinding(x => x.SearchInput, Xamarin.Forms.BindingMode.TwoWay));

            searchBar.IsVisible = false;
            searchBar.SearchButtonPressed += SearchBar_SearchButtonPressed;
            searchBar.TextChanged += Search_TextChanged;

            return new ToolbarItem
            {
                BindingContext = searchBar,
                Text = "Pesquisar",
                IconImageSource = new CustomFontImageSource(FontAwesomeSolid.Server, IconColor.OnPrimaryColor, null, IconHelper.FontAwesomeType.solid),
                Command = new Command(() =>
                {
                    // Each press flips visibility. Hiding the bar sets SearchInput to null and
                    // reruns the search, so the results stop reflecting the old text. Showing the
                    // bar focuses it so typing can start at once.
                    searchBar.IsVisible = !searchBar.IsVisible;

                    if (!searchBar.IsVisible)
                    {
                        Vm.SearchInput = null;
                        SearchBar_SearchButtonPressed(searchBar, EventArgs.Empty);
                    }
                    else
                    {
                        searchBar.Focus();
                    }
                }),
            };
        }

        /// <summary>
        /// Turns a picker item into its display text. The argument must be a boxed
        /// FinancialRequestStatus, or the unboxing cast throws InvalidCastException. A value with
        /// no case falls to ToString and shows its enum name.
        /// </summary>
        string StatusToLabelConverter(object arg)
        {
            var status = (FinancialRequestStatus)arg;
            switch (status)
            {
                case FinancialRequestStatus.All:
                    return "Todos";
                case FinancialRequestStatus.Open:
                    return "Aberto";
                case FinancialRequestStatus.InProgress:
                    return "Em Progresso";
                case FinancialRequestStatus.Canceled:
                    return "Cancelado";
                case FinancialRequestStatus.Finished:
                    return "Finalizado";
                default:
                    return status.ToString();
            }
        }

        /// <summary>
        /// Forces a full garbage collection each time the page leaves the screen.
        /// </summary>
        protected override void OnDisappearing()
        {
            GC.Collect();
        }

        /// <summary>
        /// Every text change runs SearchCommand, so each keystroke, and clearing the text, starts a
        /// search.
        /// </summary>
        void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            Vm.SearchCommand.Execute(null);
        }

        /// <summary>
        /// Submitting from the keyboard runs the same SearchCommand as typing. The toolbar toggle
        /// also calls this method directly when it hides the bar.
        /// </summary>
        private async void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            Vm.SearchCommand.Execute(null);
        }
    }
}
