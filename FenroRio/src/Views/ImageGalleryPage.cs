/*
 * Shows one large zoomable picture above a framed strip of gallery thumbnails. Clicking a
 * thumbnail makes it the view model's selected image, which the large picture is bound to. The
 * add-image toolbar item is visible only when the selected data item reports IsAdmin. The finished
 * grid is handed to SetContentLoader instead of being assigned to Content.
 */
using Naylah.Xamarin.Controls.Customizations;
using FenroRio.Controls;
using FenroRio.Controls.Extras;
using FenroRio.ViewModels;
using FenroRio.Controls.CustomCells;
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using FFImageLoading.Forms;
using static FenroRio.Helpers.Icon;
using FenroRio.Services.Services;
using Xamarin.Forms;

namespace FenroRio.Views
{
    public class ImageGalleryPage : ContentPageDataBase<ImageGalleryViewModel>
    {
        public ImageGalleryPage() : base(true)
        {
        }

        public override void OnCreate()
        {
            // The item starts hidden, so it stays invisible until the IsAdmin binding reports
            // true.
            ToolbarItem tb_AddImage = new BindableToolbarItem()
            {
                Text = "Adicionar Imagem",
                Command = Vm.AddImageToGalleryCommand,
                IsVisible = false
            };

            tb_AddImage.SetBinding(BindableToolbarItem.IsVisibleProperty, CreateBinding(x => x.SelectedDataItem.IsAdmin));

            ToolbarItems.Add(tb_AddImage);

            this.BackgroundColor = Color.Black;

            var img = new CustomImage(Aspect.AspectFit);

            img.FadeAnimationEnabled = true;

            // The large picture follows SelectedDataItemImage and fades in each time the source
            // changes.
            img.SetBinding(CachedImage.SourceProperty,
                CreateBinding(vm => vm.SelectedDataItemImage.ResourceUri));
            
            // Wrapping the picture in the container lets the user pinch to zoom it.
            var imgPinchContainer = new PinchToZoomContainer()
            {
               Content = img
            };

            var view = new ImageGalleryView
            {
                ItemTemplate = new DataTemplate(typeof(ImageGalleryCell)),
                BackgroundColor = App.Current.StyleKit.BackgroundPrimary
            };

            view.SetBinding(ImageGalleryView.ItemsSourceProperty, CreateBinding(vm => vm.DataItemImages));
            // The click passes the item itself. A null item is ignored, and an item that is not a
            // DataItemMedia sets the selection to null.
            view.ItemClick += (s, e) =>
            {
                if (e is null)
                    return;

                var i = e as DataItemMedia;
                Vm.SelectedDataItemImage = i;
            };

            var listViewStackLayout = new StackLayout();
            listViewStackLayout.Children.Add(view);

            var frame = new CustomFrame(listViewStackLayout, "Galeria", true, FontAwesomeSolid.Images, false, padding: new Thickness(0));

            // The star row gives the picture all the height the auto-sized gallery frame leaves
            // over.
            var content = new Grid()
            {
                RowDefinitions = new RowDefinitionCollection()
                {
                    new RowDefinition(){ Height = GridLength.Star },
                    new RowDefinition(){ Height = GridLength.Auto }
                }
            };
            content.Children.Add(imgPinchContainer, 0, 0);
            content.Children.Add(frame, 0, 1);
            
            // The WhiteSimple loader type is chosen for this page's content loader.
            this.SetContentLoader(content, FenroRioContentLoader.LoaderType.WhiteSimple);
        }
    }
}
