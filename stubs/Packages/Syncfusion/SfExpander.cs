// Stand-in for Syncfusion.XForms.Expander: a tappable header that shows or hides its content.
using Xamarin.Forms;

namespace Syncfusion.XForms.Expander
{
    public class SfExpander : StackLayout
    {
        readonly Grid header = new Grid();
        readonly Label icon = new Label { Text = "▸", HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center };
        View headerView, content;
        bool isExpanded;

        public SfExpander()
        {
            Spacing = 0;
            header.Children.Add(icon);
            header.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => IsExpanded = !IsExpanded) });
            Children.Add(header);
        }

        public View Header
        {
            get => headerView;
            set
            {
                if (headerView != null) header.Children.Remove(headerView);
                headerView = value;
                if (value != null) header.Children.Insert(0, value);
            }
        }

        public View Content
        {
            get => content;
            set
            {
                if (content != null) Children.Remove(content);
                content = value;
                if (value != null) Children.Add(value);
                IsExpanded = isExpanded;
            }
        }

        /// <summary>
        /// Setting this only flips the content's visibility and the icon at once, with no animation
        /// and none of the Expanding, Expanded, Collapsing or Collapsed events that Syncfusion's
        /// expander raises.
        /// </summary>
        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                isExpanded = value;
                icon.Text = value ? "▾" : "▸";
                if (content != null) content.IsVisible = value;
            }
        }

        public Color HeaderBackgroundColor { get => header.BackgroundColor; set => header.BackgroundColor = value; }
        public Color IconColor { get => icon.TextColor; set => icon.TextColor = value; }
    }
}
