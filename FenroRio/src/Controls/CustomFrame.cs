/*
 * Frames any content in a shadowless card with an optional header, divider and left icon. In
 * expander mode the card instead holds an SfExpander whose header is the label and whose body is a
 * divider above the content. The first constructor builds its header from plain text and applies
 * the theme's secondary background. The second takes a ready CustomLabel, always uses a
 * StackLayout and keeps fixed padding and margin.
 */
using FenroRio.Controls;
using FenroRio.Extensions;
using FenroRio.Helpers;
using Syncfusion.XForms.Expander;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenroRio.Services.NativeApiAccess;

namespace FenroRio.Controls
{
    public class CustomFrame : Frame
    {
        /// <summary>
        /// With the defaults the frame gets 10 units of padding on every side and a margin of 6
        /// horizontally and 2 vertically.
        /// </summary>
        public CustomFrame(View content, string headerText = "", bool showDivider = false, string iconLeft = "", bool isExpander = false, Thickness? padding = null, Thickness? margin = null)
        {
            BackgroundColor = App.Current.StyleKit.BackgroundSecondary;
            this.HasShadow = false;
            // Both the stack and the expander are created up front, and isExpander decides which
            // one becomes Content.
            StackLayout stackLeasyout = new StackLayout();
            SfExpander customExpander = new SfExpander()
            {
                HeaderBackgroundColor = App.Current.StyleKit.BackgroundSecondary,
                IconColor = PreferenceService.IsDarkMode ?  Color.White : App.Current.StyleKit.PrimaryTextColor
            };

            // The header, along with its icon and divider, is only built when headerText is
            // non-empty. An empty title gives content with no header, and in expander mode an
            // expander with no header set.
            if (!string.IsNullOrEmpty(headerText))
            {                
                var paraLabel = new CustomLabelParameter
                {
                    Text = headerText,
                    FontColor = CustomLabelColor.Primary,
                    FontSize = CustomLabelFontSize.Default,
                    FontType = FontHelper.FontType.SemiBold
                };

                if (!string.IsNullOrEmpty(iconLeft))
                {
                    // With an icon, WithLeftIconContent extends the label with a small
                    // accent-coloured glyph. That combined view, not the bare label, goes into the
                    // stack or the expander header.
                    var layout = new CustomLabel(paraLabel).WithLeftIconContent(new CustomImageIcon(iconLeft, IconColor.Accent, NamedSize.Small));

                    if (!isExpander)
                    {
                        stackLeasyout.Children.Add(layout);
                    }
                    else
                    {  
                        customExpander.Header = layout;
                    }
                }
                else
                {
                    var labelCustom = new CustomLabel(paraLabel);

                    if (!isExpander)
                    {
                        stackLeasyout.Children.Add(labelCustom);
                    }
                    else
                    {
                        customExpander.Header = labelCustom;
                    }
                }

                if (showDivider)
                {
                    stackLeasyout.Children.Add(new CustomDivider());
                }
            }

            if (!isExpander)
            {
                stackLeasyout.Children.Add(content);
                this.Content = stackLeasyout;
            }
            else
            {

                // In expander mode the collapsible body is a new StackLayout holding a divider,
                // pushed 5 units down from the top, followed by the content.
                customExpander.Content = new StackLayout()
                {
                    Children =
                    {
                        new CustomDivider
                        {
                            Margin = new Thickness(0, 5, 0, 0)
                        },
                        content
                    }
                };
                this.Content = customExpander;
            }


            this.Padding = padding ?? new Thickness(10);
            this.Margin = margin ?? new Thickness(6, 2);
        }

        public CustomFrame(View content, CustomLabel customLabel, bool showDivider = false, string iconLeft = "")
        {
            // Unlike the first constructor, this one sets no background colour, so the frame keeps
            // whatever Frame or a style provides.
            this.HasShadow = false;
            StackLayout stackLeasyout = new StackLayout();
            if (!string.IsNullOrEmpty(iconLeft))
            {
                stackLeasyout.Children.Add(customLabel.WithLeftIconContent(new CustomImageIcon(iconLeft, IconColor.Accent, NamedSize.Small)));
            }
            else
            {
                stackLeasyout.Children.Add(customLabel);
            }

            if (showDivider)
            {
                stackLeasyout.Children.Add(new CustomDivider());
            }

            stackLeasyout.Children.Add(content);
            this.Content = stackLeasyout;
            this.Padding = new Thickness(10);
            this.Margin = new Thickness(6, 2);
        }
    }
}
