// Stand-in for Android.OS, Android.Runtime, Android.Net, Android.Media, Android.Provider and Android.Resource (Mono.Android).
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.OS
{
	public class Bundle
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public bool ContainsKey(string key) => values.ContainsKey(key);
		public string GetString(string key) => values.TryGetValue(key, out var v) ? v as string : null;
		public void PutString(string key, string value) => values[key] = value;
		public void Remove(string key) => values.Remove(key);
	}

	public enum BuildVersionCodes { Froyo = 8, P = 28 }

	public static class Build
	{
		public static class VERSION
		{
			/// <summary>
			/// In this stub the version is fixed at P and can be set, whereas on a device it is
			/// read-only and reports the running system.
			/// </summary>
			public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.P;
			public static string Sdk => ((int)SdkInt).ToString();
		}
	}

	public static class Environment
	{
		public const string DirectoryDocuments = "Documents";
		public const string DirectoryDownloads = "Download";
		public const string DirectoryPictures = "Pictures";

		// The device's storage: the one folder the device stand-in keeps (FENRORIO_DEVICE_DIR, or the one a test gives).
		internal static string DeviceDirectory => Xamarin.Essentials.DeviceHost.DataDirectory;
		public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Path.Combine(DeviceDirectory, "sdcard"));

		public static Java.IO.File GetExternalStoragePublicDirectory(string type)
		{
			var dir = Path.Combine(ExternalStorageDirectory.Path, type);
			// This stub creates the folder, while Android only returns the path and leaves
			// creating it to the caller.
			Directory.CreateDirectory(dir);
			return new Java.IO.File(dir);
		}
	}
}

namespace Android.Runtime
{
	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	public static class ResourceIdManager
	{
		// On a device library resource ids are rebased here; the stand-in has no library resources.
		public static void UpdateIdValues() { }
	}
}

namespace Android.Net
{
	public class Uri
	{
		readonly string text;
		Uri(string text) { this.text = text; }
		public static Uri Parse(string uriString) => new Uri(uriString);
		public override string ToString() => text;
	}
}

namespace Android.Media
{
	public enum RingtoneType { Ringtone = 1, Notification = 2, Alarm = 4 }

	public static class RingtoneManager
	{
		public static Android.Net.Uri GetDefaultUri(RingtoneType type) =>
			Android.Net.Uri.Parse("content://settings/system/" + (type == RingtoneType.Notification ? "notification_sound" : type.ToString().ToLowerInvariant()));
	}
}

namespace Android.Provider
{
	public static class Settings
	{
		public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
	}
}

namespace Android
{
	public static class Resource
	{
		public static class Style
		{
			public const int ThemeHoloLight = 16973934;
		}
	}
}
