/*
 * Shows a looping animation above a centered message. Both are bound to the view model's current
 * Lottie parameter, so changing that parameter changes what the page shows. The navigation bar is
 * hidden, and the two views are stacked vertically.
 */
using Lottie.Forms;
using FenroRio.Controls;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using Xamarin.Forms;
using static FenroRio.Controls.CustomLabel;
using static FenroRio.Helpers.FontHelper;

namespace FenroRio.Views
{
    public class LottiePage : ContentPageDataBase<LottieViewModel>
    {
        /// <summary>
        /// The loading flag goes straight to the base page and defaults to true when no value is
        /// given.
        /// </summary>
        public LottiePage(bool setIsLoading = true) : base(setIsLoading)
        {
        }

        public override void OnCreate()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Content = new StackLayout()
            {
                Children = { Animation(), Message() },
            };

        }

        private View Animation()
        {
            var animation = new AnimationView()
            {
                Loop = true,
                AutoPlay = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The animation name is bound two-way, so a change made on the view side writes back
            // into CurrentLottieParameter. The view fills the height and width the stack leaves
            // it.
            animation.SetBinding(AnimationView.AnimationProperty, CreateBinding(vm => vm.CurrentLottieParameter.AnimationName, BindingMode.TwoWay));

            return animation;
        }

        private View Message()
        {
            var message = new CustomLabel(new CustomLabelParameter()
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = CustomLabelFontSize.Medium,
                FontType = FontType.SemiBold
            });
            // The text follows the current parameter's message, and the 20-unit padding of the
            // wrapping stack keeps it off the screen edges.
            message.SetBinding(Label.TextProperty, CreateBinding(vm => vm.CurrentLottieParameter.Message));

            return new StackLayout()
            {
                Padding = new Thickness(20),
                Children = { message }
            };
        }
    }
}
