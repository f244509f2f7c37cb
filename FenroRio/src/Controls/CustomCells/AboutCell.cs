/*
 * Builds a list cell that shows up to three title/description pairs from an AboutDetail, with the
 * titles in one horizontal row and the descriptions in a second row beneath it. Each label binds
 * its text to one AboutDetail property and its visibility to that same property through
 * NullToVisibilityConverter, so each label's presence follows its own value. The bindings resolve
 * against the cell's BindingContext, which the list supplies for each item.
 */
using Naylah.Xamarin.Converters;
using FenroRio.Models;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells
{
    public class AboutCell : ViewCell
    {
        public AboutCell()
        {
            // Point sizes shared by the three titles (14) and the three descriptions (12);
            // changing them here keeps each row uniform.
            var TitleLine = 14;
            var DescriptionLine = 12;
            // StartAndExpand pushes this bold title to the left end of the titles row while it
            // shares the leftover width with its siblings.
            var labelLeftTitle = new Label()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = TitleLine,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            labelLeftTitle.SetBinding(Label.TextProperty, Binding.Create<AboutDetail>(obj => obj.LeftTitle));
            // Visibility reads the same property as the text, so both bindings must change
            // together if the source property is renamed.
            labelLeftTitle.SetBinding(Label.IsVisibleProperty, Binding.Create<AboutDetail>(obj => obj.LeftTitle, converter: new NullToVisibilityConverter()));


            var labelLeftDescription = new Label()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                FontSize = DescriptionLine
            };
            labelLeftDescription.SetBinding(Label.TextProperty, Binding.Create<AboutDetail>(obj => obj.LeftDescription));
            labelLeftDescription.SetBinding(Label.IsVisibleProperty, Binding.Create<AboutDetail>(obj => obj.LeftDescription, converter: new NullToVisibilityConverter()));

            // CenterAndExpand places this title in the middle of the space between the left and
            // right titles.
            var labelCenterTitle = new Label()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = TitleLine,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            labelCenterTitle.SetBinding(Label.TextProperty, Binding.Create<AboutDetail>(obj => obj.CenterTitle));
            labelCenterTitle.SetBinding(Label.IsVisibleProperty, Binding.Create<AboutDetail>(obj => obj.CenterTitle, converter: new NullToVisibilityConverter()));

            var labelCenterDescription = new Label()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                FontSize = DescriptionLine
            };
            labelCenterDescription.SetBinding(Label.TextProperty, Binding.Create<AboutDetail>(obj => obj.CenterDescription));
            labelCenterDescription.SetBinding(Label.IsVisibleProperty, Binding.Create<AboutDetail>(obj => obj.CenterDescription, converter: new NullToVisibilityConverter()));

            // EndAndExpand pins this title to the right end of the row.
            var labelRightTitle = new Label()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontSize = TitleLine,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            labelRightTitle.SetBinding(Label.TextProperty, Binding.Create<AboutDetail>(obj => obj.RightTitle));
            labelRightTitle.SetBinding(Label.IsVisibleProperty, Binding.Create<AboutDetail>(obj => obj.RightTitle, converter: new NullToVisibilityConverter()));


            var labelRightDescription = new Label()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontSize = DescriptionLine,
                VerticalOptions = LayoutOptions.EndAndExpand,
            };
            labelRightDescription.SetBinding(Label.TextProperty, Binding.Create<AboutDetail>(obj => obj.RightDescription));
            labelRightDescription.SetBinding(Label.IsVisibleProperty, Binding.Create<AboutDetail>(obj => obj.RightDescription, converter: new NullToVisibilityConverter()));


            // Despite its name, this row holds all three titles; the order of the Add calls (left,
            // center, right) sets their horizontal positions.
            var stackLeft = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal
            };

            stackLeft.Children.Add(labelLeftTitle);
            stackLeft.Children.Add(labelCenterTitle);
            stackLeft.Children.Add(labelRightTitle);

            // Despite its name, this second row holds the three descriptions, added in the same
            // order so each sits under its title.
            var stackRight = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal
            };

            stackRight.Children.Add(labelLeftDescription);
            stackRight.Children.Add(labelCenterDescription);
            stackRight.Children.Add(labelRightDescription);

            // Spacing 2 keeps the description row close under the titles, and Padding 10 insets
            // both rows from the cell edges.
            var stackLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 2,
                Padding = 10
            };

            stackLayout.Children.Add(stackLeft);
            stackLayout.Children.Add(stackRight);

            View = stackLayout;
        }
    }



}
