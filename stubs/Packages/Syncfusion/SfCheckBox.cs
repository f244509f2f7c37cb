// Stand-in for Syncfusion.XForms.Buttons (SfCheckBox): its text, then a check box bound to IsChecked.
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    /// <summary>
    /// IsChecked is a plain bool here, so Syncfusion's null (indeterminate) check state cannot be
    /// set.
    /// </summary>
    public class ToggleButton : ContentView
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(ToggleButton), false, BindingMode.TwoWay);

        readonly Label label = new Label { VerticalOptions = LayoutOptions.Center };

        public ToggleButton()
        {
            var box = new CheckBox();
            box.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(IsChecked), BindingMode.TwoWay, source: this));
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { label, box } };
        }

        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public string Text { get => label.Text; set => label.Text = value; }
    }

    public class SfCheckBox : ToggleButton { }
}
