// Stand-in for Plugin.PushNotification: registering asks the phone's push service (Platform) for the device's token, kept while registered.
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

		public static Func<string> Platform { get; set; }

		public Task RegisterForPushNotifications()
		{
			Token = Token ?? Platform?.Invoke() ?? Guid.NewGuid().ToString("N");
			return Task.CompletedTask;
		}

		public void UnregisterForPushNotifications() => Token = null;
	}
}
