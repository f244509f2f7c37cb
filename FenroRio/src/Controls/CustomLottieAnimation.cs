/*
 * SetOnAnimation places a view and an AnimationView in one Grid cell and returns that Grid, so the
 * animation draws over the view.
 */
using Lottie.Forms;
using Xamarin.Forms;

namespace FenroRio.Controls
{
    class CustomLottieAnimation
    {
    }

    public static class CutomLottieAnimationExtention
    {
        public static View SetOnAnimation(this View view, AnimationView animation)
        {
            Grid grid = new Grid
            {
                Children =
                {
                    view,
                    animation
                }
            };

            return grid;
        }
    }
}
