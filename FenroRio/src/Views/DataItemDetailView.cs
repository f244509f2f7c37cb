/*
 * Builds the detail screen for one selected data item in code and binds each section to a
 * DataItemDetailViewModel. The constructor sets the view model as binding context and then calls
 * OnCreate. OnCreate stacks the output of the private section builders inside a scroll view, pins
 * ButtonActions below it, and lays a translucent "Indisponível" overlay over both. Each builder
 * creates its controls, binds Text and IsVisible to view model paths through CreateBinding, and
 * attaches taps to view model commands with TapViewBehavior. Some values, such as the gallery
 * command parameters and several commands, are read from Vm once during the build, while the tap
 * lambdas read Vm only when they run. The nested DataItemImageViewCarousel is the page template
 * for the top carousel.
 */
#region

using System.Collections.Generic;
using CarouselView.FormsPlugin.Abstractions;
using FFImageLoading.Forms;
using FenroRio.Controls;
using FenroRio.Converters;
using static FenroRio.Core.Data.DataModels.DataItemUser;
using FenroRio.Extensions;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using FenroRio.ViewModels;
using FenroRio.Views.ContentViews;
using FenroRio.Views.Dashboard;
using Naylah.Xamarin;
using Naylah.Xamarin.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
#endregion

namespace FenroRio.Views
{
    /// <summary>
    /// The lambdas passed to CreateBinding are written against DataItemDetailViewModel, so each
    /// path such as vm =&gt; vm.SelectedDataItem.IsEvent is checked by the compiler. The visual
    /// tree is built when the view is constructed, and later view model changes reach the screen
    /// through bindings, not through a rebuild.
    /// </summary>
    public class DataItemDetailView : ContentViewDataBase<DataItemDetailViewModel>
    {
        /// <summary>
        /// The view model is set as BindingContext before OnCreate, because OnCreate reads Vm
        /// directly (commands, SelectedDataItem) while it builds the layout.
        /// </summary>
        public DataItemDetailView(DataItemDetailViewModel vm) : base(true)
        {
            // In Xamarin.Forms, children added under this view inherit this BindingContext, so
            // bindings built in OnCreate that have no source of their own resolve against vm.
            BindingContext = vm;
            OnCreate();
        }

        /// <summary>
        /// Builds the whole screen once. Row 0 (star) holds the scrolling details, and row 1 (auto)
        /// keeps the action buttons fixed at the bottom, outside the scroll.
        /// </summary>
        public override void OnCreate()
        {
            // Row 0 takes whatever height is left after the auto row has measured the bottom
            // buttons. The more bottom buttons are visible, the shorter the scrolling area
            // becomes.
            var grid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Star},
                    new RowDefinition {Height = GridLength.Auto}
                }
            };
            // Child order here is the on-screen order from top to bottom.
            var contentStackLayout = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    TopLayout(),
                    ActionsUser(),
                    ImageGalleryButton(),
                    InscriptionInfo(),
                    InscriptionDateInfo(),
                    InscriptionPrice(),
                    Body(),
                    Additional(),
                    ChildListBySelectedDataItem()
                }
            };
            // Only the content stack scrolls; the buttons in row 1 stay visible.
            var scrollView = contentStackLayout.ToScrollView();

            // Grid.Children.Add(view, left, top) takes the column first and then the row, so the
            // scroll view goes to column 0, row 0.
            grid.Children.Add(scrollView, 0, 0);
            // Column 0, row 1: the height of the button stack sets the height of this auto row.
            grid.Children.Add(ButtonActions(), 0, 1);

            // FillAndExpand on the overlay and CenterAndExpand on its label place the text in the
            // vertical middle of the dimmed layer.
            var unavailable = new StackLayout
            {
                BackgroundColor = Color.FromRgba(0, 0, 0, 0.6),
                Children =
                {
                    new CustomLabel(new CustomLabelParameter
                        {
                            Text = "Indisponível",
                            FontColor = CustomLabelColor.White,
                            HorizontalTextAlignment = TextAlignment.Center,
                            FontSize = CustomLabelFontSize.Large,
                            FontType = FontHelper.FontType.SemiBold
                        })
                        {VerticalOptions = LayoutOptions.CenterAndExpand}
                },
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Covers the screen with a translucent layer and the text "Indisponível" when the item
            // is disabled.
            unavailable.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.SelectedDataItem.IsDisabled));

            // The overlay is added after the main grid so it is drawn on top and covers both the
            // scroll area and the bottom buttons while SelectedDataItem.IsDisabled is true; moving
            // it earlier would put it behind the content.
            Content = new Grid
            {
                Children =
                {
                    grid,
                    unavailable
                }
            };
        }

        //Informações principais do Produto
        private View TopLayout()
        {
            // The carousel has a fixed height of 250 no matter how many pages it holds. It creates
            // one DataItemImageViewCarousel per entry of its items source, with that entry as the
            // page's binding context.
            var topGalleryCarouselView = new CarouselViewControl
            {
                ItemTemplate = new DataTemplate(typeof(DataItemImageViewCarousel)),
                HeightRequest = 250,
                ShowIndicators = true,
                IndicatorsTintColor = App.Current.StyleKit.PrimaryColor,
                CurrentPageIndicatorTintColor = App.Current.StyleKit.AccentColor,
                ShowArrows = true,
                ArrowsBackgroundColor = StyleKit.AccentColor,
                ArrowsTintColor = StyleKit.TextColorOfAccentColor
            };
            // The carousel uses the item's Medias for its pages and is hidden when that list has
            // no items.
            topGalleryCarouselView.SetBinding(CarouselViewControl.ItemsSourceProperty,
                CreateBinding(x => x.SelectedDataItem.Medias));
            // The same Medias list feeds both ItemsSource and visibility, so the pages and the
            // carousel's presence always refer to the same collection.
            topGalleryCarouselView.SetBinding(IsVisibleProperty,
                CreateBinding(x => x.SelectedDataItem.Medias, converter: new HasItemOnListToVisibleConverter()));

            // The right padding (20) is larger than the other sides (10). The End and Start
            // options pin this box to the upper right of the shared cell, on top of the carousel.
            var adminInformationStackLayout = new StackLayout
            {
                Padding = new Thickness(10, 10, 20, 10),
                BackgroundColor = App.Current.StyleKit.AccentColor,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter
                    {
                        Text = "Você é administrador, toque acima para ver opções ↑",
                        FontColor = CustomLabelColor.OnAccentColor,
                        FontType = FontHelper.FontType.Bold,
                        FontSize = CustomLabelFontSize.Micro
                    })
                }
            };
            // The admin hint appears only when CurrentActionAdminUserAvailable.IsAdmin is true.
            adminInformationStackLayout.SetBinding(IsVisibleProperty,
                CreateBinding(x => x.CurrentActionAdminUserAvailable.IsAdmin));

            // The label uses OnAccentColor text because it sits on the AccentColor frame built
            // next.
            var priceLabel = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.OnAccentColor,
                FontType = FontHelper.FontType.Bold
            });
            // PricePresentation is shown as given, without a converter. Formatting of the price
            // happens on the item side.
            priceLabel.SetBinding(Label.TextProperty,
                CreateBinding(x => x.SelectedDataItem.PricePresentation));

            // The 10-unit margin keeps the badge off the carousel edges, and End vertical
            // alignment drops it to the bottom of the shared cell.
            var priceFrame = new Frame
            {
                Margin = new Thickness(10),
                CornerRadius = 5,
                Padding = new Thickness(10),
                BackgroundColor = App.Current.StyleKit.AccentColor,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                Content = priceLabel
            };
            // The price badge shows only when PricePresentation has text.
            priceFrame.SetBinding(IsVisibleProperty,
                CreateBinding(x => x.SelectedDataItem.PricePresentation, converter: new HasTextToVisibleConverter()));
            // For the TelmeLin company app the badge is forced hidden after the binding is set. A
            // later binding update can still change IsVisible again.
            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin) priceFrame.IsVisible = false;

            // Children with no row or column all fall in cell 0,0. The carousel fills it, and the
            // hint and the badge sit over it at their alignments (top-end and bottom-start).
            var grid = new Grid
            {
                Children =
                {
                    topGalleryCarouselView,
                    adminInformationStackLayout,
                    priceFrame
                }
            };
            // The grid is returned bare, not wrapped in a CustomFrame, so the gallery spans the
            // full width, unlike the card sections further down.
            return grid;
        }

        //Avaliação por estrela, curtidas
        private View ActionsUser()
        {
            // The rating list page and the rating summary share one command. CanRating is read
            // from CurrentActionUserAvailable at the moment of the tap.
            var navigateToApplicationFollower = new Command(async () =>
                await Vm.NavigationService.NavigateAsync(new ApplicationUserInteractionRatingListPage(),
                    new ApplicationUserInteractionRatingListViewModelParameter
                    {
                        DataItem = Vm?.SelectedDataItem,
                        CanRating = Vm.CurrentActionUserAvailable.CanRatingVisible
                    }));

            // Each icon in this row is built by GetDefaultButtonActionUser. Its action is added
            // afterwards through a TapViewBehavior, and most icons also get their own IsVisible
            // binding.
            var actionRatingLayout =
                GetDefaultButtonActionUser(FontAwesomeSolid.Pen, "Avaliar");
            // This is the same Command instance as the one on the rating summary block further
            // down, so both open the same rating list page.
            actionRatingLayout.Behaviors.Add(new TapViewBehavior {Command = navigateToApplicationFollower});
            // The icon hides when CanRatingVisible is false. The tap also passes this flag as
            // CanRating, so the target page receives the value current at the moment of the tap.
            actionRatingLayout.SetBinding(IsVisibleProperty,
                CreateBinding(x => x.CurrentActionUserAvailable.CanRatingVisible));

            // Passing true for isBrand takes the WhatsApp glyph from the brand icon set instead of
            // the solid set used by the other icons.
            var actionWhatsAppLayout =
                GetDefaultButtonActionUser(FontAwesomeBrands.Whatsapp, "WhatsApp", true);
            // OpenWhatsAppCommand is read from Vm during the build and stored in the behavior.
            // Replacing the command on the view model later does not reach this icon.
            actionWhatsAppLayout.Behaviors.Add(new TapViewBehavior
            {
                Command = Vm.OpenWhatsAppCommand
            });
            actionWhatsAppLayout.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.CurrentActionUserAvailable.WhatsAppVisible));

            // Favorite and "Nos Favoritos" run the same AddFavoriteCommand. Which one shows
            // depends on the UnselectFavoriteVisible and SelectFavoriteVisible flags.
            var actionFavoriteLayout =
                GetDefaultButtonActionUser(FontAwesomeSolid.Heart, "Favoritar");
            actionFavoriteLayout.Behaviors.Add(new TapViewBehavior
            {
                Command = Vm.AddFavoriteCommand
            });
            actionFavoriteLayout.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.CurrentActionUserAvailable.UnselectFavoriteVisible));

            // Color.Red overrides the default accent icon colour. The saved state therefore shows
            // a red heart captioned "Nos Favoritos", next to the accent-coloured "Favoritar"
            // heart.
            var actionRemovedFavoriteLayout =
                GetDefaultButtonActionUser(FontAwesomeSolid.Heart, "Nos Favoritos", false, Color.Red);
            actionRemovedFavoriteLayout.Behaviors.Add(new TapViewBehavior
            {
                Command = Vm.AddFavoriteCommand
            });
            actionRemovedFavoriteLayout.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.CurrentActionUserAvailable.SelectFavoriteVisible));

            var likeLayout = GetDefaultButtonActionUser(FontAwesomeSolid.ThumbsUp, "Gostei");
            likeLayout.Behaviors.Add(new TapViewBehavior
            {
            });
            likeLayout.SetBinding(IsVisibleProperty,
                CreateBinding(x => x.SelectedDataItem.Helper.Auxiliary.Actions.Like));

            var dislikeLayout = GetDefaultButtonActionUser(FontAwesomeSolid.ThumbsDown,
                "Não Gostei");
            dislikeLayout.Behaviors.Add(new TapViewBehavior());
            dislikeLayout.SetBinding(IsVisibleProperty,
                CreateBinding(x => x.SelectedDataItem.Helper.Auxiliary.Actions.Like));

            // The photos icon has no visibility binding, so it always shows. Its command runs with
            // no parameter, unlike the gallery buttons, which pass a NavigatedImageType.
            var actionImageGalleryLayout =
                GetDefaultButtonActionUser(FontAwesomeSolid.Images, "Fotos", false, Color.Red);
            actionImageGalleryLayout.Behaviors.Add(new TapViewBehavior
            {
                Command = Vm.NavigateToImageGalleryCommand
            });

            // The invite icon runs InvitedCurrentDataItemCommand with no command parameter, so the
            // command works out which item to invite from the view model.
            var actionInvitedLayout =
                GetDefaultButtonActionUser(FontAwesomeSolid.Envelope, "Convidar");
            actionInvitedLayout.Behaviors.Add(new TapViewBehavior
            {
                Command = Vm.InvitedCurrentDataItemCommand
            });
            // The invite icon shows only for events.
            actionInvitedLayout.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.SelectedDataItem.IsEvent));

            // The child order is the left-to-right order of the icons. Hidden children take no
            // space in a StackLayout, and the row is end-aligned, so the visible icons gather at
            // the right edge.
            var stackActionsUserLayout = new StackLayout
            {
                Spacing = 10,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                Children =
                {
                    actionWhatsAppLayout,
                    likeLayout,
                    dislikeLayout,
                    actionImageGalleryLayout,
                    actionRatingLayout,
                    actionFavoriteLayout,
                    actionRemovedFavoriteLayout,
                    actionInvitedLayout
                }
            };

            // The count label is vertically centred so it lines up with the small star icon placed
            // beside it.
            var ratingCountLabel = new CustomLabel(new CustomLabelParameter
            {
                FontSize = CustomLabelFontSize.Small,
                FontColor = CustomLabelColor.Accent,
                FontType = FontHelper.FontType.ExtraBold,
                VerticalTextAlign = TextAlignment.Center
            });
            // RatingCountSimplePresentation is bound as text without a converter and is shown as
            // the view model supplies it.
            ratingCountLabel.SetBinding(Label.TextProperty,
                CreateBinding(x => x.SelectedDataItem.Helper.Auxiliary.RatingCountSimplePresentation));

            // The star and the count sit side by side on the top line of the rating summary.
            var starStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomImageIcon(FontAwesomeSolid.Star, IconColor.Accent, NamedSize.Small),
                    ratingCountLabel
                }
            };

            // The rating summary stacks the star line above the fixed caption "Avaliações".
            var ratingStackLayout = new StackLayout
            {
                Children =
                {
                    starStackLayout,
                    new CustomLabel(new CustomLabelParameter
                    {
                        Text = "Avaliações",
                        FontSize = CustomLabelFontSize.Micro,
                        FontType = FontHelper.FontType.SemiBold
                    })
                }
            };
            // RatingVisible is a separate flag from CanRatingVisible, which controls the "Avaliar"
            // icon. The summary and the icon can therefore show or hide independently.
            ratingStackLayout.SetBinding(IsVisibleProperty,
                CreateBinding(x => x.CurrentActionUserAvailable.RatingVisible));
            ratingStackLayout.Behaviors.Add(new TapViewBehavior
            {
                Command = navigateToApplicationFollower
            });
            // The auto column sizes to the rating block, and the star column gives the remaining
            // width to the action row, which is end-aligned.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Auto},
                    new ColumnDefinition {Width = GridLength.Star}
                }
            };
            // Column 0 is the auto column, sized to the rating summary on the left.
            grid.Children.Add(ratingStackLayout, 0, 0);
            // Column 1 is the star column that receives the action icon row.
            grid.Children.Add(stackActionsUserLayout, 1, 0);
            // The rating summary and the icon row together become one card, built by passing only
            // the content to CustomFrame.
            return new CustomFrame(grid);
        }

        /// <summary>
        /// Builds an icon-over-caption block. The icon uses the accent colour unless iconColor is
        /// given. isBrand selects the brand icon set, as for WhatsApp.
        /// </summary>
        private View GetDefaultButtonActionUser(string icon, string text, bool isBrand = false, Color? iconColor = null)
        {
            // Medium size, the accent colour and the brand flag apply to every icon built here.
            // Only XamarinColor can override the colour.
            var iconParameter = new CustomLabelIconParameter
            {
                Size = NamedSize.Medium,
                Color = IconColor.Accent,
                IsBrand = isBrand
            };
            // XamarinColor is set only when a colour is passed, so the Accent setting stays in
            // force otherwise.
            if (iconColor.HasValue) iconParameter.XamarinColor = iconColor;

            // The icon sits above the caption. The caption keeps the accent colour and Micro size
            // even when the icon colour is overridden, as with the red hearts.
            var actionUserLayout = new StackLayout
            {
                Children =
                {
                    new CustomImageIcon(icon, iconParameter),
                    new CustomLabel(new CustomLabelParameter
                    {
                        Text = text,
                        FontColor = CustomLabelColor.Accent,
                        FontSize = CustomLabelFontSize.Micro,
                        FontType = FontHelper.FontType.SemiBold
                    })
                }
            };

            // The bare StackLayout is returned, and callers attach their behaviors and bindings to
            // it afterwards.
            return actionUserLayout;
        }

        /// <summary>
        /// Two gallery buttons run the same command and differ by SpecialMedia type (Normal or
        /// _360).
        /// </summary>
        private View ImageGalleryButton()
        {
            // CommandParameter captures the SelectedDataItem present at build time. Loading
            // another item later, as the parent card tap does, does not refresh it.
            var allImageGalleryLayout = new Button
            {
                Text = "Galeria de Imagem",
                BackgroundColor = App.Current.StyleKit.SecondaryColor,
                TextColor = App.Current.StyleKit.TextColorOfPrimaryColor,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Command = Vm.NavigateToImageGalleryCommand,
                CommandParameter = new NavigatedImageType
                    {DataItem = Vm.SelectedDataItem, Type = Core.Data.DataModels.SpecialMedia.Normal}
            };
            // The 360 button matches the normal gallery button except for Text and the
            // SpecialMedia value in CommandParameter. The shared command tells the two apart by
            // the Type field.
            var _360ImageGalleryLayout = new Button
            {
                Text = "Tour em 360º",
                BackgroundColor = App.Current.StyleKit.SecondaryColor,
                TextColor = App.Current.StyleKit.TextColorOfPrimaryColor,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Command = Vm.NavigateToImageGalleryCommand,
                CommandParameter = new NavigatedImageType
                    {DataItem = Vm.SelectedDataItem, Type = Core.Data.DataModels.SpecialMedia._360}
            };
            // Both buttons use FillAndExpand in a horizontal stack, so they share the row width.
            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    allImageGalleryLayout,
                    _360ImageGalleryLayout
                }
            };
            // The pair shows based on HasMediaImages passed through the list converter.
            stackLayout.SetBinding(IsVisibleProperty,
                CreateBinding(x => x.SelectedDataItem.HasMediaImages, converter: new HasItemOnListToVisibleConverter()));
            // The pair is returned without a card frame and sits directly between the action row
            // and the inscription cards.
            return stackLayout;
        }

        // Informações em destaque
        private View Body()
        {
            // One parameter object is shared by several labels. A change to it before a later
            // label is built affects that label too.
            var customLabelParameter = new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary
            };
            // The parent title uses its own parameter object (Accent, Bold) instead of the shared
            // Secondary one, so it stands apart from the description texts below.
            var titleLabel = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Accent,
                FontType = FontHelper.FontType.Bold
            });
            // The title comes from SelectedDataItem.Parent.Description.Title. The card's
            // visibility follows HasParent, not this text.
            titleLabel.SetBinding(Label.TextProperty,
                CreateBinding(vm => vm.SelectedDataItem.Parent.Description.Title));

            // WithLeftIconContent places a small store icon to the left of the parent title.
            var layout = titleLabel.WithLeftIconContent(
                new CustomImageIcon(FontAwesomeSolid.Store, IconColor.Accent, NamedSize.Small), false);

            var contentFirstCardLayout = new StackLayout
            {
                Children =
                {
                    layout
                }
            };
            // The parent card is the first child of the Body stack, so it appears above the
            // description when it is visible.
            var firstCardFrame = new CustomFrame(contentFirstCardLayout);
            // The parent card shows only when the item has a parent. Tapping it reloads this same
            // view model with ParentId instead of navigating to a new page.
            firstCardFrame.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.SelectedDataItem.HasParent));
            firstCardFrame.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(async () =>
                {
                    // ParentId is read when the tap happens, so it belongs to whichever item is
                    // loaded at that moment. The sections then update through their bindings.
                    await Vm.LoadData(Vm.SelectedDataItem.ParentId);
                })
            });

            // The subtitle and body labels share the description card. Each label hides itself
            // when its own text is empty.
            var descriptionTitleSubTitleLabel = new CustomLabel(customLabelParameter);
            descriptionTitleSubTitleLabel.SetBinding(Label.TextProperty,
                CreateBinding(vm => vm.SelectedDataItem.Description.SubTitle));
            descriptionTitleSubTitleLabel.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.SelectedDataItem.Description.SubTitle,
                    converter: new HasTextToVisibleConverter()));

            var descriptionContentLabel = new CustomLabel(customLabelParameter);
            // Body text passes through LineBreakModeLabelConverter before display, while the
            // visibility bindings test the raw Body value.
            descriptionContentLabel.SetBinding(Label.TextProperty,
                CreateBinding(vm => vm.SelectedDataItem.Description.Body,
                    converter: new LineBreakModeLabelConverter()));
            descriptionContentLabel.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.SelectedDataItem.Description.Body,
                    converter: new HasTextToVisibleConverter()));
            var contentDescriptionLayout = new StackLayout
            {
                Children =
                {
                    descriptionTitleSubTitleLabel,
                    descriptionContentLabel
                }
            };

            // The description card follows Body only. A SubTitle alone does not make the card
            // visible.
            var descriptionCardFrame = new CustomFrame(contentDescriptionLayout, "Descrição", true,
                FontAwesomeSolid.AlignJustify, true);
            // The card and the body label test the same Body value with the same converter, so
            // when the card shows, the body text shows too.
            descriptionCardFrame.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.SelectedDataItem.Description.Body,
                    converter: new HasTextToVisibleConverter()));

            // This label has no visibility binding of its own. The card binding below hides the
            // whole card when Characteristics has no text.
            var characteristicsContentLabel = new CustomLabel(customLabelParameter);
            // Characteristics gets the same LineBreakModeLabelConverter as the description body.
            characteristicsContentLabel.SetBinding(Label.TextProperty,
                CreateBinding(vm => vm.SelectedDataItem.Description.Characteristics,
                    converter: new LineBreakModeLabelConverter()));

            var contentCharacteristicsLayout = new StackLayout
            {
                Children =
                {
                    characteristicsContentLabel
                }
            };
            // The title "Características" with a list icon. The trailing boolean arguments match
            // those of the other Body cards.
            var characteristicsCardFrame = new CustomFrame(contentCharacteristicsLayout, "Características", true,
                FontAwesomeSolid.List, true);
            characteristicsCardFrame.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.SelectedDataItem.Description.Characteristics,
                    converter: new HasTextToVisibleConverter()));

            // StartAndFinishEventPresentation is bound as ready-made text. The event date card
            // does not format any dates itself.
            var eventStartAndFinishContentLabel = new CustomLabel(customLabelParameter);
            eventStartAndFinishContentLabel.SetBinding(Label.TextProperty,
                CreateBinding(vm => vm.SelectedDataItem.Event.StartAndFinishEventPresentation));

            var eventStartAndFinishContentLayout = new StackLayout
            {
                Children =
                {
                    eventStartAndFinishContentLabel
                }
            };

            var eventStartAndFinishCardFrame = new CustomFrame(eventStartAndFinishContentLayout, "Data", true,
                FontAwesomeSolid.CalendarAlt, true);
            // Visibility follows IsEvent and not the presence of text, so an event whose date
            // presentation is empty still shows the card.
            eventStartAndFinishCardFrame.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.SelectedDataItem.IsEvent));

            var addressContentLabel = new CustomLabel(customLabelParameter);
            // The address text is shown once here and read again inside the tap handler for the
            // confirmation prompt.
            addressContentLabel.SetBinding(Label.TextProperty,
                CreateBinding(vm => vm.SelectedDataItem.Helper.Presentation.FirstAddressPresentation));
            addressContentLabel.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(async () =>
                {
                    // Asks for confirmation with the address text before opening the map. A cancel
                    // returns without running OpenMapCommand.
                    if (!await Vm.UserDialogService.ConfirmAsync(
                        "Deseja navegar agora para " + Vm.SelectedDataItem.Helper.Presentation
                            .FirstAddressPresentation + "?")) return;
                    // After the dialog closes, the whole SelectedDataItem is passed as the
                    // parameter to OpenMapCommand, so the map opens for the item current when the
                    // user confirmed.
                    Vm.OpenMapCommand.Execute(Vm.SelectedDataItem);
                })
            });

            var addressContentLayout = new StackLayout
            {
                Children =
                {
                    addressContentLabel
                }
            };

            var addressCardFrame = new CustomFrame(addressContentLayout, "Localização", true,
                FontAwesomeSolid.MapMarkedAlt, true);
            // The address card's visibility reads SelectedDataItem.FirstAddressPresentation, while
            // the label text reads Helper.Presentation.FirstAddressPresentation.
            addressCardFrame.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.SelectedDataItem.FirstAddressPresentation,
                    converter: new HasTextToVisibleConverter()));

            // The schedule label shows ScheduleWithConfigPresentation with no converter.
            var scheduleWithConfigContentLabel = new CustomLabel(customLabelParameter);
            scheduleWithConfigContentLabel.SetBinding(Label.TextProperty,
                CreateBinding(vm => vm.SelectedDataItem.Schedule.ScheduleWithConfigPresentation));

            var scheduleWithConfigContentLayout = new StackLayout
            {
                Children =
                {
                    scheduleWithConfigContentLabel
                }
            };

            // The title "Horário de Funcionamento" with a clock icon.
            var scheduleWithConfigCardFrame = new CustomFrame(scheduleWithConfigContentLayout,
                "Horário de Funcionamento", true, FontAwesomeSolid.Clock, true);
            // The opening-hours card shows for companies whatever the schedule text holds.
            scheduleWithConfigCardFrame.SetBinding(IsVisibleProperty,
                CreateBinding(vm =>
                    vm.SelectedDataItem
                        .IsCompany));

            scheduleWithConfigCardFrame.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(async () =>
                {
                    // Null-conditional checks guard the tap, so an empty or missing schedule shows
                    // no alert.
                    if (string.IsNullOrEmpty(Vm?.SelectedDataItem?.Schedule?.ScheduleWithConfigPresentation)) return;
                    // The alert shows the same schedule text that the card displays.
                    await Vm.UserDialogService.AlertAsync(
                        Vm.SelectedDataItem.Schedule.ScheduleWithConfigPresentation);
                })
            });

            var productContentLabel = new CustomLabel(customLabelParameter);
            // Brand, line and unit each get their own card, built the same way. Only the Product
            // field and the title differ.
            productContentLabel.SetBinding(Label.TextProperty,
                CreateBinding(vm => vm.SelectedDataItem.Product.Mark));

            var productContentLayout = new StackLayout
            {
                Children =
                {
                    productContentLabel
                }
            };

            // The product cards pass an empty icon string. Each one shows only when its own field
            // has text.
            var productCardFrame = new CustomFrame(productContentLayout, "Marca", true, "", true);
            productCardFrame.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.SelectedDataItem.Product.Mark, converter: new HasTextToVisibleConverter()));

            var productLineContentLabel = new CustomLabel(customLabelParameter);
            productLineContentLabel.SetBinding(Label.TextProperty,
                CreateBinding(vm => vm.SelectedDataItem.Product.MarkLine));

            var productLineContentLayout = new StackLayout
            {
                Children =
                {
                    productLineContentLabel
                }
            };

            // The "Linha" card shows Product.MarkLine.
            var productLineCardFrame = new CustomFrame(productLineContentLayout, "Linha", true, "", true);
            productLineCardFrame.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.SelectedDataItem.Product.MarkLine, converter: new HasTextToVisibleConverter()));

            var productUnityContentLabel = new CustomLabel(customLabelParameter);
            productUnityContentLabel.SetBinding(Label.TextProperty,
                CreateBinding(vm => vm.SelectedDataItem.Product.Unity));

            var productUnityContentLayout = new StackLayout
            {
                Children =
                {
                    productUnityContentLabel
                }
            };

            // The "Unidade" card shows Product.Unity.
            var productUnityCardFrame = new CustomFrame(productUnityContentLayout, "Unidade", true, "", true);
            productUnityCardFrame.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.SelectedDataItem.Product.Unity, converter: new HasTextToVisibleConverter()));

            // The child order is the top-to-bottom order of the detail cards. Spacing 0 leaves the
            // gaps between cards to the cards themselves.
            var stackLayout = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    firstCardFrame,
                    descriptionCardFrame,
                    characteristicsCardFrame,
                    eventStartAndFinishCardFrame,
                    addressCardFrame,
                    scheduleWithConfigCardFrame,
                    productCardFrame,
                    productLineCardFrame,
                    productUnityCardFrame
                }
            };
            // Body returns all its cards in one stack, and the caller puts that stack between the
            // inscription sections and the additionals.
            return stackLayout;
        }

        //Adicionais
        private View Additional()
        {
            // The required additionals list uses FinacialRequestDetailCell rows and is bound to
            // CurrentAdditionalRequired.
            var listViewAdditionalActive = new CustomListView
            {
                VerticalOptions = LayoutOptions.Start,
                ItemTemplate = new DataTemplate(typeof(FinacialRequestDetailCell)),
                SelectionMode = ListViewSelectionMode.None
            };
            // The height is bound from AdditionalHeightRequired and AdditionalHeightNormal, so it
            // must match the item count and cell size there. The list does not size itself here.
            listViewAdditionalActive.SetBinding(ItemsView<Cell>.ItemsSourceProperty,
                CreateBinding(x => x.CurrentAdditionalRequired));
            listViewAdditionalActive.SetBinding(HeightRequestProperty,
                CreateBinding(x => x.AdditionalHeightRequired));
            // Selection is turned off both by SelectionMode and by AsNoSelectable.
            listViewAdditionalActive.AsNoSelectable();

            // The second list has the same setup, bound to CurrentAdditionalNormal with its height
            // from AdditionalHeightNormal. This list becomes the "Opcional" section.
            var listViewAdditionalInactive = new CustomListView
            {
                VerticalOptions = LayoutOptions.Start,
                ItemTemplate = new DataTemplate(typeof(FinacialRequestDetailCell)),
                SelectionMode = ListViewSelectionMode.None
            };
            listViewAdditionalInactive.SetBinding(ItemsView<Cell>.ItemsSourceProperty,
                CreateBinding(x => x.CurrentAdditionalNormal));
            listViewAdditionalInactive.SetBinding(HeightRequestProperty,
                CreateBinding(x => x.AdditionalHeightNormal));
            // The optional list gets the same double selection lock as the required list.
            listViewAdditionalInactive.AsNoSelectable();

            // The required section stacks a right-aligned "Obrigatório" badge, a divider and the
            // list.
            var stackLayoutListViewRequired = new StackLayout
            {
                Children =
                {
                    new Frame
                    {
                        CornerRadius = 5,
                        Padding = new Thickness(5),
                        BackgroundColor = App.Current.StyleKit.AccentColor,
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.End,
                        Content =
                            new CustomLabel(new CustomLabelParameter
                            {
                                Text = "Obrigatório",
                                FontType = FontHelper.FontType.Bold,
                                FontSize = CustomLabelFontSize.Micro,
                                FontColor = CustomLabelColor.OnAccentColor
                            })
                    },
                    new CustomDivider(),
                    listViewAdditionalActive
                }
            };
            // The section hides when HasAdditionalRequired is false. That flag is separate from
            // the list contents, so the two must agree on the view model side.
            stackLayoutListViewRequired.SetBinding(IsVisibleProperty,
                CreateBinding(x => x.HasAdditionalRequired));

            // The optional section has the same structure with the badge "Opcional" and follows
            // HasAdditionalNormal.
            var stackLayoutListViewInactive = new StackLayout
            {
                Children =
                {
                    new Frame
                    {
                        CornerRadius = 5,
                        Padding = new Thickness(5),
                        BackgroundColor = App.Current.StyleKit.AccentColor,
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.End,
                        Content =
                            new CustomLabel(new CustomLabelParameter
                            {
                                Text = "Opcional",
                                FontType = FontHelper.FontType.Bold,
                                FontSize = CustomLabelFontSize.Micro,
                                FontColor = CustomLabelColor.OnAccentColor
                            })
                    },
                    new CustomDivider(),
                    listViewAdditionalInactive
                }
            };
            stackLayoutListViewInactive.SetBinding(IsVisibleProperty,
                CreateBinding(x => x.HasAdditionalNormal));

            // The additionals box holds the "ADICIONAIS" heading followed by the required section
            // and then the optional section.
            var additionalContainer = new Frame
            {
                Padding = new Thickness(5, 10, 5, 5),
                Margin = new Thickness(10),
                CornerRadius = 5,
                BackgroundColor = Color.FromRgba(189, 195, 199, 0.2),
                Content = new StackLayout
                {
                    Children =
                    {
                        new CustomLabel(new CustomLabelParameter
                        {
                            FontColor = CustomLabelColor.Primary,
                            FontType = FontHelper.FontType.Bold,
                            Text = "ADICIONAIS"
                        }),
                        stackLayoutListViewRequired,
                        stackLayoutListViewInactive
                    }
                }
            };
            // The whole box follows HasAdditional, separately from the HasAdditionalRequired and
            // HasAdditionalNormal flags of the two sections.
            additionalContainer.SetBinding(IsVisibleProperty,
                CreateBinding(x => x.HasAdditional));

            // The whole box is returned as a single view and placed after Body in the scrolling
            // stack.
            return additionalContainer;
        }


        //Informações de inscrição
        private View InscriptionInfo()
        {
            // InscriptionCount is shown as bound, to the left of the fixed word "Inscritos".
            var countLabel = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary
            });
            countLabel.SetBinding(Label.TextProperty,
                CreateBinding(x => x.SelectedDataItem.Helper.Auxiliary.InscriptionCount));

            var textLabel = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary,
                Text = "Inscritos"
            });

            var stackContentLabel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                Children =
                {
                    countLabel,
                    textLabel
                }
            };

            // The confirmation line appears only when CurrentActionUserAvailable.AlreadySignedUp
            // is true, under the count line.
            var alreadySignedUpLabel = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary,
                Text = "Sua inscrição já foi registrada!"
            });
            alreadySignedUpLabel.SetBinding(IsVisibleProperty,
                CreateBinding(x => x.CurrentActionUserAvailable.AlreadySignedUp));

            var stackLayoutListView = new StackLayout
            {
                Children =
                {
                    stackContentLabel,
                    alreadySignedUpLabel
                }
            };

            var grid = new Grid
            {
                ColumnSpacing = 15,

                Children =
                {
                    stackLayoutListView
                }
            };

            // The card is titled "Inscrição". It shows and hides with
            // Helper.Auxiliary.Type.IsInscription, and tapping anywhere on it opens the signed-up
            // list.
            var inscriptionCardFrame = new CustomFrame(grid, "Inscrição", true, FontAwesomeSolid.FileSignature);
            inscriptionCardFrame.SetBinding(IsVisibleProperty, CreateBinding(x => x.SelectedDataItem.Helper.Auxiliary.Type.IsInscription));
            inscriptionCardFrame.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(async () =>
                {
                    // FollowerListPage opens for the users signed up to this item, with type
                    // SignedUp and ReferencyType DataItemUser. The item Id is read when the tap
                    // happens.
                    await Vm.NavigationService.NavigateAsync(new FollowerListPage(),
                            new FollowerListParameter
                            {
                                DataItemUserType = DataItemUserType.SignedUp,
                                ReferencyId = Vm.SelectedDataItem.Id,
                                ReferencyType = FollowerListParameter.FollowerType.DataItemUser
                            });
                })
            });
            return inscriptionCardFrame;
        }
        //Informações de inscrição - Data de inicio e data de fim
        private View InscriptionDateInfo()
        {
            var startDateStringLabel = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary
            });
            // The start date is turned into text by DatetimeToStringConverter, so the display
            // format is whatever that converter produces.
            startDateStringLabel.SetBinding(Label.TextProperty,
                CreateBinding(x => x.SelectedDataItem.Inscription.Start, converter: new DatetimeToStringConverter()));

            // In each date row the caption comes first and the value second, spaced 5 apart.
            var startDateTextLabel = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary,
                Text = "Início: "
            });
            var startDateStackContentLabel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                Children =
                {
                    startDateTextLabel,
                    startDateStringLabel
                }
            };

            var endDateStringLabel = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary
            });
            // The end date goes through its own instance of the same converter as the start date.
            endDateStringLabel.SetBinding(Label.TextProperty,
                CreateBinding(x => x.SelectedDataItem.Inscription.End, converter: new DatetimeToStringConverter()));

            var endDateTextLabel = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary,
                Text = "Término: "
            });

            var endDateStackContentLabel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                Children =
                {
                    endDateTextLabel,
                    endDateStringLabel
                }
            };

            var stackLayoutListView = new StackLayout
            {
                Children =
                {
                    startDateStackContentLabel,
                    endDateStackContentLabel
                }
            };

            var grid = new Grid
            {
                ColumnSpacing = 15,
                Children =
                {
                    stackLayoutListView
                }
            };

            // This date card uses the same IsInscription path as the "Inscrição" card, so the two
            // always appear and disappear together.
            var inscriptionDateCardFrame =
                new CustomFrame(grid, "Data", true, FontAwesomeSolid.CalendarAlt);
            inscriptionDateCardFrame.SetBinding(IsVisibleProperty, 
                CreateBinding(x => 
                    x.SelectedDataItem.Helper.Auxiliary.Type.IsInscription));
            return inscriptionDateCardFrame;
        }

        //Informações de inscrição e valor do produto
        private View InscriptionPrice()
        {
            var priceValueLabel = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary
            });
            // InitialPrice goes through NumberToPercentageConverter with Percentage 18, Quantity 1
            // and SumPercentage false. The shown value therefore depends on that converter, not on
            // the raw price.
            priceValueLabel.SetBinding(Label.TextProperty,
                CreateBinding(vm => vm.SelectedDataItem.Price.InitialPrice,
                    converter: new NumberToPercentageConverter(),
                    converterParameter: new NumberToPercentageConverterParameter
                    {
                        Percentage = 18, Quantity = 1, SumPercentage = false
                    }));

            var priceValueTextLabel = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary,
                Text = "Valor por hora: "
            });
            // The hourly value row shows the caption "Valor por hora: " followed by the converted
            // price.
            var priceValueStackContentLabel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                Children =
                {
                    priceValueTextLabel,
                    priceValueLabel
                }
            };

            var priceTotalValueLabel = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary
            });
            // The total is a ready-made value from the view model, not worked out from the hourly
            // label.
            priceTotalValueLabel.SetBinding(Label.TextProperty,
                CreateBinding(vm => vm.ValueInscriptionLannezo));

            var priceTotalValueTextLabel = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary,
                Text = "Valor total: "
            });

            // The total row pairs the caption "Valor total: " with the view model's total value.
            var priceTotalValueStackContentLabel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                Children =
                {
                    priceTotalValueTextLabel,
                    priceTotalValueLabel
                }
            };

            var stackLayoutListView = new StackLayout
            {
                Children =
                {
                    priceValueStackContentLabel,
                    priceTotalValueStackContentLabel
                }
            };

            var grid = new Grid
            {
                ColumnSpacing = 15,
                Children =
                {
                    stackLayoutListView
                }
            };

            // The card is titled "Preço", with its icon given as a raw glyph string instead of a
            // FontAwesomeSolid constant.
            var inscriptionPriceCardFrame = new CustomFrame(grid, "Preço", true, "\uF155");
            // Visibility reads SelectedDataItem.IsInscription directly, not the
            // Helper.Auxiliary.Type.IsInscription path used by the two inscription cards above.
            inscriptionPriceCardFrame.SetBinding(IsVisibleProperty, CreateBinding(x => x.SelectedDataItem.IsInscription));
            return inscriptionPriceCardFrame;
        }

        //Produto relacionados
        private View ChildListBySelectedDataItem()
        {
            // The horizontal list is built with the sizes 170 and 180. LoadMoreCommand is set once
            // from Vm, and paging uses IsBusy so the list shows progress while the view model
            // loads.
            var listView = CustomSfListView.GetHorizontalListView(170, 180);
            listView.LoadMoreCommand = Vm.LoadMoreChildCommand;
            // Each related child is shown with a TitleAndPriceCell template.
            listView.ItemTemplate = new DataTemplate(typeof(TitleAndPriceCell));
            // ChildDataItemBySelectedDataItemList feeds both the list items and the card's
            // visibility, so the card shows only when this list has entries.
            listView.SetBinding(SfListView.ItemsSourceProperty,
                CreateBinding(x => x.ChildDataItemBySelectedDataItemList));
            listView.SetBinding(SfListView.IsBusyProperty,
                CreateBinding(x => x.IsBusy));
            listView.ItemTapped += (sender, e) =>
            {
                // The "as" cast yields null when the tapped item is not a Publication, and
                // data.DataItem is then dereferenced on null.
                var data = e.ItemData as Core.Data.DataModels.Publication;
                // A related item opens through NavigateDataItemDetailCommand with the
                // Publication's DataItem. The parent card instead calls LoadData on this same view
                // model.
                Vm.NavigateDataItemDetailCommand.Execute(data.DataItem);
            };

            // The card is titled "Itens" and is the last section of the scrolling stack.
            var cardFrame = new CustomFrame(listView, "Itens", true, FontAwesomeSolid.ProjectDiagram);
            cardFrame.SetBinding(IsVisibleProperty,
                CreateBinding(x => x.ChildDataItemBySelectedDataItemList, converter: new HasItemOnListToVisibleConverter()));
            return cardFrame;
        }

        //Ações do btn
        private View ButtonActions()
        {
            // The nested initializer LabelButton = {Text = ...} sets Text on the label that
            // ButtonStackLayout already holds. It does not assign a new label.
            var signupButton = new ButtonStackLayout
            {
                LabelButton = {Text = "Aceitar Vaga"},
                Behaviors =
                {
                    new TapViewBehavior
                    {
                        // The wrapper looks up SignupCommand on Vm at tap time and runs it with a
                        // null parameter.
                        Command = new Command(() => { Vm.SignupCommand.Execute(null); })
                    }
                }
            };
            signupButton.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.CurrentActionUserAvailable.SignedUpButtonVisible));

            var leadButton = new ButtonStackLayout
            {
                LabelButton = {Text = "Tenho Interesse"},
                Behaviors =
                {
                    new TapViewBehavior
                    {
                        // "Tenho Interesse" and the participation button run the same
                        // NavigateToNewLeadCommand. They differ only in their visibility flags.
                        Command = new Command(() => { Vm.NavigateToNewLeadCommand.Execute(null); })
                    }
                }
            };
            // "Tenho Interesse" shows when LeadButtonVisible is true.
            leadButton.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.CurrentActionUserAvailable.LeadButtonVisible));


            var interestParticipationButton = new ButtonStackLayout
            {
                LabelButton = {Text = "Quero paraticipar"},
                Behaviors =
                {
                    new TapViewBehavior
                    {
                        Command = new Command(() => { Vm.NavigateToNewLeadCommand.Execute(null); })
                    }
                }
            };
            // The participation button follows the item's EventRegistration action flag, not a
            // CurrentActionUserAvailable flag.
            interestParticipationButton.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.SelectedDataItem.Helper.Auxiliary.Actions.EventRegistration));


            var buttonAppointment = new ButtonStackLayout
            {
                LabelButton = {Text = "Agendar"},
                Behaviors =
                {
                    new TapViewBehavior
                    {
                        // The appointment button runs GenerateAppointmentCommand with a null
                        // parameter and shows when the item's Appointment action flag is true.
                        Command = new Command(() => { Vm.GenerateAppointmentCommand.Execute(null); })
                    }
                }
            };
            buttonAppointment.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.SelectedDataItem.Helper.Auxiliary.Actions.Appointment));

            // The plus and minus icons share QuantitySalesOrderChangeCommand and differ only by
            // the string parameter "+" or "-". The command is read from Vm here, so a command
            // swapped on the view model later is not picked up.
            var addMoreSalesLayout = new CustomImageIcon("\uF055", IconColor.Accent, NamedSize.Large);
            // The plus icon sends "+" to QuantitySalesOrderChangeCommand, and the view model
            // changes SalesQuantiy in response.
            addMoreSalesLayout.Behaviors.Add(new TapViewBehavior
            {
                Command = Vm.QuantitySalesOrderChangeCommand,
                CommandParameter = "+"
            });
            var labelSalesQuantity = new CustomLabel(new CustomLabelParameter
            {
                Text = "0",
                FontColor = CustomLabelColor.Accent,
                FontSize = CustomLabelFontSize.Title,
                FontType = FontHelper.FontType.SemiBold
            });
            // Two-way binding lets a value written to the label's Text flow back into
            // SalesQuantiy. The literal "0" only shows until the binding first supplies a value.
            labelSalesQuantity.SetBinding(Label.TextProperty,
                CreateBinding(x => x.SalesQuantiy, BindingMode.TwoWay));
            var deleteMoreSalesLayout = new CustomImageIcon("\uF056", IconColor.Accent, NamedSize.Large);
            // The minus icon sends "-" to the same command.
            deleteMoreSalesLayout.Behaviors.Add(new TapViewBehavior
            {
                Command = Vm.QuantitySalesOrderChangeCommand,
                CommandParameter = "-"
            });
            // The minus icon follows the converter's result for SalesQuantiy against parameter 1.
            deleteMoreSalesLayout.SetBinding(IsVisibleProperty,
                CreateBinding(x => x.SalesQuantiy, converter: new MoreThenANumberToBoolConverter(), converterParameter: 1));

            // From left to right the row holds minus, count and plus, centred above the price
            // button.
            var stackLayoutQuantity = new StackLayout
            {
                Spacing = 20,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Children =
                {
                    deleteMoreSalesLayout,
                    labelSalesQuantity,
                    addMoreSalesLayout
                }
            };
            // The quantity row and the price button below both follow CanAddInShoppingCart, so
            // they appear together.
            stackLayoutQuantity.SetBinding(IsVisibleProperty,
                CreateBinding(x => x.CurrentActionUserAvailable.CanAddInShoppingCart));

            // This button has no fixed text. Its label is bound to the computed total further
            // down.
            var buyAdd = new ButtonStackLayout
            {
                Behaviors =
                {
                    new TapViewBehavior
                    {
                        Command = new Command(async () =>
                        {
                            // In SetOnTag mode the tap never adds to the cart: it hands the item
                            // and the current SalesQuantiy to the TagListViewModel resolved from
                            // App, then goes back and returns before AddToCartCommand runs.
                            if (Vm.CurrentDataItemDetailParameter.NavigationMode ==
                                DataItemDetailNavigationMode.SetOnTag)
                            {
                                // The awaited call comes before GoBack so the tag selection is set
                                // before the previous page shows again.
                                await App.Resolve<TagListViewModel>()
                                    .SetSelectedDataItemByTag(Vm.SelectedDataItem, Vm.SalesQuantiy);
                                // After the item is handed to the tag list, the screen goes back
                                // instead of staying on the detail.
                                await Vm.NavigationService.GoBack();
                                return;
                            }
                            // The normal path adds to the cart with a null parameter. Unlike the
                            // SetOnTag path, the quantity is not passed along here.
                            Vm.AddToCartCommand.Execute(null);
                        })
                    }
                }
            };
            // The button text is the computed TotalPriceItemByQuantity, not a fixed label, so it
            // changes with the quantity.
            buyAdd.LabelButton.SetBinding(Label.TextProperty, CreateBinding(x => x.TotalPriceItemByQuantity));
            buyAdd.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.CurrentActionUserAvailable.CanAddInShoppingCart));

            // The notice uses white Micro semi-bold italic text so it can be read on the dark
            // layer behind it.
            var addInvalidLabel = new CustomLabel(new CustomLabelParameter
            {
                FontSize = CustomLabelFontSize.Micro,
                FontType = FontHelper.FontType.SemiBoldItalic,
                FontColorXamarin = Color.White
            })
            {
                // HorizontalOptions is set in an object initializer after the constructor has run
                // with the label parameters.
                HorizontalOptions = LayoutOptions.Center
            };
            // OperatingPresentation supplies the notice text and also controls whether the label
            // shows.
            addInvalidLabel.SetBinding(Label.TextProperty, CreateBinding(x => x.SelectedDataItem.OperatingPresentation));
            addInvalidLabel.SetBinding(IsVisibleProperty, CreateBinding(x => x.SelectedDataItem.OperatingPresentation, converter: new HasTextToVisibleConverter()));

            // The layer uses 0.8 alpha black, darker than the 0.6 alpha overlay for a disabled
            // item, with 15 units of padding.
            var addInvalidLayout = new StackLayout
            {
                Padding = new Thickness(15),
                BackgroundColor = Color.FromRgba(0, 0, 0, 0.8),
                Children =
                {
                    new StackLayout
                    {
                        // CenterAndExpand places the notice in the vertical middle of the dark
                        // layer.
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Children =
                        {
                            addInvalidLabel
                        }
                    }
                }
            };
            // The dark layer's visibility follows only CanNotAddInShoppingCartWithSchedule. Its
            // label has its own visibility binding, so the layer can show with no text.
            addInvalidLayout.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentActionUserAvailable.CanNotAddInShoppingCartWithSchedule));

            // Both children share the grid's single cell, so addInvalidLayout lies over the
            // quantity controls and the price button and covers them whenever
            // CanNotAddInShoppingCartWithSchedule is true.
            var buyAddGrid = new Grid
            {
                Children =
                {
                    new StackLayout
                    {
                        // The quantity row sits above the price button inside the first child of
                        // the shared cell.
                        Children =
                        {
                            stackLayoutQuantity,
                            buyAdd
                        }
                    },
                    addInvalidLayout
                }
            };

            // The "Vacinas" button shows only when SelectedDataItem.IsPet is true, and it runs
            // NavigateVaccinationCommand with a null parameter.
            var vaccineButton = new ButtonStackLayout
            {
                LabelButton = {Text = "Vacinas"},
                Behaviors =
                {
                    new TapViewBehavior
                    {
                        Command = new Command(() => { Vm.NavigateVaccinationCommand.Execute(null); })
                    }
                }
            };
            vaccineButton.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.SelectedDataItem.IsPet));

            var selectOptionsButton = new ButtonStackLayout
            {
                LabelButton = {Text = "Selecionar Opções"},
                Behaviors =
                {
                    new TapViewBehavior
                    {
                        // NavigateToVariationsCommand is assigned directly, so it is read once
                        // during the build, unlike the wrapper lambdas that look up their command
                        // at tap time.
                        Command = Vm.NavigateToVariationsCommand
                    }
                }
            };
            selectOptionsButton.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.CurrentActionUserAvailable.SelectVariations));
            
            var newBookinButton = new ButtonStackLayout
            {
                LabelButton = {Text = "Fazer Reserva"},
                Behaviors =
                {
                    new TapViewBehavior
                    {
                        // NavigateToNewBookingCommand is also stored directly and shows under the
                        // CreatedBooking flag.
                        Command = Vm.NavigateToNewBookingCommand
                    }
                }
            };
            newBookinButton.SetBinding(IsVisibleProperty,
                CreateBinding(vm => vm.CurrentActionUserAvailable.CreatedBooking));

            // ShoppingCartDataItemContentView is created with no binding here.
            var stackLayoutButton = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    signupButton,
                    interestParticipationButton,
                    leadButton,
                    newBookinButton,
                    buttonAppointment,
                    selectOptionsButton,
                    buyAddGrid,
                    new ShoppingCartDataItemContentView(),
                    vaccineButton
                }
            };
            // The child order is the top-to-bottom order of the bottom bar. Each button has its
            // own visibility flag, so several can be visible at the same time and together set the
            // height of the auto row.
            return stackLayoutButton;
        }

        /// <summary>
        /// Carousel page template that shows one DataItemMedia's ResourceUri, stretched with
        /// Aspect.Fill. ImageToPlaceholderConverter supplies the image when the URI is missing.
        /// </summary>
        public class DataItemImageViewCarousel : ContentView
        {
            /// <summary>
            /// The constructor runs for each carousel page, and each page's binding context is one
            /// entry of SelectedDataItem.Medias.
            /// </summary>
            public DataItemImageViewCarousel()
            {
                var customImage = new CustomImage(Aspect.Fill, false, false);
                // Binding.Create<DataItemMedia> types the path against DataItemMedia, so
                // ResourceUri is read from the page's binding context and fed through the
                // converter into the CachedImage source.
                customImage.SetBinding(CachedImage.SourceProperty,
                    Binding.Create<Core.Data.DataModels.DataItemMedia>(x => x.ResourceUri,
                        converter: new ImageToPlaceholderConverter()));
                Content = customImage;
            }
        }
    }
}
