// Stand-in for Firebase (Xamarin.Firebase.Common/Iid/Messaging) and Azure Notification Hubs for Android (WindowsAzure.Messaging).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace Firebase
{
	public class FirebaseApp
	{
		static FirebaseApp instance;
		static string lastError;
		static readonly HttpClient http = new HttpClient();

		// Where the push server keeps this device's messages: GET MessagesUri with "{token}" replaced by the device's token
		// answers (and hands over) a JSON array of {"notification":{"title","body"},"data":{...}}. Off when not set.
		public static string MessagesUri { get; set; } = System.Environment.GetEnvironmentVariable("FENRORIO_PUSH_URI");

		public static FirebaseApp InitializeApp(Context context)
		{
			if (instance != null) return instance;
			instance = new FirebaseApp();
			Iid.FirebaseInstanceId.RefreshToken();
			// This stub polls MessagesUri over HTTP every two seconds to get messages. The real
			// Firebase InitializeApp starts no such loop, and its messages arrive through Firebase
			// Cloud Messaging.
			if (!string.IsNullOrEmpty(MessagesUri)) _ = PollEvery(TimeSpan.FromSeconds(2));
			return instance;
		}

		static async Task PollEvery(TimeSpan interval)
		{
			while (true)
			{
				await Poll();
				await Task.Delay(interval);
			}
		}

		static async Task Poll()
		{
			try
			{
				var url = MessagesUri.Replace("{token}", Uri.EscapeDataString(Iid.FirebaseInstanceId.Instance.Token));
				using var doc = JsonDocument.Parse(await http.GetStringAsync(url));
				foreach (var m in doc.RootElement.EnumerateArray())
				{
					Messaging.RemoteMessage.Notification notification = null;
					if (m.TryGetProperty("notification", out var n) && n.ValueKind == JsonValueKind.Object)
						notification = new Messaging.RemoteMessage.Notification(Text(n, "title"), Text(n, "body"));
					var data = m.TryGetProperty("data", out var d) && d.ValueKind == JsonValueKind.Object
						? d.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText())
						: new Dictionary<string, string>();
					Messaging.FirebaseMessagingService.Deliver(new Messaging.RemoteMessage(data, notification));
				}
			}
			catch (Exception e) when (e.Message != lastError) { Console.Error.WriteLine("[push] " + (lastError = e.Message)); }
			catch { }
		}

		static string Text(JsonElement e, string name) => e.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

		// The app's services, created as the system creates a declared service.
		internal static IEnumerable<T> Services<T>() where T : class =>
			AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => { try { return a.GetTypes(); } catch { return Type.EmptyTypes; } })
				.Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
				.Select(t => (T)Activator.CreateInstance(t));
	}
}

namespace Firebase.Iid
{
	public class FirebaseInstanceId
	{
		public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
		// A device keeps its token across launches, in its storage.
		public string Token { get; } = Kept(System.IO.Path.Combine(Xamarin.Essentials.DeviceHost.DataDirectory, "firebase-token"));

		static string Kept(string path)
		{
			if (!System.IO.File.Exists(path))
			{
				System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
				// This stub makes the token a random GUID kept in a local file. The real Firebase
				// Instance ID token is issued by Firebase's servers.
				System.IO.File.WriteAllText(path, Guid.NewGuid().ToString("N"));
			}
			return System.IO.File.ReadAllText(path);
		}

		// Tells the app's instance-id services that the token is (re)issued, as Firebase does on first start.
		public static void RefreshToken()
		{
			foreach (var service in FirebaseApp.Services<FirebaseInstanceIdService>())
				MainLoop.Post(service.OnTokenRefresh);
		}
	}

	public abstract class FirebaseInstanceIdService : Service
	{
		public virtual void OnTokenRefresh() { }
	}
}

namespace Firebase.Messaging
{
	public class RemoteMessage
	{
		readonly Notification notification;
		public RemoteMessage(IDictionary<string, string> data, Notification notification) { Data = data; this.notification = notification; }
		public IDictionary<string, string> Data { get; }
		public Notification GetNotification() => notification;

		public class Notification
		{
			public Notification(string title, string body) { Title = title; Body = body; }
			public string Title { get; }
			public string Body { get; }
		}
	}

	public abstract class FirebaseMessagingService : Service
	{
		public virtual void OnMessageReceived(RemoteMessage message) { }

		// A message for this device arrives: each messaging service of the app gets it on the main loop.
		public static void Deliver(RemoteMessage message)
		{
			foreach (var service in FirebaseApp.Services<FirebaseMessagingService>())
				MainLoop.Post(() => service.OnMessageReceived(message));
		}
	}
}

namespace WindowsAzure.Messaging
{
	public class Registration
	{
		public Registration(string registrationId) { RegistrationId = registrationId; }
		public string RegistrationId { get; }
	}

	// Registers the device with the hub: POST {Endpoint}/{hub path}/registrations {"pnsHandle","tags"}, answered with
	// {"registrationId"}; Endpoint comes from the connection string ("Endpoint=http://...;...").
	public class NotificationHub
	{
		static readonly HttpClient http = new HttpClient();
		readonly string url;

		public NotificationHub(string notificationHubPath, string connectionString, Context context)
		{
			var endpoint = (connectionString ?? "").Split(';').Select(p => p.Split(new[] { '=' }, 2))
				.FirstOrDefault(p => p.Length == 2 && p[0].Trim().Equals("Endpoint", StringComparison.OrdinalIgnoreCase))?[1].Trim()
				?? throw new ArgumentException("connection string has no Endpoint", nameof(connectionString));
			url = endpoint.TrimEnd('/') + "/" + Uri.EscapeDataString(notificationHubPath) + "/registrations";
		}

		public Registration Register(string pnsHandle, params string[] tags)
		{
			var body = JsonSerializer.Serialize(new { pnsHandle, tags });
			using var response = http.Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new StringContent(body, Encoding.UTF8, "application/json") });
			response.EnsureSuccessStatusCode();
			using var doc = JsonDocument.Parse(response.Content.ReadAsStream());
			return new Registration(doc.RootElement.GetProperty("registrationId").GetString());
		}
	}
}
