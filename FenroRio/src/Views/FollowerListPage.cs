/*
 * Lists followers with a search bar that can be shown and hidden, a loading block, and a list that
 * pages in more followers and opens a follower's detail on tap. The page title binds to PageTitle
 * in the constructor, before OnCreate builds the content. The search bar is the BindingContext of
 * its toolbar item, so the item's icon follows the bar's visibility. Typing or submitting runs the
 * view model's SearchCommand. Each row is a FollowerListViewCell: a circular photo with a
 * placeholder icon beside the follower's FullName.
 */
using Xamarin.Forms;
using FFImageLoading.Forms;
using System;
using FenroRio.Converters;
using FenroRio.ViewModels;
using FenroRio.Helpers;
using FenroRio.Controls;
using FenroRio.Extensions;

namespace FenroRio.Views
{
    public class FollowerListPage : ContentPageDataBase<FollowerListViewModel>
    {
        public FollowerListPage() : base(false)
        {
            // The title is bound in the constructor, so it tracks PageTitle even before OnCreate
            // builds the content.
            SetBinding(TitleProperty, CreateBinding(vm => vm.PageTitle));
        }

        public override void OnCreate()
        {
            Content = GetCenterLayout();
        }

        void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            Vm.SearchCommand.Execute(null);
        }

        private async void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            Vm.SearchCommand.Execute(null);
        }

        private View GetCenterLayout()
        {
            // The bar starts hidden. Only the toolbar command below changes its visibility.
            var search = new Controls.Extras.SearchBarView()
            {
                Placeholder = "Pesquisar...",
                TextColor = StyleKit.TextColorOfPrimaryColor,
                PlaceholderColor = StyleKit.TextColorOfPrimaryColor,
                BackgroundColor = App.Current.StyleKit.PrimaryColor,
                IsVisible = false
            };
            // TwoWay keeps SearchInput equal to the typed text, and it also clears the bar when
            // the view model sets SearchInput to null.
            search.SetBinding(SearchBar.TextProperty, CreateBinding(x => x.SearchInput, BindingMode.TwoWay));

            search.SearchButtonPressed += SearchBar_SearchButtonPressed;
            search.TextChanged += Search_TextChanged;

            //Toolbar
            var searchToolbarItem = new ToolbarItem
            {
                BindingContext = search,
                Text = "Pesquisar",
                Command = new Command(() =>
                {
                    search.IsVisible = !search.IsVisible;

                    // Hiding the bar sets SearchInput to null and runs the search again. Showing
                    // it focuses the bar so the keyboard can take input at once.
                    if (!search.IsVisible)
                    {
                        Vm.SearchInput = null;
                        SearchBar_SearchButtonPressed(search, EventArgs.Empty);
                    }
                    else
                    {
                        search.Focus();
                    }
                }),
            };
            // The item's BindingContext is the search bar, so this binding reads the bar's own
            // IsVisible. VisibilityToIconConverter turns that value into the icon, so the icon
            // changes with each toggle.
            searchToolbarItem.SetBinding(MenuItem.IconProperty, Binding.Create<Controls.Extras.SearchBarView>(
                x => x.IsVisible, converter: new VisibilityToIconConverter()));
            ToolbarItems.Add(searchToolbarItem);

            //ContentArea
            var activityIndicator = new ActivityIndicator
            {
                HeightRequest = 40,
                WidthRequest = 40,
                Color = StyleKit.PrimaryColor,
                BackgroundColor = Color.Transparent,
            };
            // The spinner, and the label below it, appear only while IsLoading is true.
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, CreateBinding(x => x.IsLoading));
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.IsLoading));

            var label = new Label { Text = "Carregando seguidores", HorizontalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center };
            label.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.IsLoading));

            var switchLayout = new ContentView { Padding = new Thickness(12), Content= new StackLayout { Children = { activityIndicator, label } } };

            // RecycleElement reuses row views as they scroll. Each row is given a fixed height of
            // 85.
            var listView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                ItemTemplate = new DataTemplate(typeof(FollowerListViewCell)),
                SeparatorColor = Color.Gray,
                SeparatorVisibility = SeparatorVisibility.Default,
                RowHeight = 85
            };
            listView.SetBinding(ListView.ItemsSourceProperty, CreateBinding(x => x.FollowerList));
            // Vm is read here, so the behavior keeps the LoadMoreFollowersCommand instance that
            // exists when OnCreate runs. The argument 3 is passed to the behavior's constructor.
            listView.Behaviors.Add(new FenroRio.Controls.ListViewLoadMoreBehavior(3) { LoadMoreCommand = Vm.LoadMoreFollowersCommand });
            // The tap callback's first argument is passed as the parameter of
            // NavigateToFollowerDetailCommand.
            listView.AsNoSelectable((i, g) => Vm.NavigateToFollowerDetailCommand.Execute(i));

            var layoutContent = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            layoutContent.Children.Add(search);
            layoutContent.Children.Add(listView);
            // From top to bottom the layout holds the search bar, the list, then the loading
            // block.
            layoutContent.Children.Add(switchLayout);

            return layoutContent;
        }
    }

    /// <summary>
    /// Row layout for one follower, bound to the list item as its BindingContext.
    /// </summary>
    public class FollowerListViewCell : ViewCell
    {
        public FollowerListViewCell()
        {
            var cell = new ContentView();
            // The first column is sized by the photo, and the second column takes the rest of the
            // width for the name.
            var grid = new Grid { HeightRequest = 70, ColumnSpacing = 10 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            //FIRST COLUMN
            var imageFollower = new Controls.CustomImage(true)
            {
                Transformations = { new FFImageLoading.Transformations.CircleTransformation() { } },
                HeightRequest = 60
            }.WithPlaceholderIconContent(Helpers.Icon.FontAwesomeSolid.UserCircle, IconColor.Accent);
            grid.Children.Add(imageFollower, 0, 0);

            //SECOND COLUMN
            var labelNameFollower = new Label { TextColor = Color.Black, FontSize = 18 };
            // This binds by a string path, so an item with no FullName property leaves the label
            // empty instead of failing at build time.
            labelNameFollower.SetBinding(Label.TextProperty, "FullName");

            var bodyFollower = new StackLayout { Spacing = 1, VerticalOptions = LayoutOptions.Center };
            bodyFollower.Children.Add(labelNameFollower);

            grid.Children.Add(bodyFollower, 1, 0);

            cell.Content = grid;

            // A flat frame with 12 units of horizontal and 8 units of vertical padding wraps the
            // row content.
            View = new Frame { Content = cell, HasShadow = false, CornerRadius = 2, Padding = new Thickness(12, 8) };
        }
    }
}
