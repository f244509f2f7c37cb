/*
 * Exposes settings as static properties over Xamarin.Essentials Preferences, each stored under its
 * own property name, so renaming a property loses its saved value. With nothing stored, flags read
 * false and AddressId reads an empty string.
 */
using Xamarin.Essentials;

namespace FenroRio.Services.NativeApiAccess
{
    /// <summary>
    /// User preferences kept in the device preferences.
    /// </summary>
    public static class PreferenceService
    {
        public static bool IsDarkMode
        {
            get => Preferences.Get(nameof(IsDarkMode), false);
            set => Preferences.Set(nameof(IsDarkMode), value);
        }

        public static string AddressId
        {
            get => Preferences.Get(nameof(AddressId), "");
            // Null is written as an empty string, so AddressId reads back as empty rather than
            // null.
            set => Preferences.Set(nameof(AddressId), value ?? "");
        }

        public static bool SavePickAddress
        {
            get => Preferences.Get(nameof(SavePickAddress), false);
            set => Preferences.Set(nameof(SavePickAddress), value);
        }

        public static bool IsAccessibility
        {
            get => Preferences.Get(nameof(IsAccessibility), false);
            set => Preferences.Set(nameof(IsAccessibility), value);
        }

        public static bool ListStyleInCard
        {
            get => Preferences.Get(nameof(ListStyleInCard), false);
            set => Preferences.Set(nameof(ListStyleInCard), value);
        }

        public static bool SaveImageInGallery
        {
            get => Preferences.Get(nameof(SaveImageInGallery), false);
            set => Preferences.Set(nameof(SaveImageInGallery), value);
        }

        /// <summary>
        /// False only on the first read, so the introduction shows once per installation.
        /// </summary>
        public static bool IntroductionView
        {
            get
            {
                var seen = Preferences.Get(nameof(IntroductionView), false);
                // Writing true before returning false means the read itself marks the introduction
                // as seen, so any earlier read, even one made only for a check, uses up the single
                // false.
                if (!seen)
                    Preferences.Set(nameof(IntroductionView), true);
                return seen;
            }
        }
    }
}
