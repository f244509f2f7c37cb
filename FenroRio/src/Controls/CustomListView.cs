/*
 * Sets up a ListView with element and template recycling, uneven row heights, a transparent
 * background and separator visibility chosen per device.
 */
using FenroRio.Helpers;
using Xamarin.Forms;
namespace FenroRio.Controls
{
	public class CustomListView : ListView
	{
		public CustomListView() : base(ListViewCachingStrategy.RecycleElementAndDataTemplate)
		{
			HasUnevenRows = true;
			BackgroundColor = Color.Transparent;
			SeparatorVisibility = (SeparatorVisibility)DeviceHelper.IsIOS(SeparatorVisibility.None, SeparatorVisibility.Default);
		}
	}
}
