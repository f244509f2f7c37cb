// Stand-in for the phone's user: reads commands from standard input and prints the screen whenever it changes.
using System;

namespace FenroRio.Launcher
{
	public static class Program
	{
		public static void Main()
		{
			var session = new Session();
			Console.Write(session.Start());
			string line;
			while (!session.Phone.Finished && (line = Console.ReadLine()) != null && line.Trim() != "quit")
				Console.Write(session.Run(line));
		}
	}
}
