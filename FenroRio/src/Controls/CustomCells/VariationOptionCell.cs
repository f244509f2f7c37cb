/*
 * Lists one VariationOption as a framed label whose text is its Title and whose color follows
 * Available through BoolToColorConverter.
 */
using Xamarin.Forms;
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using FenroRio.Controls.BindableCollectionView;
using FenroRio.Core.Extentions;
using FenroRio.Services.NativeApiAccess;
using FenroRio.Converters;

namespace FenroRio.Controls.CustomCells
{
    public class VariationOptionCell : ViewCell
    {
        public VariationOptionCell()
        {
            CustomLabel label = new CustomLabel() { FontSize = FontHelper.GetSize(NamedSize.Medium) };
            label.SetBinding(CustomLabel.TextProperty, Binding.Create<VariationOption>(x => x.Title));
            // FalseColor is chosen from PreferenceService.IsDarkMode when the cell is constructed,
            // so an existing cell keeps that choice if the mode changes later. Dark mode uses
            // Gray, and otherwise the StyleKit disabled color is used.
            label.SetBinding(CustomLabel.TextColorProperty,Binding.Create<VariationOption>(x => x.Available,converter:new BoolToColorConverter(),converterParameter:new BoolToColorParameter{
                TrueColor = App.Current.StyleKit.PrimaryTextColorWithDarkSupport,
                FalseColor = PreferenceService.IsDarkMode ? Color.Gray : App.Current.StyleKit.DisabledTextColor
            }));

            var grid = new Grid() { Padding = 10, Margin = new Thickness(0, 5) };


            grid.Children.Add(label);

            View = new CustomFrameSimple() { Content = grid };

        }

        
    }
}
