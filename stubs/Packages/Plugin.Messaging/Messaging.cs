// Stand-in for Xam.Plugins.Messaging: the e-mail task opens a mailto: through DeviceHost.Opened.
using System;
using Xamarin.Essentials;

namespace Plugin.Messaging
{
	public interface IEmailTask
	{
		bool CanSendEmail { get; }
		void SendEmail(string to, string subject, string message);
	}

	public interface IMessaging
	{
		IEmailTask EmailMessenger { get; }
	}

	public class CrossMessaging : IMessaging, IEmailTask
	{
		public static IMessaging Current { get; } = new CrossMessaging();

		public IEmailTask EmailMessenger => this;

		/// <summary>
		/// Always true, unlike the plugin, which checks mail support.
		/// </summary>
		public bool CanSendEmail => true;

		public void SendEmail(string to, string subject, string message) =>
			DeviceHost.Open($"mailto:{to}?subject={Uri.EscapeDataString(subject ?? "")}&body={Uri.EscapeDataString(message ?? "")}");
	}
}
