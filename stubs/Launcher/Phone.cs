// Stand-in for the phone: starts the Android application and its launcher activity, pumps the main loop, and acts as the user.
using System;
using System.Linq;
using System.Reflection;
using Acr.UserDialogs;
using Android.App;
using Android.Runtime;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace FenroRio.Launcher
{
	public class Phone
	{
		public Activity Activity;
		Page shown;

		public void Start()
		{
			// As on Android, the personal folder (where the app keeps its SQLite database) is the app's files folder.
			System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", FileSystem.AppDataDirectory);
			var droid = typeof(FenroRio.Droid.MainActivity).Assembly;
			var appType = droid.GetTypes().First(t => t.IsSubclassOf(typeof(Android.App.Application)));
			var app = (Android.App.Application)Activator.CreateInstance(appType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
			app.OnCreate();
			Plugin.PushNotification.CrossPushNotification.Platform = () => { Firebase.Iid.FirebaseInstanceId.RefreshToken(); return Firebase.Iid.FirebaseInstanceId.Instance.Token; };
			var main = droid.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			// The host shows a page's DisplayAlert as a dialog, as the platform's activity does.
			MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.AlertArguments>(this, Page.AlertSignalName, async (p, a) =>
				a.SetResult(a.Accept == null ? await UserDialogs.Instance.AlertAsync(a.Message, a.Title, a.Cancel).ContinueWith(_ => false) : await UserDialogs.Instance.ConfirmAsync(a.Message, a.Title, a.Accept, a.Cancel)));
			Activity = Activity.Launch(main);
			Settle();
		}

		public bool Finished => Activity == null || Activity.IsFinishing;

		// Runs the main loop until it has had nothing to do for quietMs and no loading dialog or refreshing list is up (for at
		// most 5 s more), and keeps page and row appearance as a platform does (the screen shows whole lists, so rows that a
		// list adds when its last row appears are shown too, up to ten rounds).
		public void Settle(int quietMs = 400)
		{
			var busyUntil = DateTime.UtcNow.AddSeconds(5);
			do MainLoop.RunUntilIdle(quietMs, 60000);
			while (Screen.Read().Busy && DateTime.UtcNow < busyUntil);
			Appear();
			for (int round = 0; round < 10 && ShowRows(Screen.Read()); round++)
			{
				MainLoop.RunUntilIdle(Math.Min(quietMs, 300), 60000);
				Appear();
			}
		}

		static bool ShowRows(Screen s)
		{
			if (s.Appearing.Count > 0)
				MainLoop.Post(() => s.Appearing.ForEach(a => a()));
			return s.Appearing.Count > 0;
		}

		void Appear()
		{
			var page = Screen.VisiblePage();
			if (page == shown)
				return;
			if (shown != null)
				((IPageController)shown).SendDisappearing();
			shown = page;
			if (page != null)
			{
				((IPageController)page).SendAppearing();
				// A shown page has its platform: alerts it queued until then are shown now.
				typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(page, true);
				MainLoop.RunUntilIdle(300, 60000);
			}
		}

		public Screen Read()
		{
			var s = Screen.Read();
			foreach (var n in NotificationManager.Posted)
			{
				var note = n;
				s.Targets.Add(new Target { Kind = "notification", Text = n.Title, Tap = () => NotificationManager.Tap(note) });
				s.Text.AppendLine($"[Notification {n.Title}: {n.Text}]");
			}
			return s;
		}

		// Waits until the screen shows the text (or the time runs out); returns the last screen.
		public Screen WaitFor(string text, int timeoutMs = 20000)
		{
			var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
			while (true)
			{
				MainLoop.RunUntilIdle(100, 5000);
				Appear();
				var s = Read();
				if (s.Text.ToString().IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0 || DateTime.UtcNow > end)
					return s;
				ShowRows(s);
				MainLoop.WaitForWork(100);
			}
		}

		// A user looks for what to act on until it shows, for a few seconds.
		public bool Until(Func<bool> act, int timeoutMs = 3000)
		{
			var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
			while (!act())
			{
				if (DateTime.UtcNow > end)
					return false;
				MainLoop.RunUntilIdle(100, 5000);
				Appear();
				MainLoop.WaitForWork(100);
			}
			return true;
		}

		public bool Tap(string text)
		{
			var targets = Read().Targets.Where(t => t.Tap != null).ToList();
			bool Eq(string a) => string.Equals(a?.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase);
			var target = targets.FirstOrDefault(t => Eq(t.Text))
				?? targets.FirstOrDefault(t => t.Text != null && t.Text.Split(" | ").Any(Eq))
				?? targets.FirstOrDefault(t => t.Text != null && t.Text.IndexOf(text.Trim(), StringComparison.OrdinalIgnoreCase) >= 0);
			if (target == null)
				return false;
			MainLoop.Post(target.Tap);
			return true;
		}

		// "type FIELD TEXT": the field is the longest entry name (placeholder or label) that the line starts with.
		public bool Type(string fieldAndText)
		{
			var target = Read().Targets.Where(t => t.Type != null && t.Text.Length > 0 && fieldAndText.StartsWith(t.Text + " ", StringComparison.OrdinalIgnoreCase))
				.OrderByDescending(t => t.Text.Length).FirstOrDefault()
				?? Read().Targets.FirstOrDefault(t => t.Type != null && t.Kind == "dialog");
			if (target == null)
				return false;
			var text = fieldAndText.StartsWith(target.Text + " ", StringComparison.OrdinalIgnoreCase) ? fieldAndText.Substring(target.Text.Length + 1) : fieldAndText;
			MainLoop.Post(() => target.Type(text));
			return true;
		}

		// "enter FIELD": the keyboard's return key in that entry.
		public bool Enter(string field)
		{
			var target = Read().Targets.FirstOrDefault(t => t.Enter != null && string.Equals(t.Text, field.Trim(), StringComparison.OrdinalIgnoreCase));
			if (target != null)
				MainLoop.Post(target.Enter);
			return target != null;
		}

		public void Back() => MainLoop.Post(() => Activity.Current?.OnBackPressed());

		public void Menu() => MainLoop.Post(() =>
		{
			if (Xamarin.Forms.Application.Current?.MainPage is MasterDetailPage md)
				md.IsPresented = true;
		});

		public void Network(bool on) => MainLoop.Post(() => DeviceHost.NetworkAccess = on ? NetworkAccess.Internet : NetworkAccess.None);
	}
}
