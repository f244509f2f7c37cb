/*
 * Builds an image-picking page: a panel with a caption and an image bound to WideImageSelected,
 * shown through a camera placeholder icon, where a tap runs SelectImageCommand. A Back button
 * below it returns through the navigation service. The caption is picked once from IsEdited when
 * the page is built.
 */
using FFImageLoading.Forms;
using FenroRio.Controls;
using FenroRio.Extensions;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using FenroRio.ViewModels.DataItemWorkFlow;
using Naylah;
using Naylah.Text;
using Naylah.Xamarin.Extensions;
using Xamarin.Forms;

namespace FenroRio.Views.DataItemWorkFlow
{
    public class DataItemImagePage : ContentPageDataBase<DataItemImageViewModel>
    {
        public override void OnCreate()
        {
            SetBinding(TitleProperty, CreateBinding(x => x.PageTitle));

            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            grid.Children.Add(ContentPage(), 0, 0);
            grid.Children.Add(ButtonBack(), 0, 1);

            // Content is assigned directly, so this page uses no content loader, unlike the other
            // two pages.
            Content = grid.ToScrollView();
        }

        private View ContentPage()
        {
            // The image is 120 high, and its source follows WideImageSelected, so a newly chosen
            // image appears without rebuilding the page.
            var image = new CustomImage(true) { HeightRequest = 120 }.Assign(v => v.SetBinding(CustomImage.SourceProperty, CreateBinding(vm => vm.WideImageSelected)));

            // The view returned here, not the bare image, is the one placed in the panel and given
            // the tap behavior.
            var imageIcon =  image.WithPlaceholderIconContent(FontAwesomeSolid.Camera, IconColor.OnPrimaryColor);

            imageIcon.AddTapBehavior(Vm.SelectImageCommand);

            var label = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.OnAccentColor,
                FontSize = CustomLabelFontSize.Small,
                FontType = FontHelper.FontType.SemiBold,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Vm.IsEdited ? "Imagem Selecionada" : "Selecione uma imagem"
            });

            StackLayout stackLayout = new StackLayout
            {
                Padding = 10,
                BackgroundColor = App.Current.StyleKit.AccentColor,
                Children = { label, imageIcon },
            };

            // The enclosing panel also carries SelectImageCommand, so both the image wrapper and
            // the panel are wired to it.
            stackLayout.AddTapBehavior(Vm.SelectImageCommand);

            return new CustomFrame(stackLayout);
        }

        View ButtonBack()
        {
            return new ButtonStackLayout
            {
                LabelButton = {Text = "Voltar"},
                Behaviors = {new TapViewBehavior {Command = new Command(() => Vm.NavigationService.GoBack(false))}}
            };
        }

        public DataItemImagePage():base(true)
        {

        }
    }
}
