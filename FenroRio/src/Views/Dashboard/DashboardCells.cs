/*
 * Builds the dashboard list cells. The publication cells each pass a
 * PublicationViewCarouselParameter to the PublicationViewCarousel base constructor, setting only
 * the flags that cell needs. Any flag left unset stays false, so TitleCell passes all of them
 * false. GroupDashboard, RatingDashboard and TagDashboard instead build their own layouts in the
 * constructor. Each binds an image and a title to the item type named in its Binding.Create calls
 * (Group, DataItemRatingPresentation or Tag), then wraps the layout in a CustomFrameSimple with
 * margin 5, corner radius 10 and no padding.
 */
using FenroRio.Core.Data.DataModels;
using FenroRio.Core.Data.DataModels.MediaInterface;
using FenroRio.Extensions;
using FenroRio.Helpers;
using FenroRio.Services;
using Xamarin.Forms;

namespace FenroRio.Views.Dashboard
{
    /// <summary>
    /// Set of display flags handed to the PublicationViewCarousel base constructor. Each property
    /// is a plain bool that defaults to false, so an object initializer only has to name the flags
    /// to switch on.
    /// </summary>
    public class PublicationViewCarouselParameter
    {
        public bool ShowDistance { get; set; }
        public bool ShowEventDate { get; set; }
        public bool ShowDeliveryPrice { get; set; }
        public bool ShowAddress { get; set; }
        public bool ShowPrice { get; set; }
        public bool ShowPersonCapacity { get; set; }
        public bool ShowRating { get; set; }
        public bool ShowCreateAt { get; set; }

    }
    public class LocationCell : PublicationViewCarousel
    {
        /// <summary>
        /// Turns on only ShowDistance; the other seven flags stay false.
        /// </summary>
        public LocationCell():base(new PublicationViewCarouselParameter{ShowDistance = true})
        {
          
        }
    }


    public class TitleCell : PublicationViewCarousel
    {
        public TitleCell():base(new PublicationViewCarouselParameter())
        {
        }
    }

    public class TitleAndCreateCell : PublicationViewCarousel
    {
        /// <summary>
        /// Only ShowCreateAt is set, so this cell differs from TitleCell by that single flag.
        /// </summary>
        public TitleAndCreateCell() : base(new PublicationViewCarouselParameter
        {
             ShowCreateAt = true
         })
        {

        }
    }

    public class TitleAndPriceCell : PublicationViewCarousel
    {
        /// <summary>
        /// Turns on two flags, price and event date, both carried to the base class in this one
        /// parameter object.
        /// </summary>
        public TitleAndPriceCell() : base(new PublicationViewCarouselParameter
        {
            ShowPrice = true,
            ShowEventDate = true
        })
        {
           
        }
    }
    
    public class RatingCell : PublicationViewCarousel
    {
        public RatingCell() : base(new PublicationViewCarouselParameter
        {
            ShowRating = true,
        })
        {
        }
    }

    public class DeliveryPriceCell : PublicationViewCarousel
    {
        public DeliveryPriceCell() : base(new PublicationViewCarouselParameter
        {
            ShowDeliveryPrice = true,
        })
        {
        }
    }

   

    /// <summary>
    /// Horizontal card for a Group, with a fixed-size image on the left and the group title to its
    /// right.
    /// </summary>
    public class GroupDashboard : ViewCell
    {
        public GroupDashboard()
        {

            // Single-line, centred bold title. MaxLines 1 with TailTruncation cuts a long title at
            // its end instead of wrapping it onto a second line.
            Controls.CustomLabel label = new Controls.CustomLabel(
                new CustomLabelParameter
                {
                    FontSize = Controls.CustomLabelFontSize.Micro,
                    FontColor = Controls.CustomLabelColor.Primary,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontType = Helpers.FontHelper.FontType.Bold
                })
            {
                MaxLines = 1,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            label.SetBinding(Label.TextProperty, Binding.Create<Group>(o => o.Title));
    
            // The image box is 110 by 50, and Aspect.Fill stretches the picture to exactly that
            // box without keeping its proportions.
            var image = new Controls.CustomImageWithLoading(widthRequest: 110, heightRequest: 50, aspect: Aspect.Fill);
            image.CustomCachedImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, Binding.Create<Group>(o => o.ImageUri));
            // Visibility is derived from the same ImageUri through HasTextToVisibleConverter, so
            // one property drives both the source and whether the image element is shown.
            image.CustomCachedImage.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<Group>(o => o.ImageUri, converter: new Converters.HasTextToVisibleConverter()));

            // In the row direction the image comes first and the label fills the space after it,
            // following the order in which they are added below.
            FlexLayout flex = new FlexLayout() {  Direction = FlexDirection.Row};
            flex.Children.Add(image);
            flex.Children.Add(label);


            // Padding 0 lets the image sit against the frame's rounded edge, and Margin 5 keeps
            // neighbouring cells apart.
            View = new Controls.CustomFrameSimple { Margin = 5, CornerRadius = 10, Padding = 0, Content = flex };

        }
    }

    /// <summary>
    /// Card for a DataItemRatingPresentation, with a wide image on the left. On the right the item
    /// title sits above a row holding a star icon and the rating message.
    /// </summary>
    public class RatingDashboard : ViewCell
    {
        public RatingDashboard()
        {
            Controls.CustomLabel label = new Controls.CustomLabel(
          new CustomLabelParameter
          {
              FontSize = Controls.CustomLabelFontSize.Micro,
              FontColor = Controls.CustomLabelColor.Primary,
              LineBreakMode = LineBreakMode.TailTruncation,
              FontType = Helpers.FontHelper.FontType.Bold }
                    )
            { MaxLines = 1,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

           
            // The nested path through DataItem.Description is evaluated against whichever item
            // becomes the cell's BindingContext.
            label.SetBinding(Label.TextProperty, Binding.Create<DataItemRatingPresentation>(o => o.DataItem.Description.Title));

            // Slightly wider than the group image (120 versus 110) and bound to the wide image URI
            // of the item's media data.
            var image = new Controls.CustomImageWithLoading(widthRequest: 120 , heightRequest: 50, aspect: Aspect.Fill);
            image.CustomCachedImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty,
                Binding.Create<DataItemRatingPresentation>(o => o.DataItem.MediaImageData.WideImageUri));
            image.CustomCachedImage.SetBinding(VisualElement.IsVisibleProperty,
                Binding.Create<DataItemRatingPresentation>(o => o.DataItem.MediaImageData.WideImageUri, converter: new Converters.HasTextToVisibleConverter()));

            var labelRating = new Controls.CustomLabel(
      new CustomLabelParameter
      {
          FontColor = Controls.CustomLabelColor.Accent,
          FontType = Helpers.FontHelper.FontType.Bold,
          FontSize = Controls.CustomLabelFontSize.Micro
      });
            labelRating.SetBinding(Label.TextProperty,
                Binding.Create<DataItemRatingPresentation>(x => x.MessageSimpleRating));

            var starRatingStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Controls.CustomImageIcon(glyph: Icon.FontAwesomeSolid.Star,
                        iconColor: Controls.IconColor.Accent, size: NamedSize.Micro),
                   labelRating
                }
            };

            starRatingStack.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<DataItemRatingPresentation>(x => x.MessageSimpleRating));

            
            // Stacks the title above the star row; Margin 5 keeps the text away from the image
            // edge.
            var rightStack = new StackLayout
            {
                Margin = 5,
                Children = { label, starRatingStack }
            };

            FlexLayout flex = new FlexLayout()
            {
                Direction = FlexDirection.Row,
                Children =
                {
                     image, rightStack
                },
            };
            View = new Controls.CustomFrameSimple
            {
                Margin = 5,
                CornerRadius = 10,
                Padding = 0,
                Content = flex
            };
        }
    }

    /// <summary>
    /// Vertical card for a Tag, with the image on top and the title below. Both values are read
    /// from Tag.Presentation.
    /// </summary>
    public class TagDashboard : ViewCell
    {
        public TagDashboard()
        {

            Controls.CustomLabel label = new Controls.CustomLabel(
                new CustomLabelParameter
                {
                    FontSize = Controls.CustomLabelFontSize.Micro,
                    FontColor = Controls.CustomLabelColor.Primary,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontType = Helpers.FontHelper.FontType.Bold
                })
            {
                MaxLines = 1,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            label.SetBinding(Label.TextProperty, Binding.Create<Tag>(o => o.Presentation.Title));

            // The widest of the three dashboard images at 140 by 50, again stretched to the box by
            // Aspect.Fill.
            var image = new Controls.CustomImageWithLoading(widthRequest: 140, heightRequest: 50, aspect: Aspect.Fill);
            image.CustomCachedImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, Binding.Create<Tag>(o => o.Presentation.ImageUri));
            image.CustomCachedImage.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<Tag>(o => o.Presentation.ImageUri, converter: new Converters.HasTextToVisibleConverter()));

            StackLayout stack = new StackLayout();
            stack.Children.Add(image);
            stack.Children.Add(label);

            // Shadow is on only when App.DeviceInfo.IsAndroid is true; the other two dashboard
            // frames leave HasShadow unset.
            View = new Controls.CustomFrameSimple { Margin = 5, CornerRadius = 10, Padding = 0, Content = stack, HasShadow = App.DeviceInfo.IsAndroid };
        }
    }

}
