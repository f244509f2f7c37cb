/*
 * Builds a tag list page bound to TagListViewModel, with a three-row grid: the tag list fills the
 * free height, and an add-to-cart button and a shopping cart view sit below it. The list loads
 * more tags when its last item scrolls into view. A footer label shows while the view model is
 * busy. The finished grid is passed to SetContentLoader rather than set as Content.
 */
using Humanizer;
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Controls.Extras;
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using System;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace FenroRio.Views
{
    public class TagListPage : ContentPageDataBase<TagListViewModel>
    {
        #region Fields
        #endregion

        #region Constructors
        public TagListPage() : base(true)
        {

        }
        #endregion

        #region Overrides
        public override void OnCreate()
        {
            // Binding the title keeps the page header in step with PageTitle whenever the view
            // model changes it.
            this.SetBinding(TitleProperty, CreateBinding(vm => vm.PageTitle));

            // The Star row gets whatever height the two Auto rows leave, so the list scrolls while
            // the button and cart view stay at the bottom.
            var grid = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                }
            };

            grid.Children.Add(ListTags(), 0, 0);

            grid.Children.Add(ActionButton(), 0, 1);

            grid.Children.Add(new ContentViews.ShoppingCartDataItemContentView(), 0, 2);

            this.SetContentLoader(grid, FenroRioContentLoader.LoaderType.WhiteSimple);
        }
        #endregion

        #region Methods
        private View ListTags()
        {
            // Used as the list footer, so the text shows under the last loaded tag only while
            // IsBusy is true.
            var empty = new CustomLabel(parameter: new CustomLabelParameter
            {
                FontType = FontHelper.FontType.Regular,
                Text = "Carregando...",
                FontSize = CustomLabelFontSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center
            });
            empty.SetBinding(IsVisibleProperty, CreateBinding(x => x.IsBusy));

            var list = new CustomListView
            {
                ItemTemplate = new DataTemplate(typeof(TagCell)),
                Footer = empty
            };  

            // ItemAppearing drives the incremental loading handled in List_ItemAppearing.
            list.ItemAppearing += List_ItemAppearing;
            // Items come from CurrentTagList, while the paging check reads the count of TagList.
            list.SetBinding(ListView.ItemsSourceProperty, CreateBinding(x => x.CurrentTagList));

            return list;
        }
        #endregion

        #region Actions

        private void List_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            var SelectedTag = (Tag)e.ItemData;
            Vm.NavigateToTagCommand.Execute(SelectedTag);
        }

        private View ActionButton()
        {
            var button = new ButtonStackLayout()
            {
                LabelButton =
                {
                   Text ="Adicionar no Carrinho",
                }
            };

            // The command is read from the view model once, when the button is built, and not
            // bound.
            button.Behaviors.Add(new TapViewBehavior
            {
                Command = Vm.AddCurrentItensInCardCommand
            });

            // When AddInCardVisible is false the button is hidden and its Auto row collapses to no
            // height.
            button.SetBinding(IsVisibleProperty, CreateBinding(x => x.AddInCardVisible));

            return button;
        }

        private void List_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {

            // For example, with 20 tags where LastItemOnList is the 20th, that row appearing runs
            // LoadMoreTagsCommand. An empty TagList never triggers it.
            if (e.Item.Equals(Vm.LastItemOnList) && (Vm?.TagList?.Count ?? 0) > 0)
            {
                Vm.LoadMoreTagsCommand.Execute(null);
            }

        }

        #endregion
    }
}
