/*
 * Passes WebView download requests to the Android DownloadManager, which saves the file into the
 * public Downloads folder and shows a notification while the download runs and after it completes.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Webkit;
using System;

namespace FenroRio.Droid.Renderers
{
    public class CustomDownloadListener : Java.Lang.Object, IDownloadListener
    {
        /// <summary>
        /// Kept from the constructor and used only to get the DownloadManager when a download
        /// starts.
        /// </summary>
        Context context;
        public CustomDownloadListener(Context _context)
        {
            context = _context;
        }

        public void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength)
        {
            // Any exception thrown while building or queuing the request is caught and ignored, so
            // the caller gets no error and no download is queued.
            try
            {
                DownloadManager.Request request = new DownloadManager.Request(Android.Net.Uri.Parse(url));
                // Lets the media scanner index the saved file once it is written.
                request.AllowScanningByMediaScanner();
                request.SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);
                // The file name is guessed from the URL and the mime type, since the
                // content-disposition header is not used.
                request.SetDestinationInExternalPublicDir(Android.OS.Environment.DirectoryDownloads, URLUtil.GuessFileName(url, null, mimetype));
                DownloadManager dm = DownloadManager.FromContext(context);
                // Enqueue returns at once, and the system service performs the transfer in the
                // background.
                dm.Enqueue(request);

            }
            catch (Exception)
            {

            }
        }
    }
}
