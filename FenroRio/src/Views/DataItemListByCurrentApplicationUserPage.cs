/*
 * Builds a page listing the data items for the view model's current parameter, with an add button
 * pinned below the list. The list shows CurrentDataItemList.DataItemList and a "Carregando..."
 * footer that is visible only while the view model is busy. When the last item on the list scrolls
 * into view and the item service still reports items, the page asks the view model for the next
 * batch. Tapping the add button hands off to the view model's add-item navigation command.
 */
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Controls.Extras;
using FenroRio.Helpers;
using FenroRio.Helpers.DataTemplates;
using static FenroRio.Helpers.Icon;
using FenroRio.ViewModels;
using Xamarin.Forms;

namespace FenroRio.Views
{
    public class DataItemListByCurrentApplicationUserPage : ContentPageDataBase<DataItemListByCurrentApplicationUserViewModel>
    {
        public override void OnCreate()
        {
            SetBinding(TitleProperty, CreateBinding(x => x.CurrentParameter.PageTitle));

            // Row 0 takes all remaining height for the list and row 1 sizes to the button, so the
            // button stays at the bottom; List() is added without coordinates and so lands in row
            // 0.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children =
                {
                    List(),
                    { ButtonNew(), 0, 1 }
                }
            };

            this.SetContentLoader(grid);
        }

        private View List()
        {

            var loadingLabel = new CustomLabel(new CustomLabelParameter()
            {
                FontType = FontHelper.FontType.Regular,
                Text = "Carregando...",
                FontSize = CustomLabelFontSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center,
            });
            // The footer shows only while IsBusy is true, so it acts as a loading marker under the
            // last row while more items load.
            loadingLabel.SetBinding(IsVisibleProperty, CreateBinding(x => x.IsBusy));

            var listView = new CustomListView
            {
                ItemTemplate = new DataTemplate(typeof(DataItemCell)),
                Footer = loadingLabel
            };

            // Scrolling drives paging, because each item raises this event as it comes into view.
            listView.ItemAppearing += OnListItemAppearing;

            listView.SetBinding(ListView.ItemsSourceProperty, CreateBinding(o => o.CurrentDataItemList.DataItemList));

            return listView;
        }

        private View ButtonNew()
        {
            var layout = new ButtonStackLayout();

            layout.LabelButton.SetBinding(Label.TextProperty, CreateBinding(vm => vm.ButtonText));
            layout.FontImageSource.Glyph = "\uF055";
            // The whole layout is the tap target, and the command runs with a null parameter.
            layout.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(() => { Vm.NavigateToAddDataItemCommand.Execute(null); })
            });

            return layout;
        }

        public DataItemListByCurrentApplicationUserPage() : base(true)
        {
        }

        private void OnListItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // More items load only when the appearing item is LastItemOnList and the service count
            // is above zero; if DataItemListService is null, the null-conditional comparison is
            // false and nothing loads.
            if (e.Item.Equals(Vm.CurrentDataItemList.LastItemOnList) && Vm.CurrentDataItemList?.DataItemListService?.Count > 0)
            {
                Vm.LoadMoreDataItemCommand.Execute(null);
            }
        }
    }
}
