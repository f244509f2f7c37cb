/*
 * Builds a Picker using the app's regular font at medium size, with text and title colors chosen
 * once from the dark-mode preference. The three constructors share this styling. They differ only
 * in title, item display binding, horizontal fill and background.
 */
using FenroRio.Helpers;
using Xamarin.Forms;
namespace FenroRio.Controls
{
	public class CustomPicker : Picker
	{
		public CustomPicker(string display, string title)
		{
			FontFamily = FontHelper.GetFont(FontHelper.FontType.Regular);
			FontSize = FontHelper.GetSize(NamedSize.Medium);
			TextColor = Services.NativeApiAccess.PreferenceService.IsDarkMode ? Color.LightGray : App.Current.StyleKit.SecondaryTextColor;
			TitleColor = Services.NativeApiAccess.PreferenceService.IsDarkMode ? Color.White : App.Current.StyleKit.PrimaryTextColor;
			Title = title;
			// display is a binding path, read on each item to produce the text the picker shows
			// for it.
			ItemDisplayBinding = new Binding(display);
			// This constructor uses a white background and keeps the default horizontal options,
			// while the other two fill and expand on a transparent background.
			BackgroundColor = Color.White;
		}

		public CustomPicker(string display)
		{
			FontFamily = FontHelper.GetFont(FontHelper.FontType.Regular);
			FontSize = FontHelper.GetSize(NamedSize.Medium);
			TextColor = Services.NativeApiAccess.PreferenceService.IsDarkMode ? Color.LightGray : App.Current.StyleKit.SecondaryTextColor;
			TitleColor = Services.NativeApiAccess.PreferenceService.IsDarkMode ? Color.White : App.Current.StyleKit.PrimaryTextColor;
			ItemDisplayBinding = new Binding(display);
			HorizontalOptions = LayoutOptions.FillAndExpand;
			BackgroundColor = Color.Transparent;
		}

		public CustomPicker()
		{
			FontFamily = FontHelper.GetFont(FontHelper.FontType.Regular);
			FontSize = FontHelper.GetSize(NamedSize.Medium);
			TextColor = Services.NativeApiAccess.PreferenceService.IsDarkMode ? Color.LightGray : App.Current.StyleKit.SecondaryTextColor;
			TitleColor = Services.NativeApiAccess.PreferenceService.IsDarkMode ? Color.White : App.Current.StyleKit.PrimaryTextColor;
			HorizontalOptions = LayoutOptions.FillAndExpand;
			BackgroundColor = Color.Transparent;
		}
	}
}
