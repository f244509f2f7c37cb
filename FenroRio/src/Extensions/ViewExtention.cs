/*
 * Builds small layouts that pair a view with an icon. WithLeftIconContent places the icon and the
 * view side by side in a two-column Grid. WithPlaceholderIconContent stacks an icon over an image
 * and hides it once the image has a source.
 */
using System;
using FenroRio.Controls;
using FenroRio.Helpers;
using Xamarin.Forms;

namespace FenroRio.Extensions
{
    public static class ViewExtention
    {
        public static Layout WithLeftIconContent(this View view, CustomImageIcon customLabelIcon, bool onFrame = false, Thickness? margin = null)
        {
            var absoluteLayout = new Grid();

            // Both columns size to their content: the icon goes in column 0 and the view in column
            // 1.
            absoluteLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            absoluteLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto});

            if (onFrame)
            {
                // Wraps the icon in a padded, rounded box filled with the app's accent colour.
                var frameView = new Frame
                {
                    Padding = new Thickness(10),
                    CornerRadius = 5,
                    BackgroundColor = App.Current.StyleKit.AccentColor,
                    Content = customLabelIcon,
                    HasShadow = false
                };
                absoluteLayout.Children.Add(frameView, 0, 0);
            }
            else
                absoluteLayout.Children.Add(customLabelIcon, 0, 0);

            absoluteLayout.Children.Add(view, 1, 0);

            // The grid's margin is set only when one is passed.
            if (margin != null)
                absoluteLayout.Margin = margin.Value;
            return absoluteLayout;
        }

        public static View WithPlaceholderIconContent(this CustomImage view, string glyph, IconColor iconColor = IconColor.OnPrimaryColor)
        {
            var layout = new Grid { VerticalOptions = LayoutOptions.Start };
            // The image and the icon share the grid's single cell, so the icon is drawn over the
            // image.
            layout.Children.Add(view);
            // The icon size is read once from HeightRequest, so later height changes do not resize
            // it.
            var icon = new CustomImageIcon(new CustomFontImageSource(glyph, iconColor, type: IconHelper.FontAwesomeType.solid) { Size = view.HeightRequest});
            layout.Children.Add(icon);

            view.PropertyChanged += (sender, e) =>
            {
                // The handler only hides the icon; clearing Source later does not show it again.
                if (e.PropertyName.Equals("Source") && view.Source != null && !view.Source.IsEmpty)
                    icon.IsVisible = false;
            };
            
            return layout;
        }
    }
}
