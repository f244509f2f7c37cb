/*
 * Builds in code a list cell for a DataItemMedia, showing its Title in bold beside a
 * right-pointing arrow on a dark primary-colour card. The nesting matches the document cell. A
 * label stack sits in a centred wrapper, which shares a padded horizontal row with the icon. That
 * row goes into a vertical stack, then a coloured ContentView, then a transparent root with
 * margins. Only the bound model type and property differ, and StyleKit colours are copied in at
 * construction.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells
{
    class DataItemMediaDocumentCell : ViewCell
    {
        public DataItemMediaDocumentCell()
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = App.Current.StyleKit.TextColorOfPrimaryColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            // The binding reads Title directly from the DataItemMedia, with no Description step,
            // so the BindingContext must be a DataItemMedia.
            label.SetBinding(Label.TextProperty, Binding.Create<Core.Data.DataModels.DataItemMedia>(o => o.Title));

            var horizontalChildrenStackLayout = new StackLayout
            {
                Padding = 0,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            horizontalChildrenStackLayout.Children.Add(label);

            // The arrow sits at the row's right edge because the preceding wrapper, set to
            // FillAndExpand, takes all the leftover width.
            var iconImage = new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.ArrowAltCircleRight, IconColor.OnPrimaryColor)
            {
                HorizontalOptions = LayoutOptions.End
            };

            // Center keeps the single title line vertically centred within the padded row, whose
            // height can grow to fit the icon.
            var horizontalParentLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            horizontalParentLayout.Children.Add(horizontalChildrenStackLayout);

            var horizontalStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Horizontal,
                Padding = 8,
                BackgroundColor = App.Current.StyleKit.PrimaryColorDark,
                Spacing = 0
            };

            // Children of this horizontal row are placed in insertion order, so the title comes
            // first and the arrow last.
            horizontalStackLayout.Children.Add(horizontalParentLayout);
            horizontalStackLayout.Children.Add(iconImage);

            var verticalStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            verticalStackLayout.Children.Add(horizontalStackLayout);

            var card = new ContentView
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = verticalStackLayout,
                BackgroundColor = App.Current.StyleKit.PrimaryColor
            };

            // With Thickness(8, 4), each cell gets 8 units of side margin and 4 above and below,
            // which leaves an 8-unit gap between consecutive cards.
            var rootLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Fill,
                Padding = 0,
                Margin = new Thickness(8, 4),
                BackgroundColor = Color.Transparent
            };

            rootLayout.Children.Add(card);

            View = rootLayout;
        }
    }
}
