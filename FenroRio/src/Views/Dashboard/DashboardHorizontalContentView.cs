/*
 * Builds a vertically scrolling dashboard of horizontal list sections, one for each supported
 * entry in the view model's MenuDashboardItens. The constructor resolves
 * DashboardExtendedViewModel as the binding context and sets the margin. OnCreate then walks the
 * menu and, for each entry, picks a Generate method from the target page, order type and
 * navigation type. Each Generate method builds an SfListView and binds its items, busy state and
 * header visibility to MenuDashboardItens through converters keyed by the section's index and item
 * type. It wraps the list in a header and lays a loading animation, bound to IsFirstLoad, over it;
 * item taps go to handlers that run view model commands.
 */
using System;
using Xamarin.Forms;
using FenroRio.ViewModels.Dashboard;
using FenroRio.Core.Data.DataModels;
using FenroRio.ViewModels;
using Syncfusion.ListView.XForms;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using System.Linq;
using Naylah.Xamarin.Extensions;
using System.Linq.Expressions;
using FenroRio.Extensions;
using FenroRio.Converters;
using FenroRio.Helpers;
using Lottie.Forms;
using FenroRio.Controls;

namespace FenroRio.Views.Dashboard
{
    public class DashboardHorizontalContentView : ContentView
    {
        /// <summary>
        /// Item size passed to CustomSfListView.GetHorizontalListView by every section built from
        /// GetDefaultHorizontalListView; the group, tag and feed sections set their own sizes.
        /// </summary>
        public double DefaultListSize => 180;
        /// <summary>
        /// Expression-bodied, so each read builds a new AnimationView; every section gets its own
        /// instance, since a Xamarin.Forms view can sit under only one parent at a time.
        /// </summary>
        public AnimationView AnimationFirstLoad => new AnimationView
        {
            Animation = LottieFiles.HorizontalLoading,
            Loop = true,
            AutoPlay = true,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            BackgroundColor = App.Current.StyleKit.BackgroundPrimary,
        };

        /// <summary>
        /// Also builds a new list on every read, so sections never share a list view; callers then
        /// set commands, templates and bindings on the returned instance.
        /// </summary>
        public SfListView GetDefaultHorizontalListView =>
            CustomSfListView.GetHorizontalListView(DefaultListSize).
            Assign(x => x.BackgroundColor = App.Current.StyleKit.BackgroundSecondary);
        /// <summary>
        /// Casts BindingContext on each access. It yields null when the context is null and throws
        /// if the context is replaced with a different type.
        /// </summary>
        public DashboardExtendedViewModel Vm => (DashboardExtendedViewModel)BindingContext;
        public DashboardHorizontalContentView()
        {
            // Must come first, because both the margin check and OnCreate below read Vm.
            BindingContext = App.Resolve<DashboardExtendedViewModel>();
            // The margin pulls the view up and down by 14 only for the
            // LandscapeBlackBackgroundWithCurvedEdges timeline. Any null along CurrentApplication,
            // Customization or Timeline falls through to a zero margin.
            Margin = (Vm?.CurrentApplication != null && Vm.CurrentApplication.Customization?.Timeline?.Type == ApplicationTimelineCustomization.TimelineType.LandscapeBlackBackgroundWithCurvedEdges)
                ? new Thickness(0, -14, 0, -14)
                : new Thickness(0);
            // Sections are created once, here; later data changes reach them only through the
            // bindings set in the Generate methods.
            OnCreate();
        }


        /// <summary>
        /// Builds one child view per supported menu entry in menu order, then places them in a
        /// vertical scroll view as the page content.
        /// </summary>
        private void OnCreate()
        {
            var content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                Spacing = 0
            }.Assign(x =>
            {
                // Runs before MenuDashboardItens is read, so the loop sees whatever menu state
                // this call leaves behind.
                Vm.SetHorizontalMenu();
                var index = 0;
                foreach (var item in Vm.MenuDashboardItens)
                {
                    // This is break, not continue: the first null item or null Structure ends the
                    // loop, and no later entries get a section.
                    if (item?.Structure == null) break;

                    // Search pages and any page not listed add no section, but index still
                    // advances below, so later sections keep their real position in the menu list.
                    switch (item.Structure.Target.TargetInfo.Page)
                    {
                        case PageNameType.DataItemSearch:
                            break;
                        case PageNameType.LocationSearch:
                            break;

                        case PageNameType.DataItemList:

                            // Only the four listed orders produce a section; any other OrderType
                            // adds nothing. Recent and Near_Recent share GenerateItensList and
                            // differ only in the Order carried in the parameter.
                            switch (item.Structure.Target.TargetInfo.OrderType)
                            {
                                case PageOrderType.Near:
                                    x.Children.Add(GenerateNearList(index));
                                    break;

                                case PageOrderType.Recent:
                                    x.Children.Add(GenerateItensList(new DataItemLoadMoreParameter { Index = index, Order = PageOrderType.Recent }));
                                    break;
                                case PageOrderType.Near_Recent:
                                    x.Children.Add(GenerateItensList(new DataItemLoadMoreParameter { Index = index, Order = PageOrderType.Near_Recent }));
                                    break;
                                case PageOrderType.BestRating:
                                    x.Children.Add(GenerateBestRatingList(index));
                                    break;
                            }
                            break;

                        case PageNameType.Groups:
                            x.Children.Add(GenerateGroupList(index));
                            break;

                        case PageNameType.WebFeed:
                            x.Children.Add(GenerateFeedList(index));
                            break;

                        case PageNameType.UserFavorites:
                            // Favorites and the next case, recent requests, are added only when
                            // the current user has a non-empty Id, so a session without a user
                            // shows neither section.
                            if (!string.IsNullOrEmpty(Vm?.CurrentApplicationUser?.Id))
                                x.Children.Add(GenerateFavoriteList(index));
                            break;
                        case PageNameType.RecentRequests:
                            if (!string.IsNullOrEmpty(Vm?.CurrentApplicationUser?.Id))
                                x.Children.Add(GenerateRecenteRequestList(index));
                            break;
                        case PageNameType.TagsList:
                            // With DataItemList navigation the section lists the tags themselves.
                            // With InPlace it lists data items loaded from the tag source, using
                            // the target's own order type.
                            switch (item.Structure.Target.TargetInfo.NavigationType)
                            {
                                case NavigationType.DataItemList:
                                    x.Children.Add(GenerateTagList(index));
                                    break;
                                case NavigationType.InPlace:
                                    x.Children.Add(GenerateItensList(new DataItemLoadMoreParameter
                                    {
                                        Index = index,
                                        Order = item.Structure.Target.TargetInfo.OrderType,
                                        ItensSource = DataItemLoadMoreParameter.LoadMoreItensSource.Tag
                                    }));
                                    break;
                                default:
                                    break;
                            }

                            break;
                    }
                    // Advances for every entry, including skipped ones, so index always equals the
                    // entry's list position. For example, the menu [DataItemSearch, Groups] gives
                    // the group section index 1, which matches MenuDashboardItens[1].
                    index++;
                }
            });

            // The sections stack vertically inside a vertical ScrollView, while each list inside
            // scrolls horizontally.
            var scrollView = new StackLayout().Assign(x => x.VerticalOptions = LayoutOptions.Start)
               .Assign(x => x.Children.Add(content))
               .ToScrollView(ScrollOrientation.Vertical);

            Content = scrollView;
        }

        /// <summary>
        /// Section for the near-location order, using LocationCell items. Tapping its header opens
        /// the full data item list with a LocationNear search.
        /// </summary>
        private View GenerateNearList(int index)
        {
            var nearListView = GetDefaultHorizontalListView.Assign(x =>
            {
                x.LoadMoreCommand = Vm.LoadMoreLocationNearCommand;
                // The section index is the load-more parameter, so the shared command can tell
                // which menu entry to extend.
                x.LoadMoreCommandParameter = index;
                x.ItemTemplate = new DataTemplate(typeof(LocationCell));
                // The converter receives the whole MenuDashboardItens list, and the parameter
                // holds this section's index and item type. Every section builds its items, busy
                // and visibility bindings this way, changing only the type.
                x.SetBinding(SfListView.ItemsSourceProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Publication }));
                x.SetBinding(SfListView.IsBusyProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensBusyConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Publication }));
                x.ItemTapped += Publication_ItemTapped;
            });

            // Title and icon come from the menu entry at this index. The TapViewBehavior command
            // holds what runs when the header is tapped.
            var header = HeaderInfo.GetHearder(nearListView, Vm.MenuDashboardItens[index].Structure.Title, Vm.MenuDashboardItens[index].Structure.Icon, new TapViewBehavior
            {
                Command = new Command(() =>
                {
                    // The TryParse result is ignored. If Target.Parameter does not parse,
                    // selectedType keeps the enum's default value and navigation still runs with
                    // it.
                    Enum.TryParse(Vm.MenuDashboardItens[index].Structure.Target.Parameter, out Core.Data.Enums.DataItemEnums.DataItemType selectedType);
                    Vm.NavigateMainDataItensCommand.Execute(new DataItemListParameter
                    {
                        Filter = new DataItemListParameterFilters { Type = selectedType },
                        SearchType = SearchType.LocationNear
                    });
                })
            });


            // Header visibility is bound the same way, with the visibility converter and the same
            // index and type.
            header.SetBinding(IsVisibleProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensVisibilityConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Publication }));
            var animation = AnimationFirstLoad;
            // Each animation instance is visible while the view model's IsFirstLoad is true.
            // SetOnAnimation then combines it with the header into the view that is returned.
            animation.SetBinding(IsVisibleProperty, CreateBinding(x => x.IsFirstLoad));
            return CutomLottieAnimationExtention.SetOnAnimation(header, animation);
        }

        /// <summary>
        /// Data item section used for Recent, Near_Recent and in-place tag entries. The whole
        /// parameter object, not just the index, goes to LoadMoreItensCommand, so the command also
        /// receives the order and the item source.
        /// </summary>
        private View GenerateItensList(DataItemLoadMoreParameter loadMoreDataItemParameter)
        {
            int index = loadMoreDataItemParameter.Index;

            var listView = GetDefaultHorizontalListView.Assign(x =>
            {
                x.LoadMoreCommand = Vm.LoadMoreItensCommand;
                x.LoadMoreCommandParameter = loadMoreDataItemParameter;
                x.ItemTemplate = new DataTemplate(typeof(TitleAndPriceCell));
                x.SetBinding(SfListView.ItemsSourceProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Publication }));
                x.ItemTapped += Publication_ItemTapped;

                x.SetBinding(SfListView.IsBusyProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensBusyConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Publication }));

            });

            // The title is read through loadMoreDataItemParameter.Index and the icon through
            // index; both hold the same value, set at the top of the method.
            var header = HeaderInfo.GetHearder(listView, Vm.MenuDashboardItens[loadMoreDataItemParameter.Index].Structure.Title, Vm.MenuDashboardItens[index].Structure.Icon, new TapViewBehavior
            {
                Command = new Command(() =>
                {
                    // Tag sections navigate with the entry's DataItemListService and title. The
                    // tag id comes from Target.Parameter, and the method returns early so the
                    // type-based navigation below does not run.
                    if (Vm.MenuDashboardItens[loadMoreDataItemParameter.Index].Structure.Target.TargetInfo.Page == PageNameType.TagsList)
                    {
                        Vm.NavigateMainDataItensCommand.Execute(new DataItemListParameter
                        {
                            DataItemList = Vm.MenuDashboardItens[loadMoreDataItemParameter.Index].Itens.Collection.DataItemListService,
                            PageTitle = Vm.MenuDashboardItens[loadMoreDataItemParameter.Index].Structure.Title,
                            Filter = new DataItemListParameterFilters
                            {
                                TagId = Vm.MenuDashboardItens[loadMoreDataItemParameter.Index].Structure.Target.Parameter
                            }
                        });
                        return;
                    }

                    Enum.TryParse(Vm.MenuDashboardItens[loadMoreDataItemParameter.Index].Structure.Target.Parameter, out Core.Data.Enums.DataItemEnums.DataItemType selectedType);
                    // The parsed type is turned into a string before the lambda, so the entity
                    // filter compares each item's Type against that string and also requires
                    // Visible.
                    string type = selectedType.ToString();

                    // Room overrides the section's order. For example, a Recent section of rooms
                    // opens its full list sorted alphabetically, while any other type keeps the
                    // section's Order.
                    Vm.NavigateMainDataItensCommand.Execute(new DataItemListParameter
                    {
                        EntityFilter = x => x.Type == type && x.Visible == true,
                        Order = selectedType == Core.Data.Enums.DataItemEnums.DataItemType.Room ? PageOrderType.Alphabetical : loadMoreDataItemParameter.Order
                    });
                })
            });

            header.SetBinding(IsVisibleProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensVisibilityConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Publication }));
            var animation = AnimationFirstLoad;
            animation.SetBinding(IsVisibleProperty, CreateBinding(x => x.IsFirstLoad));
            return CutomLottieAnimationExtention.SetOnAnimation(header, animation);

        }

        /// <summary>
        /// Uses RatingDashboard cells and the Rating item type in all three converter parameters.
        /// Taps share Publication_ItemTapped, which turns rating items into publications.
        /// </summary>
        private View GenerateBestRatingList(int index)
        {

            var listView = GetDefaultHorizontalListView.Assign(x =>
            {
                x.LoadMoreCommand = Vm.LoadMoreBestRatingCommand;
                x.LoadMoreCommandParameter = index;
                x.ItemTemplate = new DataTemplate(typeof(RatingDashboard));
                x.SetBinding(SfListView.ItemsSourceProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Rating }));
                x.SetBinding(SfListView.IsBusyProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensBusyConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Rating }));
                x.ItemTapped += Publication_ItemTapped;

            });

            var header = HeaderInfo.GetHearder(listView, Vm.MenuDashboardItens[index].Structure.Title, Vm.MenuDashboardItens[index].Structure.Icon, new TapViewBehavior
            {
                Command = new Command(() =>
                {
                    // Same ignored-TryParse fallback as the near list: an unparsed Parameter
                    // navigates with the enum's default type.
                    Enum.TryParse(Vm.MenuDashboardItens[index].Structure.Target.Parameter, out Core.Data.Enums.DataItemEnums.DataItemType selectedType);
                    string type = selectedType.ToString();
                    Vm.NavigateMainDataItensCommand.Execute(new DataItemListParameter
                    {
                        EntityFilter = x => x.Type == type && x.Visible == true,
                        SearchType = SearchType.BestRating
                    });
                })
            });

            header.SetBinding(IsVisibleProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensVisibilityConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Rating }));
            var animation = AnimationFirstLoad;
            animation.SetBinding(IsVisibleProperty, CreateBinding(x => x.IsFirstLoad));
            return CutomLottieAnimationExtention.SetOnAnimation(header, animation);
        }

        private View GenerateGroupList(int index)
        {
            // Builds its list directly at sizes 120 and 140 instead of using
            // GetDefaultHorizontalListView, so it must set the secondary background itself.
            var listView = CustomSfListView.GetHorizontalListView(120, 140).Assign(x =>
            {
                x.BackgroundColor = App.Current.StyleKit.BackgroundSecondary;
                x.LoadMoreCommand = Vm.LoadMoreGroupsCommand;
                x.LoadMoreCommandParameter = index;
                x.ItemTemplate = new DataTemplate(typeof(GroupDashboard));
                x.SetBinding(SfListView.ItemsSourceProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Group }));
                x.SetBinding(SfListView.IsBusyProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensBusyConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Group }));
                x.ItemTapped += Groups_ItemTapped;
            });
            // No tap behavior is passed, so this header opens no full list; navigation happens
            // only through Groups_ItemTapped.
            var header = HeaderInfo.GetHearder(listView, Vm.MenuDashboardItens[index].Structure.Title, Vm.MenuDashboardItens[index].Structure.Icon);

            header.SetBinding(IsVisibleProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensVisibilityConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Group }));
            var animation = AnimationFirstLoad;
            animation.SetBinding(IsVisibleProperty, CreateBinding(x => x.IsFirstLoad));
            return CutomLottieAnimationExtention.SetOnAnimation(header, animation);
        }

        private View GenerateTagList(int index)
        {
            // Built without CustomSfListView. Items are 150 wide in a 170-high list, load more
            // automatically on scroll, and show no selection color on tap.
            var listView = new SfListView()
            {
                ItemSpacing = new Thickness(2),
                LoadMoreOption = LoadMoreOption.AutoOnScroll,
                LoadMoreCommand = Vm.LoadMoreTagsCommand,
                LoadMoreCommandParameter = index,
                ItemTemplate = new DataTemplate(typeof(TagDashboard)),
                Orientation = Orientation.Horizontal,
                ItemSize = 150,
                HeightRequest = 170,
                IsScrollBarVisible = false,
                SelectionGesture = TouchGesture.Tap,
                SelectionBackgroundColor = Color.Transparent,
                BackgroundColor = App.Current.StyleKit.BackgroundSecondary
            }

            .Assign(x =>
            {
                x.SetBinding(SfListView.ItemsSourceProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Tag }));
                x.SetBinding(SfListView.IsBusyProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensBusyConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Tag }));
                x.ItemTapped += Tags_ItemTapped;
            });

            var header = HeaderInfo.GetHearder(listView, Vm.MenuDashboardItens[index].Structure.Title, Vm.MenuDashboardItens[index].Structure.Icon);
            header.SetBinding(IsVisibleProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensVisibilityConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Tag }));
            var animation = AnimationFirstLoad;
            animation.SetBinding(IsVisibleProperty, CreateBinding(x => x.IsFirstLoad));
            return CutomLottieAnimationExtention.SetOnAnimation(header, animation);
        }

        private View GenerateFeedList(int index)
        {
            // Feed cards use sizes 210 and 180 and the TitleAndCreateCell template.
            var listView = CustomSfListView.GetHorizontalListView(210, 180).Assign(x =>
            {
                x.BackgroundColor = App.Current.StyleKit.BackgroundSecondary;
                x.LoadMoreCommand = Vm.LoadMoreHorizontalFeedCommand;
                x.LoadMoreCommandParameter = index;
                x.ItemTemplate = new DataTemplate(typeof(TitleAndCreateCell));
                x.SetBinding(SfListView.ItemsSourceProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Publication }));
                x.SetBinding(SfListView.IsBusyProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensBusyConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Publication }));
                x.ItemTapped += Publication_ItemTapped;
                // Unlike the other sections, the list binds its own IsVisible with the same
                // converter, in addition to the header binding below.
                x.SetBinding(IsVisibleProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensVisibilityConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Publication }));
            });

            var header = HeaderInfo.GetHearder(listView, Vm.MenuDashboardItens[index].Structure.Title, Vm.MenuDashboardItens[index].Structure.Icon);
            header.SetBinding(IsVisibleProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensVisibilityConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Publication }));
            var animation = AnimationFirstLoad;
            animation.SetBinding(IsVisibleProperty, CreateBinding(x => x.IsFirstLoad));
            return CutomLottieAnimationExtention.SetOnAnimation(header, animation);
        }

        /// <summary>
        /// Favorites section, added only for a signed-in user. Tapping its header opens the full
        /// list with the UserFavorite search and no type filter.
        /// </summary>
        private View GenerateFavoriteList(int index)
        {
            var listView = GetDefaultHorizontalListView.Assign(x =>
            {
                // No LoadMoreCommandParameter is set here, so unlike the other sections no index
                // is passed to the load-more command.
                x.LoadMoreCommand = Vm.LoadMoreUserFavoriteCommand;
                x.ItemTemplate = new DataTemplate(typeof(TitleCell));
                x.SetBinding(SfListView.ItemsSourceProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Publication }));
                x.SetBinding(SfListView.IsBusyProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensBusyConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Publication }));
                x.ItemTapped += Publication_ItemTapped;
            });
            var header = HeaderInfo.GetHearder(listView, Vm.MenuDashboardItens[index].Structure.Title, Vm.MenuDashboardItens[index].Structure.Icon, new TapViewBehavior
            {
                Command = new Command(() =>
                {
                    Vm.NavigateMainDataItensCommand.Execute(new DataItemListParameter
                    {
                        SearchType = SearchType.UserFavorite
                    });
                })
            });
            header.SetBinding(IsVisibleProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensVisibilityConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Publication }));
            var animation = AnimationFirstLoad;
            animation.SetBinding(IsVisibleProperty, CreateBinding(x => x.IsFirstLoad));
            return CutomLottieAnimationExtention.SetOnAnimation(header, animation);
        }

        private View GenerateRecenteRequestList(int index)
        {
            var listView = GetDefaultHorizontalListView.Assign(x =>
            {
                x.LoadMoreCommand = Vm.LoadMoreUserRecentOrderCommand;
                x.LoadMoreCommandParameter = index;
                x.ItemTemplate = new DataTemplate(typeof(TitleAndCreateCell));
                x.SetBinding(SfListView.ItemsSourceProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Publication }));
                x.SetBinding(SfListView.IsBusyProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensBusyConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Publication }));
                x.ItemTapped += Publication_ItemTapped;
            });
            var header = HeaderInfo.GetHearder(listView, Vm.MenuDashboardItens[index].Structure.Title, Vm.MenuDashboardItens[index].Structure.Icon, new TapViewBehavior
            {
                Command = new Command(() =>
                {
                    // Target.Parameter is used directly as the type string here, without the enum
                    // parse the other headers apply.
                    string type = Vm.MenuDashboardItens[index].Structure.Target.Parameter;
                    Vm.NavigateMainDataItensCommand.Execute(new DataItemListParameter
                    {
                        EntityFilter = x => x.Type == type && x.Visible == true,
                        SearchType = SearchType.UserRecentRequest
                    });
                })
            });
            header.SetBinding(IsVisibleProperty, CreateBinding(x => x.MenuDashboardItens, converter: new DashboardItensVisibilityConverter(), converterParameter: new DashboardItensConverterParameter { Index = index, Type = DashboardItemType.Publication }));
            var animation = AnimationFirstLoad;
            animation.SetBinding(IsVisibleProperty, CreateBinding(x => x.IsFirstLoad));
            return CutomLottieAnimationExtention.SetOnAnimation(header, animation);
        }

        /// <summary>
        /// Only Tag items open anything; taps on any other item type are ignored.
        /// </summary>
        private void Tags_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.ItemData is Tag tag)
            {
                Vm.OpenTagCommand.Execute(tag);
            }
        }

        /// <summary>
        /// Rating items are turned into publications first; every other item is cast straight to
        /// Publication, which throws if the item is of another type.
        /// </summary>
        private void Publication_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            Publication publication = new Publication();
            if (e.ItemData is DataItemRatingPresentation)
            {
                // True only when the application has a Customization with
                // ShowMessageClosedAndBlockDataItemWithSchedule set. ToPublication receives this
                // flag.
                bool showModalOnUnavailableItem = Vm.CurrentApplication?.Customization != null
                    && Vm.CurrentApplication.Customization.ShowMessageClosedAndBlockDataItemWithSchedule;

                publication = ((DataItemRatingPresentation)e.ItemData).DataItem.ToPublication(showModalOnUnavailableItem);
            }
            else
            {
                publication = (Publication)e.ItemData;
            }

            Vm.OpenPublicationCommand.Execute(publication);
        }


        /// <summary>
        /// A group with no subgroups opens its data items, filtered by group id and by the group's
        /// Type parsed into the data item enum. A group with subgroups opens a subgroup picker
        /// instead.
        /// </summary>
        private void Groups_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var selectedGroup = (Group)e.ItemData;
            var subgroups = selectedGroup.SubGroups;
            if (subgroups.Count.Equals(0))
            {
                var dataItemListParameter = new DataItemListParameter
                {
                    Filter = new DataItemListParameterFilters { GroupId = selectedGroup.Id, Type = selectedGroup.Type.ParseEnum<Core.Data.Enums.DataItemEnums.DataItemType>() }
                };

                // With geolocation enabled the same group filter is searched by nearness; without
                // it, SearchType stays unset.
                if (Vm.CurrentApplication.UseGeolocation)
                {
                    dataItemListParameter.SearchType = SearchType.LocationNear;
                }
                Vm.NavigateMainDataItensCommand.Execute(dataItemListParameter);
            }
            else
            {
                // The page gets a copy of the subgroups made by ToList, a fixed title, and a mode
                // that sends the picked subgroup on to the data item list.
                Vm.NavigationService.NavigateAsync(new SubGroupListPage(), new SubGroupListViewParameter
                {
                    SubGroupList = subgroups.ToList(),
                    Title = "Selecione um SubGrupo",
                    Mode = GroupListParameterMode.NavigateDataItemList
                }, true);
            }
        }

        /// <summary>
        /// Typed wrapper over Xamarin.Forms Binding.Create that turns a lambda on the view model
        /// into a binding path. Bound views have no context of their own, so they inherit this
        /// view's BindingContext.
        /// </summary>
        public static Binding CreateBinding(Expression<Func<DashboardExtendedViewModel, object>> propertyGetter, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null)
        {
            return Binding.Create(propertyGetter, mode, converter, converterParameter, stringFormat);
        }

    }
}
