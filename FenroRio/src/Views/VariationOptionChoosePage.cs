/*
 * Shows the view model's OptionList as variation-option cells above a shopping-cart view. Each tap
 * is forwarded to SelectOptionCommand.
 */
using Xamarin.Forms;
using FenroRio.Helpers;   
using FenroRio.ViewModels;
using FenroRio.Controls;
using FenroRio.Controls.Extras;
using FenroRio.Core.Data.DataModels;

namespace FenroRio.Views
{
	public class VariationOptionChoosePage : ContentPageDataBase<VariationOptionChooseViewModel>
	{
        public override void OnCreate()
        {
            SetBinding(TitleProperty, CreateBinding(vm => vm.PageTitle));

            var lvw = new FenroRio.Controls.CustomListView()
            {
                ItemTemplate = new DataTemplate(typeof(Controls.CustomCells.VariationOptionCell)),
                
            };

            lvw.SetBinding(ItemsView<Cell>.ItemsSourceProperty, CreateBinding(x => x.OptionList));
            // The tapped item is cast with as, so any item that is not a VariationOption reaches
            // SelectOptionCommand as null instead of throwing.
            lvw.ItemTapped += (s, i) =>
            {
                var item = i.Item as Core.Data.DataModels.VariationOption;
                Vm.SelectOptionCommand.Execute(item);
            };

            var dataGrid = new Grid();
            dataGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            dataGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });


            // The list fills the star row, and the cart view sits in the auto row at its own
            // height.
            dataGrid.Children.Add(lvw, 0, 0);
            dataGrid.Children.Add(new Views.ContentViews.ShoppingCartDataItemContentView(), 0, 1);


            Content = dataGrid;
        }

        public VariationOptionChoosePage() : base(true)
        {
            
        }
        

    }
}
