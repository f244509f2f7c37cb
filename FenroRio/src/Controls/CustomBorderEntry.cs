/*
 * Entry with app fonts and theme text colours that carries three bindable border settings and can
 * attach an input mask. The border properties only hold values here; nothing in this class draws
 * from them.
 */
using FenroRio.Helpers;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public class CustomBorderEntry : Entry
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(propertyName: "BorderColor", returnType: typeof(Color), declaringType: typeof(CustomBorderEntry), defaultValue: Color.LightSlateGray, defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// The default width comes from Device.OnPlatform: 1 on iOS, 2 on Android and Windows
        /// Phone.
        /// </summary>
        public static readonly BindableProperty BorderSizeProperty = BindableProperty.Create(propertyName: "BorderSize", returnType: typeof(int), declaringType: typeof(CustomBorderEntry), defaultValue: Device.OnPlatform<int>(1, 2, 2), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty HasBorderProperty = BindableProperty.Create(propertyName: "HasBorder", returnType: typeof(bool), declaringType: typeof(CustomBorderEntry), defaultValue: true, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// FontHelper resolves the font family and size from the enum arguments, and the colours
        /// come from the current app StyleKit, so App.Current must be set up before construction.
        /// </summary>
        public CustomBorderEntry(NamedSize fontSize = NamedSize.Large, FontHelper.FontType fontFamily = FontHelper.FontType.Light, string mask = "")
        {
            FontFamily = FontHelper.GetFont(fontFamily);
            FontSize = FontHelper.GetSize(fontSize);
            TextColor = App.Current.StyleKit.PrimaryTextColor;
            PlaceholderColor = App.Current.StyleKit.SecondaryTextColor;
            // A null or empty mask adds no behaviour, which leaves the entry unmasked.
            if (!string.IsNullOrEmpty(mask))
            {
                Behaviors.Add(new MaskedEntryBehavior { Mask = mask });
            }
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public int BorderSize
        {
            get => (int)GetValue(BorderSizeProperty);
            set => SetValue(BorderSizeProperty, value);
        }

        public bool HasBorder
        {
            get => (bool)GetValue(HasBorderProperty);
            set => SetValue(HasBorderProperty, value);
        }
    }
}
