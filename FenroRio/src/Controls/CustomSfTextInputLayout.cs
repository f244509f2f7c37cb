/*
 * Wraps an input view in an outlined Syncfusion text input layout. It fills its row and takes its
 * colours from the app style kit and its hint font from regular OpenSans. The main constructor
 * does all the styling, and the other constructors chain to it. Only the container-type overload
 * changes anything afterwards.
 */
using FenroRio.Helpers;
using FenroRio.Services.NativeApiAccess;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public class CustomSfTextInputLayout : SfTextInputLayout
    {
        public CustomSfTextInputLayout(InputView inputView = null, string hind = "", int maxLength = 0)
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Hint = hind;
            // With no input view given, a plain Entry is used, which is what InnerElement expects;
            // any other input view makes InnerElement null.
            InputView = inputView ?? new Entry();
            FocusedColor = App.Current.StyleKit.AccentColor;
            // In dark mode the unfocused outline and hint use light grey instead of the kit's
            // secondary text colour.
            UnfocusedColor = PreferenceService.IsDarkMode ? Color.LightGray : App.Current.StyleKit.SecondaryTextColor;
            HintLabelStyle = new LabelStyle
            {
                FontFamily = FontHelper.GetFont(FontHelper.FontType.Regular, FontHelper.FontAvailable.OpenSans),
                FontSize = FontHelper.GetSize(NamedSize.Default),
            };
            ContainerType = ContainerType.Outlined;

            // A max length of zero or less leaves the character counter off and sets no limit.
            if (maxLength > 0)
            {
                ShowCharCount = true;
                CharMaxLength = maxLength;
            }
        }

        public enum ImageType { None }

        public CustomSfTextInputLayout(InputView inputView, string hind, ImageType imageType) : this(inputView, hind) { }

        public CustomSfTextInputLayout(InputView inputView, string hind, TextInputLayoutType layoutType) : this(inputView, hind) { }

        public CustomSfTextInputLayout(InputView inputView, string hind, ContainerType containerType) : this(inputView, hind)
        {
            // Runs after the chained constructor has finished, so it replaces the outlined
            // container set there.
            ContainerType = containerType;
        }

        public Entry InnerElement => InputView as Entry;
    }

    /// <summary>
    /// OutlinedFullWidth: outlined box filling the row, which is the layout's default.
    /// </summary>
    public enum TextInputLayoutType { OutlinedFullWidth }
}
