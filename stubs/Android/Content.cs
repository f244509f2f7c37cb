// Stand-in for Android.Content, Android.Content.PM and Android.Content.Res (Mono.Android): contexts, intents, resources.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
	public class Context
	{
		public const string NotificationService = "notification";

		// Intents no activity of this app handles (view a file or URL, system settings); unhandled, they are printed.
		public static event Action<Intent> ExternalActivityStarted;

		public virtual Context ApplicationContext => this;
		public Resources Resources => Resources.System;
		public Android.Content.PM.ApplicationInfo ApplicationInfo { get; } = new Android.Content.PM.ApplicationInfo();
		public int ThemeResId { get; private set; }

		public virtual void SetTheme(int resid) => ThemeResId = resid;
		/// <summary>
		/// Any service name other than the notification one gives null in this stub, while Android
		/// returns its system service for each name it knows.
		/// </summary>
		public object GetSystemService(string name) => name == NotificationService ? NotificationManager.FromContext(this) : null;

		/// <summary>
		/// This stub never launches anything and never throws; Android starts the matching activity
		/// and throws ActivityNotFoundException when no activity handles the intent.
		/// </summary>
		public virtual void StartActivity(Intent intent)
		{
			if (ExternalActivityStarted != null) ExternalActivityStarted(intent);
			else Console.WriteLine("[opens] " + intent);
		}
	}

	[Flags]
	public enum ActivityFlags
	{
		GrantReadUriPermission = 1, ClearWhenTaskReset = 524288, ClearTop = 67108864, NewTask = 268435456, SingleTop = 536870912
	}

	public class Intent
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionView = "android.intent.action.VIEW";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";

		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent(Context packageContext, System.Type type) { Component = type; }

		public string Action { get; private set; }
		public System.Type Component { get; }
		public Android.Net.Uri Data { get; private set; }
		public string Type { get; private set; }
		public ActivityFlags Flags { get; private set; }
		public List<string> Categories { get; } = new List<string>();
		public Bundle Extras { get; private set; }

		public string GetStringExtra(string name) => Extras?.GetString(name);
		public Intent PutExtra(string name, string value) { (Extras ??= new Bundle()).PutString(name, value); return this; }
		public void RemoveExtra(string name) => Extras?.Remove(name);
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
		public Intent SetAction(string action) { Action = action; return this; }
		public Intent AddCategory(string category) { Categories.Add(category); return this; }
		public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
		public override string ToString() => $"{Action} {Data} {Type}".Trim();
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }

	public enum LaunchMode { Multiple = 0, SingleTop = 1 }

	public enum Permission { Denied = -1, Granted = 0 }

	public class ApplicationInfo
	{
		public int Icon { get; set; }
	}
}

namespace Android.Content.Res
{
	[Flags]
	public enum UiMode { NightUndefined = 0, NightNo = 16, NightYes = 32, NightMask = 48 }

	public class Configuration
	{
		public UiMode UiMode { get; set; } = UiMode.NightNo;
	}

	public class Resources
	{
		public static Resources System { get; } = new Resources();
		readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		public Configuration Configuration { get; } = new Configuration();

		// Resource names get ids on first look-up, so the same name always yields the same id.
		public int GetIdentifier(string name, string defType, string defPackage)
		{
			lock (ids)
			{
				// This stub makes up an id for any name and ignores defType and defPackage, while
				// Android returns 0 for a name with no matching resource.
				if (!ids.TryGetValue(name, out int id)) ids[name] = id = 0x01020000 + ids.Count + 1;
				return id;
			}
		}
	}
}
