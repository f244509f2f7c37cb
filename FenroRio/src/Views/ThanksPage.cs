/*
 * Shows a closing screen with four rows: a one-shot animation from the parameter's Icon, a message
 * and fixed thank-you title, a list of sharing actions, and a button back to a new DashboardPage.
 * Each list row is a SharedCell bound to a SharedAux item. A tap on a row branches on the item's
 * Type: it shares a text with the application name, opens the store, or opens the booking list or
 * the financial request list. The cells get the view model from App.Resolve, because their
 * BindingContext is the item.
 */
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Controls.Extras;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using System;
using Xamarin.Forms;

namespace FenroRio.Views
{
    public class ThanksPage : ContentPageDataBase<ThanksPageViewModel>
    {
        #region Fields

        #endregion

        #region Constructors
        public ThanksPage() : base(true)
        {
        }
        #endregion

        #region Overrides  
        public override void OnCreate()
        {
            // The navigation bar is hidden, so the bottom button is the page's own way back.
            NavigationPage.SetHasNavigationBar(this, false);

            // The two Star rows split the height left after the Auto rows in a 0.3 to 1 ratio. For
            // example, 650 units leftover gives the animation 150 and the list 500.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(0.3, GridUnitType.Star) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                }
            };

            grid.Children.Add(Animation(), 0, 0);

            grid.Children.Add(Body(), 0, 1);

            grid.Children.Add(SharedList(), 0, 2);

            grid.Children.Add(Button(), 0, 3);

            Content = grid;
        }
        #endregion
        #region ViewElements
        private View Animation()
        {
            // With Loop false and AutoPlay true, the animation plays once as soon as its source is
            // set.
            var animationView = new Lottie.Forms.AnimationView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Loop = false,
                AutoPlay = true,
            };

            // The animation source is whatever CurrentParameter.Icon holds.
            animationView.SetBinding(Lottie.Forms.AnimationView.AnimationProperty, CreateBinding(x => x.CurrentParameter.Icon));

            return animationView;
        }

        private View Body()
        {

            var labelMessage = new CustomLabel(parameter: new CustomLabelParameter
            {
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
            });

            labelMessage.SetBinding(Label.TextProperty, CreateBinding(x => x.CurrentParameter.Message));
            // The message label's visibility is tied to its own text through
            // HasTextToVisibleConverter.
            labelMessage.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentParameter.Message, converter: new Converters.HasTextToVisibleConverter()));

            var titleLabel = new CustomLabel(parameter: new CustomLabelParameter
            {
                FontSize = CustomLabelFontSize.Title,
                HorizontalTextAlignment = TextAlignment.Center,
                FontType = FontHelper.FontType.SemiBold,
                Text = "Obrigado por utilizar nosso serviço!",
                LineBreakMode = LineBreakMode.WordWrap,
            });

            var subTitleLabel = new CustomLabel(parameter: new CustomLabelParameter
            {
                FontSize = CustomLabelFontSize.Subtitle,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "O que deseja fazer agora?",
                LineBreakMode = LineBreakMode.WordWrap,
            });



            // The message is stacked above the fixed title.
            var stackBody = new StackLayout
            {
                Padding = 15,
                Children =
                {
                   labelMessage,
                   titleLabel,
                }
            };

            return stackBody;
        }

        private View SharedList()
        {
            // HasUnevenRows lets each SharedCell take the height of its content.
            var list = new CustomListView
            {
                ItemTemplate = new DataTemplate(typeof(SharedCell)),
                HasUnevenRows = true,
            };

            list.SetBinding(ListView.ItemsSourceProperty, CreateBinding(vm => vm.SharedList));

            return list;
        }

        private View Button()
        {
            return new ButtonStackLayout()
            {
                LabelButton =
                {
                    Text ="Voltar para o início"
                },

                Behaviors = 
                {
                    new TapViewBehavior()
                    {
                        // A new DashboardPage is created on every tap and passed to
                        // NavigateSetRootAsync.
                        Command = new Command(async () => await Vm.NavigationService.NavigateSetRootAsync(new DashboardPage()))
                    }
                }
            };
        }
        #endregion
    }

    /// <summary>
    /// Renders one SharedAux as a framed row, with an icon column sized to its content and a text
    /// column taking the remaining width, and runs the matching action when tapped.
    /// </summary>
    public class SharedCell : ViewCell
    {
        public SharedCell()
        {
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                },

                ColumnSpacing = 10,
            };

            // The glyph starts empty and is bound to the item's Icon through
            // StringToUnicodeConverter. The binding resolves against the cell's BindingContext,
            // the SharedAux item.
            var fontAwesomeSolid = new CustomFontImageSource("", iconColor: IconColor.SecondaryColor, type: IconHelper.FontAwesomeType.solid);
            fontAwesomeSolid.SetBinding(FontImageSource.GlyphProperty, Binding.Create<ViewModels.SharedAux>(x=> x.Icon, converter: new Converters.StringToUnicodeConverter()));

            var lefIconSolid = new CustomImageIcon(fontAwesomeSolid);

            // A second source with the same glyph binding differs only in using the brand type
            // instead of solid.
            var fontAwesomeBrand = new CustomFontImageSource("", iconColor: IconColor.SecondaryColor, type: IconHelper.FontAwesomeType.brand);
            fontAwesomeBrand.SetBinding(FontImageSource.GlyphProperty, Binding.Create<ViewModels.SharedAux>(x => x.Icon, converter: new Converters.StringToUnicodeConverter()));

            var letIconBrand = new CustomImageIcon(fontAwesomeBrand);

            var label = new CustomLabel(parameter: new CustomLabelParameter
            {
                VerticalTextAlign = TextAlignment.Center
            });
            label.SetBinding(Label.TextProperty, Binding.Create<SharedAux>(x=> x.Text));

            // Both icons go into column 0, so they overlap, and the brand icon, added later, is
            // drawn above the solid one.
            grid.Children.Add(lefIconSolid, 0, 0);
            grid.Children.Add(letIconBrand, 0, 0);
            grid.Children.Add(label, 1, 0);

            var frame = new CustomFrameSimple
            {
                Content = grid,
            };

            frame.Behaviors.Add(new TapViewBehavior()
            {
                Command = new Command(async () =>
                {
                    // The view model is resolved from the container on each tap, because
                    // BindingContext here holds the item, not the page's view model.
                    var vm = App.Resolve<ThanksPageViewModel>();

                    // A BindingContext that is not a SharedAux makes this cast throw. A null one
                    // makes the switch throw when it reads Type.
                    var item = (SharedAux)BindingContext;

                    // Types with no case here do nothing when tapped.
                    switch (item.Type)
                    {
                        case SharedAuxType.More:
                            // The shared text includes CurrentApplication.Name, and the link is
                            // the item's own Uri.
                            await Xamarin.Essentials.Share.RequestAsync(new Xamarin.Essentials.ShareTextRequest
                            {
                                Text = $"Recomendo o Download do App {vm.CurrentApplication.Name}",
                                Uri = item.Uri
                            });
                            break;
                        case SharedAuxType.Store:
                            await Helpers.UriHelper.OpenAppInStore();
                            break;
                        case SharedAuxType.BookingApplicationUser:
                            // These two cases push a new page through the view model's navigation
                            // service instead of resetting the root.
                            await vm.NavigationService.NavigateAsync(new ApplicationUserBookingListPage());
                            break;
                        case SharedAuxType.SalesOrderApplicationUser:
                            await vm.NavigationService.NavigateAsync(new FinancialRequestListPage());
                            break;
                    }
                }),
            });

            // The tappable frame becomes the cell's whole view.
            View = frame;
        }
    }
}
