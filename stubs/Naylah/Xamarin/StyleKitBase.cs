// Stand-in for the Naylah framework: the colour set pages read from the application.
using Xamarin.Forms;

namespace Naylah.Xamarin.Controls.Style
{
    public class StyleKitBase
    {
        public Color PrimaryColor { get; set; }
        public Color PrimaryColorDark { get; set; }
        public Color PrimaryColorLight { get; set; }
        public Color SecondaryColor { get; set; }
        public Color SecondaryColorDark { get; set; }
        public Color SecondaryColorLight { get; set; }
        public Color AccentColor { get; set; }
        public Color BackgroundColorSystem { get; set; }
        public Color BackgroundColorAppBar { get; set; }
        public Color BackgroundColorPage { get; set; }
        public Color BackgroundColorModal { get; set; }
        public Color PrimaryTextColor { get; set; }
        public Color SecondaryTextColor { get; set; }
        public Color DisabledTextColor { get; set; }
        public Color TextColorOfPrimaryColor { get; set; }
        public Color TextColorOfAccentColor { get; set; }
        public Color DividerColor { get; set; }
        public Color ActiveIconColor { get; set; }
    }
}
