/*
 * Names the image files for like and dislike icons, plain and filled.
 */
namespace FenroRio.Core.Constants
{
	public static class Icons
	{
		public const string Like = "ic_like.png";
		public const string LikeFilled = "ic_like_filled.png";
		public const string Dislike = "ic_dislike.png";
		public const string DislikeFilled = "ic_dislike_filled.png";
	}
}
