/*
 * Switch controls whose on-colour comes from the app style kit. The second constructor also builds
 * a bold micro label whose text follows the toggle state, and it runs the matching callback on
 * each toggle. It stores that label in a static field. SetTextAndAction reads that field right
 * after constructing the switch to place the switch and label side by side. Because the field is
 * static, it holds the label of whichever text-and-action switch was built most recently.
 */
using FenroRio.Helpers;
using System;
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public class CustomSwitch : Switch
	{
        /// <summary>
        /// Each case returns at once; a value without a case keeps the platform's default
        /// on-colour.
        /// </summary>
        public CustomSwitch(CustomLabelColor onColor = CustomLabelColor.Primary)
        {
            switch (onColor)
            {
                case CustomLabelColor.Primary:
                    this.OnColor = App.Current.StyleKit.PrimaryColor;
                    return;
                case CustomLabelColor.Secondary:
                    this.OnColor = App.Current.StyleKit.SecondaryColor;
                    return;
                case CustomLabelColor.Accent:
                    this.OnColor = App.Current.StyleKit.AccentColor;
                    return;
                case CustomLabelColor.White:
                    this.OnColor = Color.White;
                    return;
                case CustomLabelColor.OnPrimaryColor:
                    this.OnColor = App.Current.StyleKit.TextColorOfPrimaryColor;
                    return;
                case CustomLabelColor.OnAccentColor:
                    this.OnColor = App.Current.StyleKit.TextColorOfAccentColor;
                    return;
            } 
        }

        /// <summary>
        /// Shared by every instance: written by each text-and-action constructor and read by
        /// SetTextAndAction straight after one runs.
        /// </summary>
        private static CustomLabel Label;

        public CustomSwitch(SwithTextAndAction onTextAndAction, SwithTextAndAction offTextAndAction, CustomLabelColor? textColor = null, CustomLabelColor? onColor = null, bool isToggled = false)
		{

            // When no onColor is given, no case matches and the platform default is kept.
            switch (onColor)
            {
                case CustomLabelColor.Primary:
                    this.OnColor = App.Current.StyleKit.PrimaryColor;
                    break;
                case CustomLabelColor.Secondary:
                    this.OnColor = App.Current.StyleKit.SecondaryColor;
                    break;
                case CustomLabelColor.Accent:
                    this.OnColor = App.Current.StyleKit.AccentColor;
                    break; 
                case CustomLabelColor.White:
                    this.OnColor = Color.White;
                    break; 
                case CustomLabelColor.OnPrimaryColor:
                    this.OnColor = App.Current.StyleKit.TextColorOfPrimaryColor;
                    break;
                case CustomLabelColor.OnAccentColor:
                    this.OnColor = App.Current.StyleKit.TextColorOfAccentColor;
                    break;
                default:
                    break;
            }

            // The starting text matches the starting state, so with isToggled true the label shows
            // the on text.
            var label = Label = new CustomLabel(new CustomLabelParameter
            {
                FontType = FontHelper.FontType.Bold,
                FontSize = CustomLabelFontSize.Micro,
                Text = isToggled ? onTextAndAction.Text : offTextAndAction.Text,
                VerticalTextAlign = TextAlignment.Center,
                FontColor = textColor ?? CustomLabelColor.Primary
            });

            // Set before the Toggled handler is attached, so the initial state runs neither
            // callback.
            this.IsToggled = isToggled;
            Toggled += (object sender, ToggledEventArgs e) =>
            {
                if (e == null)
                {
                    return;
                }

                // e.Value is the new state. Switching on shows the on text and runs the on action,
                // and switching off does the same with the off pair.
                if (e.Value)
                {
                    label.Text = onTextAndAction.Text;
                    onTextAndAction.Action.Invoke();
                }
                else
                {
                    label.Text = offTextAndAction.Text;
                    offTextAndAction.Action.Invoke();
                }

                return;
            };
		}

        /// <summary>
        /// Takes the off pair first but hands both to the constructor in its on-then-off order. The
        /// switch must be created before Label is added, so the static field holds that switch's
        /// own label.
        /// </summary>
        public static View SetTextAndAction(SwithTextAndAction offTextAndAction, SwithTextAndAction onTextAndAction, LayoutOptions? layoutOptions = null, CustomLabelColor? textColor = null, CustomLabelColor? onColor = null, bool isToggled = false)
        {
            // Without layout options, the padded horizontal row fills and expands across its
            // parent.
            var stackLayout = new StackLayout { Padding = new Thickness(10), HorizontalOptions = layoutOptions ?? LayoutOptions.FillAndExpand, Orientation = StackOrientation.Horizontal };

            stackLayout.Children.Add(new CustomSwitch(onTextAndAction, offTextAndAction, textColor, onColor, isToggled));
            stackLayout.Children.Add(Label);

            return stackLayout;
        }
    }

    /// <summary>
    /// Pairs the label text shown for one switch state with the action run when the switch enters
    /// that state.
    /// </summary>
    public class SwithTextAndAction
    {
        public string Text { get; set; }
        public Action Action { get; set; }
    }
}
