/*
 * Builds a menu page with a primary-coloured header that shows the current item's main image,
 * captioned "Imagem Principal". Tapping the header runs ChangeMainImageCommand. Below it, a list
 * renders each entry of ProfileList with a MenuCell. Both parts are stacked, wrapped in a scroll
 * view and passed to the content loader.
 */
using FFImageLoading.Forms;
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Controls.Extras;
using FenroRio.Helpers;
using FenroRio.ViewModels.DataItemWorkFlow;
using Naylah;
using Naylah.Text;
using Naylah.Xamarin.Extensions;
using Xamarin.Forms;

namespace FenroRio.Views.DataItemWorkFlow
{
    public class DataItemMenuPage : ContentPageDataBase<DataItemMenuViewModel>
    {
        public override void OnCreate()
        {
            SetBinding(TitleProperty, CreateBinding(x => x.PageTitle));

            var stackLayout = new StackLayout();
            stackLayout.Children.Add(MainImage());
            stackLayout.Children.Add(List());

            this.SetContentLoader(stackLayout.ToScrollView(), FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        View MainImage()
        {
            var label = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.OnAccentColor,
                FontSize = CustomLabelFontSize.Small,
                FontType = FontHelper.FontType.SemiBold,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Imagem Principal"

            });

            var imm = new CustomImage(true) { HeightRequest = 80, HorizontalOptions = LayoutOptions.Center };
            // The source follows the path
            // CurrentNewDataItem.MediaImageData.WideImageUriWithPlaceholder, so the image updates
            // when any link in that path is replaced.
            imm.SetBinding(CustomImage.SourceProperty, CreateBinding(vm => vm.CurrentNewDataItem.MediaImageData.WideImageUriWithPlaceholder));


            StackLayout stackLayoutImage = new StackLayout
            {
                Children = { imm, label},
            }.AddTapBehavior(Vm.ChangeMainImageCommand);



            return new StackLayout()
            {
                BackgroundColor = StyleKit.PrimaryColor,
                Padding = 15,
                Children = {  stackLayoutImage }
            };
        }


        View List()
        {
            var list = new CustomListView
            {
                ItemTemplate = new DataTemplate(typeof(MenuCell))
            };
            // ItemsSourceProperty is the bindable property declared on ItemsView<Cell>, the base
            // of ListView, so the list follows ProfileList.
            list.SetBinding(ItemsView<Cell>.ItemsSourceProperty, 
                            CreateBinding(vm => vm.ProfileList));

            return list;
        }


        public DataItemMenuPage() : base(true)
        {

        }
    }
}
