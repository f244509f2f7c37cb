// Stand-in for Xamarin.Essentials AppInfo and DeviceInfo: read from the app's assembly, Xamarin.Forms' Device and the host machine.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
	public static class AppInfo
	{
		static AssemblyName App => (Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly()).GetName();

		public static string Name => App.Name;
		public static string PackageName => App.Name.ToLowerInvariant();
		public static string VersionString => App.Version.ToString(3);
		public static string BuildString => App.Version.Revision.ToString();
	}

	public enum DeviceType { Unknown, Physical, Virtual }

	public struct DevicePlatform
	{
		readonly string name;
		internal DevicePlatform(string name) => this.name = name;
		public override string ToString() => name ?? string.Empty;
	}

	public struct DeviceIdiom
	{
		readonly string name;
		internal DeviceIdiom(string name) => this.name = name;
		public override string ToString() => name ?? string.Empty;
	}

	public static class DeviceInfo
	{
		public static string Manufacturer => RuntimeInformation.OSDescription;
		public static string Model => RuntimeInformation.OSArchitecture.ToString();
		public static string Name => Environment.MachineName;
		public static string VersionString => Environment.OSVersion.Version.ToString();
		public static DevicePlatform Platform => new DevicePlatform(Device.RuntimePlatform);
		public static DeviceIdiom Idiom => new DeviceIdiom(Device.Idiom.ToString());
		/// <summary>
		/// Fixed at Virtual here; Xamarin.Essentials reports Physical on real hardware.
		/// </summary>
		public static DeviceType DeviceType => DeviceType.Virtual;
	}
}
