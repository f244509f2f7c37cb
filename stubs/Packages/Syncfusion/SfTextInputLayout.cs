// Stand-in for Syncfusion.XForms.TextInputLayout: the hint label above the hosted input view, then helper text and character counter.
using Xamarin.Forms;

namespace Syncfusion.XForms.TextInputLayout
{
    public enum ContainerType { Filled, Outlined, None }

    public class LabelStyle
    {
        public string FontFamily { get; set; }
        public double FontSize { get; set; }
    }

    public class SfTextInputLayout : ContentView
    {
        /// <summary>
        /// The hint stays a separate label above the input and never floats inside the field as
        /// Syncfusion's hint does.
        /// </summary>
        public static readonly BindableProperty HintProperty = BindableProperty.Create(nameof(Hint), typeof(string), typeof(SfTextInputLayout), null,
            propertyChanged: (b, o, n) => ((SfTextInputLayout)b).hint.Text = (string)n);
        public static readonly BindableProperty HelperTextProperty = BindableProperty.Create(nameof(HelperText), typeof(string), typeof(SfTextInputLayout), null,
            propertyChanged: (b, o, n) => ((SfTextInputLayout)b).Update());

        readonly Label hint = new Label(), helper = new Label { FontSize = 12 }, counter = new Label { FontSize = 12, HorizontalOptions = LayoutOptions.EndAndExpand };
        readonly StackLayout stack;
        View inputView;
        Color focusedColor, unfocusedColor;
        LabelStyle hintLabelStyle;
        bool showCharCount;
        int charMaxLength = int.MaxValue;

        public SfTextInputLayout()
        {
            Content = stack = new StackLayout { Spacing = 2, Children = { hint, new StackLayout { Orientation = StackOrientation.Horizontal, Children = { helper, counter } } } };
            Update();
        }

        public string Hint { get => (string)GetValue(HintProperty); set => SetValue(HintProperty, value); }
        public string HelperText { get => (string)GetValue(HelperTextProperty); set => SetValue(HelperTextProperty, value); }
        public Color FocusedColor { get => focusedColor; set { focusedColor = value; Update(); } }
        public Color UnfocusedColor { get => unfocusedColor; set { unfocusedColor = value; Update(); } }
        public LabelStyle HintLabelStyle { get => hintLabelStyle; set { hintLabelStyle = value; Update(); } }
        /// <summary>
        /// Stored but unused, so no filled or outlined container is drawn around the input as
        /// Syncfusion draws one.
        /// </summary>
        public ContainerType ContainerType { get; set; }
        public bool ShowCharCount { get => showCharCount; set { showCharCount = value; Update(); } }
        public int CharMaxLength { get => charMaxLength; set { charMaxLength = value; Update(); } }

        public View InputView
        {
            get => inputView;
            set
            {
                if (inputView != null) stack.Children.Remove(inputView);
                inputView = value;
                if (value != null)
                {
                    stack.Children.Insert(1, value);
                    value.Focused += (s, e) => Update();
                    value.Unfocused += (s, e) => Update();
                    if (value is InputView input) input.TextChanged += (s, e) => Update();
                }
                Update();
            }
        }

        void Update()
        {
            // Focus colors tint only the hint here, whereas Syncfusion also colors the container's
            // border or underline.
            hint.TextColor = inputView?.IsFocused == true ? FocusedColor : UnfocusedColor;
            if (HintLabelStyle != null)
            {
                hint.FontFamily = HintLabelStyle.FontFamily;
                if (HintLabelStyle.FontSize > 0) hint.FontSize = HintLabelStyle.FontSize;
            }
            helper.Text = HelperText;
            helper.IsVisible = !string.IsNullOrEmpty(HelperText);
            var input = inputView as InputView;
            if (input != null && CharMaxLength < int.MaxValue) input.MaxLength = CharMaxLength;
            counter.IsVisible = ShowCharCount;
            counter.Text = $"{input?.Text?.Length ?? 0}" + (CharMaxLength < int.MaxValue ? $"/{CharMaxLength}" : "");
        }
    }
}
