/*
 * Backs the page that creates or edits a single vaccination record for a pet item. Navigation
 * passes in the VaccinationCard to edit, and its nullable weight and dose are copied into the text
 * properties PetWeight and Dose that the form binds to. Saving validates the vaccine name and
 * parses those texts back into decimals on the card. It then calls Create when the card has no Id
 * and Update otherwise, and leaves the page only on a non-null result. Deleting asks for
 * confirmation first, and both actions hide their loading dialog in a finally block.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.DataItem;
using FenroRio.Services.DataStore;
using FenroRio.Services.Dialog;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class VaccinationCardCreateViewModel : FenroRioViewModelBase
    {
        
        /// <summary>
        /// Set by the constructor; performs the create, update and delete calls for the card.
        /// </summary>
        VaccinationCardService vaccinationCardService;
        DataItemService dataItemService;

        private VaccinationCard _currentVaccinationCard;
        /// <summary>
        /// Text mirrors of the card's decimal fields, so the entry can hold partial or empty input;
        /// empty text becomes null on save.
        /// </summary>
        private string _petWeight;
        private string _dose;


        #region Constructors

        public VaccinationCardCreateViewModel(VaccinationCardService _vaccinationCardService, DataItemService _dataItemService)
        {
            vaccinationCardService = _vaccinationCardService;
            dataItemService = _dataItemService;
        }

        #endregion

        #region Base Methods

        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            
            await  LoadData((VaccinationCard)parameter);
            
        }

        #endregion

        #region Action Methods

        private async Task LoadData(VaccinationCard vaccinationCard)
        {
            try
            {
                ResetProps();

                // The navigation parameter replaces the blank card from ResetProps. A null
                // parameter makes the next line throw, and the catch turns that into the error
                // dialog.
                CurrentVaccinationCard = vaccinationCard;              

                // Nullable decimal to text: a stored weight is shown the way the current culture
                // formats it, and a missing weight shows as an empty field.
                PetWeight = CurrentVaccinationCard.AnimalWeight.HasValue ? CurrentVaccinationCard.AnimalWeight.ToString() : string.Empty;
                Dose = CurrentVaccinationCard.Dose.HasValue ? CurrentVaccinationCard.Dose.ToString() : string.Empty;


            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
        }

        private async Task SaveVaccinationCard()
        {
            try
            {
                // If validation fails, the service is never called; the finally block still runs
                // and clears the loading state.
                if (ValidateFields())
                {
                    SetIsLoading(true);
                    UserDialogService.ShowLoading("Salvando...");

                    if (!string.IsNullOrEmpty(PetWeight))
                    {
                        // Dots and commas become the current culture's decimal separator before
                        // Convert.ToDecimal, which parses with the current culture, so "4.5" and
                        // "4,5" both read as the same value. The rewritten text also goes
                        // back to the bound field. Non-numeric text throws and the error dialog is
                        // shown.
                        PetWeight = PetWeight.Replace(".", ",").Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        CurrentVaccinationCard.AnimalWeight = Convert.ToDecimal(PetWeight);
                    }
                    else
                    {
                        CurrentVaccinationCard.AnimalWeight = null;
                    }
                    if (!string.IsNullOrEmpty(Dose))
                    {
                        // Dose gets the same normalization as the weight: under a culture that
                        // uses a comma for decimals, "0.5" becomes "0,5" and parses as one half.
                        Dose = Dose.Replace(".", ",").Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        CurrentVaccinationCard.Dose = Convert.ToDecimal(Dose);
                    }
                    else
                    {
                        CurrentVaccinationCard.Dose = null;
                    }

                    VaccinationCard vaccinationCardAux;

                    // An empty or null Id marks a card that was never stored. Only the create
                    // command carries DataItemId, which ties the new card to its pet item; updates
                    // address the card by Id alone.
                    if (string.IsNullOrEmpty(CurrentVaccinationCard.Id))
                    {
                      
                        vaccinationCardAux = await vaccinationCardService.Create(new Core.Data.Commands.CreateVaccinationCardCommand()
                        {
                            AnimalWeight = CurrentVaccinationCard.AnimalWeight,
                            DataItemId = CurrentVaccinationCard.DataItemId,
                            Dose = CurrentVaccinationCard.Dose,
                            NextDate = CurrentVaccinationCard.NextDate,
                            Observation = CurrentVaccinationCard.Observation,
                            Responsible = CurrentVaccinationCard.Responsible,
                            VaccineName = CurrentVaccinationCard.VaccineName,
                        });

                    }
                    else
                    {
                        vaccinationCardAux = await vaccinationCardService.Update(new Core.Data.Commands.UpdateVaccinationCardCommand()
                        {
                            AnimalWeight = CurrentVaccinationCard.AnimalWeight,
                            Dose = CurrentVaccinationCard.Dose,
                            Id = CurrentVaccinationCard.Id,
                            NextDate = CurrentVaccinationCard.NextDate,
                            Observation = CurrentVaccinationCard.Observation,
                            Responsible = CurrentVaccinationCard.Responsible,
                            VaccineName = CurrentVaccinationCard.VaccineName
                        });
                    }

                    // A null result counts as a failed save: a toast is shown and the user stays
                    // on the form with the input kept.
                    if (vaccinationCardAux != null)
                    {
                        UserDialogService.Toast("Salvo com sucesso");
                        await NavigateBack();
                    }           
                    else
                        UserDialogService.Toast("Não foi possível salvar, por favor tente novamente mais tarde");
                }

            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                // Runs on every path, including validation failure and exceptions, so the loading
                // overlay is always dismissed.
                SetIsLoading(false);
                UserDialogService.HideLoading();
            }
        }

        private async Task Delete()
        {
            // Cancelling returns before the try block, so no loading dialog is shown and nothing
            // is sent.
            if (!await UserDialogService.ConfirmAsync(new ConfirmConfig()
            {
                Title = "Exclusão",
                Message = "Deseja realmente excluir? Esta ação não poderá ser desfeita",
                OkText = "Sim",
                CancelText = "Cancelar"
            })) return;

            try
            {
                SetIsLoading(true);
                UserDialogService.ShowLoading("Excluindo...");

                // The service reports success as a bool; false keeps the page open with a failure
                // toast rather than raising an exception.
                var del = await vaccinationCardService.Delete(CurrentVaccinationCard.Id);

                if (del)
                {
                    UserDialogService.Toast("Excluido com sucesso");
                    await NavigateBack();
                }                    
                else
                    UserDialogService.Toast("Não foi possível excluir, por favor tente novamente mais tarde");

            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false);
                UserDialogService.HideLoading();
            }
        }

        #endregion

        #region Helper

        private bool ValidateFields()
        {


            // Each failed check appends one line. Any text at all means the form is invalid, and
            // the alert shows every line at once; for now, only an empty vaccine name fails.
            var msg = "";

            if (string.IsNullOrEmpty(CurrentVaccinationCard.VaccineName))
            {
                msg += "Necessário preencher o nome da vacina\n";
            }


            if (string.IsNullOrEmpty(msg)) return true;
            Acr.UserDialogs.UserDialogs.Instance.Alert(new AlertConfig { Message = msg, Title = "Erro Vacina" });
            return false;
        }
        private void ResetProps()
        {
            CurrentVaccinationCard = new VaccinationCard();
        }
        #endregion

        #region Commands

        /// <summary>
        /// Each read creates a new command. The command does not await the async lambda, so the
        /// awaited methods catch their own exceptions.
        /// </summary>
        public RelayCommand SaveVaccinationCardCommand => new RelayCommand(async () => { await SaveVaccinationCard(); });
        public RelayCommand DeleteCommand => new RelayCommand(async () => { await Delete(); });

        #endregion

        #region Properties

        public VaccinationCard CurrentVaccinationCard
        {
            get => _currentVaccinationCard;
            set => Set(ref _currentVaccinationCard, value);
        }

        public string PetWeight
        {
            get => _petWeight;
            set => Set(ref _petWeight, value);
        }

        public string Dose
        {
            get => _dose;
            set => Set(ref _dose, value);
        }

        #endregion
    }
}
