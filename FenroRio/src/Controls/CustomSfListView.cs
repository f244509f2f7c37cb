/*
 * Builds a horizontal Syncfusion list view preset for tap selection with no visible selection
 * highlight. The scroll bar is hidden, loading more is manual, and items sit one unit apart.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public static class CustomSfListView
    {
        public static SfListView GetHorizontalListView(double itemSize, double? heigh = null)
        {
            // When no height is given, the list is exactly one item tall, so an item size of 100
            // gives a strip 100 units high.
            var sfListView = new SfListView
            {
                LoadMoreOption = LoadMoreOption.Manual,
                ItemSpacing = new Thickness(1),
                IsScrollBarVisible = false,
                Orientation = Orientation.Horizontal,
                SelectionGesture = TouchGesture.Tap,
                ItemSize = itemSize,
                HeightRequest = heigh ?? itemSize,
                SelectionBackgroundColor = Color.Transparent,
            };

            return sfListView;
        }
    }
}
