/*
 * Supplies icon-font helpers: GetFontName returns the Font Awesome family string for the solid or
 * brand set, and ConvertToUnicode turns a four-digit hex code into the one-character string that a
 * label in that font shows.
 */
using System;
using System.Globalization;

namespace FenroRio.Helpers
{
    public abstract class IconHelper
    {
        public enum FontAwesomeType
        {
            solid,
            brand
        }
        [Obsolete("Use CustomLabelIcon?")]
        public static string GetFontName(FontAwesomeType type = FontAwesomeType.solid)
        {
            string name = "";
            // Each case lets DeviceHelper.IsAndroid choose between two callbacks that assign name;
            // the first callback's string adds a file#family prefix, and the second holds only the
            // family.
            switch (type)
            {
                case FontAwesomeType.solid:
                {
                        DeviceHelper.IsAndroid(new Action(() =>
                        {
                            name = "fa-solid-900.ttf#Font Awesome 5 Free";
                        }), new Action(() =>
                        {
                            name = "Font Awesome 5 Free";
                        }));
                        break;
                    }
                case FontAwesomeType.brand:
                {
                        DeviceHelper.IsAndroid(new Action(() =>
                        {
                            name = "fa-brands-400.ttf#Font Awesome 5 Brands";
                        }), new Action(() =>
                        {
                            name = "Font Awesome 5 Brands";
                        }));
                        break;
                    }
                // This case is reached only when an undefined integer is cast to FontAwesomeType,
                // and it falls back to the solid set.
                default:
                    DeviceHelper.IsAndroid(new Action(() =>
                    {
                        name = "fa-solid-900.ttf#Font Awesome 5 Free";
                    }), new Action(() =>
                    {
                        name = "Font Awesome 5 Free";
                    }));
                    break;
            }
            return name;
        }
        public static string ConvertToUnicode(string code)
        {
            var defaultValue = "\uf00d";
            try
            {
                // Four hex digits give at most 0xFFFF, which is a single UTF-16 char; e.g. "f007"
                // parses to 61447. A null code or a surrogate value from D800 to DFFF throws, and
                // the catch returns the default.
                if (code.Length != 4)
                    return defaultValue;
                var convert = Int32.TryParse(code, NumberStyles.HexNumber, null, out int value);
                if (convert)
                {
                    return char.ConvertFromUtf32(value);
                }
                return defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
