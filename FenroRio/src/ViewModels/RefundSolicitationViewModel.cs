/*
 * Edits a refund (cancellation) solicitation received as the navigation parameter. Saving first
 * validates: a description is required, and then the user must confirm the cancellation. A
 * solicitation without an Id is created using the current user, the application's DataStoreId and
 * the Solicitado status, and the page closes on success. One with an Id is updated with its
 * description and status, and the page stays open. A null result from the service is reported as a
 * failure.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.Commands.FinancialRequest;
using FenroRio.Core.Data.Commands.Solicitation;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Dialog;
using FenroRio.Services.Solicitation;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class RefundSolicitationViewModel : FenroRioViewModelBase
    {
        private RefundSolicitationService refundService;

        public RefundSolicitationViewModel(RefundSolicitationService _refundService) : base()
        {
            refundService = _refundService;
        }

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // The direct cast throws for a parameter that is neither a RefundSolicitation nor
            // null, and it runs outside LoadData's try block.
            await LoadData((RefundSolicitation)parameter);
        }

        private async Task LoadData(RefundSolicitation solicitation)
        {
            try
            {
                SetIsLoading(true);
                ResetProps();

                // The navigation object itself becomes the edited instance, so bound edits change
                // it directly.
                CurrentSolicitation = solicitation;

            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false);
            }
        }

        private async Task SaveSolicitation()
        {
            try
            {
                // Validation and its dialogs run before the loading flag is raised. An early
                // return still passes through finally.
                if (!await Validate())
                {
                    return;
                }

                SetIsLoading(true);

                // A null or empty Id marks a solicitation not yet stored, so it is created instead
                // of updated.
                if (string.IsNullOrEmpty(CurrentSolicitation.Id))
                {
                    // create
                    var solicitation = await refundService.Create(new RefundSolicitationCreateCommand
                    {
                        ApplicationUserId = CurrentApplicationUser.Id,
                        Description = CurrentSolicitation.Description,
                        DataStoreId = CurrentApplication.DataStoreId,
                        FinancialRequestId = CurrentSolicitation.FinancialRequestId,
                        Status = RefundSolicitation.SolicitationStatus.Solicitado,
                    });

                    // The service's null result means failure; only a non-null result closes the
                    // page.
                    if (solicitation != null)
                    {
                        await UserDialogService.AlertAsync("Solicitação de cancelamento criada com sucesso", "Cancelamento");
                        await NavigateBack();
                    }
                    else
                    {
                        await UserDialogService.AlertAsync("Não foi possível realizar o cancelamento, por favor tente novamente mais tarde", "Cancelamento");
                    }
                }
                else
                {
                    // update
                    var solicitation = await refundService.Update(new RefundSolicitationUpdateCommand
                    {
                        Description = CurrentSolicitation.Description,
                        Id = CurrentSolicitation.Id,
                        Status = CurrentSolicitation.Status,
                    });

                    // After an update the page stays open so the user can keep editing.
                    if (solicitation != null)
                    {
                        await UserDialogService.AlertAsync("Solicitação de cancelamento atualizada com sucesso", "Cancelamento");
                    }
                    else
                    {
                        await UserDialogService.AlertAsync("Não foi possível atualizar a solicitação, por favor tente novamente mais tarde", "Cancelamento");
                    }
                }
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false);
            }
        }

        private async Task<bool> Validate()
        {
            // Messages accumulate, one per failed check, each ending with a newline, and are shown
            // together in a single alert.
            var error = string.Empty;

            if (string.IsNullOrEmpty(CurrentSolicitation.Description))
            {
                error += "Necessário informar o motivo do cancelamento\n";
            }

            // validate and send response message
            if (string.IsNullOrEmpty(error))
            {
                // With no errors, the result is the user's answer to the confirmation, so
                // cancelling it stops the save.
                return await UserDialogService.ConfirmAsync(new ConfirmConfig { Message = "Deseja realmente cancelar este pedido?", Title = "Cancelar pedido" });
            }
            else
            {
                // On errors no confirmation is asked and the save is abandoned.
                await UserDialogService.AlertAsync(error, "Validação");
                return false;
            }
        }

        private void ResetProps()
        {
            
        }

        /// <summary>
        /// Each read builds a new command, and its async lambda is not awaited by Execute.
        /// </summary>
        public RelayCommand SaveSolicitationCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    await SaveSolicitation();
                });
            }
        }

        #region props

        private RefundSolicitation _currentSolicitation;
        public RefundSolicitation CurrentSolicitation
        {
            get
            {
                return _currentSolicitation;
            }
            set
            {
                Set(ref _currentSolicitation, value);
            }
        }

        #endregion
    }
}
