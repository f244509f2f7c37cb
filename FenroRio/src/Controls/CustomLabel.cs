/*
 * Builds a Label whose text, font, color, size and vertical placement come from an optional
 * CustomLabelParameter. Each value the parameter leaves out gets a default. Colors come from the
 * app StyleKit or from fixed dark-mode colors and are read once at construction, so a later theme
 * change doesn't restyle the label. The three enums name the color and size choices that this
 * control and others switch on.
 */
using Naylah.Xamarin.Controls.Labels;
using Xamarin.Forms;
namespace FenroRio.Controls
{
	public class CustomLabel : Label
	{

		public CustomLabel(CustomLabelParameter parameter = null)
		{
			// A null parameter or a null or empty Text gives an empty string, so Text is never
			// null.
			Text = !string.IsNullOrEmpty(parameter?.Text) ? parameter.Text : "";
			FontFamily = Helpers.FontHelper.GetFont(parameter?.FontType ?? Helpers.FontHelper.FontType.Regular);
			var fontColor = parameter?.FontColor ?? CustomLabelColor.Primary;
			HorizontalTextAlignment = parameter?.HorizontalTextAlignment ?? TextAlignment.Start;
			LineBreakMode = parameter?.LineBreakMode ?? LineBreakMode.CharacterWrap;

			switch (fontColor)
			{
				case CustomLabelColor.Primary:
					
					// FontColorXamarin, when set, takes priority over the palette in every case
					// except White. Otherwise light mode uses StyleKit.PrimaryTextColor and dark
					// mode uses white.
					TextColor = !Services.NativeApiAccess.PreferenceService.IsDarkMode ? parameter?.FontColorXamarin ?? App.Current.StyleKit.PrimaryTextColor : parameter?.FontColorXamarin ?? Color.White;
					break;
				case CustomLabelColor.Accent:
					TextColor = parameter?.FontColorXamarin ?? App.Current.StyleKit.AccentColor;
					break;
				case CustomLabelColor.Secondary:
					// In dark mode this falls back to a fixed hex color rather than a StyleKit
					// value.
					TextColor = !Services.NativeApiAccess.PreferenceService.IsDarkMode ? parameter?.FontColorXamarin ?? App.Current.StyleKit.SecondaryTextColor : parameter?.FontColorXamarin ?? Color.FromHex("#bdc3c7");
					break;
				case CustomLabelColor.OnPrimaryColor:
					TextColor = parameter?.FontColorXamarin ?? App.Current.StyleKit.TextColorOfPrimaryColor;
					break;
				case CustomLabelColor.OnAccentColor:
					TextColor = parameter?.FontColorXamarin ?? App.Current.StyleKit.TextColorOfAccentColor;
					break;
				case CustomLabelColor.White:
					TextColor = Color.White;
					break;
				default:
					break;
			}

			// Normal is the default and has no case below, so the label keeps its inherited font
			// size.
			var fontSize = parameter?.FontSize ?? CustomLabelFontSize.Normal;

			switch (fontSize)
			{
				case CustomLabelFontSize.Default:
					FontSize = Helpers.FontHelper.GetSize(NamedSize.Default);
					break;
				case CustomLabelFontSize.Title:
					// Title and Subtitle assign a device Style instead of setting FontSize.
					Style = Device.Styles.TitleStyle;
					break;
				case CustomLabelFontSize.Subtitle:
					Style = Device.Styles.SubtitleStyle;
					break;
				case CustomLabelFontSize.Micro:
					FontSize = Helpers.FontHelper.GetSize(NamedSize.Micro);
					break;
				case CustomLabelFontSize.Small:
					FontSize = Helpers.FontHelper.GetSize(NamedSize.Small);
					break;
				case CustomLabelFontSize.Medium:
					FontSize = Helpers.FontHelper.GetSize(NamedSize.Medium);
					break;
				case CustomLabelFontSize.Large:
					FontSize = Helpers.FontHelper.GetSize(NamedSize.Large);
					break;
				default:
					break;
			}

			// This value places the label itself through VerticalOptions; it does not set
			// VerticalTextAlignment.
			var verticalTextAlignment = parameter?.VerticalTextAlign ?? TextAlignment.Start;

			switch (verticalTextAlignment)
			{
				case TextAlignment.Start:
					VerticalOptions = LayoutOptions.Start;
					break;
				case TextAlignment.Center:
					VerticalOptions = LayoutOptions.Center;
					break;
				case TextAlignment.End:
					VerticalOptions = LayoutOptions.End;
					break;
				default:
					break;
			}
		}
	}

    public enum CustomLabelFontSize
    {
        Title,
        Subtitle,
        Default,
        Micro,
        Small,
        Medium,
        Large,
        Normal
    }

    public enum CustomLabelColor
    {
        Primary,
        Secondary,
        Accent,
        White,
        OnPrimaryColor,
        OnAccentColor
    }

    public enum IconColor
    {
        White,
        Accent,
        OnAccentColor,
        OnPrimaryColor,
        PrimaryColor,
        SecondaryColor
    }
}
