// Stand-in for Xam.Plugin.Media: a photo is picked by typing its file path in a "pick" dialog.
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Media.Abstractions
{
	public class MediaFile
	{
		public MediaFile(string path) => Path = path;

		public string Path { get; }
	}
}

namespace Plugin.Media
{
	public class CrossMedia
	{
		public static CrossMedia Current { get; } = new CrossMedia();

		public async Task<MediaFile> PickPhotoAsync()
		{
			var path = await DeviceHost.PickAsync("Escolha uma foto (caminho do arquivo)");
			return string.IsNullOrWhiteSpace(path) ? null : File.Exists(path) ? new MediaFile(System.IO.Path.GetFullPath(path)) : throw new FileNotFoundException("Arquivo não encontrado", path);
		}
	}
}
