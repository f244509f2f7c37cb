// Stand-in for AppCenter, the Azure Mobile Apps client and ZXing.Net.Mobile's Android parts: start-up calls with nothing to do off a device.
using System;

namespace Microsoft.AppCenter
{
	public static class AppCenter
	{
		public static Type[] Services { get; private set; } = Type.EmptyTypes;
		public static void Start(string appSecret, params Type[] services) => Services = services;
	}
}

namespace Microsoft.AppCenter.Analytics
{
	public static class Analytics { }
}

namespace Microsoft.AppCenter.Crashes
{
	public static class Crashes { }
}

namespace Microsoft.WindowsAzure.MobileServices
{
	public static class CurrentPlatform
	{
		public static void Init() { }
	}
}

namespace ZXing.Net.Mobile.Forms.Android
{
	public static class Platform
	{
		public static void Init() { }
	}
}

namespace ZXing.Net.Mobile.Android
{
	public static class PermissionsHandler
	{
		// The stand-in grants every permission at once, so no request waits for a result.
		public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) { }
	}
}
