/*
 * Builds a swipeable introduction screen with an image carousel filling the top and a button row
 * underneath. The images come from the view model's IntroductionList. Every position change in the
 * carousel is forwarded to Vm.Next. The view model's ButtonStartVisible flag drives both buttons:
 * the start button binds it directly, and the next button binds it through
 * InverseBoolToVisibilityConverter. The start button asks for location and notification
 * permissions and then resets app navigation.
 */
using System;
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Forms;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using FenroRio.Helpers;

namespace FenroRio.Views
{
    public class IntroductionPage : ContentPageDataBase<ViewModels.IntroductionViewModel>
    {
        public IntroductionPage() : base(true)
        {
        }

        /// <summary>
        /// Builds the page content; it hides the navigation bar and wraps the carousel layout in a
        /// single-cell grid painted with the dark primary color.
        /// </summary>
        public override void OnCreate()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            var Grid = new Grid
            {
                BackgroundColor = App.Current.StyleKit.PrimaryColorDark,
            };

            Grid.Children.Add(Carousel(), 0, 0);

            Content = Grid;
        }

        private View Carousel()
        {
            // The indicator dots use the same dark primary color as the page background, and the
            // current page's dot uses the accent color.
            var carouselImages = new CarouselViewControl
            {
                ShowIndicators = true,
                IndicatorsTintColor = App.Current.StyleKit.PrimaryColorDark,
                CurrentPageIndicatorTintColor = App.Current.StyleKit.AccentColor,
                ItemTemplate = new DataTemplate(() =>
                  {
                      // Each carousel item is one CustomImage bound to the Imagem property of an
                      // IntroductionApp item; using nameof keeps the binding path in step with
                      // that property's name.
                      var imageView = new Controls.CustomImage(Aspect.Fill, false, false);
                      imageView.SetBinding(Controls.CustomImage.SourceProperty, nameof(Core.Data.Presentation.IntroductionApp.Imagem));
                      return imageView;
                  }),
            };

            carouselImages.SetBinding(CarouselViewControl.ItemsSourceProperty, CreateBinding(x => x.IntroductionList));
            // Position changes, including swipes, reach the view model through this handler.
            carouselImages.PositionSelected += CarouselImages_PositionSelected;

            var buttonStartGrid = new Controls.ButtonStackLayout
            {
                LabelButton =
                {
                    Text = "Permitir e Começar"
                },
                Behaviors =
                {
                    new TapViewBehavior
                    {
                        Command = new Command(async () =>
                        {
                            var permissions = CrossPermissions.Current;
                            // The three permissions are requested together in a single call.
                            var result = await permissions.RequestPermissionsAsync(Permission.Location, Permission.LocationWhenInUse, Permission.Notifications);
                            // Navigation is reset once the permission request finishes, whatever
                            // the user chose.
                            await Vm.NavigationService.AppResetNavigation();
                        })
                    }
                },
            };
            buttonStartGrid.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.ButtonStartVisible));

            var buttonNextGrid = new Controls.ButtonStackLayout
            {
                LabelButton =
                {
                    Text = "Próximo"
                },
                Behaviors =
                {
                    new TapViewBehavior
                    {
                        Command = new Command(() =>
                        {
                            // Advances the carousel by changing the control's Position directly
                            // rather than going through the view model.
                            carouselImages.Position++;
                        })
                    }
                },
            };
            buttonNextGrid.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.ButtonStartVisible, converter: new Converters.InverseBoolToVisibilityConverter()));

            // No row or column is given, so both buttons share cell 0,0 and overlap; their
            // IsVisible bindings decide which one the user sees.
            var ButtonsGrid = new Grid
            {
                Children =
                {
                    buttonNextGrid,
                    buttonStartGrid,
                },
            };

            // The Star row gives the carousel all the height the Auto button row leaves free.
            var pageGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                },
                Children =
                {
                    { carouselImages , 0, 0 },
                    { ButtonsGrid, 0, 1 }
                }
            };

            return pageGrid;
        }

        private void CarouselImages_PositionSelected(object sender, PositionSelectedEventArgs e)
        {
            // Passes the new page index to the view model.
            Vm.Next(e.NewValue);
        }
    }
}
