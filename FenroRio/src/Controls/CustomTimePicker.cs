/*
 * TimePicker with the small regular app font that fills its row horizontally. Its text is light
 * grey in dark mode and the theme's secondary text colour otherwise.
 */
using FenroRio.Services.NativeApiAccess;
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public class CustomTimePicker : TimePicker
    {
        public CustomTimePicker()
        {
            FontFamily = Helpers.FontHelper.GetFont(Helpers.FontHelper.FontType.Regular);
            FontSize = Helpers.FontHelper.GetSize(NamedSize.Small);
            TextColor = PreferenceService.IsDarkMode ? Color.LightGray : App.Current.StyleKit.SecondaryTextColor;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }
    }
}
