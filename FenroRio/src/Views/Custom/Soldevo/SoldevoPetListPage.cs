/*
 * Builds the pet list screen in code and binds every control to SoldevoPetListViewModel. A toolbar
 * item toggles a search entry whose text flows two-way into NameTextFilter. A label appears when
 * ListEmpty is true, and a pull-to-refresh ListView shows ListPets as PetListCell rows. Tapping a
 * row relies on the two-way SelectedPet binding to record the tapped pet, then asks the view model
 * to navigate to the detail page.
 */
using Xamarin.Forms;

using FenroRio;
using FenroRio.ViewModels;


using FenroRio.Converters;
using FenroRio.Controls.CustomCells.Custom.Soldevo;
using FenroRio.Helpers;
using FenroRio.ViewModels.Custom.Soldevo;

namespace FenroRio.Views.Custom.Soldevo
{
    public class SoldevoPetListPage : FenroRio.Helpers.ContentPageDataBase<SoldevoPetListViewModel>
    {
        public override void OnCreate()
        {
            this.SetBinding(TitleProperty, CreateBinding((SoldevoPetListViewModel x) => x.PageTitle));


            // The negative left, top and right margins cancel the 15-unit Padding of the enclosing
            // StackLayout, so the search bar runs to the page edges and sits flush against the
            // top.
            Entry search = new Entry
            {
                Placeholder = "Pesquisar...",
                TextColor = App.Current.StyleKit.TextColorOfPrimaryColor,
                PlaceholderColor = App.Current.StyleKit.TextColorOfPrimaryColor,
                BackgroundColor = App.Current.StyleKit.PrimaryColor,
                Margin = new Thickness(-15, -15, -15, 0)
            };
            
            // The binding is two-way so that each keystroke is written to NameTextFilter, and a
            // filter cleared by the view model also clears the box.
            search.SetBinding(Entry.TextProperty, CreateBinding((SoldevoPetListViewModel x) => x.NameTextFilter, BindingMode.TwoWay));
            search.SetBinding(Entry.IsVisibleProperty, CreateBinding((SoldevoPetListViewModel x) => x.FilterVisible));
            ToolbarItem filterCommand = new ToolbarItem
            {
                Text = "Pesquisar"
            };
            
            filterCommand.SetBinding(MenuItem.CommandProperty, CreateBinding((SoldevoPetListViewModel x) => x.ChangeFilterVisibilityCommand));
            // The toolbar icon follows FilterVisible through the converter, so it changes whenever
            // the search bar is shown or hidden.
            filterCommand.SetBinding(MenuItem.IconProperty, CreateBinding((SoldevoPetListViewModel x) => x.FilterVisible, BindingMode.Default, new VisibilityToIconConverter()));
            // The entry gets focus only when FilterVisible is true at the moment of the click, so
            // the keyboard opens when the search bar is being shown.
            filterCommand.Clicked += (s, e) =>
            {
                if (Vm.FilterVisible)
                    search.Focus();
            };
            this.ToolbarItems.Add(filterCommand);


            Label lbEmptyResult = new Label
            {
                Text = "Nenhum animal encontrado",
                FontSize = 16,
                TextColor = Color.Black
            };
            
            lbEmptyResult.SetBinding(Label.IsVisibleProperty, CreateBinding((SoldevoPetListViewModel x) => x.ListEmpty));


            ListView PetList = new ListView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                IsPullToRefreshEnabled = true,
                ItemTemplate = new DataTemplate(typeof(PetListCell)),
                HasUnevenRows = true
            };
            
            PetList.SetBinding(ListView.RefreshCommandProperty, CreateBinding((SoldevoPetListViewModel x) => x.RefreshListCommand));
            // The spinner at the top of the list follows IsBusy, so a pull-to-refresh ends only
            // when the view model clears that flag.
            PetList.SetBinding(ListView.IsRefreshingProperty, CreateBinding((SoldevoPetListViewModel x) => x.IsBusy));
            PetList.SetBinding(ListView.ItemsSourceProperty, CreateBinding((SoldevoPetListViewModel x) => x.ListPets));
            // The binding is two-way so that the tapped row is written to SelectedPet, which
            // NavigateToPetDetailPage can then use.
            PetList.SetBinding(ListView.SelectedItemProperty, CreateBinding((SoldevoPetListViewModel x) => x.SelectedPet, BindingMode.TwoWay));

            PetList.ItemTapped += PetList_ItemTapped;


            ActivityIndicator activity = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            activity.SetBinding(ActivityIndicator.IsRunningProperty, CreateBinding((SoldevoPetListViewModel x) => x.IsLoading));
            activity.SetBinding(ActivityIndicator.IsVisibleProperty, CreateBinding((SoldevoPetListViewModel x) => x.IsLoading));


            StackLayout content = new StackLayout
            {
                Padding = 15,
                Children = { search, lbEmptyResult, PetList }
            };
            // The content sits in cell 0,0 of a single-cell Grid, which fills the page.
            Grid main = new Grid();
            main.Children.Add(content, 0, 0);
            Content = main;

        }

        /// <summary>
        /// The handler ignores the event arguments and depends on the SelectedPet binding for the
        /// pet that was tapped.
        /// </summary>
        private async void PetList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            await this.Vm.NavigateToPetDetailPage();
        }

        public SoldevoPetListPage() : base(true)
        {
           

        }
    }
}
