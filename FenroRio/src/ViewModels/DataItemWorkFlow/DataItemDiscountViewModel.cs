/*
 * Wizard step for the item's discount. On arrival it copies the stored discount percent into a
 * bindable property. NextCommand writes that value back into the item's Price and saves through
 * DataItemService.Update. Depending on the parameter's mode, it then pushes the group and subgroup
 * page with the same item or returns to the previous page; a failed save shows ErrorMessage.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using FenroRio.Services.DataItem;
using FenroRio.Views.DataItemWorkFlow;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Threading.Tasks;

namespace FenroRio.ViewModels.DataItemWorkFlow
{
    public class DataItemDiscountViewModel : DataItemBaseWorkFlow
    {
        /// <summary>
        /// Edits are held here and reach the item only when NextCommand runs, so leaving the page
        /// another way keeps the stored discount.
        /// </summary>
        private decimal _discountPercent;

        public DataItemDiscountViewModel(DataItemService _dataItemService) : base(_dataItemService)
        {
        }

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            CurrentParameter = (DataItemWorkFlowParameter)parameter ?? new DataItemWorkFlowParameter();
            CurrentNewDataItem = CurrentParameter.CurrentDataItem;
            ResetProps();
        }

        public void ResetProps()
        {
            PageTitle = "Desconto";
            // Falls back to 0 when either the item or its Price is null; for example, an item with
            // no Price shows a discount of 0.
            DiscountPercent = CurrentNewDataItem?.Price?.DiscountPercent ?? 0;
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
                        // The value is copied before Update so the save includes it. A null Price
                        // throws here, and the catch block reports it while finally closes the
                        // loading dialog.
                        CurrentNewDataItem.Price.DiscountPercent = DiscountPercent;
                        var item = await DataItemService.Update(CurrentNewDataItem);
                        // The save counts as successful only when the returned item has a
                        // non-empty Id. The returned item is not assigned back, so the next page
                        // receives the local instance.
                        if (!string.IsNullOrEmpty(item?.Id))
                        {
                            if (CurrentParameter.IsNextAndBackMode)
                            {
                                await NavigationService.NavigateAsync(new DataItemGroupAndSubgroupPage(), new DataItemWorkFlowParameter()
                                {
                                    CurrentDataItem = CurrentNewDataItem
                                }, true);
                            }
                               
                            // Mode holds a single value, so at most one of these two branches
                            // runs.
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
                        UserDialogService.HideLoading();
                    }
                });
            }
        }

        public decimal DiscountPercent
        {
            get
            {
                return _discountPercent;
            }
            set
            {
                Set(ref _discountPercent, value);
            }
        }

    }
}
