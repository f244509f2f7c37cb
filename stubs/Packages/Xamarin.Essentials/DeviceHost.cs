// Stand-in for the phone behind Xamarin.Essentials: network state, data folder, what "opens", and device requests asked through DialogHost.
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace Xamarin.Essentials
{
	public static class DeviceHost
	{
		static NetworkAccess networkAccess = NetworkAccess.Internet;
		static string dataDirectory;

		public static NetworkAccess NetworkAccess
		{
			get => networkAccess;
			set
			{
				if (networkAccess == value)
					return;
				networkAccess = value;
				Connectivity.OnChanged(value);
			}
		}

		public static string DataDirectory
		{
			get => dataDirectory ?? (dataDirectory = Environment.GetEnvironmentVariable("FENRORIO_DEVICE_DIR") ?? Path.Combine(Path.GetTempPath(), "fenrorio-device"));
			set => dataDirectory = value;
		}

		public static event Action<string> Opened;

		// What would open in another app goes to whoever shows the screen, else to the console.
		public static void Open(string what)
		{
			if (Opened != null)
				Opened(what);
			else
				Console.Out.WriteLine("[opens] " + what);
		}

		public static async Task<string> PickAsync(string message)
		{
			var dialog = DialogHost.Show("pick", null, message, new[] { "OK", "Cancelar" });
			return await dialog.Answer == "OK" ? dialog.Text : null;
		}

		internal static Location ParseLocation(string text)
		{
			var parts = text?.Split(',');
			return parts?.Length == 2
				&& double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
				&& double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lon)
				? new Location(lat, lon) : null;
		}

		internal static string Folder(string name)
		{
			var path = Path.Combine(DataDirectory, name);
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
