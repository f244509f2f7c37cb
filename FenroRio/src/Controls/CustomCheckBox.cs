/*
 * CheckBox that uses the StyleKit's primary text colour on a fixed white background.
 */
using FenroRio.Controls;
using Naylah.Xamarin.Controls.Buttons;
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public class CustomCheckBox : Naylah.Xamarin.Controls.Buttons.CheckBox
    {
        public CustomCheckBox()
        {
            TextColor = App.Current.StyleKit.PrimaryTextColor;
            BackgroundColor = Color.White;
        }
    }
}
