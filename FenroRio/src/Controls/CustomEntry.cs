/*
 * Builds a single-line Entry from an optional CustomEntryParameter, applying the font, colours,
 * keyboard, return key, length limit, size or device style, an optional mask and automatic
 * capitalisation of the first character. A null parameter gives an empty placeholder, Regular
 * font, Medium size, the default keyboard and return key, and capitalisation on. Colours are read
 * once from PreferenceService.IsDarkMode and the StyleKit at construction, so a later mode change
 * does not update them.
 */
using FenroRio.Helpers;
using FenroRio.Services.NativeApiAccess;
using System;
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public class CustomEntry : Entry
    {
        /// <summary>
        /// Control Custom Entry
        /// </summary>
        public CustomEntry(CustomEntryParameter parameter = null)
        {
            try
            {
                // A null or empty placeholder becomes an empty string rather than null.
                Placeholder = !string.IsNullOrEmpty(parameter?.Placeholder) ? parameter.Placeholder : "";
                FontHelper.FontType currentFont = parameter?.FontType ?? FontHelper.FontType.Regular;
                FontFamily = FontHelper.GetFont(currentFont);                
                TextColor = PreferenceService.IsDarkMode ? Color.White : App.Current.StyleKit.PrimaryTextColor;
                PlaceholderColor = PreferenceService.IsDarkMode ? Color.LightGray : App.Current.StyleKit.SecondaryTextColor;
                HorizontalOptions = LayoutOptions.FillAndExpand;
                // These ?? fallbacks only apply when the whole parameter is null. A supplied
                // parameter with an unset ReturnType passes that enum's zero value through, while
                // a null Keyboard on it still falls back to Keyboard.Default.
                ReturnType = parameter?.ReturnType ?? ReturnType.Default;
                Keyboard = parameter?.Keyboard ?? Keyboard.Default;                

                var fontSize = parameter?.FontSize ?? CustomLabelFontSize.Medium;

                if (parameter != null)
                {
                    // MaxLength is only touched when a limit is given; otherwise the Entry keeps
                    // its own default.
                    if (parameter.MaxLenght != null)
                    {
                        MaxLength = parameter.MaxLenght.Value;
                    }
                }

                switch (fontSize)
                {
                    case CustomLabelFontSize.Default:
                        FontSize = FontHelper.GetSize(NamedSize.Default);
                        break;
                    // Title and Subtitle assign a device style instead of a numeric size, and any
                    // value outside the listed cases leaves the font size untouched.
                    case CustomLabelFontSize.Title:
                        Style = Device.Styles.TitleStyle;
                        break;
                    case CustomLabelFontSize.Subtitle:
                        Style = Device.Styles.SubtitleStyle;
                        break;
                    case CustomLabelFontSize.Micro:
                        FontSize = FontHelper.GetSize(NamedSize.Micro);
                        break;
                    case CustomLabelFontSize.Small:
                        FontSize = FontHelper.GetSize(NamedSize.Small);
                        break;
                    case CustomLabelFontSize.Medium:
                        FontSize = FontHelper.GetSize(NamedSize.Medium);
                        break;
                    case CustomLabelFontSize.Large:
                        FontSize = FontHelper.GetSize(NamedSize.Large);
                        break;
                    default:
                        break;
                }                

                TextChanged += (sender, e) =>
                {
                    // Capitalisation applies whenever the text becomes exactly one character.
                    // Typing "a" into an empty entry turns it into "A", and deleting "ab" back to
                    // "a" does the same, but longer text such as a pasted word is left as typed.
                    if ((parameter?.FirstCharacterIsUpper ?? true) && e.NewTextValue != null)
                    {
                        if (e.NewTextValue.Length.Equals(1))
                        {
                            Text = e.NewTextValue.ToUpper();
                        }
                    }
                };

                if (!string.IsNullOrEmpty(parameter?.Mask))
                {
                    Behaviors.Add(new MaskedEntryBehavior { Mask = parameter.Mask});
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

    public class CustomEntryParameter
    {
        public CustomEntryParameter()
        {
            FontType = FontHelper.FontType.Regular;
            FontSize = CustomLabelFontSize.Medium;            
        }

        public ReturnType ReturnType { get; set; }

        public FontHelper.FontType FontType { get; set; }

        public CustomLabelFontSize FontSize { get; set; }

        public string Mask { get; set; }

        public string Placeholder { get; set; }

        public Keyboard Keyboard { get; set; }

        public int? MaxLenght { get; set; }

        public bool FirstCharacterIsUpper { get; set; } = true;

    }
}
