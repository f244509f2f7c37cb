/*
 * Builds a navigation menu row bound to a NavMenuItem: a font icon centered in a narrow left
 * column, and beside it a horizontal stack holding the title and then a red subtitle.
 */
using FenroRio.Common.AppShell;
using FenroRio.Converters;
using FenroRio.Helpers;
using Naylah.Xamarin.Converters;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells
{
    public class MenuListCell : ViewCell
    {
        public MenuListCell()
        {
            CustomLabel title = new CustomLabel(new CustomLabelParameter() { FontColor = CustomLabelColor.Secondary });
            title.SetBinding(CustomLabel.TextProperty, Binding.Create<NavMenuItem>(obj => obj.Structure.Title));

            CustomLabel subtitle = new CustomLabel(new CustomLabelParameter() { FontColorXamarin = Color.Red });
            subtitle.SetBinding(CustomLabel.TextProperty, Binding.Create<NavMenuItem>(obj => obj.SubTitle));

            var icon = new CustomFontImageSource("", IconColor.SecondaryColor);
            // The glyph comes from the icon's Source string through StringToUnicodeConverter, and
            // the font family comes from its FontInfo, so the character shown depends on both
            // bindings.
            icon.SetBinding(FontImageSource.GlyphProperty, Binding.Create<NavMenuItem>(x => x.Structure.Icon.Source, BindingMode.Default, new StringToUnicodeConverter()));
            icon.SetBinding(FontImageSource.FontFamilyProperty, Binding.Create<NavMenuItem>(x => x.Structure.Icon.FontInfo, BindingMode.Default, new FontInfoToFontFamilyConverter()));

            var button = new CustomImageIcon(icon)
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };

            var stack = new StackLayout() { Padding = new Thickness(15) , Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.CenterAndExpand};
            stack.Children.Add(title);
            stack.Children.Add(subtitle);

            var grid = new Grid();
            // The star widths split the row 0.2 to 1, so the icon column gets one sixth of it: a
            // 300-unit row gives 50 to the icon and 250 to the text.
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            grid.Children.Add(button, 0, 0);
            grid.Children.Add(stack, 1, 0);
            View = grid;

        }
    }
}
