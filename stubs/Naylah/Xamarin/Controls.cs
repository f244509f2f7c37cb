// Stand-in for the Naylah framework: link label, text check box and bindable picker.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Naylah.Xamarin.Controls.Labels
{
    public class HyperLinkLabel : Label
    {
        static readonly Regex Link = new Regex(@"(?<url>(https?://|www\.)[^\s]+)|(?<mail>[\w.+-]+@[\w-]+(\.[\w-]+)+)|(?<tel>\+?\(?\d[\d\s().-]{6,}\d)", RegexOptions.IgnoreCase);

        public HyperLinkLabel()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => OpenLink();
            GestureRecognizers.Add(tap);
        }

        void OpenLink()
        {
            var match = Link.Match(Text ?? "");
            if (!match.Success)
                return;
            var uri = match.Groups["url"].Success ? (match.Value.StartsWith("www", StringComparison.OrdinalIgnoreCase) ? "http://" + match.Value : match.Value)
                : match.Groups["mail"].Success ? "mailto:" + match.Value
                : "tel:" + Regex.Replace(match.Value, @"[^\d+]", "");
            Device.OpenUri(new Uri(uri));
        }
    }
}

namespace Naylah.Xamarin.Controls.Buttons
{
    public class CheckBox : ContentView
    {
        public static readonly BindableProperty CheckedProperty = BindableProperty.Create(nameof(Checked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CheckBox)b).Refresh());

        readonly Label box = new Label { VerticalTextAlignment = TextAlignment.Center };
        readonly Label text = new Label { VerticalTextAlignment = TextAlignment.Center };
        string checkedText, uncheckedText;

        public CheckBox()
        {
            foreach (var label in new[] { box, text })
            {
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => Checked = !Checked;
                label.GestureRecognizers.Add(tap);
            }
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { box, text } };
            Refresh();
        }

        public bool Checked
        {
            get => (bool)GetValue(CheckedProperty);
            set => SetValue(CheckedProperty, value);
        }

        public string CheckedText
        {
            get => checkedText;
            set { checkedText = value; Refresh(); }
        }

        public string UncheckedText
        {
            get => uncheckedText;
            set { uncheckedText = value; Refresh(); }
        }

        public Color TextColor
        {
            get => text.TextColor;
            set => box.TextColor = text.TextColor = value;
        }

        void Refresh()
        {
            box.Text = Checked ? "☑" : "☐";
            text.Text = Checked ? checkedText : uncheckedText;
        }
    }
}

namespace Naylah.Xamarin.Controls.Pickers
{
    public class BindablePicker : Picker
    {
        Func<object, string> sourceItemLabelConverter;

        public Func<object, string> SourceItemLabelConverter
        {
            get => sourceItemLabelConverter;
            set
            {
                sourceItemLabelConverter = value;
                ItemDisplayBinding = value == null ? null : new Binding(".", converter: new LabelConverter(value));
            }
        }

        class LabelConverter : IValueConverter
        {
            readonly Func<object, string> label;

            public LabelConverter(Func<object, string> label) => this.label = label;

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => label(value);

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
        }
    }

    public class LabeledView : ContentView
    {
        readonly Picker picker;
        readonly Label caption = new Label { FontSize = 12 };

        public LabeledView(Picker picker)
        {
            this.picker = picker;
            Content = caption;
        }

        public string Placeholder
        {
            get => caption.Text;
            set => picker.Title = caption.Text = value;
        }
    }

    public static class PickerExtensions
    {
        public static LabeledView AsCustomLabeled(this BindablePicker picker) => new LabeledView(picker);
    }
}
