/*
 * Defines the app's colour palette on top of StyleKitBase. The constructor fills the base colours
 * with fixed defaults and loads the splash image as the logo. The dark-aware properties pick a
 * light or dark variant from PreferenceService.IsDarkMode each time they are read. ChangeTheme
 * overlays colours from an application's colour scheme onto the app-wide kit. Each scheme colour
 * goes through TrySetColorIfExists, so a scheme may supply only some colours while the rest keep
 * their current values.
 */
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using FenroRio.Services.NativeApiAccess;
using Naylah.Xamarin.Controls.Style;
using System;
using Xamarin.Forms;

namespace FenroRio.Styles
{
    public class FenroRioStyleKit : StyleKitBase
    {
        /// <summary>
        /// These are the built-in defaults; ChangeTheme later overwrites only the colours a scheme
        /// supplies, so these remain for the rest.
        /// </summary>
        public FenroRioStyleKit()
        {
            // The hex strings carry alpha first, e.g. "#DE000000" is black at about 87% opacity.
            PrimaryColor = Color.FromHex("#FF34495E");
            PrimaryColorDark = Color.FromHex("#FF143341");
            PrimaryColorLight = Color.FromHex("#FF707F8E");
            SecondaryColor = Color.FromHex("#FF607D8B");
            SecondaryColorDark = Color.FromHex("#FF6D1B7B");
            SecondaryColorLight = Color.FromHex("#FFB967C7");
            AccentColor = Color.FromHex("#FF607D8B");
            BackgroundColorSystem = Color.FromHex("#FFE0E0E0");
            BackgroundColorAppBar = Color.FromHex("#FF2C387E");
            BackgroundColorPage = Color.FromHex("#FFFAFAFA");
            BackgroundColorModal = Color.FromHex("#FFFFFFFF");
            PrimaryTextColor = Color.FromHex("#DE000000");
            // Alpha 8A is 138 of 255 and 61 is 97 of 255, giving secondary and disabled text about
            // 54% and 38% opacity over black.
            SecondaryTextColor = Color.FromHex("#8A000000");
            DisabledTextColor = Color.FromHex("#61000000");
            TextColorOfPrimaryColor = Color.FromHex("#FFFFFFFF");
            TextColorOfAccentColor = Color.FromHex("#FFFFFFFF");
            // Alpha 1F is 31 of 255, about 12%, so dividers draw as a faint grey line.
            DividerColor = Color.FromHex("#1F000000");
            // A fully transparent colour (alpha 00) makes it invisible until a theme overrides
            // it.
            ActiveIconColor = Color.FromHex("#00000000");
            // The result of DeviceHelper.ImageResource is cast to ImageSource, so a result of any
            // other type makes the constructor throw.
            Logo = (ImageSource)DeviceHelper.ImageResource("splash");
        }

        /// <summary>
        /// ChangeTheme never touches Logo, so it keeps the splash image unless a caller sets it.
        /// </summary>
        public ImageSource Logo { get; set; }

        #region  Dark Support

        /// <summary>
        /// These are read on every access, so bindings reflect the dark-mode setting only when they
        /// are re-evaluated.
        /// </summary>
        public Color BackgroundPrimary
        {
            get
            {
                if (!PreferenceService.IsDarkMode)
                    return Color.FromHex("#FFFEFF");
                else
                    return Color.FromHex("#141414");
            }
        }

        /// <summary>
        /// In dark mode this is a step lighter than BackgroundPrimary (#1B1B1B against #141414), so
        /// secondary surfaces stand out from the primary background.
        /// </summary>
        public Color BackgroundSecondary
        {
            get
            {
                if (!PreferenceService.IsDarkMode)
                    return Color.White;
                else
                    return Color.FromHex("#1B1B1B");
            }
        }

        #endregion

        public Color PrimaryTextColorWithDarkSupport
        {
            get
            {
                // Light mode returns this instance's PrimaryTextColor, which ChangeTheme changes
                // only when this instance is App.Current.StyleKit; dark mode always returns white
                // and ignores any scheme.
                if (!PreferenceService.IsDarkMode)
                    return PrimaryTextColor;
                else
                    return Color.White;
            }
        }

        public Color SecondaryTextColorWithDarkSupport
        {
            get
            {
                // Dark mode uses a fixed light grey, so a scheme's SecondaryTextColor has no
                // effect while dark mode is on.
                if (!PreferenceService.IsDarkMode)
                    return SecondaryTextColor;
                else
                    return Color.FromHex("#bdc3c7");
            }
        }

        /// <summary>
        /// Colours are written to App.Current.StyleKit, not to this instance, so calling this on
        /// another instance still changes the app-wide kit.
        /// </summary>
        public async void ChangeTheme(Core.Data.DataModels.Application currentApplication)
        {
            // A null application leaves all colours exactly as they were.
            if (currentApplication == null)
                return;

            // Style and ColorScheme are not null-checked; a missing one throws before any colour
            // is set.
            TrySetColorIfExists(currentApplication.Style.ColorScheme.PrimaryColor, x => App.Current.StyleKit.PrimaryColor = x);
            // Each call stands on its own: a bad value in one entry leaves only that colour
            // unchanged, and the calls after it still apply.
            TrySetColorIfExists(currentApplication.Style.ColorScheme.PrimaryColorDark, x => App.Current.StyleKit.PrimaryColorDark = x);
            TrySetColorIfExists(currentApplication.Style.ColorScheme.PrimaryColorLight, x => App.Current.StyleKit.PrimaryColorLight = x);
            TrySetColorIfExists(currentApplication.Style.ColorScheme.SecondaryColor, x => App.Current.StyleKit.SecondaryColor = x);
            TrySetColorIfExists(currentApplication.Style.ColorScheme.SecondaryColorDark, x => App.Current.StyleKit.SecondaryColorDark = x);
            TrySetColorIfExists(currentApplication.Style.ColorScheme.SecondaryColorLight, x => App.Current.StyleKit.SecondaryColorLight = x);
            TrySetColorIfExists(currentApplication.Style.ColorScheme.AccentColor, x => App.Current.StyleKit.AccentColor = x);
            TrySetColorIfExists(currentApplication.Style.ColorScheme.BackgroundColorSystem, x => App.Current.StyleKit.BackgroundColorSystem = x);
            TrySetColorIfExists(currentApplication.Style.ColorScheme.BackgroundColorAppBar, x => App.Current.StyleKit.BackgroundColorAppBar = x);
            TrySetColorIfExists(currentApplication.Style.ColorScheme.BackgroundColorPage, x => App.Current.StyleKit.BackgroundColorPage = x);
            TrySetColorIfExists(currentApplication.Style.ColorScheme.BackgroundColorModal, x => App.Current.StyleKit.BackgroundColorModal = x);
            TrySetColorIfExists(currentApplication.Style.ColorScheme.PrimaryTextColor, x => App.Current.StyleKit.PrimaryTextColor = x);
            TrySetColorIfExists(currentApplication.Style.ColorScheme.SecondaryTextColor, x => App.Current.StyleKit.SecondaryTextColor = x);
            TrySetColorIfExists(currentApplication.Style.ColorScheme.DisabledTextColor, x => App.Current.StyleKit.DisabledTextColor = x);
            TrySetColorIfExists(currentApplication.Style.ColorScheme.TextColorOfPrimaryColor, x => App.Current.StyleKit.TextColorOfPrimaryColor = x);
            TrySetColorIfExists(currentApplication.Style.ColorScheme.TextColorOfAccentColor, x => App.Current.StyleKit.TextColorOfAccentColor = x);
            TrySetColorIfExists(currentApplication.Style.ColorScheme.DividerColor, x => App.Current.StyleKit.DividerColor = x);
            TrySetColorIfExists(currentApplication.Style.ColorScheme.ActiveIconColor, x => App.Current.StyleKit.ActiveIconColor = x);
            TrySetColorIfExists(currentApplication.Style.ColorScheme.DisabledTextColor, x => App.Current.StyleKit.DisabledTextColor = x);
        }

        /// <summary>
        /// Empty or unparsable colour strings are ignored and the existing colour stays unchanged.
        /// </summary>
        public void TrySetColorIfExists(string stringColor, Action<Color> colorToSet)
        {
            try
            {
                // The delegate runs only after Color.FromHex returns, so a parse that throws skips
                // the assignment entirely rather than setting a partial value.
                if (!string.IsNullOrEmpty(stringColor))
                    colorToSet(Color.FromHex(stringColor));
            }
            catch (Exception)
            { }
        }
    }
}
