/*
 * Builds a list cell for a Tag: a 60×60 image, then a stack with the tag's title, a description of
 * up to two lines, and an accent-colored band naming the selected data item. The description and
 * the band depend on the tag's state. The description shows only while NotHasSelectedDataItem is
 * true. The band shows only while the selected item's title has text. Tapping the frame passes the
 * bound Tag to the tag list view model's navigate command.
 */
using Xamarin.Forms;
using FenroRio.Core.Data.DataModels;
using FFImageLoading.Forms;
using FenroRio.Helpers;

namespace FenroRio.Controls.CustomCells
{
    public class TagCell : ViewCell
    {

        public TagCell()
        {
           
        // The circle transformation is on and AspectFit keeps the whole image inside 60×60. The
        // next binding hides the inner cached image when Presentation.ImageUri has no text.
        var imgPhoto = new CustomImageWithLoading(60, 60, isCircleTransformation: true, aspect: Aspect.AspectFit);
            imgPhoto.CustomCachedImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, Binding.Create<Tag>(o => o.Presentation.ImageUri, mode: BindingMode.Default));

            imgPhoto.CustomCachedImage.SetBinding(VisualElement.IsVisibleProperty,
                     Binding.Create<Tag>(
                     o => o.Presentation.ImageUri,
                     mode: BindingMode.Default,
                     converter: new Converters.HasTextToVisibleConverter()
                     ));




            // The parameter object sets the font and alignment, and MaxLines on the label itself
            // keeps the tag title to one truncated line.
            var lbl = new CustomLabel(new CustomLabelParameter()
                {
                    FontType = FontHelper.FontType.Bold,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlign = TextAlignment.Center

                })

                {
                    MaxLines = 1 
                };

            lbl.SetBinding(Label.TextProperty, Binding.Create<Tag>(x => x.Presentation.Title, mode: BindingMode.Default));


            var lblDescription = new CustomLabel(
                new CustomLabelParameter() {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = CustomLabelFontSize.Small,
                    VerticalTextAlign = TextAlignment.Center
                }
                )

                { 
                    // Two lines at most, so a longer description is cut with tail truncation at
                    // the end of the second line.
                    MaxLines = 2
                };


            lblDescription.SetBinding(Label.TextProperty, Binding.Create<Tag>(x => x.Presentation.Description, mode: BindingMode.Default));

            // Bound straight to a boolean with no converter, unlike the other visibility bindings
            // here, which test whether a text is present.
            lblDescription.SetBinding(Label.IsVisibleProperty,
                     Binding.Create<Tag>(
                     x => x.NotHasSelectedDataItem,
                     mode: BindingMode.Default
                     ));



            



            var lblTitle = new CustomLabel(
                new CustomLabelParameter()
                {
                    FontType = FontHelper.FontType.SemiBold,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontColor = CustomLabelColor.OnAccentColor,
                    VerticalTextAlign = TextAlignment.Center
                }
                )


                {
                    MaxLines = 1
                };


            // The path goes through SelectedDataItem.Description, so the label shows nothing until
            // the tag has a selected data item with a title.
            lblTitle.SetBinding(Label.TextProperty, Binding.Create<Tag>(x => x.SelectedDataItem.Description.Title, mode: BindingMode.Default));

            lblTitle.SetBinding(Label.IsVisibleProperty,
                     Binding.Create<Tag>(
                     x => x.SelectedDataItem.Description.Title,
                     mode: BindingMode.Default,
                     converter: new Converters.HasTextToVisibleConverter()
                     ));


            // AccentColor is read once as a plain value when the cell is built, not bound, so the
            // band keeps the color it had at construction.
            var stackLblSelecionado = new StackLayout
            {


                BackgroundColor = App.Current.StyleKit.AccentColor,

                Padding = 10,
                Children =
                {

                    lblTitle
                }


            };

            // Label.IsVisibleProperty is the inherited VisualElement property, so it works on a
            // StackLayout. The band hides on the same test as its label, so it leaves no empty
            // padded strip.
            stackLblSelecionado.SetBinding(Label.IsVisibleProperty,
        Binding.Create<Tag>(
        x => x.SelectedDataItem.Description.Title,
        mode: BindingMode.Default,
        converter: new Converters.HasTextToVisibleConverter()
        ));


            var StackLayout1 = new StackLayout
            {

                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                lbl,
                lblDescription,
                stackLblSelecionado
    }
            };

            var img = new CustomImageIcon(new CustomFontImageSource(
                Helpers.Icon.FontAwesomeSolid.ChevronRight,
                IconColor.OnPrimaryColor,
                null,
                IconHelper.FontAwesomeType.solid))
            {
                HorizontalOptions = LayoutOptions.End
            };

            var Grid1 = new Grid()
            {
                ColumnSpacing = 10
            };

            // Column 0 holds the image and the Star column 1 holds the text stack, which takes all
            // remaining width so the truncating labels have a fixed bound.
            Grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            Grid1.Children.Add(imgPhoto, 0, 0);
            Grid1.Children.Add(StackLayout1, 1, 0);

            var frame = new CustomFrameSimple
            {
                
                 Padding = new Thickness(10, 15), Content = Grid1, CornerRadius = 5
                
        
                };


            frame.Behaviors.Add(new TapViewBehavior()
            {
                Command = new Command(

                    () =>
                    {
                        var vm = App.Resolve<ViewModels.TagListViewModel>(); 
                        // Read at tap time; the cast throws if the recycled cell's context is not
                        // a Tag.
                        var tag = (Tag)BindingContext;
                        vm.NavigateToTagCommand.Execute(tag);

                    })

            });



            this.View = frame;
        }
    }
}
