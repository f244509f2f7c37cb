/*
 * Multi-line Editor using app fonts and theme colours, with a Medium size and Regular family
 * unless told otherwise.
 */
using FenroRio.Helpers;
using FenroRio.Services.NativeApiAccess;
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public class CustomEditor : Editor
    {
        /// <summary>
        /// Control Custom Editor
        /// </summary>
        public CustomEditor(NamedSize fontSize = NamedSize.Medium, FontHelper.FontType fontFamily = FontHelper.FontType.Regular)
        {
            // TextChanges makes the editor grow in height as text is entered, instead of keeping a
            // fixed size.
            AutoSize = EditorAutoSizeOption.TextChanges;
            FontSize = FontHelper.GetSize(fontSize);
            FontFamily = FontHelper.GetFont(fontFamily);
            PlaceholderColor = App.Current.StyleKit.SecondaryTextColor;
            TextColor = PreferenceService.IsDarkMode ? Color.White : App.Current.StyleKit.PrimaryTextColor;
        }
    }
}
