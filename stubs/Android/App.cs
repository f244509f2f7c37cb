// Stand-in for Android.App (Mono.Android): application, activities and their lifecycle, services, notifications, downloads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Xamarin.Forms.Platform.Android;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public bool MainLauncher { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public LaunchMode LaunchMode { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
		public string[] Actions { get; }
	}

	public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

	public class Application : Context
	{
		internal static Application Current;
		readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

		public Application() { Current = this; }
		public Application(IntPtr handle, JniHandleOwnership transfer) : this() { }

		public virtual void OnCreate() { }
		public virtual void OnTerminate() { }
		public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Add(callback);
		public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Remove(callback);
		internal void Dispatch(Action<IActivityLifecycleCallbacks> call) { foreach (var c in callbacks.ToList()) call(c); }

		public interface IActivityLifecycleCallbacks
		{
			void OnActivityCreated(Activity activity, Bundle savedInstanceState);
			void OnActivityDestroyed(Activity activity);
			void OnActivityPaused(Activity activity);
			void OnActivityResumed(Activity activity);
			void OnActivitySaveInstanceState(Activity activity, Bundle outState);
			void OnActivityStarted(Activity activity);
			void OnActivityStopped(Activity activity);
		}
	}

	public class Activity : Context
	{
		public static Activity Current { get; private set; }
		public static event Action<Activity> ActivityFinished;

		public Intent Intent { get; set; }
		public Window Window { get; } = new Window();
		public Application Application => Application.Current;
		public bool IsFinishing { get; private set; }
		public override Context ApplicationContext => Application;

		// Starts an activity of the given type the way the system does (create, start, resume); a single-top
		// activity already in front gets the intent through OnNewIntent instead.
		public static Activity Launch(Type type, Intent intent = null)
		{
			intent ??= new Intent(Intent.ActionMain);
			var top = Current;
			bool singleTop = (type.GetCustomAttributes(typeof(ActivityAttribute), true).FirstOrDefault() as ActivityAttribute)?.LaunchMode == LaunchMode.SingleTop
				|| intent.Flags.HasFlag(ActivityFlags.SingleTop);
			if (top != null && !top.IsFinishing && top.GetType() == type && singleTop)
			{
				top.OnPause();
				top.OnNewIntent(intent);
				top.OnResume();
				return top;
			}
			if (top != null && !top.IsFinishing) { top.OnPause(); top.OnStop(); }
			var activity = (Activity)Activator.CreateInstance(type);
			activity.Intent = intent;
			activity.OnCreate(null);
			activity.OnStart();
			activity.OnResume();
			return activity;
		}

		public override void StartActivity(Intent intent)
		{
			if (intent.Component != null && typeof(Activity).IsAssignableFrom(intent.Component))
				MainLoop.Post(() => Launch(intent.Component, intent));
			else
				base.StartActivity(intent);
		}

		public void Finish()
		{
			if (IsFinishing) return;
			IsFinishing = true;
			MainLoop.Post(() =>
			{
				if (Current == this) OnPause();
				OnStop();
				OnDestroy();
				ActivityFinished?.Invoke(this);
			});
		}

		protected virtual void OnCreate(Bundle savedInstanceState) => Application?.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
		protected virtual void OnStart() => Application?.Dispatch(c => c.OnActivityStarted(this));
		protected virtual void OnResume()
		{
			Current = this;
			Application?.Dispatch(c => c.OnActivityResumed(this));
		}
		protected virtual void OnPause() => Application?.Dispatch(c => c.OnActivityPaused(this));
		protected virtual void OnStop() => Application?.Dispatch(c => c.OnActivityStopped(this));
		protected virtual void OnDestroy()
		{
			if (Current == this) Current = null;
			Application?.Dispatch(c => c.OnActivityDestroyed(this));
		}
		protected virtual void OnNewIntent(Intent intent) { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnBackPressed() => Finish();
		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
	}

	public abstract class Service : Context
	{
		public override Context ApplicationContext => Application.Current;
	}

	public class ActionBar { }

	public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4 }

	public class NotificationChannel
	{
		public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
		public string Id { get; }
		public string Name { get; }
		public NotificationImportance Importance { get; }
		public string Description { get; set; }
	}

	public class Notification
	{
		public int Id { get; internal set; }
		public int SmallIcon { get; internal set; }
		public string Title { get; internal set; }
		public string Text { get; internal set; }
		public bool AutoCancel { get; internal set; }
		public Android.Net.Uri Sound { get; internal set; }
		public string ChannelId { get; internal set; }
		public PendingIntent ContentIntent { get; internal set; }
	}

	// The notification shade: posted notifications stay in Posted until tapped (auto-cancel) or replaced.
	public class NotificationManager
	{
		static readonly NotificationManager instance = new NotificationManager();
		static readonly List<Notification> posted = new List<Notification>();
		public static readonly Dictionary<string, NotificationChannel> Channels = new Dictionary<string, NotificationChannel>();
		public static IReadOnlyList<Notification> Posted { get { lock (posted) return posted.ToList(); } }
		public static event Action Changed;

		public static NotificationManager FromContext(Context context) => instance;
		/// <summary>
		/// A channel id already registered keeps its first settings in this stub, whereas Android
		/// updates the name and description when the channel is created again.
		/// </summary>
		public void CreateNotificationChannel(NotificationChannel channel) { lock (posted) Channels.TryAdd(channel.Id, channel); }

		public void Notify(int id, Notification notification)
		{
			notification.Id = id;
			lock (posted) { posted.RemoveAll(n => n.Id == id); posted.Add(notification); }
			Changed?.Invoke();
		}

		// The user taps a posted notification: its content intent is sent.
		public static bool Tap(Notification notification)
		{
			lock (posted) if (!posted.Contains(notification)) return false;
			if (notification.AutoCancel) { lock (posted) posted.Remove(notification); Changed?.Invoke(); }
			notification.ContentIntent?.Send();
			return true;
		}
	}

	[Flags]
	public enum PendingIntentFlags { UpdateCurrent = 134217728 }

	public class PendingIntent
	{
		readonly Context context;
		public Intent Intent { get; }
		PendingIntent(Context context, Intent intent) { this.context = context; Intent = intent; }
		/// <summary>
		/// requestCode and flags are ignored here, and each call wraps its own intent; Android
		/// shares a pending intent whose request code and intent match, and UpdateCurrent replaces
		/// that one's extras.
		/// </summary>
		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent);
		public void Send() => (Activity.Current ?? context).StartActivity(Intent);
	}

	public enum DownloadVisibility { Visible = 0, VisibleNotifyCompleted = 1, Hidden = 2 }

	public class DownloadManager
	{
		static readonly HttpClient http = new HttpClient();
		long lastId;

		public static DownloadManager FromContext(Context context) => new DownloadManager();

		public long Enqueue(Request request)
		{
			var uri = new System.Uri(request.Uri.ToString());
			// Only loopback addresses download in this stub and others throw, whereas Android's
			// DownloadManager queues any http or https address.
			if (!uri.IsLoopback) throw new InvalidOperationException("offline: " + uri);
			Directory.CreateDirectory(Path.GetDirectoryName(request.Destination));
			var bytes = http.GetByteArrayAsync(uri);
			bytes.ContinueWith(t => { if (t.IsCompletedSuccessfully) File.WriteAllBytes(request.Destination, t.Result); });
			// Ids count per instance and FromContext makes a new instance on each call, so ids
			// repeat, unlike Android's system-wide download ids.
			return ++lastId;
		}

		public class Request
		{
			public Request(Android.Net.Uri uri) { Uri = uri; }
			public Android.Net.Uri Uri { get; }
			public string Destination { get; private set; }
			public DownloadVisibility Visibility { get; private set; }
			/// <summary>
			/// Does nothing here; on Android it lets the media scanner index the finished file.
			/// </summary>
			public void AllowScanningByMediaScanner() { }
			/// <summary>
			/// Visibility is only stored and no download notification appears in this stub, whereas
			/// Android shows one in the shade unless the visibility is Hidden.
			/// </summary>
			public Request SetNotificationVisibility(DownloadVisibility visibility) { Visibility = visibility; return this; }
			public Request SetDestinationInExternalPublicDir(string dirType, string subPath)
			{
				Destination = Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(dirType).Path, subPath);
				return this;
			}
		}
	}
}
