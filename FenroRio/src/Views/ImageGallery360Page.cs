/*
 * Lists the gallery's media as tappable cards, each showing a wide cached picture above a title
 * bar with the item's description and an arrow. The list reads DataItemImages and shows its
 * refresh indicator while the view model is busy. The nested Image360Cell builds each card and
 * binds it to one DataItemMedia.
 */
using FFImageLoading.Forms;
using FenroRio.Controls;
using FenroRio.Converters;
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using Xamarin.Forms;
using FenroRio.ViewModels;


namespace FenroRio.Views
{
    public class ImageGallery360Page : ContentPageDataBase<ImageGalleryViewModel>
    {
        public ImageGallery360Page():base(true)
        {
        }

        public override void OnCreate()
        {
            Title = "Selecione para fazer um tour em 360º";

            var listView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                ItemTemplate = new DataTemplate(typeof(Image360Cell)),
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // The refresh indicator follows IsBusy, so it shows while data loads even though
            // pull-to-refresh is not enabled on this list.
            listView.SetBinding(ListView.IsRefreshingProperty, CreateBinding(vm => vm.IsBusy));
            // The two-way mode lets a change to ItemsSource on the list flow back to
            // DataItemImages.
            listView.SetBinding(ListView.ItemsSourceProperty,
                CreateBinding(o => o.DataItemImages, BindingMode.TwoWay));

            listView.ItemTapped += List_OnItemTapped;

            var stkLayout = new StackLayout();
            stkLayout.Children.Add(listView);

            Content = stkLayout;
        }

        private void List_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            
        }

        class Image360Cell : ViewCell
        {
            public Image360Cell()
            {
                // The image is downsampled to 150 device-independent units tall, matching its
                // requested height, so large sources are decoded at display size. A failed load is
                // retried 3 times, 500 ms apart, and the logo shows while loading and after an
                // error.
                var image = new CachedImage()
                {
                    HeightRequest = 150,
                    DownsampleHeight = 150,
                    DownsampleUseDipUnits = true,
                    Aspect = Aspect.AspectFill,
                    RetryCount = 3,
                    RetryDelay = 500,
                    ErrorPlaceholder = App.Current.StyleKit.Logo,
                    LoadingPlaceholder = App.Current.StyleKit.Logo
                };

                // The source goes through ImageToPlaceholderConverter before it reaches the image.
                image.SetBinding(CachedImage.SourceProperty,
                    Binding.Create<DataItemMedia>(o => o.ResourceUri, BindingMode.Default, new ImageToPlaceholderConverter()));

                // The bounds (0, 0, 1, AutoSize) place the image at the top left. Because only
                // WidthProportional is set, the 1 means full layout width, while the position and
                // the auto height stay absolute.
                AbsoluteLayout.SetLayoutBounds(image,
                    new Rectangle(0, 0,
                        1, AbsoluteLayout.AutoSize));
                AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.WidthProportional);

                var absLayout = new AbsoluteLayout();
                absLayout.Children.Add(image);

                var lblTitle = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = App.Current.StyleKit.TextColorOfPrimaryColor,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    FontAttributes = FontAttributes.Bold
                };

                lblTitle.SetBinding(Label.TextProperty,
                    Binding.Create<DataItemMedia>(o => o.Description));

                // With the End option, the arrow sits at the right of the title row, and the
                // label, which expands, takes the rest of the width.
                var imageIcon = new CustomImageIcon(FontAwesomeSolid.ArrowRight, IconColor.OnPrimaryColor)
                {
                    HorizontalOptions = LayoutOptions.End
                };

                var modalTitle = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Fill,
                    Spacing = 0,
                    Padding = 8,
                    BackgroundColor = App.Current.StyleKit.PrimaryColorDark,
                    Children =
                {
                    lblTitle,
                    imageIcon
                }
                };

                // The picture and the title bar are stacked with no spacing on the primary color,
                // so they read as one card.
                var contentTitleView = new ContentView
                {
                    Content = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Spacing = 0,
                        Children =
                    {
                        absLayout,
                        modalTitle
                    }
                    },
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = App.Current.StyleKit.PrimaryColor
                };

                // With separators turned off, the margin of 8 at the sides and 4 above and below
                // is what visually separates the cards.
                var stackContentView = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Fill,
                    BackgroundColor = Color.Transparent,
                    Margin = new Thickness(8, 4),
                    Padding = 0,
                    Children =
                {
                    contentTitleView
                }
                };

                View = stackContentView;
            }
        }
    }
}
