/*
 * Builds the dashboard screen in code as a five-row grid: top bar, segment strip, a timeline area
 * picked from the app's customization, a shopping cart view and a five-slot bottom menu bar.
 * OnCreate assembles the rows in order, reading Vm.CurrentApplication as it goes. When geolocation
 * is on, the grid is wrapped in a delivery-address confirmation page; otherwise the grid's outer
 * wrapper goes straight into the content loader. Texts, images and visibility are bound to
 * view-model properties through CreateBinding, and every tap goes to a view-model command through
 * TapViewBehavior. The bottom bar's centre slot spans both bar rows and is raised above the bar
 * strip.
 */
using System;
using System.Collections.Generic;
using FenroRio.Controls;
using FenroRio.Controls.Extras;
using FenroRio.Extensions;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using FenroRio.Views.ContentViews;
using FenroRio.Views.Dashboard;
using FenroRio.Views.Confirmations;
using Xamarin.Forms;
using Lottie.Forms;
using FFImageLoading.Forms;
using FenroRio.Converters;
using static FenroRio.Helpers.FontHelper;
using FenroRio.Core.Data.DataModels;
using FontType = FenroRio.Helpers.FontHelper.FontType;

namespace FenroRio.Views
{
    /// <summary>
    /// Page bound to DashboardViewModel through the generic base, which gives it the typed Vm and
    /// the lambda-based CreateBinding used by every builder below.
    /// </summary>
    public class DashboardPage : ContentPageDataBase<DashboardViewModel>
    {
        public DashboardPage() : base(true)
        {
        }

        /// <summary>
        /// Builds the whole view tree once, row by row. All builders read Vm.CurrentApplication
        /// directly, so the view model and its current application must already be set when this
        /// runs.
        /// </summary>
        public override void OnCreate()
        {
            // The custom bar from GetTopLayout in row 0 takes the place of the navigation bar
            // hidden here.
            NavigationPage.SetHasNavigationBar(this, false);
            var dashboardLayout = new Grid
            {
                RowSpacing = 0
            };

            // Row 0 holds the top bar and sizes to its content, as do row 1 (segment strip), row 3
            // (cart) and row 4 (bottom bar). Only row 2 is Star, so the timeline gets whatever
            // height is left.
            dashboardLayout.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });

            dashboardLayout.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });

            dashboardLayout.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Star
            });

            dashboardLayout.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });

            dashboardLayout.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });

            // Children go in by column and row index, so these indices must match the five row
            // definitions above.
            dashboardLayout.Children.Add(GetTopLayout(), 0, 0);
            dashboardLayout.Children.Add(SelectedSegmentLayout(), 0, 1);

            // Picks the timeline view for row 2 from the customization type. For any value other
            // than horizontal or vertical, no child is added and the Star row stays empty.
            switch (Vm.CurrentApplication.Customization.Timeline.Type)
            {
                case ApplicationTimelineCustomization.TimelineType.horizontal:
                    dashboardLayout.Children.Add(CreateHorizontalLayout(), 0, 2);
                    break;
                case ApplicationTimelineCustomization.TimelineType.vertical:
                    dashboardLayout.Children.Add(CreateVerticalLayout(), 0, 2);
                    break;
            }

            // The cart view sits between the timeline and the bottom bar, so it is always just
            // above the menu.
            dashboardLayout.Children.Add(new ShoppingCartDataItemContentView(), 0, 3);

            dashboardLayout.Children.Add(GetBottomBarLayout(), 0, 4);

            var mainLayout = new Grid();

            mainLayout.Children.Add(dashboardLayout);

            // With geolocation, the dashboard grid is passed to the confirmation page and that
            // page becomes the loader content. Without it, the outer Grid wrapping the dashboard
            // is used instead.
            if (Vm.CurrentApplication.UseGeolocation)
            {
                // Shows the full address as the body of the confirmation.
                var lblAddress = new CustomLabel(new CustomLabelParameter()
                {
                    FontColor = CustomLabelColor.Secondary
                });
                lblAddress.SetBinding(Label.TextProperty,
                    CreateBinding(x => x.CurrentAddress.FullAddress));

                var lblConfirm = new CustomLabel(new CustomLabelParameter()
                {
                    Text = "Confirmar",
                    FontColor = CustomLabelColor.OnAccentColor,
                    FontType = FontType.Bold
                });
                // The confirm label's visibility follows the same FullAddress value as lblAddress,
                // passed through HasTextToVisibleConverter, so both change together when the
                // address changes.
                lblConfirm.SetBinding(VisualElement.IsVisibleProperty,
                    CreateBinding(x => x.CurrentAddress.FullAddress, BindingMode.Default,
                        new HasTextToVisibleConverter()));

                // SetConfirmationPage receives the dashboard grid, a title label, the address
                // label, the confirm label, a list of extra button actions and two colours
                // (background then accent). Its return value, not the dashboard grid, is what the
                // loader shows.
                var confirmationPage = ConfirmationPage.SetConfirmationPage(dashboardLayout,
                    new CustomLabel(new CustomLabelParameter()
                    {
                        Text = "Confirmar local de entrega",
                        FontType = FontType.SemiBold
                    }), lblAddress, lblConfirm,
                    new List<ButtonAction>
                    {
                        new ButtonAction
                        {
                            // The only extra action runs SetAddressCommand with a null parameter.
                            // It is the same command bound to the address block in the top bar, so
                            // both paths open the same address flow.
                            Text = new CustomLabel(new CustomLabelParameter()
                            {
                                Text = "Inserir um endereço",
                                FontColor = CustomLabelColor.OnAccentColor,
                                FontType = FontType.Bold
                            }),
                            ExecuteAction = new Command(() => { Vm.SetAddressCommand.Execute(null); })
                        }
                    },
                    App.Current.StyleKit.BackgroundSecondary,
                    App.Current.StyleKit.AccentColor);

                // Both branches use the same WhiteSimple loader type; only the wrapped content
                // differs.
                this.SetContentLoader(confirmationPage,
                    FenroRioContentLoader.LoaderType.WhiteSimple);
            }
            else
            {
                this.SetContentLoader(mainLayout,
                    FenroRioContentLoader.LoaderType.WhiteSimple);
            }
            // With the navigation bar hidden, iOS gets 30 units of top padding so the page content
            // starts below the top edge. Other platforms get none.
            if (Device.RuntimePlatform == "iOS")
            {
                Padding = new Thickness(0, 30, 0, 0);
            }
        }

        /// <summary>
        /// Adds nothing beyond the base behaviour.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Wraps DashboardPublicationContentView in a one-row Star grid, so the publication view
        /// fills the whole height of dashboard row 2.
        /// </summary>
        private View CreateVerticalLayout()
        {
            var layout = new Grid
            {
                RowSpacing = 0
            };

            layout.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Star
            });

            layout.Children.Add(new DashboardPublicationContentView(), 0, 0);

            return layout;
        }

        /// <summary>
        /// The horizontal timeline goes straight into row 2, with no wrapping grid.
        /// </summary>
        private View CreateHorizontalLayout()
        {
            return new DashboardHorizontalContentView();
        }

        /// <summary>
        /// Four columns: hamburger (Auto), middle block (Star, takes the spare width), search
        /// (Auto) and notification bell (Auto). The bar uses the primary colour, and all its icons
        /// use the matching OnPrimaryColor.
        /// </summary>
        private View GetTopLayout()
        {
            var layout = new Grid()
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(5, 10, 5, 10),
                BackgroundColor = StyleKit.PrimaryColor
            };

            layout.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = GridLength.Auto
            });

            layout.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = GridLength.Star
            });

            layout.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = GridLength.Auto
            });

            layout.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = GridLength.Auto
            });

            var iconHamburger = new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.Bars,
                IconColor.OnPrimaryColor, NamedSize.Medium)
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            // The tap behaviour sits on this padded, fill-and-expand StackLayout rather than on
            // the icon. The tappable area is therefore the whole first cell plus 10 units each
            // side, not just the glyph.
            var iconLayoutHamburger = new StackLayout
            {
                Padding = new Thickness(10, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    iconHamburger
                }
            };

            iconLayoutHamburger.Behaviors.Add(new TapViewBehavior
            {
                Command = Vm.OpenHamburgerMenuCommand
            });

            // The left margin of 10 and right margin of 5 keep the search icon apart from the
            // middle block and the bell.
            var btnSearchByStore = new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.Search,
                IconColor.OnPrimaryColor)
            {
                Margin = new Thickness(10, 0, 5, 0)
            };

            // Opens SearchDataItemPage with a null parameter and false as the third argument; the
            // bell below passes true.
            btnSearchByStore.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(
                    () => { Vm.NavigationService.NavigateAsync(new SearchDataItemPage(), null, false); })
            });

            // A looping, auto-playing Lottie animation acts as the bell button, fixed at 35×35.
            // Its ClickedCommand awaits navigation to NotificationsPage.
            var btnNotificationBell = new AnimationView()
            {
                Animation = LottieFiles.NotificationBell,
                Loop = true,
                AutoPlay = true,
                WidthRequest = 35,
                HeightRequest = 35,
                ClickedCommand = new Command(async () =>
                    await Vm.NavigationService.NavigateAsync(new NotificationsPage(), null, true))
            };
            // The bell appears only while ShowNotificationIcon is true. The Auto column then sizes
            // to whatever is visible.
            btnNotificationBell.SetBinding(AnimationView.IsVisibleProperty,
                CreateBinding(x => x.ShowNotificationIcon));


            // Column indices 0 to 3 match the four column definitions above, all in the single row
            // 0.
            layout.Children.Add(iconLayoutHamburger, 0, 0);
            layout.Children.Add(MiddleTopLayout(), 1, 0);
            layout.Children.Add(btnSearchByStore, 2, 0);
            layout.Children.Add(btnNotificationBell, 3, 0);

            return layout;
        }

        /// <summary>
        /// Returns one of two middle blocks for the top bar, chosen by the same UseGeolocation flag
        /// as OnCreate. With geolocation it shows the delivery address and a tap starts address
        /// selection; without it, it shows the app logo and name and a tap opens the app
        /// description.
        /// </summary>
        private View MiddleTopLayout()
        {
            if (Vm.CurrentApplication.UseGeolocation)
            {
                var lblText = new CustomLabel(new CustomLabelParameter()
                {
                    FontType = FontType.Bold,
                    FontColor = CustomLabelColor.OnPrimaryColor,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = CustomLabelFontSize.Small,
                });
                // Binds FullAddressPresentation, a different property from the FullAddress shown
                // in the confirmation page. Tail truncation keeps long addresses on the bar.
                lblText.SetBinding(Label.TextProperty,
                    CreateBinding(x => x.CurrentAddress.FullAddressPresentation));


                var stackLayoutAddress = new StackLayout
                {
                    Children =
                    {
                        new CustomLabel(new CustomLabelParameter()
                        {
                            Text = "LOCAL DE ENTREGA: ",
                            FontType = FontType.Bold,
                            FontColor = CustomLabelColor.OnPrimaryColor,
                            FontSize = CustomLabelFontSize.Small
                        }),
                        lblText
                    }
                };

                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        stackLayoutAddress,
                        new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.ArrowAltCircleDown,
                            IconColor.OnPrimaryColor, NamedSize.Small)
                        {
                            VerticalOptions = LayoutOptions.End
                        }
                    }
                };

                // The whole address block, label and arrow icon included, is the tap target for
                // SetAddressCommand.
                layout.Behaviors.Add(new TapViewBehavior()
                {
                    Command = Vm.SetAddressCommand
                });

                return layout;
            }
            else
            {
                // Logo height is fixed at 55. Its source is bound to the application's square logo
                // URI and wrapped with a store icon as placeholder content.
                var imageLogo = new CustomImage(false)
                {
                    HeightRequest = 55,
                    TransformPlaceholders = true
                };
                imageLogo.SetBinding(CachedImage.SourceProperty, CreateBinding(x =>
                    x.CurrentApplication.Logo.SquareImageUri));

                var imageContent =
                    imageLogo.WithPlaceholderIconContent(Helpers.Icon.FontAwesomeSolid.StoreAlt,
                        IconColor.OnPrimaryColor);

                var lblName = new CustomLabel(new CustomLabelParameter()
                {
                    FontColor = CustomLabelColor.OnAccentColor,
                    FontSize = CustomLabelFontSize.Small,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontType = FontType.Bold,
                    VerticalTextAlign = TextAlignment.Center
                });
                // Unlike the segment label, the app name here is bound, so it follows later
                // changes to CurrentApplication.Name.
                lblName.SetBinding(Label.TextProperty,
                    CreateBinding(x => x.CurrentApplication.Name));

                var layout = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Children =
                    {
                        imageContent,
                        lblName
                    }
                };

                // Tapping the logo or name runs NavigateToApplicationDescriptionCommand.
                layout.Behaviors.Add(new TapViewBehavior
                {
                    Command = Vm.NavigateToApplicationDescriptionCommand
                });

                return layout;
            }
        }

        /// <summary>
        /// Builds the accent-coloured strip showing the selected segment. The segment text is
        /// copied from CurrentApplication.Name once at build time, not bound, so it keeps that
        /// value even if the name changes later.
        /// </summary>
        private View SelectedSegmentLayout()
        {
            var lblSegment = new CustomLabel(new CustomLabelParameter()
            {
                Text = Vm.CurrentApplication.Name,
                FontColor = CustomLabelColor.OnAccentColor,
                FontType = FontType.Bold,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.End
            });


            // The caption label is added without indices, so it lands in column 0, row 0. The
            // inner braces call the Grid's Add(view, left, top) to place the right-aligned stack
            // in column 1, row 0.
            var layout = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition()
                    {
                        // Column 0 fits the fixed caption; the Star column 1 takes the rest, and
                        // the segment text is truncated at the tail inside it.
                        Width = GridLength.Auto
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Star
                    }
                },
                Children =
                {
                    new CustomLabel(new CustomLabelParameter()
                    {
                        Text = "SEGMENTO SELECIONADO: ",
                        FontType = FontType.Bold,
                        FontColor = CustomLabelColor.OnAccentColor,
                        LineBreakMode = LineBreakMode.TailTruncation
                    }),

                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.End,
                            Children =
                            {
                                lblSegment,
                                new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.ArrowAltCircleDown,
                                    IconColor.OnAccentColor, NamedSize.Default)
                            }
                        },
                        1, 0
                    }
                },
                Padding = new Thickness(10),
                BackgroundColor = StyleKit.AccentColor
            };

            // A tap anywhere on the strip runs SelectSegmentCommand. The strip is shown only while
            // SegmentIsVisible is true.
            layout.Behaviors.Add(new TapViewBehavior()
            {
                Command = Vm.SelectSegmentCommand
            });
            layout.SetBinding(VisualElement.IsVisibleProperty,
                CreateBinding(x => x.SegmentIsVisible));
            return layout;
        }

        #region Bottom_Bar_Buttons

        /// <summary>
        /// Builds a 2-row by 5-column grid. Row 0 (Auto) holds a transparent grid in column 0 and
        /// slot 3 in column 2. Row 1 holds the primary-coloured bar, spanning all columns, with
        /// slots 1, 2, 4 and 5 in columns 0, 1, 3 and 4. Slot 3 spans both rows, so it stands above
        /// the bar.
        /// </summary>
        private View GetBottomBarLayout()
        {
            var layout = new Grid();

            layout.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });

            layout.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Star
            });

            // The bar strip is only a background; the slot grids are placed over it in the same
            // row.
            var bottomBar = new Grid
            {
                BackgroundColor = App.Current.StyleKit.PrimaryColor,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Padding = 10
            };

            layout.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Star
            });

            layout.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Star
            });

            // A ColumnDefinition with no width defaults to Star, so all five columns share the
            // width equally. With a 375-wide bar, each slot gets 75.
            layout.ColumnDefinitions.Add(new ColumnDefinition());

            layout.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Star
            });

            layout.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Star
            });

            var layoutPosition3 = GenerateBottomGrid(3);
            layout.Children.Add(new Grid
            {
                BackgroundColor = Color.Transparent
            }, 0, 0);
            // Slot 3 goes in before the bar strip. Without the RaiseChild call below, the
            // later-added strip would be drawn over it.
            layout.Children.Add(layoutPosition3, 2, 0);

            layout.Children.Add(bottomBar, 0, 1);
            layout.Children.Add(GenerateBottomGrid(1), 0, 1);
            layout.Children.Add(GenerateBottomGrid(2), 1, 1);
            layout.Children.Add(GenerateBottomGrid(4), 3, 1);
            layout.Children.Add(GenerateBottomGrid(5), 4, 1);

            // Moves slot 3 to the top of the drawing order, above the bar strip and the other
            // slots.
            layout.RaiseChild(layoutPosition3);

            // The spans are set after the children are added. Slot 3 covers rows 0–1 and the bar
            // strip covers columns 0–4.
            Grid.SetRowSpan(layoutPosition3, 2);
            Grid.SetColumnSpan(bottomBar, 5);

            // The whole bottom bar, centre slot included, is shown or hidden by
            // BottomMenuBarVisible.
            layout.SetBinding(IsVisibleProperty, CreateBinding(x => x.BottomMenuBarVisible));
            return layout;
        }

        /// <summary>
        /// Builds one bottom menu slot. Position 1 to 5 picks BottomMenu1 to BottomMenu5 as the
        /// source of its title, glyph and icon font; for example, position 4 binds
        /// BottomMenu4.Title and BottomMenu4.Icon. Any other value leaves the label and icon
        /// unbound but still returns a tappable grid.
        /// </summary>
        private View GenerateBottomGrid(int position)
        {
            // The glyph starts empty and is filled only by the GlyphProperty binding in the switch
            // below.
            var icon = new CustomFontImageSource("", IconColor.OnPrimaryColor, type: IconHelper.FontAwesomeType.solid);
            var lbl = new CustomLabel(new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Micro,
                FontColorXamarin = StyleKit.TextColorOfPrimaryColor,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontType = FontType.SemiBold
            })
            {
                // The title is limited to one line with tail truncation, so long titles do not
                // push the icon upward.
                MaxLines = 1,
                Margin = new Thickness(0, 0, 0, 5)
            };

            // EndAndExpand keeps the icon and title at the bottom of the slot. The centre slot's
            // extra height from row 0 therefore ends up above its icon.
            var stackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 5),
                Children =
                {
                    new CustomImageIcon(icon),
                    lbl
                }
            };

            switch (position)
            {
                case 1:
                    lbl.SetBinding(Label.TextProperty, CreateBinding(x => x.BottomMenu1.Title));
                    // The glyph comes from Icon.Source through StringToUnicodeConverter, and the
                    // font family from Icon.FontInfo through FontInfoToFontFamilyConverter. Both
                    // are set on the same image source, so they must describe the same icon font
                    // to render the right character.
                    icon.SetBinding(FontImageSource.GlyphProperty,
                        CreateBinding(x => x.BottomMenu1.Icon.Source,
                            BindingMode.Default, new StringToUnicodeConverter()));
                    icon.SetBinding(FontImageSource.FontFamilyProperty,
                        CreateBinding(x => x.BottomMenu1.Icon.FontInfo,
                            BindingMode.Default, new FontInfoToFontFamilyConverter()));
                    break;
                case 2:
                    lbl.SetBinding(Label.TextProperty, CreateBinding(x => x.BottomMenu2.Title));
                    icon.SetBinding(FontImageSource.GlyphProperty,
                        CreateBinding(x => x.BottomMenu2.Icon.Source,
                            BindingMode.Default, new StringToUnicodeConverter()));
                    icon.SetBinding(FontImageSource.FontFamilyProperty,
                        CreateBinding(x => x.BottomMenu2.Icon.FontInfo,
                            BindingMode.Default, new FontInfoToFontFamilyConverter()));
                    break;
                case 3:
                    lbl.SetBinding(Label.TextProperty, CreateBinding(x => x.BottomMenu3.Title));
                    icon.SetBinding(FontImageSource.GlyphProperty,
                        CreateBinding(x => x.BottomMenu3.Icon.Source,
                            BindingMode.Default, new StringToUnicodeConverter()));
                    icon.SetBinding(FontImageSource.FontFamilyProperty,
                        CreateBinding(x => x.BottomMenu3.Icon.FontInfo,
                            BindingMode.Default, new FontInfoToFontFamilyConverter()));
                    break;
                case 4:
                    lbl.SetBinding(Label.TextProperty, CreateBinding(x => x.BottomMenu4.Title));
                    icon.SetBinding(FontImageSource.GlyphProperty,
                        CreateBinding(x => x.BottomMenu4.Icon.Source,
                            BindingMode.Default, new StringToUnicodeConverter()));
                    icon.SetBinding(FontImageSource.FontFamilyProperty,
                        CreateBinding(x => x.BottomMenu4.Icon.FontInfo,
                            BindingMode.Default, new FontInfoToFontFamilyConverter()));
                    break;
                case 5:
                    lbl.SetBinding(Label.TextProperty, CreateBinding(x => x.BottomMenu5.Title));
                    icon.SetBinding(FontImageSource.GlyphProperty,
                        CreateBinding(x => x.BottomMenu5.Icon.Source,
                            BindingMode.Default, new StringToUnicodeConverter()));
                    icon.SetBinding(FontImageSource.FontFamilyProperty,
                        CreateBinding(x => x.BottomMenu5.Icon.FontInfo,
                            BindingMode.Default, new FontInfoToFontFamilyConverter()));
                    break;
            }

            var grid = new Grid();

            // Only the centre slot gets an accent-coloured Frame behind its icon: 30×30 with
            // corner radius 40 on Android, 20×20 with radius 30 elsewhere. The bottom margin of
            // -10 moves it 10 units lower in the cell.
            if (position == 3)
            {
                var frame = new Frame
                {
                    CornerRadius = Device.RuntimePlatform == Device.Android ? 40 : 30,
                    HeightRequest = Device.RuntimePlatform == Device.Android ? 30 : 20,
                    WidthRequest = Device.RuntimePlatform == Device.Android ? 30 : 20,
                    BackgroundColor = StyleKit.AccentColor,
                    HasShadow = false,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 0, -10)
                };

                grid.Children.Add(frame);
            }

            grid.Children.Add(stackLayout);
            // Keeps the icon and title drawn above the accent frame.
            grid.RaiseChild(stackLayout);

            // Every slot uses the same NavigateToBottomStructureCommand and passes its position
            // (an int, 1–5) as the parameter, so the command tells the slots apart by that number
            // alone.
            grid.Behaviors.Add(new TapViewBehavior
            {
                Command = Vm.NavigateToBottomStructureCommand,
                CommandParameter = position
            });

            return grid;
        }

        #endregion
    }
}
