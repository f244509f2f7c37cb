/*
 * Builds a list cell for a Publication: a wide image 180 units high, with the title and an
 * optional distance text overlaid in white at the bottom. The image and the label panel share row
 * 0, column 0 of one Grid. The panel is added second, so it draws over the image. Tapping anywhere
 * on the cell resolves the dashboard view model and passes the bound Publication to its open
 * command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenroRio.Core.Data.DataModels;
using FFImageLoading.Forms;


namespace FenroRio.Controls.CustomCells
{
    public class InscriptionPublicationCell : ViewCell
    {

        public InscriptionPublicationCell()
        {


            // The object initializer runs after the constructor, so AspectFill replaces the
            // Aspect.Fill argument and the image is cropped to the 180-unit height rather than
            // stretched.
            var imageMedia = new CustomImage(Aspect.Fill, isCircleTransformation: false)
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 180
            };

            // Typed bindings read nested paths such as MediaImageData.WideImageUriWithPlaceholder
            // from the cell's BindingContext, which must therefore be a Publication.
            imageMedia.SetBinding(CachedImage.SourceProperty,
               Binding.Create<Publication>(
               x => x.MediaImageData.WideImageUriWithPlaceholder,
               mode: BindingMode.Default
               ));




            var labelDistance = new CustomLabel(
                new CustomLabelParameter() { FontSize = CustomLabelFontSize.Small, FontType = Helpers.FontHelper.FontType.SemiBold, FontColorXamarin = Color.White });

            labelDistance.SetBinding(Label.TextProperty,
                       Binding.Create<Publication>(
                       x => x.DistancePresentation,
                       mode: BindingMode.Default
                       ));

            // The same DistancePresentation drives visibility through the converter, so the
            // distance line disappears when it has no text and the title then sits alone at the
            // bottom.
            labelDistance.SetBinding(VisualElement.IsVisibleProperty,
                       Binding.Create<Publication>(
                       x => x.DistancePresentation,
                       mode: BindingMode.Default,
                       converter: new Converters.HasTextToVisibleConverter()
                       ));


            var labelTitle = new CustomLabel(
                new CustomLabelParameter() { FontSize = CustomLabelFontSize.Medium, FontType = Helpers.FontHelper.FontType.Bold, FontColorXamarin = Color.White });

            labelTitle.VerticalOptions = LayoutOptions.End;

            labelTitle.SetBinding(Label.TextProperty,
                     Binding.Create<Publication>(
                     x => x.Description.Title,
                     mode: BindingMode.Default
                     ));




            // End alignment here and on the title keeps the text block pinned to the bottom edge
            // of the image instead of its top.
            var StackLayout1 = new StackLayout
            {

                VerticalOptions = LayoutOptions.End,


                Children =
                {
                    labelTitle,
                    labelDistance
                }

            };

            var gridLabelPanel = new Grid
            {

                Padding = 5,
                Children =
                {

                        StackLayout1
                    }

            };




            var grid = new Grid();
            grid.Children.Add(imageMedia);
            // Added after the image so it is drawn on top of it.
            grid.Children.Add(gridLabelPanel);

            grid.Behaviors.Add(new TapViewBehavior()
            {
                Command = new Command(

                                        () =>
                                        {
                                            var vm = App.Resolve<ViewModels.Dashboard.DashboardExtendedViewModel>();
                                            // BindingContext is read at tap time, so a recycled
                                            // cell opens whichever publication is bound at that
                                            // moment; the cast throws if the context is not a
                                            // Publication.
                                            var publication = (Publication)BindingContext;
                                            vm.OpenPublicationCommand.Execute(publication);
                                        })


            });



            this.View = grid;


        }

    }





}
