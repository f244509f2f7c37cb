namespace FenroRio.Helpers
{
    public static partial class Icon
    {
        /// <summary>
        /// Glyphs of the Font Awesome 5 Brands font (IconHelper.FontAwesomeType.brand).
        /// </summary>
        public static class FontAwesomeBrands
        {
            public static string Whatsapp => "\uF232";
            public static string InternetExplorer => "\uF26B";
        }
    }
}
