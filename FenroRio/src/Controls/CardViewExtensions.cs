/*
 * Wraps a view in a CardView, either directly or below a text header inside a StackLayout with
 * zero spacing.
 */
using Naylah.Xamarin.Controls.Customizations;
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public static class CardViewExtensions
    {
        public static CardView AsCardView(this View view)
        {
            return new CardView { Content = view };
        }

        /// <summary>
        /// Children go in a fixed order: the header label, the header divider if requested, the
        /// view, then the footer divider if requested. Spacing 0 keeps the dividers flush against
        /// their neighbours.
        /// </summary>
        public static CardView AsCardViewWithLabelSection(this View view, string headerText, bool headerDivider = true, bool footerDivider = true)
        {
            var cardView = new CardView
            {
                Content = new StackLayout { VerticalOptions = LayoutOptions.Start, Spacing = 0 }
            };
            ((StackLayout)cardView.Content).Children.Add(new LabelSection { Text = headerText });

            if (headerDivider)
            {
                ((StackLayout)cardView.Content).Children.Add(new HeaderDivider());
            }

            ((StackLayout)cardView.Content).Children.Add(view);

            if (footerDivider)
            {
                ((StackLayout)cardView.Content).Children.Add(new FooterDivider());
            }

            return cardView;
        }
    }
}
