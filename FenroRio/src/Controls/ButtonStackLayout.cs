/*
 * Builds an accent-colored, borderless, shadowless rounded frame with an icon followed by a bold
 * label in a centred horizontal stack. The label and icon source are exposed so callers can set
 * the text and glyph after construction.
 */
using FenroRio.Helpers;
using Xamarin.Forms;

namespace FenroRio.Controls
{
	public class ButtonStackLayout : ContentView
	{
		public Label LabelButton { get; set; }
		public CustomFontImageSource FontImageSource { get; set; }

		public ButtonStackLayout(Color? backgroundColor = null, Thickness? margin = null)
		{
			Content = GetActionButton(backgroundColor, margin);
		}

		private View GetActionButton(Color? backgroundColor = null, Thickness? margin = null)
		{
			LabelButton = new Label
			{
				TextColor = App.Current.StyleKit.TextColorOfAccentColor,
				FontFamily = FontHelper.GetFont(FontHelper.FontType.Bold, FontHelper.FontAvailable.OpenSans),
				VerticalTextAlignment = TextAlignment.Center
			};

			// Starts with an empty glyph; callers fill it through FontImageSource.
			FontImageSource = new CustomFontImageSource("", IconColor.OnAccentColor, null, IconHelper.FontAwesomeType.solid);

			// The corner radius is 50 on Android and 15 elsewhere. Without arguments, the margin
			// is 5 left, 0 top, 5 right and 5 bottom.
			var frame = new Frame
			{
				CornerRadius = (float)(Device.RuntimePlatform == "Android" ? 50 : 15),
				Margin = margin ?? new Thickness(5, 0, 5, 5),
				BackgroundColor = backgroundColor ?? App.Current.StyleKit.AccentColor,
				Content = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					Children =
					{
						new CustomImageIcon(FontImageSource),
						LabelButton
					}
				},
				BorderColor = Color.Transparent,
				HasShadow = false
			};

			return frame;
		}
	}
}
