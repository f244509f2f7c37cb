/*
 * Builds the user options screen: a header card with the account photo, first name, email and
 * phone, placed above a list of profile menu entries, all bound to ApplicationUserViewModel
 * through Vm. OnCreate calls the two layout builders in order, stacks their results in a scroll
 * view and hands that to SetContentLoader with the WhiteSimple loader style. The logout toolbar
 * item and a tap on the photo forward to the view model's SignOutCommand and SelectImageCommand,
 * so the page keeps no state of its own.
 */
using FenroRio.Controls;
using Xamarin.Forms;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using FenroRio.Extensions;
using FenroRio.Controls.CustomCells;
using FenroRio.Services.NativeApiAccess;
using FenroRio.Controls.Extras;
using Xamarin.Essentials;
using FenroRio.Resources.Languages;
using DataModel = FenroRio.Core.Data.DataModels;
using FenroRio.Converters;
using Naylah.Xamarin.Extensions;

namespace FenroRio.Views
{
    public class ApplicationUserPage : ContentPageDataBase<ApplicationUserViewModel>
    {
        public ApplicationUserPage() : base(true)
        {
        }

        public override void OnCreate()
        {
            Title = "Opções";

            // SetBindingPair binds MenuItem.Command to Vm.SignOutCommand, so a tap on the icon
            // runs that command. The icon is a font glyph tinted with the on-primary color.
            ToolbarItems.Add(new ToolbarItem
            {
                Text = "Logout",
                IconImageSource = new CustomFontImageSource(Helpers.Icon.FontAwesomeSolid.SignOutAlt, IconColor.OnPrimaryColor),
            }.SetBindingPair(MenuItem.CommandProperty, () => Vm.SignOutCommand));

            var layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                Children =
                {
                    CardProfileInfoLayout(),
                    ProfileListLayout(),
                }
            }
            .ToScrollView();

            // The scroll view is not assigned to Content directly. SetContentLoader receives it
            // together with the loader type.
            this.SetContentLoader(layout, FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        private View CardProfileInfoLayout()
        {
            // The source follows the nested path CurrentAccount.ServiceUser.ImageUri, and the
            // extension adds a UserCircle icon as placeholder content.
            var image =  new CustomImage()
            {
                HeightRequest = 65,
            }.SetBindingPair(CustomImage.SourceProperty, () => Vm.AccountService.CurrentAccount.ServiceUser.ImageUri)
            .WithPlaceholderIconContent(Helpers.Icon.FontAwesomeSolid.UserCircle, IconColor.OnPrimaryColor);

            // The command is read once, when the page is built, so the behavior keeps that
            // instance.
            image.Behaviors.Add(new TapViewBehavior
            {
                Command = Vm.SelectImageCommand
            });

            var labelFirtName = new CustomLabel(new CustomLabelParameter
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontType = FontHelper.FontType.SemiBold,
                FontSize = CustomLabelFontSize.Medium,
                FontColor = CustomLabelColor.OnPrimaryColor,
            }).SetBindingPair(CustomLabel.FormattedTextProperty, () => Vm.AccountService.CurrentAccount.User.FirstName);

            // IsVisible is derived from FirstName through HasTextToVisibleConverter, so the name
            // row can drop out of the stack.
            labelFirtName.SetBindingPair(IsVisibleProperty, ()=>Vm.AccountService.CurrentAccount.User.FirstName, new HasTextToVisibleConverter());

            var labelEmail = new CustomLabel(new CustomLabelParameter
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontColor = CustomLabelColor.OnPrimaryColor,
                FontType = FontHelper.FontType.SemiBold,
            }).SetBindingPair(CustomLabel.TextProperty, () => Vm.AccountService.CurrentAccount.User.Email, BindingMode.TwoWay);

            var labelPhone = new CustomLabel(new CustomLabelParameter
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontColor = CustomLabelColor.OnPrimaryColor,
                FontType = FontHelper.FontType.SemiBold,
            }).SetBindingPair(CustomLabel.TextProperty, () => Vm.AccountService.CurrentAccount.User.Phone, BindingMode.TwoWay);

            labelPhone.SetBindingPair(IsVisibleProperty, () => Vm.AccountService.CurrentAccount.User.FirstName, new HasTextToVisibleConverter());

            // The card is painted with the style kit's primary color. That is why the icon and
            // every label above use the on-primary color.
            return new StackLayout
            {
                BackgroundColor = App.Current.StyleKit.PrimaryColor,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    image,
                    labelFirtName,
                    labelEmail,
                    labelPhone,
                }
            };
        }

        private View ProfileListLayout()
        {
            // Each entry of Vm.ProfileList is rendered by a MenuCell.
            var listView = new CustomListView
            {
                ItemTemplate = new DataTemplate(typeof(MenuCell)),
            }
            .SetBindingPair(ItemsView<Cell>.ItemsSourceProperty, () => Vm.ProfileList);

            return listView;
        }
    }
}
