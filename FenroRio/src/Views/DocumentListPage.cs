/*
 * Builds a page listing the documents of the selected data item. It has a search bar that can be
 * shown or hidden, a picker that filters by type, and a pull-to-refresh list. The search text is
 * bound two-way to SearchInput, and SearchCommand runs both on each text change and on the search
 * key. Choosing a type runs SearchTypeCommand, and tapping a row runs OpenDocumentCommand. The
 * toolbar button toggles the search bar. Hiding the bar clears SearchInput and runs the search
 * again, so the list is searched with an empty input.
 */
using System;
using Xamarin.Forms;
using FenroRio.Helpers;
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Converters;
using static FenroRio.Helpers.Icon;
using FenroRio.ViewModels;
using FenroRio.Controls.Extras;

namespace FenroRio.Views
{
    class DocumentListPage : ContentPageDataBase<DocumentViewModel>
    {
        public override void OnCreate()
        {
            SetBinding(TitleProperty, CreateBinding(vm => vm.SelectedDataItem.DateOfEventWithTitle));
            
            // RecycleElement reuses cell instances while scrolling, and HasUnevenRows lets each
            // document cell set its own height.
            var listDocument = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                ItemTemplate = new DataTemplate(typeof(DataItemMediaDocumentCell)),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                RefreshCommand = Vm.RefreshCommand,
                IsPullToRefreshEnabled = true
            };

            // The refresh spinner follows IsBusy, so it shows whenever the view model is busy and
            // not only after a pull.
            listDocument.SetBinding(ListView.IsRefreshingProperty, CreateBinding(vm => vm.IsBusy));
            listDocument.SetBinding(ItemsView<Cell>.ItemsSourceProperty, CreateBinding(o => o.DataItemDocuments));

            listDocument.ItemTapped += DocOnItemTapped;

            var search = new SearchBarView
            {
                Placeholder = "Pesquisar...",
                TextColor = (Color)DeviceHelper.IsIOS(StyleKit.PrimaryTextColor, App.Current.StyleKit.TextColorOfPrimaryColor),
                PlaceholderColor = (Color)DeviceHelper.IsIOS(StyleKit.PrimaryTextColor, App.Current.StyleKit.TextColorOfPrimaryColor),
                BackgroundColor = App.Current.StyleKit.PrimaryColor,
                IsVisible = false,
                CancelButtonColor = (Color)DeviceHelper.IsIOS(StyleKit.TextColorOfPrimaryColor, App.Current.StyleKit.TextColorOfPrimaryColor)
            };

            // The two-way binding keeps SearchInput in step with typing, and setting SearchInput
            // in the view model updates the bar's text.
            search.SetBinding(SearchBar.TextProperty, CreateBinding(x => x.SearchInput, BindingMode.TwoWay));
            search.SearchButtonPressed += SearchBar_SearchButtonPressed;
            search.TextChanged += Search_TextChanged;

            // BindingContext is the search bar so that the icon binding below reads the bar's
            // IsVisible.
            var toolBar = new ToolbarItem { BindingContext = search, Text = "Pesquisar", Command = new Command(() =>
            {
                search.IsVisible = !search.IsVisible;
                // Hiding the bar clears SearchInput first, so the search that follows runs with no
                // input.
                if (!search.IsVisible)
                {
                    Vm.SearchInput = null;
                    SearchBar_SearchButtonPressed(search, EventArgs.Empty);
                }
                else
                {
                    // Showing the bar focuses it so the user can type at once.
                    search.Focus();
                }
            })};
            // The converter turns the bar's visibility into the toolbar icon, so the icon changes
            // each time the bar is toggled.
            toolBar.SetBinding(MenuItem.IconProperty, Binding.Create<SearchBarView>(x => x.IsVisible, converter: new VisibilityToIconConverter()));
            ToolbarItems.Add(toolBar);

            var typePicker = new Picker() {Title = "Filtrar por tipo", Margin = new Thickness(8,8,8,0)};
            typePicker.SetBinding(Picker.ItemsSourceProperty, CreateBinding(o => o.FilterTypes));
            // The two-way binding writes the picked type into FilterTypeSelected, which
            // SearchTypeCommand uses through the change handler below.
            typePicker.SetBinding(Picker.SelectedItemProperty, CreateBinding(o => o.FilterTypeSelected, BindingMode.TwoWay));
            typePicker.SelectedIndexChanged += FilterSelectChange;

            var stack = new StackLayout();
            stack.VerticalOptions = LayoutOptions.FillAndExpand;
            
            stack.Children.Add(search);
            stack.Children.Add(typePicker);
            stack.Children.Add(listDocument);

            Content = stack;
        }

        private void FilterSelectChange(object sender, EventArgs e)
        {
            Vm.SearchTypeCommand.Execute(null);
        }

        private void DocOnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The ListView itself is passed as the command parameter, not the tapped item.
            Vm.OpenDocumentCommand.Execute(sender);
        }

        /// <summary>
        /// Besides the search key, the toolbar item also calls this directly with EventArgs.Empty
        /// when it hides the bar.
        /// </summary>
        private async void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
                Vm.SearchCommand.Execute(null);
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Searching on every text change makes the results follow typing without pressing the
            // search key.
            Vm.SearchCommand.Execute(null);
        }

        public DocumentListPage():base(true)
        {
        }
    }
}
