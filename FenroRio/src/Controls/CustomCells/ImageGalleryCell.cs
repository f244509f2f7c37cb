/*
 * Shows the ResourceUri of a bound DataItemMedia as an aspect-fit image 100 units high, passing
 * the URI through ImageToPlaceholderConverter before it reaches the CachedImage source.
 */
using FFImageLoading.Forms;
using FenroRio.Controls;
using FenroRio.Converters;
using FenroRio.Core.Data.DataModels;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells
{
    public class ImageGalleryCell : ContentView
    {
        public ImageGalleryCell()
        {
            var imgItem = new CustomImage(Aspect.AspectFit, false, true)
            {
                HeightRequest = 100,
            };

            imgItem.SetBinding(CachedImage.SourceProperty, Binding.Create<DataItemMedia>(x =>
                x.ResourceUri, BindingMode.Default, new ImageToPlaceholderConverter()));
      
            Content = imgItem;
        }

    }

    
}
