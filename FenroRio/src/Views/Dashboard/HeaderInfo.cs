/*
 * Adds extension methods that put a header above an SfListView. Each returns a StackLayout holding
 * the header, a divider and the list itself, with zero spacing so the three sit flush. SetHearder
 * takes a raw glyph and a brand flag. GetHearder takes a FontIcon and can add a tappable show-all
 * control. Because the list becomes the stack's last child, the caller places the returned stack
 * in the page in place of the list.
 */
using FenroRio.Controls;
using FenroRio.Core.Data.DataModels;
using FenroRio.Extensions;
using FenroRio.Helpers;
using FenroRio.Services.NativeApiAccess;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace FenroRio.Views.Dashboard
{
    public static class HeaderInfo
    {
        /// <summary>
        /// The title is bold, small and accent-coloured, with the glyph attached on its left
        /// through WithLeftIconContent. iconIsBrand defaults to false and is passed straight to the
        /// icon's IsBrand.
        /// </summary>
        public static StackLayout SetHearder(this SfListView list, string glyph, string title, bool iconIsBrand = false) {
            // The Assign call at the end of the label chain centres the labelled icon horizontally
            // within the grid's single cell.
            var headerGrid = new Grid {
                Margin = new Thickness(5d),
                Children =
                {
                    new CustomLabel(new CustomLabelParameter {
                        FontType = FontHelper.FontType.Bold,
                        Text = title,
                        FontColor = CustomLabelColor.Accent,
                        FontSize = CustomLabelFontSize.Small,
                    })
                    {
                        Margin = new Thickness(0,8)
                    }
                    .WithLeftIconContent(new CustomImageIcon(glyph, new CustomLabelIconParameter{
                        Color = IconColor.OnAccentColor,
                        IsBrand = iconIsBrand,
                        Size = NamedSize.Micro
                    })).Assign(l => l.HorizontalOptions = LayoutOptions.Center)
                }
            };

            var stack = new StackLayout {
                Spacing = 0,
                Children = { headerGrid, new Naylah.Xamarin.Controls.Customizations.HeaderDivider(), list }
            };
            return stack;
        }


        /// <summary>
        /// The title and the show-all controls share the grid's single cell: the title starts at
        /// the left and the show-all stack is aligned to the end.
        /// </summary>
        public static StackLayout GetHearder(this SfListView list, string title, FontIcon icon, TapViewBehavior tapShowAll = null)
        {

            var grid = new Grid { Margin = 5 };


            // Colours are chosen from PreferenceService.IsDarkMode once, when the header is built,
            // so a later mode change leaves an existing header unchanged. The glyph comes from
            // ConvertToUnicode(icon.Source), and IsBrand is true only when the icon's font type is
            // FontAwesomeBrands.
            grid.Children.Add(
                new CustomLabel(new CustomLabelParameter
                {
                    FontType = FontHelper.FontType.Bold,
                    Text = title,           
                    FontColor =   PreferenceService.IsDarkMode? CustomLabelColor.OnAccentColor: CustomLabelColor.Primary,
                    FontSize = CustomLabelFontSize.Small,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    
                }) { Margin = new Thickness(0,8)}.WithLeftIconContent(new CustomImageIcon(IconHelper.ConvertToUnicode(icon.Source),
                    new CustomLabelIconParameter
                    {
                        Color = IconColor.OnAccentColor,
                        IsBrand = icon.FontInfo.Type == Core.Data.DataModels.FontType.FontAwesomeBrands,
                        Size = NamedSize.Micro
                    })));


            var right = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter
                    {
                        FontType = FontHelper.FontType.SemiBold,
                        Text = "Ver Todos",
                         FontColor = PreferenceService.IsDarkMode ? CustomLabelColor.OnAccentColor: CustomLabelColor.Primary,
                         FontSize = CustomLabelFontSize.Small,
                         VerticalTextAlign = TextAlignment.Center
                    }),
                    new CustomImageIcon(glyph: Icon.FontAwesomeSolid.ArrowCircleRight, iconColor: Controls.IconColor.Accent, size: NamedSize.Medium)
                }
            };


            // When tapShowAll is null the header shows only the title. Otherwise the behaviour is
            // attached to the whole right stack, so a tap on either the text or the arrow triggers
            // it.
            if (tapShowAll != null)
            {
                right.Behaviors.Add(tapShowAll);
                grid.Children.Add(right);
            }

            // Uses CustomDivider, where SetHearder uses HeaderDivider. The list goes last,
            // directly under the divider.
            return  new StackLayout { Spacing = 0,
                Children = {
                    grid,
                    new CustomDivider(),
                    list
                }
            };

       
        }
      


    }

  
    
}
