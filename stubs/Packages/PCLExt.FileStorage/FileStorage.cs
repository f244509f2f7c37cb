// Stand-in for PCLExt.FileStorage: files are created and written with System.IO.
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PCLExt.FileStorage
{
	public enum CreationCollisionOption { ReplaceExisting }

	public interface IFile
	{
		string Path { get; }
		Task WriteAllBytesAsync(byte[] bytes, CancellationToken cancellationToken = default(CancellationToken));
	}
}

namespace PCLExt.FileStorage.Folders
{
	public class LocalRootFolder
	{
		string Path => Xamarin.Essentials.FileSystem.AppDataDirectory;

		public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default(CancellationToken))
		{
			var path = System.IO.Path.GetFullPath(System.IO.Path.Combine(Path, desiredName));
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
			File.WriteAllBytes(path, new byte[0]);
			return Task.FromResult<IFile>(new LocalFile(path));
		}

		class LocalFile : IFile
		{
			public LocalFile(string path) => Path = path;

			public string Path { get; }

			public Task WriteAllBytesAsync(byte[] bytes, CancellationToken cancellationToken = default(CancellationToken))
			{
				File.WriteAllBytes(Path, bytes);
				return Task.CompletedTask;
			}
		}
	}
}
