/*
 * Resolves public external storage folders and opens a file in another app through a FileProvider
 * content URI.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Content;
using FenroRio.Helpers;
using FenroRio.Services.NativeApiAccess;
using Xamarin.Forms;

namespace FenroRio.Droid.Services
{
    public class FileService : IFileService
    {
        public string GetDirectoryPath(FileHelper.DirectoryType directoryType)
        {
            var LocalDirectory = string.Empty;
            // Downloads and any value not listed share the default branch, so unknown directory
            // types resolve to the Downloads folder.
            switch (directoryType)
            {
                case FileHelper.DirectoryType.Documents:
                    LocalDirectory = Environment.DirectoryDocuments;
                    break;
                case FileHelper.DirectoryType.Downloads:
                default:
                    LocalDirectory = Environment.DirectoryDownloads;
                    break;
                case FileHelper.DirectoryType.Images:
                    LocalDirectory = Environment.DirectoryPictures;
                    break;
            }

            var path = Environment.GetExternalStoragePublicDirectory(LocalDirectory).Path;
            return path;
        }

        public void OpenFile(string filePath, string fileType)
        {
            Java.IO.File file = new Java.IO.File(filePath);
            // The authority is the package name plus ".fileprovider", e.g. "com.app.fileprovider"
            // for package "com.app". GetUriForFile throws if no provider with that authority is
            // declared.
            var authority = string.Format("{0}.fileprovider", App.AppInfo.Info.PackageName);
            var uri = FileProvider.GetUriForFile(MainActivity.Instance, authority, file);
            // An ACTION_VIEW intent with the given MIME type lets the system choose a viewer, and
            // the grant-read flag lets that app open the content URI.
            Intent intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(uri, fileType);
            intent.SetFlags(ActivityFlags.ClearWhenTaskReset | ActivityFlags.NewTask);
            intent.SetFlags(ActivityFlags.GrantReadUriPermission);
            MainActivity.Instance.StartActivity(intent);
        }
    }
}
