/*
 * String constants written as Unicode escape sequences, so other code can insert these characters
 * as fixed text.
 */
namespace FenroRio.Core.Helpers
{
	public static class FromUnicodeConst
	{
		public const string EmojCart = "\U0001F6D2";
		public const string EmojiBike = "\U0001F6B2";
		public const string EmojlHeart = "\u2764\uFE0F";
		public const string EmojCash = "\U0001F4B5";
	}
}
