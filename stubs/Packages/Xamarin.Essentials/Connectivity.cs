// Stand-in for Xamarin.Essentials.Connectivity: reports DeviceHost.NetworkAccess and the host's network interfaces.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
	public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

	public enum ConnectionProfile { Unknown, Bluetooth, Cellular, Ethernet, WiFi }

	public class ConnectivityChangedEventArgs : EventArgs
	{
		public ConnectivityChangedEventArgs(NetworkAccess access) => NetworkAccess = access;

		public NetworkAccess NetworkAccess { get; }
	}

	public static class Connectivity
	{
		public static NetworkAccess NetworkAccess => DeviceHost.NetworkAccess;

		/// <summary>
		/// Only WiFi or Ethernet ever appear here; Xamarin.Essentials can also report Cellular and
		/// Bluetooth.
		/// </summary>
		public static IEnumerable<ConnectionProfile> ConnectionProfiles => NetworkAccess == NetworkAccess.None
			? Enumerable.Empty<ConnectionProfile>()
			: NetworkInterface.GetAllNetworkInterfaces()
				.Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
				.Select(n => n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ? ConnectionProfile.WiFi : ConnectionProfile.Ethernet)
				.Distinct().ToList();

		public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

		internal static void OnChanged(NetworkAccess access) => ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(access));
	}
}
