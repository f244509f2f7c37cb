/*
 * Shows the media of one data item as a gallery and lets the user add an image. Navigating to the
 * page first clears the lists, then stores the passed DataItem and copies its Medias into
 * DataItemImages. The first entry is selected; if there is none, the page alerts and goes back.
 * Adding an image runs device selection with a rectangular editor, and the editor's save command
 * confirms, uploads the image, creates the media record, puts it at the front of the item's Medias
 * and reloads, so the new image becomes the selected one.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.Commands.DataItem;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.DataItem;
using FenroRio.Services.NativeApiAccess;
using FenroRio.ViewModels.Base;
using Naylah.Core.Helpers;
using Naylah.Xamarin.Services.CrossCommunication;
using Naylah.Xamarin.Services.NavigationService;
using Naylah.Xamarin.UserDialogHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class ImageGalleryViewModel : FenroRioViewModelBase
    {
        #region Props

        private List<DataItemMedia> _dataItemImages;
        public List<DataItemMedia> DataItemImages
        {
            get { return _dataItemImages; }
            set { Set(ref _dataItemImages, value); }
        }


        private DataItemMedia _selectedDataItemImage;
        public DataItemMedia SelectedDataItemImage
        {
            get { return _selectedDataItemImage; }
            set { Set(ref _selectedDataItemImage, value); }
        }


        private DataItem _selectedDataItem;
        public DataItem SelectedDataItem
        {
            get { return _selectedDataItem; }
            set { Set(ref _selectedDataItem, value); }
        }
        #endregion


        #region Services
        public DataItemMediaService DataItemMediaService { get; set; }
        #endregion


        #region Constructors

        public ImageGalleryViewModel(DataItemMediaService _dataItemMediaService)
        {
            DataItemMediaService = _dataItemMediaService;
        }



        #endregion




        #region OnNavigated
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // This is a direct cast, so the parameter must be a DataItem or null.
            SelectedDataItem = (DataItem)parameter;
            await LoadData();
        }

        /// <summary>
        /// Runs before OnNavigatedToAsync, so the gallery is empty while the new item loads instead
        /// of showing the previous item's images.
        /// </summary>
        public override async Task OnNavigatingToAsync(object parameter, NavigationMode mode)
        {
            this.ResetProps();
        }


        #endregion

        #region Commands

        /// <summary>
        /// Each read builds a new command. The save command it hands to the editor receives the
        /// edited image as a string.
        /// </summary>
        public RelayCommand AddImageToGalleryCommand => new RelayCommand(async () => await MediaService.SelectImageFromDevice(true, new WithEditor() { CutType = CutType.Rectangle, CommandSave = new Xamarin.Forms.Command<string>(async (image) =>
        {
            try
            {
                if (String.IsNullOrEmpty(image)) return;

                // If the user declines the prompt, the method ends here and nothing is uploaded.
                if (!await UserDialogService.ConfirmAsync("Enviar imagem agora?")) return;


                using (var progress = Acr.UserDialogs.UserDialogs.Instance.Progress("Enviando Imagem..."))
                {


                    try
                    {
                        progress.Show();

                        // Progress is staged by hand: 35 before the upload and 85 once a URI comes
                        // back. The dialog is hidden in the finally below whether or not these
                        // steps succeed.
                        progress.PercentComplete = 35;

                        progress.Title = "Enviando imagem para a nuvem...";


                        var blobUri = await MediaService.BlobUpload(image);

                        // Only a non-empty blob URI leads to creating the media record; otherwise
                        // the page still reloads and the success toast still shows.
                        if (!String.IsNullOrEmpty(blobUri.ToString()))
                        {
                            progress.PercentComplete = 85;

                            progress.Title = "Atualizando DataItem...";

                            var r = await DataItemMediaService.Create(new CreateDataItemMediaCommand()
                            { SpecialMediaType = SpecialMedia.NotApplicable, ResourceUri = blobUri.ToString(), DataItemId = SelectedDataItem.Id, DataItemMediaType = DataItemMediaType.Image });

                            // Inserting at index 0 makes LoadData, which selects the first media,
                            // select this new image. The ?. skips the insert when Medias is null.
                            SelectedDataItem.Medias?.Insert(0, new DataItemMedia() { ResourceUri = r.ResourceUri });
                        }

                        await this.LoadData();

                        UserDialogService.Toast("Imagem Enviada com sucesso!");


                    }
                    catch (Exception ex)
                    {
                        // Failures in the upload or in creating the record are shown here; the
                        // outer catch covers the confirm prompt and anything before the progress
                        // dialog.
                        await Services.Dialog.DialogExceptionService.Show(ex);
                    }

                    finally { progress.Hide(); }
                }
            }
            catch (Exception ex)
            {
                await Services.Dialog.DialogExceptionService.Show(ex);
            }
            finally
            {
                UserDialogService.HideLoading();
            }
            
        }) }));
        #endregion


        #region supportive methods


        public async Task LoadData()
        {
            try
            {
               

                SetIsLoading(true);

                // ToList takes a snapshot, so later changes to Medias only show after another
                // LoadData. A null Medias throws here and the catch shows the exception.
                DataItemImages = SelectedDataItem.Medias.ToList();

                if (DataItemImages?.FirstOrDefault() != null)
                {
                    SelectedDataItemImage = DataItemImages.FirstOrDefault();
                }

                else
                {
                    // An item with no media gets an alert and the page navigates back, instead of
                    // showing an empty gallery.
                    await UserDialogService.AlertAsync("Nenhuma imagem cadastrada", "Sem Imagem");

                    await NavigationService.GoBack(false);
                }
            }
            catch (Exception ex)
            {
                await Services.Dialog.DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false);
            }
        }

        private void ResetProps()
        {
            // Sets a blank media object rather than null until LoadData picks the first real one.
            this.SelectedDataItemImage = new DataItemMedia();

            this.DataItemImages = new List<DataItemMedia>();
        }


        #endregion

    }

    /// <summary>
    /// Pairs a data item with a special media type.
    /// </summary>
    public class NavigatedImageType
    {
        public DataItem DataItem { get; set; }

        public SpecialMedia Type { get; set; }
    }
}
