/*
 * Thin light-grey line, half a unit high, with a requested width of 100.
 */
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public class CustomDivider : BoxView
    {
        public CustomDivider()
        {
            Color = Color.LightGray;
            WidthRequest = 100;
            HeightRequest = 0.5;
        }
    }
}
