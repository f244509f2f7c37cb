/*
 * Builds a confirmation overlay by putting a caller's background view in a single-cell grid and
 * stacking a dimmed panel on top of it. The panel holds a titled card with body text, a close
 * button and one button per supplied action. ConfirmationCustom and the SetConfirmationPage
 * extension assemble the same tree: the first is a Grid subclass that exposes the panel, and the
 * second returns a new Grid. StackContent supplies the dimming layer, FrameContent the card, and
 * FrameButton turns each label into a tappable rounded frame.
 */
using FenroRio.Helpers;
using System.Collections.Generic;
using Xamarin.Forms;
using static FenroRio.Helpers.FontHelper;

namespace FenroRio.Views.Confirmations
{
    public class ConfirmationCustom : Grid
    {
        /// <summary>
        /// The overlay panel. The close button's command hides it by clearing IsVisible, which
        /// leaves backPage visible underneath.
        /// </summary>
        public StackContent PageBlock { get; set; }
        public ConfirmationCustom(
            View backPage,
            Label title,
            Label bodyText,
            Label closeText,
            List<ButtonAction> actionList,
            Color? backgroundColor = null,
            Color? buttonColor = null)
        {
            // Added first so that PageBlock, added last into the same cell, is drawn over it.
            Children.Add(backPage);

            var stack = new StackLayout();
            // This sets the margin on the caller's own Label instance.
            bodyText.Margin = new Thickness(5);
            var stackContent = new StackLayout
            {
                Children =
                {
                    bodyText,
                    stack,
                }
            };

            PageBlock = new StackContent(stackContent, title, backgroundColor);
            var bColor = buttonColor ?? Color.LightGray;
            var closeButton = new FrameButton(closeText, bColor,
                                              new Command(() => { PageBlock.IsVisible = false; }));

            // The close button is added before the actions, so it always sits at the top of the
            // button stack. Action buttons run only their own command and do not hide the panel.
            stack.Children.Add(closeButton);
            // A null actionList throws here. An empty one yields a dialog with just the close
            // button.
            foreach (var button in actionList)
            {
                var frameBtn = new FrameButton(button.Text, bColor, button.ExecuteAction);
                stack.Children.Add(frameBtn);
            }

            Children.Add(PageBlock);
        }
    }

    public static class ConfirmationPage
    {
        /// <summary>
        /// Builds the same tree as ConfirmationCustom, but the caller gets a plain Grid and no
        /// reference to the panel, so only the close button can hide it.
        /// </summary>
        public static Grid SetConfirmationPage(
            this View backPage,
            Label title,
            Label bodyText,
            Label closeText,
            List<ButtonAction> actionList,
            Color? backgroundColor = null,
            Color? buttonColor = null)
        {
            var root = new Grid();
            root.Children.Add(backPage);

            var stack = new StackLayout();
            bodyText.Margin = new Thickness(5);
            var stackContent = new StackLayout
            {
                Children =
                {
                    bodyText,
                    stack,
                }
            };

            var pageBlock = new StackContent(stackContent, title, backgroundColor);
            var bColor = buttonColor ?? Color.LightGray;
            var closeButton = new FrameButton(closeText, bColor,
                                              new Command(() => { pageBlock.IsVisible = false; }));

            stack.Children.Add(closeButton);
            foreach (var button in actionList)
            {
                var frameBtn = new FrameButton(button.Text, bColor, button.ExecuteAction);
                stack.Children.Add(frameBtn);
            }

            root.Children.Add(pageBlock);

            return root;
        }
        
    }

  
    /// <summary>
    /// Pairs a button label with the command that runs when that button is tapped.
    /// </summary>
    public class ButtonAction
    {
        public Label Text { get; set; }
        public Command ExecuteAction { get; set; }
    }

    public class FrameButton : Frame
    {
        public FrameButton(Label text, Color backgroundColor, Command tapCommand)
        {
            // Bold weight and centring are applied to the caller's label itself.
            text.FontAttributes = FontAttributes.Bold;
            text.HorizontalTextAlignment = TextAlignment.Center;
            CornerRadius = Device.RuntimePlatform == Device.Android ? 50 : 15;
            BackgroundColor = backgroundColor;
            Content = text;
            BorderColor = Color.Transparent;
            HasShadow = false;

            // The command runs through the attached behavior, because the frame has no click
            // handling of its own.
            Behaviors.Add(new TapViewBehavior { Command = tapCommand });
        }
    }

    public class StackContent : StackLayout
    {
        public StackContent(View content, Label headerText, Color? backgroundColor = null)
        {
            // The 70% opaque black fills the whole panel and dims backPage wherever the card does
            // not cover it.
            BackgroundColor = Color.FromRgba(0, 0, 0, 0.7);

            Children.Add(
                new FrameContent(content, headerText, backgroundColor)
            );
        }
    }

    public class FrameContent : Frame
    {
        public FrameContent(View content, Label headerText, Color? backgroundColor = null)
        {
            BackgroundColor = backgroundColor ?? Color.White;
            HasShadow = false;

            var stack = new StackLayout();
            stack.Children.Add(headerText);
            // Child order sets the card layout: header, then a divider, then the body with its
            // buttons.
            stack.Children.Add(new BoxView { Color = Color.LightGray, WidthRequest = 100, HeightRequest = 2 });
            stack.Children.Add(content);

            Content = stack;
            Padding = 15;
            CornerRadius = 15;
            // Pushes the card to the bottom of the dimming panel.
            VerticalOptions = LayoutOptions.EndAndExpand;
        }
    }
}
