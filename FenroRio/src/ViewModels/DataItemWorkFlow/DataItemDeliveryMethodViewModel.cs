/*
 * Wizard step for delivery options. On arrival it takes the item from the navigation parameter,
 * turns InHands on and sets the title. NextCommand saves the item through DataItemService.Update.
 * Depending on the parameter's mode, it then pushes the group and subgroup page with the same item
 * or returns to the previous page; a failed save shows ErrorMessage instead.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Extensions;
using FenroRio.Resources;
using FenroRio.Services.DataItem;
using FenroRio.Services.Dialog;
using FenroRio.Views.DataItemWorkFlow;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenroRio.ViewModels.DataItemWorkFlow
{
    public class DataItemDeliveryMethodViewModel : DataItemBaseWorkFlow
    {
        public DataItemDeliveryMethodViewModel(DataItemService _dataItemService) : base(_dataItemService)
        {
        }

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // A parameter of another type makes the cast throw, while null falls back to a new
            // parameter holding a blank item.
            CurrentParameter = (DataItemWorkFlowParameter)parameter ?? new DataItemWorkFlowParameter();
            CurrentNewDataItem = CurrentParameter.CurrentDataItem;
            // This runs on every visit and replaces whatever InHands value the item already had;
            // it assumes DeliveryInfo is not null.
            CurrentNewDataItem.DeliveryInfo.InHands = true;
            ResetProps();
        }

        public void ResetProps()
        {
            PageTitle = "Formas de Entrega";
        }

        public RelayCommand NextCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    try
                    {
                        UserDialogService.ShowLoading("Aguarde...");
                        var item = await DataItemService.Update(CurrentNewDataItem);
                        // The save counts as successful only when the returned item has a
                        // non-empty Id. The returned item is not assigned back, so the next page
                        // receives the locally edited instance.
                        if (!string.IsNullOrEmpty(item?.Id))
                        {
                            if (CurrentParameter.IsNextAndBackMode)
                            {
                                await NavigationService.NavigateAsync(new DataItemGroupAndSubgroupPage(), new DataItemWorkFlowParameter()
                                {
                                    CurrentDataItem = CurrentNewDataItem
                                }, true);
                            }
                                
                            if (CurrentParameter.IsSaveMode)
                            {
                                await NavigateBack();
                            }
                                
                        }
                        else
                        {
                            await UserDialogService.AlertAsync("Ops!", ErrorMessage);
                        }
                    }
                    catch (Exception e)
                    {
                        await Services.Dialog.DialogExceptionService.Show(e);
                    }
                    finally
                    {
                        // Runs on every path, including the alert and exception paths, so the
                        // loading dialog never stays open.
                        UserDialogService.HideLoading();
                    }
                });
            }
        }
    }
}
