/*
 * Builds a HyperLinkLabel styled from an optional CustomLabelParameter, using the same defaults
 * and size mapping as CustomLabel. Missing values fall back to empty text, Regular font, Primary
 * color, start alignment, character wrap and the inherited font size. Colors are read once at
 * construction from the StyleKit or the dark-mode preference.
 */
using FenroRio.Extensions;
using Naylah.Xamarin.Controls.Labels;
using Xamarin.Forms;
namespace FenroRio.Controls
{
	public class CustomLabelHiperlink: HyperLinkLabel
	{

		public CustomLabelHiperlink(CustomLabelParameter parameter = null)
		{
			// A null parameter leaves every setting at its default, so calling the constructor
			// with no argument is valid.
			Text = !string.IsNullOrEmpty(parameter?.Text) ? parameter.Text : "";
			FontFamily = Helpers.FontHelper.GetFont(parameter?.FontType ?? Helpers.FontHelper.FontType.Regular);
			var fontColor = parameter?.FontColor ?? CustomLabelColor.Primary;
			HorizontalTextAlignment = parameter?.HorizontalTextAlignment ?? TextAlignment.Start;
			LineBreakMode = parameter?.LineBreakMode ?? LineBreakMode.CharacterWrap;

			switch (fontColor)
			{
				case CustomLabelColor.Primary:
					
					// Unlike CustomLabel, dark mode here ignores FontColorXamarin and always uses
					// white for Primary.
					TextColor = !Services.NativeApiAccess.PreferenceService.IsDarkMode ? parameter?.FontColorXamarin ?? App.Current.StyleKit.PrimaryTextColor : Color.White;
					break;
				case CustomLabelColor.Accent:
					TextColor = parameter?.FontColorXamarin ?? App.Current.StyleKit.AccentColor;
					break;
				case CustomLabelColor.Secondary:
					// Dark mode also ignores FontColorXamarin here and uses a fixed hex color for
					// Secondary.
					TextColor = !Services.NativeApiAccess.PreferenceService.IsDarkMode ? parameter?.FontColorXamarin ?? App.Current.StyleKit.SecondaryTextColor : Color.FromHex("#bdc3c7");
					break;
				case CustomLabelColor.OnPrimaryColor:
					TextColor = parameter?.FontColorXamarin ?? App.Current.StyleKit.TextColorOfPrimaryColor;
					break;
				case CustomLabelColor.OnAccentColor:
					TextColor = parameter?.FontColorXamarin ?? App.Current.StyleKit.TextColorOfAccentColor;
					break;
				case CustomLabelColor.White:
					// White is the one case that never reads FontColorXamarin, in either theme.
					TextColor = Color.White;
					break;
				default:
					break;
			}

			// Normal has no case below, so FontSize stays at the base label's value, while Title
			// and Subtitle set a Style instead.
			var fontSize = parameter?.FontSize ?? CustomLabelFontSize.Normal;

			switch (fontSize)
			{
				case CustomLabelFontSize.Default:
					FontSize = Helpers.FontHelper.GetSize(NamedSize.Default);
					break;
				case CustomLabelFontSize.Title:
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

			var verticalTextAlignment = parameter?.VerticalTextAlign ?? TextAlignment.Start;

			// Maps onto the view's VerticalOptions, not onto the alignment of the text within it.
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
}
