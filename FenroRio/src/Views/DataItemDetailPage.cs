/*
 * Builds the detail page for the view model's selected data item, with its title bound to that
 * item's description title and the body shown as a DataItemDetailView inside a white content
 * loader. Two toolbar buttons are added: one for sharing and one for managing.
 */
using Xamarin.Forms;
using FenroRio.Controls.Extras;
using FenroRio.ViewModels;
using FenroRio.Controls;
using FenroRio.Helpers;
namespace FenroRio.Views
{
    public class DataItemDetailPage: ContentPageDataBase<DataItemDetailViewModel>
    {

        public override void OnCreate()
        {
            SetBinding(TitleProperty, CreateBinding(vm => vm.SelectedDataItem.Description.Title));
            var shareBarItem = new BindableToolbarItem { Text = "Compartilhar", IconImageSource = new CustomFontImageSource(Helpers.Icon.FontAwesomeSolid.ShareAlt, IconColor.OnPrimaryColor, default(NamedSize?), Helpers.IconHelper.FontAwesomeType.solid) };
            // Sharing runs whatever SharedCommand the view model exposes, so the page holds no
            // share logic itself.
            shareBarItem.SetBinding(MenuItem.CommandProperty, CreateBinding(x => x.SharedCommand));
            // The manage button gets a fixed command rather than a binding; only its visibility
            // follows the current user's IsAdmin flag.
            var manageBarItem = new BindableToolbarItem { Text = "Gerenciar", Command = new Command(() => OpenDataItemMenu()) };
            manageBarItem.SetBinding(BindableToolbarItem.IsVisibleProperty, CreateBinding(x => x.CurrentActionAdminUserAvailable.IsAdmin));
            ToolbarItems.Add(shareBarItem);
            ToolbarItems.Add(manageBarItem);
            var view = new DataItemDetailView(Vm);
            this.SetContentLoader(view, FenroRioContentLoader.LoaderType.WhiteSimple);
        }
        public DataItemDetailPage() : base(true)
        {

        }

        private void OpenDataItemMenu()
        {
            // Passes the item selected at the moment of the tap to the menu page as its navigation
            // parameter.
            Vm.NavigationService.NavigateAsync(new Views.DataItemWorkFlow.DataItemMenuPage(), Vm.SelectedDataItem, true);
        }
    }
}
