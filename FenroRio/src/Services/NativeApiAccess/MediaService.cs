using System;
using System.IO;
using System.Threading.Tasks;
using FenroRio.Services.Storage;
using FenroRio.ViewModels;
using FenroRio.Views;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace FenroRio.Services.NativeApiAccess
{
    public static class MediaService
    {
        /// <summary>
        /// Picks a photo on the device. With an editor, the photo opens in ImageEditorPage and the
        /// edited file reaches editor.CommandSave. Returns null when the user cancels.
        /// </summary>
        public static async Task<MediaFile> SelectImageFromDevice(bool option, WithEditor editor = null)
        {
            var file = await CrossMedia.Current.PickPhotoAsync();
            if (file != null && editor != null)
            {
                await App.Current.NavigationService.NavigateAsync(new ImageEditorPage(), new ImageEditorParameter
                {
                    ImageSource = ImageSource.FromFile(file.Path),
                    CutType = editor.CutType,
                    Command = editor.CommandSave
                });
            }
            return file;
        }

        /// <summary>
        /// Uploads the local file to blob storage through a write address issued by the backend and
        /// returns its public address.
        /// </summary>
        public static async Task<Uri> BlobUpload(string localPath)
        {
            var extension = Path.GetExtension(localPath).TrimStart('.').ToLowerInvariant();
            var sasUri = await App.Resolve<StorageService>().GetSasUriForStorageFile(Guid.NewGuid() + "." + extension, extension);
            using (var stream = File.OpenRead(localPath))
                return (await StorageExtensions.UploadToBlob(stream, sasUri, "image/" + (extension == "jpg" ? "jpeg" : extension))).Uri;
        }
    }
}
