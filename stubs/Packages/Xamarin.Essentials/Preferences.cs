// Stand-in for Xamarin.Essentials Preferences and FileSystem: values persist as JSON in DeviceHost.DataDirectory.
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;

namespace Xamarin.Essentials
{
	public static class Preferences
	{
		static readonly object gate = new object();
		static readonly DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Dictionary<string, string>), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });

		static string FilePath => Path.Combine(DeviceHost.Folder(""), "preferences.json");

		static Dictionary<string, string> Load()
		{
			if (!File.Exists(FilePath))
				return new Dictionary<string, string>();
			using (var stream = File.OpenRead(FilePath))
				return (Dictionary<string, string>)serializer.ReadObject(stream);
		}

		static string Get(string key)
		{
			lock (gate)
				return Load().TryGetValue(key, out var value) ? value : null;
		}

		public static string Get(string key, string defaultValue) => Get(key) ?? defaultValue;

		public static bool Get(string key, bool defaultValue) => bool.TryParse(Get(key), out var value) ? value : defaultValue;

		public static void Set(string key, bool value) => Set(key, value.ToString());

		public static void Set(string key, string value)
		{
			lock (gate)
			{
				var values = Load();
				values[key] = value;
				using (var stream = File.Create(FilePath))
					serializer.WriteObject(stream, values);
			}
		}
	}

	public static class FileSystem
	{
		public static string AppDataDirectory => DeviceHost.Folder("files");
		public static string CacheDirectory => DeviceHost.Folder("cache");
	}
}
