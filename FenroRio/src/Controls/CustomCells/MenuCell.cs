/*
 * Builds a menu row for a NavMenuItem: an icon in a narrow left column, with a title and an
 * optional subtitle on the right. On tap it resolves ApplicationUserViewModel and navigates. An
 * item with NavigationInfo goes straight to that page and parameter; otherwise the Tag and, for
 * some tags, the exact Title string choose the page and its parameter. Tags with no case, and
 * unmatched titles under the DataItemList and FinancialRequestList tags, do nothing.
 */
using System;
using FenroRio.Common;
using FenroRio.Common.AppShell;
using FenroRio.Converters;
using FenroRio.Core.Data.Enums;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using FenroRio.Views;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells
{
    public class MenuCell : ViewCell
    {

        public MenuCell()
        {
            // The weights 0.1 and 1 split the width after spacing in a 1:10 ratio: a 330-wide cell
            // leaves 320 after the 10 spacing, giving the icon about 29 and the labels about 291.
            var grdMain = new Grid
            {
                ColumnSpacing = 10,
                ColumnDefinitions =
                {
                    new ColumnDefinition{Width = new GridLength(0.1, GridUnitType.Star) },
                    new ColumnDefinition{Width = GridLength.Star },
                },
            };

            // The solid and brand sources bind the same IconSource glyph; they differ only in the
            // font family used, so one glyph value can be drawn from either icon set.
            var imgSourceSolid = new CustomFontImageSource(string.Empty, IconColor.Accent, NamedSize.Large, IconHelper.FontAwesomeType.solid);
            imgSourceSolid.SetBinding(FontImageSource.GlyphProperty, Binding.Create<NavMenuItem>(x => x.IconSource));

            var imgSourceBrand = new CustomFontImageSource(string.Empty, IconColor.Accent, NamedSize.Large, IconHelper.FontAwesomeType.brand);
            imgSourceBrand.SetBinding(FontImageSource.GlyphProperty, Binding.Create<NavMenuItem>(x => x.IconSource));

            var imgSolid = new Image
            {
                Source = imgSourceSolid,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };

            var imgBrand = new Image
            {
                Source = imgSourceBrand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            // Only the brand image has a visibility binding; the solid image has none and stays
            // visible.
            imgBrand.SetBinding(Image.IsVisibleProperty, Binding.Create<NavMenuItem>(x => x.IconIsBrand));

            var lblTitle = new CustomLabel(new CustomLabelParameter
            {
                VerticalTextAlign = TextAlignment.Center,
            });
            lblTitle.SetBinding(Label.TextProperty, Binding.Create<NavMenuItem>(obj => obj.Title));

            // MaxLines 2 with tail truncation caps long subtitles at two lines ending in an
            // ellipsis.
            var lblSubtitle = new CustomLabel(new CustomLabelParameter
            {
                VerticalTextAlign = TextAlignment.Center,
                FontColor = CustomLabelColor.Secondary,
                FontSize = CustomLabelFontSize.Small,
                LineBreakMode = LineBreakMode.TailTruncation
            })
            {
                MaxLines = 2
            };
            lblSubtitle.SetBinding(Label.TextProperty, Binding.Create<NavMenuItem>(obj => obj.SubTitle));
            // Hides the subtitle label through HasTextToVisibleConverter, so titles without a
            // subtitle do not keep the space of an empty second line.
            lblSubtitle.SetBinding(Label.IsVisibleProperty, Binding.Create<NavMenuItem>(obj => obj.SubTitle, converter: new HasTextToVisibleConverter()));


            var slLabels = new StackLayout
            {
                Children =
                {
                    lblTitle,
                    lblSubtitle
                }
            };

            grdMain.Children.Add(imgSolid, 0, 0);
            // The brand image is added after the solid one in the same cell, so it is drawn on top
            // of it.
            grdMain.Children.Add(imgBrand, 0, 0);
            grdMain.Children.Add(slLabels, 1, 0);

            var fsMainContent = new CustomFrameSimple
            {
                Content = grdMain
            };

            var behTap = new TapViewBehavior
            {
                Command = new Command(async () =>
                   {
                       var vm = App.Resolve<ApplicationUserViewModel>();
                       // BindingContext is cast at tap time, so a recycled cell navigates for the
                       // item it currently shows.
                       var navMenuItem = (NavMenuItem)BindingContext;

                       // An item with explicit NavigationInfo skips the tag dispatch entirely
                       // because of the return below.
                       if (navMenuItem.NavigationInfo.HasValue)
                       {
                           await vm.NavigationService.NavigateAsync(navMenuItem.NavigationInfo.Page, navMenuItem.NavigationInfo.Parameter, true);
                           return;
                       }

                       var tag = navMenuItem.Tag;




                       switch (tag)
                       {
                           case NavMenuTag.DataItemList:
                               // string.Equals here is ordinal and case-sensitive, so a title
                               // differing in any character falls through to the generic else
                               // branch.
                               if(navMenuItem.Title.Equals("Meus Convites")) {
                           
                                   // The enum name is turned into a string once, outside the
                                   // lambda, and the filter compares each item's Type against it
                                   // and also requires Visible to be true.
                                   var dtItemType = DataItemEnums.DataItemType.Events.ToString();
                                   await vm.NavigationService.NavigateAsync(new DataItemsListPage(), new DataItemListParameter
                                   {
                                       EntityFilter = (x => x.Type == dtItemType && x.Visible == true),
                                       PageTitle = "Eventos Convidado",
                                       DataItemList = navMenuItem.DataItemList,
                                   },true);
                               }
                               else if(navMenuItem.Title.Equals("Disponível para Avaliar"))
                               {
                                   // No EntityFilter is set on this branch, unlike the other two.
                                   await vm.NavigationService.NavigateAsync(new DataItemsListPage(), new DataItemListParameter
                                   {
                                       PageTitle = "Disponíveis para avaliar",
                                       DataItemList = navMenuItem.DataItemList,
                                   }, true);
                               }
                               else
                               {
                                   var pList = new DataItemListParameter
                                   {
                                       PageTitle = navMenuItem.Title,
                                       DataItemList = navMenuItem.DataItemList,
                                   };

                                   // A filter is added only when DataItemType is set; e.g.
                                   // DataItemType Events gives the filter x.Type == "Events",
                                   // since enum ToString returns the member name.
                                   if (navMenuItem.DataItemType != null)
                                   {

                                       var dtItemType = navMenuItem.DataItemType.Value.ToString();
                                       pList.EntityFilter = (x => x.Type == dtItemType);
                                   }

                                   await vm.NavigationService.NavigateAsync(new DataItemsListPage(), pList, true);

                               }

                               break;
                           case NavMenuTag.DataItemListCurrentApplicationUser:
                               await vm.NavigationService.NavigateAsync(new DataItemListByCurrentApplicationUserPage(),
                                   new DataItemListByCurrentApplicationUserParameter
                                   {
                                       DataItemType = navMenuItem.DataItemType ?? DataItemEnums.DataItemType.Unknown
                                   }, true);
                               break;
                           case NavMenuTag.FinancialRequestList:
                               // Only the "Meus Pedidos" title navigates; any other item with this
                               // tag does nothing when tapped.
                               if (navMenuItem.Title.Equals("Meus Pedidos"))
                               {
                                   await vm.NavigationService.NavigateAsync(new FinancialRequestListPage(), new FianancialRequestListParameter
                                   {
                                       FinancialRequestList = navMenuItem.FinancialRequestList
                                   },true);
                               }
                               break;
                           case NavMenuTag.ApplicationUserAddresses:
                               // These three pages receive no parameter, so each must load its own
                               // data.
                               await vm.NavigationService.NavigateAsync(new AddressListPage(), null, true);
                               break;
                           case NavMenuTag.ApplicationUserAdditionalInfo:
                               await vm.NavigationService.NavigateAsync(new AccountPage(), null, true);
                               break;
                           case NavMenuTag.BookingListApplicationUser:
                               await vm.NavigationService.NavigateAsync(new ApplicationUserBookingListPage(), null, true);
                               break;
                           default:
                               break;
                       }
                   })
            };

            fsMainContent.Behaviors.Add(behTap);

            View = fsMainContent;


        }
    }
}
