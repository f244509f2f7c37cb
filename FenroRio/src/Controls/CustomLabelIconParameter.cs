/*
 * Options for icon glyphs. A new instance means the default named size, the on-accent colour and
 * no brand font.
 */
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public class CustomLabelIconParameter
    {
        public CustomLabelIconParameter()
        {
            Size = NamedSize.Default;
            Color = IconColor.OnAccentColor;
        }

        public NamedSize Size { get; set; }

        public Color? XamarinColor { get; set; }

        public bool IsBrand { get; set; }

        public IconColor Color { get; set; }
    }
}
