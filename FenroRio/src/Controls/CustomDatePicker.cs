/*
 * DatePicker preset with a small regular font, a text colour that follows dark mode, and a
 * day/month/year display format.
 */
using FenroRio.Helpers;
using FenroRio.Services.NativeApiAccess;
using System;
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public class CustomDatePicker : DatePicker
    {
        public CustomDatePicker(DateTime? minimumDate = null, DateTime? maximumdate = null, string format = "dd/MM/yyyy")
        {
            // Without arguments the selectable range runs from the current moment to exactly one
            // year later.
            MinimumDate = minimumDate ?? DateTime.Now;
            MaximumDate = maximumdate ?? DateTime.Now.AddYears(1);
            FontFamily = FontHelper.GetFont(FontHelper.FontType.Regular);
            FontSize = FontHelper.GetSize(NamedSize.Small);
            TextColor = PreferenceService.IsDarkMode ? Color.LightGray : App.Current.StyleKit.SecondaryTextColor;
            Format = format;
        }
    }
}
