// Stand-in for the phone's user: runs one command a line against the phone and answers with what the screen shows.
using System;
using System.Reflection;
using System.Text;
using System.Threading;
using Xamarin.Essentials;

namespace FenroRio.Launcher
{
	public class Session
	{
		public readonly Phone Phone = new Phone();
		readonly StringBuilder events = new StringBuilder();
		string last;

		// For tests that load the program in an assembly load context of their own: starts it and hands back the command runner.
		public static Func<string, string> Open(string deviceDir, string variant)
		{
			DeviceHost.DataDirectory = deviceDir;
			if (variant != null)
			{
				var field = typeof(CompanyAppInfo).GetField(nameof(CompanyAppInfo.CompanyAppSelected));
				field.SetValue(null, Enum.Parse(field.FieldType, variant));
			}
			var session = new Session();
			var start = session.Start();
			return line => line == "" ? start : session.Run(line);
		}

		public string Start()
		{
			DeviceHost.Opened += what => { lock (events) events.AppendLine("[opens] " + what); };
			Android.Content.Context.ExternalActivityStarted += intent => { lock (events) events.AppendLine("[opens] " + (intent.Data?.ToString() ?? intent.Action)); };
			// The phone's own storage: the app's home (where its account is kept) lies in the device folder.
			Environment.SetEnvironmentVariable("HOME", DeviceHost.DataDirectory);
			Phone.Start();
			return Show(true);
		}

		string Show(bool force)
		{
			var text = Phone.Read().Text.ToString();
			string ev;
			lock (events) { ev = events.ToString(); events.Clear(); }
			var changed = force || text != last;
			last = text;
			return ev + (changed ? text : "");
		}

		public string Run(string line)
		{
			line = line.Trim();
			var cmd = line.Split(' ', 2);
			var arg = cmd.Length > 1 ? cmd[1] : "";
			bool ok = true;
			switch (cmd[0])
			{
				case "tap": ok = Phone.Until(() => Phone.Tap(arg)); break;
				case "type": ok = Phone.Until(() => Phone.Type(arg)); break;
				case "enter": ok = Phone.Until(() => Phone.Enter(arg)); break;
				case "back": Phone.Back(); break;
				case "menu": Phone.Menu(); break;
				case "network": Phone.Network(arg != "off"); break;
				case "screen": Phone.Settle(); return Show(true);
				case "wait": Thread.Sleep(int.TryParse(arg, out var ms) ? ms : 1000); break;
				case "waitfor": Phone.WaitFor(arg); return Show(true);
				case "": return "";
				default: return $"? {line}\n";
			}
			Phone.Settle();
			return (ok ? "" : $"? nothing to {cmd[0]}: {arg}\n") + Show(false);
		}
	}
}
