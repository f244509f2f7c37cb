/*
 * Builds a list cell for one SoldevoPetFull as a rounded frame filled with the app's accent
 * colour. Inside is a horizontal row of an icon and the bound name. The icon's colour is derived
 * from the record's Sex through SexToColorConverter, and the name uses the style kit's text colour
 * meant for accent backgrounds.
 */
namespace FenroRio.Controls.CustomCells.Custom.Soldevo
{
    using FenroRio.Converters;
    using FenroRio.Helpers;
    using FenroRio.Services.Custom.Soldevo.Models;
    using Xamarin.Forms;

    /// <summary>
    /// Cell for one SoldevoPetFull: an accent-coloured rounded card with a paw icon and the pet's
    /// name.
    /// </summary>
    public class PetListCell : ViewCell
    {
        public PetListCell()
        {
            var icon = new Label()
            {
                FontFamily = IconHelper.GetFontName(IconHelper.FontAwesomeType.solid),
                FontSize = FontHelper.GetSize(NamedSize.Large),
                Text = IconHelper.ConvertToUnicode("f1b0"),
                VerticalTextAlignment = TextAlignment.Center
            };
            // Only the colour is bound, while the glyph itself is fixed. Every row therefore shows
            // the same icon, coloured according to Sex.
            icon.SetBinding(Label.TextColorProperty, Binding.Create<SoldevoPetFull>(x => x.Sex, converter: new SexToColorConverter()));

            var name = new Label()
            {
                FontSize = FontHelper.GetSize(NamedSize.Large),
                TextColor = App.Current.StyleKit.TextColorOfAccentColor,
                VerticalTextAlignment = TextAlignment.Center,
            };
            name.SetBinding(Label.TextProperty, Binding.Create<SoldevoPetFull>(o => o.Name));

            var body = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 20,
                Children = { icon, name }
            };

            var content = new Grid()
            {
                Children = { body }
            };

            // Thickness(0,5) gives 5 above and 5 below with no side margin, so two adjacent cards
            // end up 10 apart.
            var card = new Frame()
            {
                BackgroundColor = App.Current.StyleKit.AccentColor,
                Content = content,
                Margin = new Thickness(0,5),
                Padding = 10,

                CornerRadius = 10
            };

            View = card;
        }
    }
}
