/*
 * Builds in code a list cell that shows a DataItem as a coloured card, with its Description.Title
 * in bold on the left and a right-pointing arrow icon on the right, on a dark primary-colour
 * strip. The views nest from the inside out. The label goes into a plain stack, and that stack
 * into a vertically centred wrapper. The wrapper and the icon form a padded horizontal row, which
 * sits in a vertical stack inside a ContentView card, and the card sits in a transparent root with
 * an outer margin. Colours are copied from App.Current.StyleKit once, when each cell is
 * constructed.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells
{
    class DataItemDocumentCell : ViewCell
    {
        public DataItemDocumentCell()
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = App.Current.StyleKit.TextColorOfPrimaryColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            // The binding path assumes the cell's BindingContext is a DataItem, and it reads the
            // title through that item's Description.
            label.SetBinding(Label.TextProperty, Binding.Create<Core.Data.DataModels.DataItem>(o => o.Description.Title));

            var horizontalChildrenStackLayout = new StackLayout
            {
                Padding = 0,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            horizontalChildrenStackLayout.Children.Add(label);

            // End alignment keeps the arrow at the right edge, because the wrapper added before it
            // in the row expands to take the remaining width.
            var iconImage = new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.ArrowAltCircleRight, IconColor.OnPrimaryColor)
            {
                HorizontalOptions = LayoutOptions.End
            };

            // FillAndExpand lets this wrapper absorb the spare horizontal space in the row, while
            // Center keeps the title vertically centred on the strip.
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

            // A horizontal StackLayout places children left to right, so the title wrapper must be
            // added before the icon.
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

            // Thickness(8, 4) means 8 units left and right and 4 above and below, so two stacked
            // cells end up 8 units apart.
            var rootLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Fill,
                Padding = 0,
                Margin = new Thickness(8, 4),
                BackgroundColor = Color.Transparent
            };

            rootLayout.Children.Add(card);

            // Assigning View makes this root layout the content the list shows for each row.
            View = rootLayout;
        }
    }
}
