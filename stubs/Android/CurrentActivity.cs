// Stand-in for Plugin.CurrentActivity (Android only): the activity in front, as the application's lifecycle callbacks report it.
using Android.App;
using Android.Content;

namespace Plugin.CurrentActivity
{
	public static class CrossCurrentActivity
	{
		public static CurrentActivity Current { get; } = new CurrentActivity();
	}

	public class CurrentActivity
	{
		public Activity Activity { get; set; }
		public Context AppContext => Activity?.ApplicationContext ?? Android.App.Application.Current;
	}
}
