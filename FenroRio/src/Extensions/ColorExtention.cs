using System;
using Xamarin.Forms;

namespace FenroRio.Extensions
{
    public static class ColorExtention
    {
        /// <summary>
        /// Color to string.
        /// </summary>
        public static string ToHex(this Color color, bool withAlpha = true)
        {
            var r = (int)(color.R * 255);
            var g = (int)(color.G * 255);
            var b = (int)(color.B * 255);
            var a = (int)(color.A * 255);

            // Channels are scaled from 0–1 to 0–255 and truncated, alpha first (#AARRGGBB).
            // Example: R=1, G=0.5, B=0, A=1 gives 255, 127, 0, 255, so "#FFFF7F00".
            return withAlpha ? $"#{a:X2}{r:X2}{g:X2}{b:X2}" : $"#{r:X2}{g:X2}{b:X2}";
        }

        /// <summary>
        /// Gets the color invert with current color value.
        /// </summary>
        /// <returns>The inverted color.</returns>
        /// <param name="color">Color.</param>
        public static Color ToInvertedColor(this Color color)
        {
            /*********************
             R: 0 to 255
             G: 0 to 255
             B: 0 to 255
             A: 0 to 255
             **********************/
            var r = (int)(color.R * 255);
            var g = (int)(color.G * 255);
            var b = (int)(color.B * 255);
            var a = (int)(color.A * 255);

            // Packs the channels as ARGB, then XORs with 0xffffff so only R, G and B flip and
            // alpha is kept. Example: opaque red 0xFFFF0000 becomes 0xFF00FFFF.
            return Color.FromUint((uint)((b + (256 * (g + (256 * (r + (256 * a)))))) ^ 0xffffff));
        }

        /// <summary>
        /// Gets the darken color. factor &lt; 1 -> darken, factor &gt; 1 -> lighten
        /// </summary>
        /// <returns>The darken.</returns>
        /// <param name="color">Color.</param>
        /// <param name="factor">Factor.</param>
        public static Color ToDarken(this Color color, double factor)
        {
            /*********************
             R: 0 to 255
             G: 0 to 255
             B: 0 to 255
             A: 0 to 255
             **********************/
            var r = Math.Min(255, (int)(color.R * 255 * factor));
            var g = Math.Min(255, (int)(color.G * 255 * factor));
            var b = Math.Min(255, (int)(color.B * 255 * factor));
            var a = (int)(color.A * 255);

            // Each colour channel is multiplied by factor and capped at 255; alpha is kept. Example:
            // factor 0.5 on opaque white gives 0xFF7F7F7F.
            return Color.FromUint((uint)(b + (256 * (g + (256 * (r + (256 * a)))))));

        }

        /// <summary>
        /// Return whether the color can be designated as dark color.
        /// </summary>
        /// <param name="color">Color.</param>
        public static bool IsDarkColor(this Color color)
        {
            var r = (int)(color.R * 255);
            var g = (int)(color.G * 255);
            var b = (int)(color.B * 255);
            var a = (int)(color.A * 255);

            // Alpha is ignored. The colour counts as dark when weighted brightness is at most
            // half. Example: pure blue gives 1 - 0.114 = 0.886, so dark.
            double perceptiveLuminance = 1 - (0.299 * r + 0.587 * g + 0.114 * b) / 255;
            return perceptiveLuminance >= 0.5;
        }
    }


}
