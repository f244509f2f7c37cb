/*
 * Builds the side-menu page in code inside OnCreate. A header lays the avatar and the user's name
 * and email over the application's wide logo, and tapping the avatar runs the view model's
 * configuration command. The name and email block shows only when the current user has an Id. The
 * middle row is a list bound to MenuViewModel.TopItems, with rows drawn by MenuListCell, and a
 * footer shows the app version and date. Each list tap is passed on through MenusItemTapped. The
 * page subscribes to that event itself to clear the selection, and outside code can subscribe to
 * act on the tapped item.
 */
using System;
using Xamarin.Forms;
using FFImageLoading.Forms;
using Naylah.Xamarin.Extensions;
using FenroRio.Extensions;
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Converters;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;

namespace FenroRio.Common.AppShell
{
    public class MenuPage : ContentPageDataBase<MenuViewModel>
    {
        /// <summary>
        /// Public so outside code can reach the list. It is null until OnCreate runs, which is why
        /// the tap handler checks it.
        /// </summary>
        public Xamarin.Forms.ListView _menuListViewTop;


        /// <summary>
        /// Raised for every list tap with the list's sender and arguments unchanged.
        /// </summary>
        public event EventHandler<ItemTappedEventArgs> MenusItemTapped;

        public override void OnCreate()
        {
            Title = "Menu";

            var FirstNameLabel = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.White,
                FontType = FontHelper.FontType.SemiBold
            });
            FirstNameLabel.SetBinding(Label.TextProperty, CreateBinding(vm => vm.AccountService.CurrentAccount.User.FirstName));

            var LastNameLabel = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.White,
                FontType = FontHelper.FontType.SemiBold
            });
            // Despite the variable name, this label shows the user's email.
            LastNameLabel.SetBinding(Label.TextProperty, CreateBinding(vm => vm.AccountService.CurrentAccount.User.Email));
            
            var avatar = new CustomImage(true)
            {
                HeightRequest = 80
            };
            avatar.SetBinding(CachedImage.SourceProperty, CreateBinding(vm => vm.AccountService.CurrentAccount.User.ImageUri));
            // The wrapper returned here, not avatar itself, is what gets positioned, placed in the
            // grid and given the tap behavior.
            var avatarView = avatar.WithPlaceholderIconContent(FontAwesomeSolid.UserCircle, IconColor.OnAccentColor);

            avatarView.HorizontalOptions = LayoutOptions.Start;
            avatarView.Margin = new Thickness(5, 25);

            var avatarGesture = new TapViewBehavior
            {
                Command = new Command(() =>
                {
                    // The view model creates a new command on each read of this property, and
                    // executing it picks the user page or the prelaunch setup.
                    Vm.NavigateToConfigPageCommand.Execute(null);
                })
            };

            avatarView.Behaviors.Add(avatarGesture);

            var headerLabels = new StackLayout
            {
                Padding = 5,
                BackgroundColor = Color.FromRgba(0, 0, 0, 0.6),
                Children = {
                    FirstNameLabel,
                    LastNameLabel
                }
            };

            // Hides the name and email block whenever the current user's Id has no text, for
            // example before login.
            headerLabels.SetBinding(IsVisibleProperty, CreateBinding(
                    x => x.CurrentApplicationUser.Id,
                    converter: new HasTextToVisibleConverter()
                    ));

            // Avatar in row 0 and labels in row 1. End alignment keeps both at the bottom of the
            // header.
            var actions = new Grid { VerticalOptions = LayoutOptions.End };
            actions.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            actions.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            actions.Children.Add(avatarView, 0, 0);
            actions.Children.Add(headerLabels, 0, 1);

            var headerImage = new CustomImage(Aspect.AspectFill)
            {
                BackgroundColor = App.Current.StyleKit.PrimaryColorDark
            };
            // The converter also receives the local master_header image resource as its parameter.
            headerImage.SetBinding(CachedImage.SourceProperty,
                CreateBinding(
                    vm => vm.CurrentApplication.Logo.WideImageUri,
                    converter: new ImageToPlaceholderConverter(),
                    converterParameter: DeviceHelper.ImageResource("master_header")
                ));


            // Both children share the single cell, so the avatar and labels overlay the cover
            // image.
            var masterHeader = new Grid();
            masterHeader.Children.Add(headerImage);
            masterHeader.Children.Add(actions);

            // The page's own handler is attached first, so it runs before any handler added later
            // from outside.
            MenusItemTapped += MenuListViewItemTapped;

            _menuListViewTop = new CustomListView
            {
                ItemTemplate = new DataTemplate(typeof(MenuListCell))
            };
            _menuListViewTop.SetBinding(Xamarin.Forms.ListView.ItemsSourceProperty, CreateBinding(x => x.TopItems));

            // Forwards each tap, so subscribers receive the list as sender.
            _menuListViewTop.ItemTapped += (s, i) => MenusItemTapped?.Invoke(s, i);

            // The header and footer size to their content, and the list takes the remaining
            // height.
            var contentGrid = new Grid();
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var infoStackl = new StackLayout
            {
                Padding = new Thickness(15),
                Children = {
                    new CustomLabel(new CustomLabelParameter
                    {
                        Text = "Versão: " + App.AppInfo.Info.VersionString + " | " + App.AppInfo.Info.Date,
                        FontType = FontHelper.FontType.Bold,
                        FontSize = CustomLabelFontSize.Micro,
                        HorizontalTextAlignment = TextAlignment.Center
                    })
                }
            };
            contentGrid.Children.Add(masterHeader, 0, 0);
            contentGrid.Children.Add(_menuListViewTop, 0, 1);
            contentGrid.Children.Add(infoStackl, 0, 2);

            Content = contentGrid;
        }

        private void MenuListViewItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (_menuListViewTop != null)
            {
                // Clears the highlight after each tap, leaving the row ready to be selected again.
                _menuListViewTop.SelectedItem = null;
            }   
        }

        public MenuPage() : base(true)
        {
        }
    }
}
