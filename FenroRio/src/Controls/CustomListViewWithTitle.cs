/*
 * Builds a ListView whose header is a framed title label, with an optional accent icon on its
 * left, followed by a divider. Rows use the given template, uneven heights and no separators.
 */
using FenroRio.Extensions;
using Xamarin.Forms;

namespace FenroRio.Controls
{
	public class CustomListViewWithTitle : ListView
	{
		public CustomListViewWithTitle(DataTemplate itemTemplate, string titleListView, string icon = "")
			: base(ListViewCachingStrategy.RecycleElementAndDataTemplate)
		{
			var headerLayout = new StackLayout
			{
				BackgroundColor = Color.Transparent
			};

			var titleLabel = new CustomLabelParameter
			{
				Text = titleListView,
				FontColor = CustomLabelColor.Primary,
				FontSize = CustomLabelFontSize.Small,
				FontType = Helpers.FontHelper.FontType.SemiBold,
			};

			// A null or empty icon skips WithLeftIconContent, so the header shows the label alone.
			if (!string.IsNullOrEmpty(icon))
				headerLayout.Children.Add(new CustomLabel(titleLabel).WithLeftIconContent(new CustomImageIcon(icon, IconColor.Accent, NamedSize.Small)));
			else
				headerLayout.Children.Add(new CustomLabel(titleLabel));

			headerLayout.Children.Add(new CustomDivider());
			Header = new CustomFrameSimple
			{
				Padding = new Thickness(10),
				Content = headerLayout
			};
			Margin = new Thickness(6,2);
			HasUnevenRows = true;
			ItemTemplate = itemTemplate;
			SeparatorVisibility = SeparatorVisibility.None;
		}
	}
}
