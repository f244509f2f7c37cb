// Stand-in for Java.Lang, Java.IO and the Android support libraries (Xamarin.Android.Support.v4): files, file provider, notification builder.
using Android.App;
using Android.Content;

namespace Java.Lang
{
	public class Object { }
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File(string path) { Path = path; }
		public string Path { get; }
	}
}

namespace Android.Support.V4.Content
{
	public static class FileProvider
	{
		/// <summary>
		/// This stub puts the whole file path after the authority, while the support library maps
		/// the file through the provider's configured paths and throws for a file outside them.
		/// </summary>
		public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
			Android.Net.Uri.Parse("content://" + authority + "/" + file.Path.TrimStart('/'));
	}
}

namespace Android.Support.V4.App
{
	public static class NotificationCompat
	{
		public class Builder
		{
			readonly Notification notification = new Notification();
			public Builder(Context context) { }
			public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
			public Builder SetContentTitle(string title) { notification.Title = title; return this; }
			public Builder SetContentText(string text) { notification.Text = text; return this; }
			public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }
			public Builder SetSound(Android.Net.Uri sound) { notification.Sound = sound; return this; }
			public Builder SetChannelId(string channelId) { notification.ChannelId = channelId; return this; }
			public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
			public Notification Build() => notification;
		}
	}
}
