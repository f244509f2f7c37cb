/*
 * Saves or downloads files and opens them. DownloadFile starts a transfer through the download
 * manager plugin and, once the status reports completion, opens the finished file by its path.
 * SaveFile checks storage permission, writes a memory stream into a directory chosen by
 * DirectoryType and can open the result. Download failures are swallowed; SaveFile shows them in a
 * dialog and returns an empty string.
 */
using Acr.UserDialogs;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Dialog;
using FenroRio.Services.NativeApiAccess;
using FenroRio.Views.Pages;
using PCLExt.FileStorage;
using PCLExt.FileStorage.Folders;
using Plugin.DownloadManager;
using Plugin.Permissions.Abstractions;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenroRio.Helpers
{
    public static class FileHelper
    {
        public static void DownloadFile(string url)
        {
            try
            {
                var manager = CrossDownloadManager.Current;
                var file = manager.CreateDownloadFile(url);
                manager.Start(file);
                // Each property change of the started file reaches File_PropertyChanged, which
                // only acts on Status.
                file.PropertyChanged += File_PropertyChanged;
            }
            catch (System.Exception)
            {

            }
        }

        private static async void File_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Plugin.DownloadManager.Abstractions.IDownloadFile.Status))
            {
                var downloadFile = (Plugin.DownloadManager.Abstractions.IDownloadFile)sender;

                // Only the COMPLETED status opens the file: the destination path is turned into a
                // Uri and handed to the platform, and any exception there is ignored.
                if (downloadFile != null && downloadFile.Status == Plugin.DownloadManager.Abstractions.DownloadFileStatus.COMPLETED)
                {
                    try
                    {
                        var path = downloadFile.DestinationPathName;
                        Device.OpenUri(new System.Uri(path));
                    }
                    catch (System.Exception)
                    {

                    }



                }
            }
        }


        public enum DirectoryType { Downloads, Documents, Images };
        public static async Task<string> SaveFile(MemoryStream fileStream, string fileName, DirectoryType directoryType, bool openFile = true)
        {
            try
            {
                var permissionResult = await PermissionService.CheckPermission(Permission.Storage);

                // A denied permission returns an empty string, the same value a failure returns,
                // so callers test for empty to learn that nothing was saved.
                if (!permissionResult)
                {
                    return string.Empty;
                }

                var fileService = App.Resolve<IFileService>();
                var directoryPath = fileService.GetDirectoryPath(directoryType);

                var localRootFolder = new LocalRootFolder();

                string filePath = $"{directoryPath}/{fileName}";

                // ReplaceExisting overwrites a file of the same name in that directory.
                IFile fileToCreate = await localRootFolder.CreateFileAsync(filePath, CreationCollisionOption.ReplaceExisting);

                // ToArray copies the whole stream regardless of its Position.
                await fileToCreate.WriteAllBytesAsync(fileStream.ToArray());

                if (openFile)
                {
                    // The file is opened with the PDF MIME type, whatever its name.
                    fileService.OpenFile(fileToCreate.Path, "application/pdf");
                }
                 
                return fileToCreate.Path;
            }
            catch (System.Exception ex)
            {
                await DialogExceptionService.Show(ex);
                return string.Empty;
            }
        }
    }
}
