/*
 * Star rating control sized by the caller and spaced 10 units apart, with rated stars filled and
 * outlined in the app's accent colour and unrated outlines in its primary colour.
 */
using Syncfusion.SfRating.XForms;

namespace FenroRio.Controls
{

    // ----------------------- CUSTOM RATING -----------------------
    public class CustomSfRating : SfRating
	{
		public CustomSfRating(int itemSize)
		{
			this.ItemSpacing = 10;
			this.ItemSize = itemSize;
			this.RatingSettings = new SfRatingSettings
			{
				RatedFill=App.Current.StyleKit.AccentColor,
				RatedStroke=App.Current.StyleKit.AccentColor,
				UnRatedStroke= App.Current.StyleKit.PrimaryColor
			};

		}
	}
}
