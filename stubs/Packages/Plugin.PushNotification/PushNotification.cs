// Stand-in for Plugin.PushNotification: keeps the device's registration token while registered.
using System;
using System.Threading.Tasks;

namespace Plugin.PushNotification
{
	public interface IPushNotification
	{
		string Token { get; }
		Task RegisterForPushNotifications();
		void UnregisterForPushNotifications();
	}

	public class CrossPushNotification : IPushNotification
	{
		public static IPushNotification Current { get; } = new CrossPushNotification();

		public string Token { get; private set; }

		public Task RegisterForPushNotifications()
		{
			Token = Token ?? Guid.NewGuid().ToString("N");
			return Task.CompletedTask;
		}

		public void UnregisterForPushNotifications() => Token = null;
	}
}
