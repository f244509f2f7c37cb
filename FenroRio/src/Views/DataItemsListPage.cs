/*
 * Builds a data-item list page with a shopping-cart panel docked under the list. The list is bound
 * to CurrentDataItemList.DataItemList and has a footer that shows "Carregando..." while the view
 * model is busy. A single item-appearing handler does two jobs. When the last item appears and the
 * item service still has entries, it requests the next page. When the service is empty, it appends
 * the items from DataItemListBlock once, and the IsBlockAdd flag keeps that from happening again.
 */
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Controls.Extras;
using FenroRio.Helpers;
using FenroRio.Helpers.DataTemplates;
using static FenroRio.Helpers.Icon;
using FenroRio.ViewModels;
using Xamarin.Forms;
using FenroRio.Views.ContentViews;

namespace FenroRio.Views
{
    public class DataItemsListPage : ContentPageDataBase<DataItemListViewModel>
    {
        public override void OnCreate()
        {
            SetBinding(TitleProperty, CreateBinding(o => o.PageTitle));
            
            var bindableToolbarItem = new BindableToolbarItem
            {
                Text = "Buscar",
                IconImageSource = new CustomFontImageSource(FontAwesomeSolid.Search),
                Command = new Command(() =>
                {
                    Vm.NavigationService.NavigateAsync(new SearchDataItemPage(), null, animated: false);
                })
            };

            // RowSpacing 0 keeps the cart view flush against the bottom of the list; the list
            // fills the star row and the cart sizes itself in the auto row.
            var grid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children =
                {
                    { CurrentDataItemListLayout() },
                    { new ShoppingCartDataItemContentView(), 0, 1 }
                }
            };

            this.SetContentLoader(grid);
        }

        private View CurrentDataItemListLayout()
        {
            var loadingLabel = new CustomLabel(new CustomLabelParameter()
            {
                FontType = FontHelper.FontType.Regular,
                Text = "Carregando...",
                FontSize = CustomLabelFontSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center,
            });
            // The footer is visible only during IsBusy, so it marks loading below the current
            // rows.
            loadingLabel.SetBinding(View.IsVisibleProperty, CreateBinding(x => x.IsBusy));

            var listView = new CustomListView
            {
                ItemTemplate = new DataTemplate(typeof(DataItemCell)),
                Footer = loadingLabel
            };

            listView.ItemAppearing += OnListItemAppearing;

            listView.SetBinding(ListView.ItemsSourceProperty, CreateBinding(o => o.CurrentDataItemList.DataItemList));

            return listView;
        }

        public DataItemsListPage() : base(true)
        {
        }

        private void NavigateToSearch()
        {
            Vm.NavigationService.NavigateAsync(new SearchDataItemPage(), null, animated: false);
        }


        private void OnListItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // If the last item has appeared and the service still reports items, the next page is
            // requested, and the return keeps the block-append step below from also running on the
            // same event.
            if (e.Item.Equals(Vm.CurrentDataItemList.LastItemOnList) && Vm.CurrentDataItemList?.DataItemListService?.Count > 0)
            {
                Vm.LoadMoreDataItemCommand.Execute(null);
                return;
            }

            // This step runs on any appearing item once the service count is 0, and only while
            // IsBlockAdd is false. For example, with a count of 0 and a block of 3 items, the
            // first appearance appends those 3 at the end of DataItemList and later appearances
            // skip the block.
            if (Vm.CurrentDataItemList.DataItemListService.Count.Equals(0) && !Vm.CurrentDataItemList.IsBlockAdd)
            {
                foreach (var item in Vm.CurrentDataItemList.DataItemListBlock)
                {
                    Vm.CurrentDataItemList.DataItemList.Add(item);
                }

                // The flag is set after the loop, so the block is appended at most once until
                // something resets IsBlockAdd.
                Vm.CurrentDataItemList.IsBlockAdd = true;
            }
        }
    }
}
