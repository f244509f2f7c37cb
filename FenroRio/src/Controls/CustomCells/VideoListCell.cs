/*
 * Draws a video entry as three stacked layers in one AbsoluteLayout: the cached thumbnail from
 * DataItemMedia.ThumbnailUri, a translucent black mask, and a centered fixed icon. Later children
 * are drawn above earlier ones, so the order thumbnail, mask, icon puts the icon on top of the
 * darkened image.
 */
using Xamarin.Forms;
using FFImageLoading.Forms;
using FenroRio.Core.Data.DataModels;

namespace FenroRio.Controls.CustomCells
{
    public class VideoListCell : ViewCell
    {
        public VideoListCell()
        {
            // HeightRequest 150 gives the thumbnail its height, and AspectFill crops the image to
            // fill that area instead of letterboxing it.
            var thumbnail = new CachedImage()
            {
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 150,
                
            };
            thumbnail.SetBinding(CachedImage.SourceProperty, Binding.Create<DataItemMedia>(o => o.ThumbnailUri));

            var imageButton = new CachedImage()
            {
                Source = "ic_youtube",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };


            StackLayout layoutThumbnail = new StackLayout { Orientation = StackOrientation.Horizontal, 
                HorizontalOptions = LayoutOptions.FillAndExpand, 
                Children = { thumbnail } };
            // Proportional bounds (0, 0, 1, 1) with AbsoluteLayoutFlags.All make this layer cover
            // the whole absolute layout; the mask below uses the same pair.
            AbsoluteLayout.SetLayoutBounds(layoutThumbnail, new Rectangle(0f, 0f, 1f, 1f));
            AbsoluteLayout.SetLayoutFlags(layoutThumbnail, AbsoluteLayoutFlags.All);


            // Black at alpha 0.6 darkens the thumbnail while leaving it visible underneath.
            StackLayout mask = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand, 
                Spacing =  0,
                BackgroundColor = Color.FromRgba(0.0,0.0,0.0,0.6) };
            AbsoluteLayout.SetLayoutBounds(mask, new Rectangle(0f, 0f, 1f, 1f));
            AbsoluteLayout.SetLayoutFlags(mask, AbsoluteLayoutFlags.All);

            StackLayout layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = {  imageButton }
            };
            // Only the position is proportional: 0.5, 0.5 centers the icon, while AutoSize keeps
            // it at its natural size.
            AbsoluteLayout.SetLayoutBounds(layout, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(layout, AbsoluteLayoutFlags.PositionProportional);

            AbsoluteLayout absoluteLayout = new AbsoluteLayout
            {
                Padding = 8,
                Children = { layoutThumbnail, mask, layout }
            };

            View = absoluteLayout;
        }

         
    }
}
