// Stand-in for Xam.Plugin.DownloadManager: downloads over HTTP into DeviceHost.DataDirectory/Download and reports the status.
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Plugin.DownloadManager.Abstractions;
using Xamarin.Essentials;

namespace Plugin.DownloadManager.Abstractions
{
	public enum DownloadFileStatus { INITIALIZED, RUNNING, COMPLETED, FAILED }

	public interface IDownloadFile : INotifyPropertyChanged
	{
		string DestinationPathName { get; }
		DownloadFileStatus Status { get; }
	}

	public interface IDownloadManager
	{
		IDownloadFile CreateDownloadFile(string url);
		void Start(IDownloadFile file, bool mobileNetworkAllowed = true);
	}
}

namespace Plugin.DownloadManager
{
	public class CrossDownloadManager : IDownloadManager
	{
		static readonly HttpClient http = new HttpClient();

		public static IDownloadManager Current { get; } = new CrossDownloadManager();

		public IDownloadFile CreateDownloadFile(string url) => new DownloadFile(url);

		/// <summary>
		/// mobileNetworkAllowed is ignored here. The real manager can keep a download off mobile
		/// networks when it is false.
		/// </summary>
		public void Start(IDownloadFile file, bool mobileNetworkAllowed = true) => Task.Run(() => ((DownloadFile)file).Run());

		class DownloadFile : IDownloadFile
		{
			public DownloadFile(string url) => Url = url;

			public string Url { get; }
			public string DestinationPathName { get; private set; }
			public DownloadFileStatus Status { get; private set; }
			public event PropertyChangedEventHandler PropertyChanged;

			void SetStatus(DownloadFileStatus status) => MainThread.BeginInvokeOnMainThread(() =>
			{
				Status = status;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Status)));
			});

			internal async Task Run()
			{
				try
				{
					SetStatus(DownloadFileStatus.RUNNING);
					if (DeviceHost.NetworkAccess == NetworkAccess.None)
						throw new HttpRequestException();
					var bytes = await http.GetByteArrayAsync(Url);
					var name = Path.GetFileName(new Uri(Url).LocalPath);
					var path = Path.Combine(DeviceHost.Folder("Download"), string.IsNullOrEmpty(name) ? Guid.NewGuid().ToString("N") : name);
					File.WriteAllBytes(path, bytes);
					DestinationPathName = path;
					SetStatus(DownloadFileStatus.COMPLETED);
				}
				catch (Exception)
				{
					SetStatus(DownloadFileStatus.FAILED);
				}
			}
		}
	}
}
