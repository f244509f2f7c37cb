/*
 * Shows one VariationGridList entry as a card with three parts: the grid's title, a row with the
 * available options and a tap hint, and a row with the selected option's title that is shown or
 * hidden based on SelectedOption.Id. All text comes from bindings against the cell's
 * BindingContext, some through nested paths such as VariationGrid.Title and SelectedOption.Title.
 */
using Xamarin.Forms;
using FenroRio.Core.Data.DataModels;
using FenroRio.ViewModels;
using FenroRio.Converters;
using FenroRio.Controls.BindableCollectionView;
using FenroRio.Views;

namespace FenroRio.Controls.CustomCells
{
    public class VariationGridCell : ViewCell
    {
        /// <summary>
        /// Calls App.Resolve on every read, so the cell keeps no reference of its own to the view
        /// model.
        /// </summary>
        public VariationChooseViewModel Vm => App.Resolve<VariationChooseViewModel>();

        public VariationGridCell()
        {
            var lable = new CustomLabel(new CustomLabelParameter { FontSize = CustomLabelFontSize.Medium , FontType = Helpers.FontHelper.FontType.SemiBold});
            lable.SetBinding(Label.TextProperty, Binding.Create<VariationGridList>(x => x.VariationGrid.Title));


            var centerCell = new CustomLabel(new CustomLabelParameter { FontSize = CustomLabelFontSize.Small , FontType = Helpers.FontHelper.FontType.Bold});
            centerCell.SetBinding(Label.TextProperty, Binding.Create<VariationGridList>(x => x.SelectedOption.Title));

            // One parameter object feeds both hint labels, so they share the small, semi-bold,
            // secondary-colored styling, and editing it changes both.
            var hintSecondary =  new CustomLabelParameter { FontSize = CustomLabelFontSize.Small , FontType = Helpers.FontHelper.FontType.SemiBold , FontColor = CustomLabelColor.Secondary};
            StackLayout variationSelectedLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Children =
                {
                    centerCell,
                    new CustomLabel(hintSecondary) { Text = "( Opção Selecionada )", HorizontalOptions = LayoutOptions.EndAndExpand },
                }};
                //usado para setar a variation selecionada na celula
            variationSelectedLayout.SetBinding(StackLayout.IsVisibleProperty, Binding.Create<VariationGridList>(x => x.SelectedOption.Id , converter:new HasTextToVisibleConverter()));



                    var cell = new CustomLabel(new CustomLabelParameter { FontSize = CustomLabelFontSize.Small, FontType = Helpers.FontHelper.FontType.SemiBold});
            // AvailableOptions is bound directly to the label text with no converter.
            cell.SetBinding(Label.TextProperty, Binding.Create<VariationGridList>(x => x.AvailableOptions));
            



            var layout = new StackLayout
            {
                Children = {

                    lable,            
                     new StackLayout
                     {
                         Orientation = StackOrientation.Horizontal,
                         Children = { cell, new CustomLabel(hintSecondary) { Text = "( Toque para selecionar )", HorizontalOptions = LayoutOptions.EndAndExpand } },
                     },
                   
                    variationSelectedLayout
                }
            };


            // CustomFrameSimple wraps the layout with no color, radius or margin set here, unlike
            // the vaccination card.
            View = new CustomFrameSimple { Content = layout };
        }
    }
}
