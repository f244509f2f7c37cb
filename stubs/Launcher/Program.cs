// Stand-in for the phone's user: reads commands from standard input and prints the screen whenever it changes.
using System;
using System.Threading;

namespace FenroRio.Launcher
{
	public static class Program
	{
		public static void Main()
		{
			var phone = new Phone();
			phone.Start();
			string last = null;
			void Show(bool force)
			{
				var text = phone.Read().Text.ToString();
				if (force || text != last)
					Console.WriteLine(text);
				last = text;
			}
			Show(true);
			string line;
			while (!phone.Finished && (line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				var cmd = line.Split(' ', 2);
				var arg = cmd.Length > 1 ? cmd[1] : "";
				bool ok = true;
				switch (cmd[0])
				{
					case "tap": ok = phone.Tap(arg); break;
					case "type": ok = phone.Type(arg); break;
					case "back": phone.Back(); break;
					case "menu": phone.Menu(); break;
					case "network": phone.Network(arg != "off"); break;
					case "screen": phone.Settle(); Show(true); continue;
					case "wait": Thread.Sleep(int.TryParse(arg, out var ms) ? ms : 1000); break;
					case "quit": return;
					case "": continue;
					default: Console.WriteLine($"? {line}"); continue;
				}
				if (!ok)
					Console.WriteLine($"? nothing to {cmd[0]}: {arg}");
				phone.Settle();
				Show(false);
			}
		}
	}
}
