/*
 * Shows one DeliveryFee tier as a framed row holding a distance label, the final price, and Edit
 * and Del actions, laid out in a four-column grid. The distance label takes the remaining width,
 * and the other three columns size to their content. Edit resolves the shared
 * DeliveryFeeViewModel, computes an InitialValue from the other tiers' kilometres, and then sets
 * the tapped fee as CurrentDelivery. Del passes the tapped fee to the view model's DeleteCommand
 * and is shown only on the row whose IsLast is true. Each handler reads the row's fee from
 * BindingContext when tapped.
 */
using System;
using System.Linq;

using FenroRio.Core.Data.DataModels;
using Xamarin.Forms;
using FenroRio.ViewModels;
using FenroRio.Helpers;
using FenroRio.Extensions;

namespace FenroRio.Controls.CustomCells
{
    public class DeliveryFeeCell : ViewCell
    {
        public DeliveryFeeCell()
        {
            // Column 0 is star-sized for the distance text, and columns 1 to 3 are auto-sized for
            // the price, Edit and Del.
            var rootLayout = new Grid();

            rootLayout.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = GridLength.Star
            });

            rootLayout.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = GridLength.Auto
            });

            rootLayout.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = GridLength.Auto
            });

            rootLayout.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = GridLength.Auto
            });

            var kmLabel = new CustomLabel(new CustomLabelParameter
            {        
                FontSize = CustomLabelFontSize.Small
            });
            // The format wraps the kilometre value, so a Kilometer of 5 shows as "Até 5 km: ".
            kmLabel.SetBinding(
                Label.TextProperty,
                Binding.Create<DeliveryFee>(
                    o => o.Kilometer,
                stringFormat: "Até {0} km: "));

            var priceLabel = new CustomLabel(new CustomLabelParameter
            {
                FontSize = CustomLabelFontSize.Small,
                FontColor = CustomLabelColor.Secondary
            });
            // The text comes from the fee's nested Price object, not from a value stored on
            // DeliveryFee itself.
            priceLabel.SetBinding(
                Label.TextProperty,
                Binding.Create<DeliveryFee>(
                    o => o.Price.FinalPricePresentation));

            var editIcon = new CustomLabel(new CustomLabelParameter
            {
                Text = "Edit",
            }).WithLeftIconContent(
                    new CustomImageIcon(
                        Helpers.Icon.FontAwesomeSolid.Edit,
                        iconColor: IconColor.Accent,
                        size: NamedSize.Small
                        )
            );
            
            // The edit handler resolves the view model at tap time and works on the fee currently
            // bound to this row.
            editIcon.Behaviors.Add(new TapViewBehavior()
            {
                Command = new Command(() => 
                {
                    var viewModel = App.Resolve<DeliveryFeeViewModel>();
                    var selectedItem = (DeliveryFee)BindingContext;
                    // InitialValue is the Kilometer of the first tier, in list order, that is
                    // below the selected one. It is 0 when no tier qualifies or the list is empty.
                    // With tiers ordered 2, 5, 10, selecting 5 gives 2, and selecting 2 gives 0.
                    viewModel.InitialValue = viewModel.DeliveryFeeList.Count <= 0 ? 0 :
                        viewModel.DeliveryFeeList
                        .FirstOrDefault(x => x.Kilometer < selectedItem.Kilometer)?.Kilometer ?? 0;
                    // CurrentDelivery is assigned only after InitialValue has been computed for
                    // it.
                    viewModel.CurrentDelivery = selectedItem;
                })
            });

            var deleteIcon = new CustomLabel(new CustomLabelParameter
            {
                Text = "Del",
            }).WithLeftIconContent(
                    new CustomImageIcon(
                        Helpers.Icon.FontAwesomeSolid.TrashAlt,
                        iconColor: IconColor.Accent,
                        size: NamedSize.Small
                        )
            );

            // Deletion is delegated entirely to the view model's DeleteCommand, with the tapped
            // fee as its parameter.
            deleteIcon.Behaviors.Add(new TapViewBehavior()
            {
                Command = new Command(() => 
                {
                    var viewModel = App.Resolve<DeliveryFeeViewModel>();
                    var selectedItem = (DeliveryFee)BindingContext;
                    viewModel.DeleteCommand.Execute(selectedItem);
                })
            });

            // Del is visible only when the fee's IsLast is true, so it can be tapped only from
            // that row.
            deleteIcon.SetBinding(
                View.IsVisibleProperty,
                Binding.Create<DeliveryFee>(o => o.IsLast));

            // The column index of each child matches the column definitions above, in order:
            // distance, price, Edit, Del.
            rootLayout.Children.Add(kmLabel, 0, 0);
            rootLayout.Children.Add(priceLabel, 1, 0);
            rootLayout.Children.Add(editIcon, 2, 0);
            rootLayout.Children.Add(deleteIcon, 3, 0);

            // The frame is drawn without a shadow and wraps the whole grid as the cell's content.
            var frameLayout = new CustomFrameSimple
            {
                HasShadow = false,
                Content = rootLayout
            };

            View = frameLayout;
        }
    }
}
