using Xamarin.Forms;

namespace FenroRio.Controls
{
	/// <summary>
	/// List of search results; Android draws it without the ripple on tap (NoRippleListViewRenderer).
	/// </summary>
	public class SearchListView : ListView
	{
	}
}
