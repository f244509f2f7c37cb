/*
 * Builds a read-only list cell for one ApplicationUserInteractionRating. The rating user's picture
 * sits on the left, and to its right are the user's full name, the creation time text, a rating
 * control and the comment. Every value comes from a binding to the rating item, so the cell holds
 * no state of its own.
 */
using Naylah.Xamarin.Views.ListViewCellCustom;
using Xamarin.Forms;
using System;
using FFImageLoading.Forms;
using Naylah.Xamarin.Converters;
using FenroRio.Helpers;
using FenroRio.Core.Data.DataModels;
using FenroRio.ViewModels;
using FenroRio.Views;
using FenroRio.Converters;
using System.IO;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Views.Xaml;

namespace FenroRio.Controls.CustomCells
{
    public class ApplicationUserInteractionRatingCell : ViewCell
    {
        public ApplicationUserInteractionRatingCell()
        {
            // The picture is fixed at 60 by 60 with AspectFill, so it is cropped to fill the
            // square. It is pinned to the top so that it does not centre against a tall comment.
            var viewImage = new CustomImageWithLoading(60, 60, aspect: Aspect.AspectFill) { VerticalOptions = LayoutOptions.Start };
            viewImage.CustomCachedImage.SetBinding(CachedImage.SourceProperty, Binding.Create<ApplicationUserInteractionRating>(x => x.ApplicationUser.ImageUri));
            // Both bindings target the inner CustomCachedImage, not the wrapper. Visibility
            // follows the user's ImageUri through HasTextToVisibleConverter.
            viewImage.CustomCachedImage.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<ApplicationUserInteractionRating>(q => q.ApplicationUser.ImageUri, converter: new HasTextToVisibleConverter()));

            var fullName = new CustomLabel(new CustomLabelParameter
            {
                FontType = FontHelper.FontType.SemiBold
            });
            fullName.SetBinding(Label.TextProperty, Binding.Create<ApplicationUserInteractionRating>(x => x.ApplicationUser.FullName));

            var createdAtPresentation = new CustomLabel(new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Micro,
                FontColor = CustomLabelColor.Primary
            });
            createdAtPresentation.SetBinding(Label.TextProperty, Binding.Create<ApplicationUserInteractionRating>(x => x.CreateAtPresentation));

            // ReadOnly shows the bound Value without letting the user change it from the list.
            var csrRating = new CustomSfRating(10) { ReadOnly = true };
            csrRating.SetBinding(Syncfusion.SfRating.XForms.SfRating.ValueProperty, Binding.Create<ApplicationUserInteractionRating>(x => x.Value));

            var comment = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary
            });
            comment.SetBinding(Label.TextProperty, Binding.Create<ApplicationUserInteractionRating>(x => x.Comment));

            var stackUser = new StackLayout()
            {
                Padding = new Thickness(10, 0),
                Children =  { fullName, createdAtPresentation, csrRating, comment }
            };

            var grid = new Grid();
            // The Auto column takes the picture's width, and the Star column gives the text stack
            // all the remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            grid.Children.Add(viewImage, 0, 0);
            grid.Children.Add(stackUser, 1, 0);

            var frame = new CustomFrameSimple()
            {
                HasShadow = false,
                Content = grid
            };


            View = frame;
            GC.Collect();
        }
    }
}
