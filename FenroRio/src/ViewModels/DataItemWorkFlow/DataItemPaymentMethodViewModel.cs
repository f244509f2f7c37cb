/*
 * Handles the workflow step where the user picks the accepted payment methods for a DataItem. On
 * arrival it takes the item from the workflow parameter and marks money and credit card as
 * accepted. NextCommand first checks that at least one option is marked, then saves through
 * DataItemService. After a save that returns an Id, it goes on to the delivery-method page in
 * next-and-back mode or back in save mode.
 */
using Naylah.Xamarin.Services.NavigationService;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Command;
using FenroRio.Common.Response.DataItem;
using FenroRio.Constants;
using FenroRio.Core.Data.DataModels;
using FenroRio.Core.Data.Enums;
using FenroRio.Services.DataItem;
using FenroRio.Services.Dialog;
using FenroRio.Views.DataItemWorkFlow;
using System;
using System.Threading.Tasks;

namespace FenroRio.ViewModels.DataItemWorkFlow
{
    /// <summary>
    /// Workflow step where the user picks the accepted payment methods; on success it moves on or
    /// goes back depending on the mode.
    /// </summary>
    public class DataItemPaymentMethodViewModel : DataItemBaseWorkFlow
    {



        /// <summary>
        /// Hands the service to the base workflow class, which exposes it as DataItemService.
        /// </summary>
        public DataItemPaymentMethodViewModel(DataItemService _dataItemService) : base(_dataItemService)
        {

        }


        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            try
            {
                // The finally block below clears the loading state even if the cast or the payment
                // defaults throw.
                SetIsLoading(true, "");
                // A parameter of any other type throws on the cast and is reported by the catch
                // below.
                CurrentParameter = (DataItemWorkFlowParameter)parameter ?? new DataItemWorkFlowParameter();
                CurrentNewDataItem = CurrentParameter.CurrentDataItem;
                //PREENCHENDO DE ACORDO COM A PADRÃO
                CurrentNewDataItem.PaymentInfo.AcceptMoney = true;
                // Both flags are forced to true on every arrival, overwriting whatever the saved
                // item held, so even an edit in save mode starts with these two checked.
                CurrentNewDataItem.PaymentInfo.AcceptsCreditCard = true;
                ResetProps();
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false, "");
            }
        }



        public void ResetProps()
        {
            PageTitle = "Formas de Pagamento";
        }

        /// <summary>
        /// Saves before navigating: nothing moves on unless the server returns the item with an id.
        /// </summary>
        public RelayCommand NextCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    // Validation runs before the try block, so its alert appears without the
                    // loading indicator.
                    if (!await ValidatedNext())
                        return;

                    try
                    {
                        UserDialogService.ShowLoading("Aguarde...");
                        var updated = await DataItemService.Update(CurrentNewDataItem);
                        // A null result or an empty Id counts as a failed save. The user stays on
                        // this page, and the finally block still hides the loading indicator.
                        if (updated?.Id == null || string.IsNullOrEmpty(updated.Id))
                        {
                            await UserDialogService.AlertAsync("Ops!", ErrorMessage);
                            return;
                        }

                        //META
                        if (CurrentParameter.IsNextAndBackMode)
                        {
                            // The next step receives a fresh parameter carrying only the item, not
                            // the current parameter object.
                            await NavigationService.NavigateAsync(new DataItemDeliveryMethodPage(), new DataItemWorkFlowParameter()
                            {
                                CurrentDataItem = CurrentNewDataItem
                            }, false);
                        }
                        //SAVE
                        if (CurrentParameter.IsSaveMode)
                        {
                            // The two mode checks are independent ifs, so if both modes report
                            // true, the forward navigation and NavigateBack both run.
                            await NavigateBack();
                        }

                    }
                    catch (Exception ex)
                    {
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        UserDialogService.HideLoading();
                    }
                });
            }
        }

        /// <summary>
        /// Returns true when at least one payment option is marked; otherwise it shows the
        /// collected messages and returns false.
        /// </summary>
        private async Task<bool> ValidatedNext()
        {
            // Messages accumulate here, one per failed rule. An empty string means the input
            // passed.
            var msg = "";

            if (!CurrentNewDataItem.PaymentInfo.IsAnyCheckMarked)
            {
                msg += "Selecione ao menos uma opção como forma de pagamento\n";
            }

          
            if (!string.IsNullOrEmpty(msg))
            {
                await UserDialogService.AlertAsync(msg, "Ops! Parece que faltou algo");
            }


            return string.IsNullOrEmpty(msg);
        }

       
    }
}
