// Stand-in for Xamarin.FFImageLoading(.Forms, .Transformations): an Image that loads its source (with retries and a cache) and raises DownloadStarted, then Success or Error.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using FFImageLoading.Forms.CachedImageEvents;
using FFImageLoading.Work;
using ErrorEventArgs = FFImageLoading.Forms.CachedImageEvents.ErrorEventArgs;
using Xamarin.Forms;

namespace FFImageLoading.Work
{
    public interface ITransformation { }
}

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : Work.ITransformation { }
}

namespace FFImageLoading.Forms.CachedImageEvents
{
    public class SuccessEventArgs : EventArgs { }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(Exception exception) => Exception = exception;
        public Exception Exception { get; }
    }

    public class DownloadStartedEventArgs : EventArgs { }
}

namespace FFImageLoading.Forms.Droid
{
    public static class CachedImageRenderer
    {
        /// <summary>
        /// Does nothing here. The real Init registers the Android renderer.
        /// </summary>
        public static void Init(bool? enableFastRenderer) { }
    }
}

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        static readonly HttpClient http = new HttpClient();
        static readonly ConcurrentDictionary<Uri, DateTime> cache = new ConcurrentDictionary<Uri, DateTime>();

        public ImageSource LoadingPlaceholder { get; set; }
        public ImageSource ErrorPlaceholder { get; set; }
        /// <summary>
        /// Transformations, downsampling and placeholders are stored but never applied in this
        /// stub, unlike the real control.
        /// </summary>
        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();
        public bool DownsampleToViewSize { get; set; }
        public double DownsampleHeight { get; set; }
        public bool DownsampleUseDipUnits { get; set; }
        public bool FadeAnimationEnabled { get; set; } = true;
        public TimeSpan? CacheDuration { get; set; }
        public bool? TransformPlaceholders { get; set; }
        public int RetryCount { get; set; }
        public int RetryDelay { get; set; } = 250;
        public bool BitmapOptimizations { get; set; }

        public event EventHandler<SuccessEventArgs> Success;
        public event EventHandler<ErrorEventArgs> Error;
        public event EventHandler<DownloadStartedEventArgs> DownloadStarted;

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == SourceProperty.PropertyName) Load(Source);
        }

        async void Load(ImageSource source)
        {
            if (source == null || source.IsEmpty) return;
            DownloadStarted?.Invoke(this, new DownloadStartedEventArgs());
            Exception error = null;
            for (int attempt = 0; attempt <= RetryCount; attempt++)
            {
                try
                {
                    await Fetch(source);
                    error = null;
                    break;
                }
                catch (Exception e)
                {
                    error = e;
                    if (attempt < RetryCount) await Task.Delay(RetryDelay);
                }
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                if (source != Source) return;
                if (error == null) Success?.Invoke(this, new SuccessEventArgs());
                else Error?.Invoke(this, new ErrorEventArgs(error));
            });
        }

        async Task Fetch(ImageSource source)
        {
            switch (source)
            {
                case UriImageSource uri:
                    if (cache.TryGetValue(uri.Uri, out var until) && until > DateTime.UtcNow) return;
                    // Any host other than loopback always fails in this stub, while the real
                    // control downloads from any host.
                    if (!uri.Uri.IsLoopback) throw new HttpRequestException($"Only loopback hosts are reachable: {uri.Uri.Host}");
                    if ((await http.GetByteArrayAsync(uri.Uri)).Length == 0) throw new InvalidDataException($"Empty image: {uri.Uri}");
                    cache[uri.Uri] = DateTime.UtcNow + (CacheDuration ?? TimeSpan.FromDays(30));
                    break;
                case FileImageSource file when Path.IsPathRooted(file.File) && !File.Exists(file.File):
                    throw new FileNotFoundException(file.File);
                case StreamImageSource stream:
                    using (var data = await stream.Stream(CancellationToken.None))
                        if (data == null) throw new InvalidDataException("Empty image stream");
                    break;
            }
        }
    }
}
