/*
 * Handles the logo step of a data item registration flow. On arrival it takes the data item from
 * the workflow parameter and clears the picked image. The user picks and edits an image from the
 * device. Leaving the page uploads a local image, saves the item and navigates onward. HasAddress
 * and HasPhone live on the instance, so for a saved company item successive departures lead to the
 * address page, then the phone page, then a thanks page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FenroRio.Constants;
using FenroRio.Core.Data.Enums;
using FenroRio.Services.Dialog;
using FenroRio.Services.NativeApiAccess;
using FenroRio.Views;
using Naylah.Core.Entities;
using Naylah.Xamarin.Services.NavigationService;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services;
using FenroRio.Services.DataItem;
using FenroRio.Services.Services;
using FenroRio.Services.User;
using FenroRio.ViewModels.Base;
using Naylah.Core.Exceptions;

namespace FenroRio.ViewModels.DataItemWorkFlow
{
    public class DataItemImageViewModel : DataItemBaseWorkFlow
    {
        private bool _hasAddress;

        public bool HasAddress
        {
            get => _hasAddress;
            set => Set(ref _hasAddress, value);
        }

        private bool _hasPhone;

        public bool HasPhone
        {
            get => _hasPhone;
            set => Set(ref _hasPhone, value);
        }

        private string _wideImagSelected;

        public string WideImageSelected
        {
            get => _wideImagSelected;
            set
            {
                Set(ref _wideImagSelected, value);
                RaisePropertyChanged(() => WideImageSelected);
            }
        }



        /// <summary>
        /// The service is only handed to the base workflow class.
        /// </summary>
        public DataItemImageViewModel(DataItemService _dataItemService) : base(_dataItemService)
        {

        }

        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            // A null parameter is replaced by a default one. The item edited below is the one the
            // parameter holds, not a copy made here.
            CurrentParameter = (DataItemWorkFlowParameter)parameter ?? new DataItemWorkFlowParameter();
            CurrentNewDataItem = CurrentParameter.CurrentDataItem;

            // The picked image is cleared on every visit, so LoadLastData uploads only an image
            // chosen during this visit.
            ResetProps();
        }



        /// <summary>
        /// Leaving the page is what triggers the upload and the next navigation; there is no
        /// separate confirm command.
        /// </summary>
        public override async Task OnNavigatedFromAsync()
        {
            await LoadLastData();
        }

        public void ResetProps()
        {
            PageTitle = "Selecione sua Logo / Marca";
            WideImageSelected = "";
        }

        public RelayCommand SelectImageCommand
        {
            get
            {
                // A new command instance is built each time this property is read.
                return new RelayCommand(async () =>
                {
                    try
                    {
                        // The editor's save callback writes the edited image path into the bound
                        // property and into the item's media data. The item carries the local path
                        // until an upload replaces it.
                        await MediaService.SelectImageFromDevice(false, new WithEditor()
                        {
                            CommandSave = new Command<string>((image) =>
                            {
                                WideImageSelected = image;
                                CurrentNewDataItem.MediaImageData.WideImageUri = WideImageSelected;
                            })

                        });


                    }
                    catch (Exception ex)
                    {
                        await DialogExceptionService.Show(ex);
                    }
                });
            }
        }


        public async Task LoadLastData()
        {
            try
            {
                // The loading indicator is hidden in the finally block, so it also closes after
                // the early returns and after errors.
                UserDialogService.ShowLoading("Aguarde, enviando dados...");

                //ENVIO E RESGATE DA URI NO AZURE
                if (!string.IsNullOrEmpty(WideImageSelected) && !WideImageSelected.Contains("http"))
                {
                    var blobUpload = await MediaService.BlobUpload(WideImageSelected);
                    // If the upload yields nothing, the item keeps the local path, but Update
                    // still runs.
                    if (!string.IsNullOrEmpty(blobUpload?.ToString()))
                    {
                        CurrentNewDataItem.MediaImageData.WideImageUri = blobUpload.ToString();
                        WideImageSelected = blobUpload.ToString();
                    }

                    //UPDATE DATA
                    var updated = await DataItemService.Update(CurrentNewDataItem);
                    // The saved item replaces the current one only when it comes back with a
                    // non-empty Id.
                    if (updated?.Id != null && !string.IsNullOrEmpty(updated.Id))
                        CurrentNewDataItem = updated;
                }


                // Only a saved company item goes through the address and phone steps; any other
                // item goes straight to the thanks page.
                if (CurrentNewDataItem?.Id != null && !string.IsNullOrEmpty(CurrentNewDataItem.Id) && CurrentNewDataItem.IsCompany)
                {
                    if (!HasAddress)
                    {
                        await UserDialogService.AlertAsync("Agora cadastre um endereço para " + CurrentNewDataItem.Description.Title);
                        await NavigationService.NavigateAsync(new AddressEditPage(),
                            new AddressEditParameter()
                            {
                                CurrentDataItem = CurrentNewDataItem
                            }, true);
                        // The flag is set after the navigation call, so the next departure skips
                        // the address step. The return skips the thanks page this time.
                        HasAddress = true;
                        return;
                    }

                    if (!HasPhone)
                    {
                        await UserDialogService.AlertAsync("Falta Pouco! Agora cadastre o telefone de " + CurrentNewDataItem.Description.Title);
                        // The phone page receives the closing message to show once the phone
                        // number is saved.
                        var param = new PhoneEditParameter
                        {
                            CurrentDataItem = CurrentNewDataItem,
                            ThanksPageMessage = "Sucesso! Agora é só aguardar, analisaremos o cadastro e entraremos em contato com você, somente após aprovação você podera adicionar os seus itens."
                        };
                        await NavigationService.NavigateAsync(new PhoneEditPage(),
                            param, true);
                        HasPhone = true;
                        return;
                    }
                }

                // This is reached for non-company items, items without an Id, or once both flags
                // are set.
                await NavigationService.NavigateAsync(new ThanksPage(),
                    new ThanksPageParameter()
                    {
                        Message = "Agora é só aguardar, seu cadastro passara por uma breve analise, e assim que aprovado você será comunicado e podera cadastrar os seus itens"
                    },
                    false);

               
            }
            catch (Exception ex)
            {
                // On any error the dialog is shown and no further navigation happens.
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                UserDialogService.HideLoading();
            }

        }
    }
}
