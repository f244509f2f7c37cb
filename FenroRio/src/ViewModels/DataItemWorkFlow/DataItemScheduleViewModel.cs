/*
 * View model for the schedule step of a data-item workflow. On navigation it takes the item from
 * the workflow parameter and pre-selects that item's Schedule, or a placeholder if there is none.
 * NextCommand checks that a schedule with an Id is selected, sends CurrentNewDataItem to
 * DataItemService.Update, and then, depending on the parameter's mode flags, opens the image page
 * or goes back. SelectedScheduleParameter wraps the chosen Schedule in an observable object so
 * bindings are told when it changes.
 */
using CarouselView.FormsPlugin.Abstractions;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.DataItem;
using FenroRio.ViewModels.DataItemWorkFlow.DataAccessors;
using FenroRio.Views;
using FenroRio.Views.DataItemWorkFlow;
using Naylah.Core.Core.Localizations;
using Naylah.Xamarin.Services.NavigationService;
using Plugin.Media.Abstractions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using SfPicker = Syncfusion.SfPicker.XForms.SfPicker;
using FenroRio.Services.Dialog;
using FenroRio.Services.Device;

namespace FenroRio.ViewModels.DataItemWorkFlow
{
    public class DataItemScheduleViewModel : DataItemBaseWorkFlow
    {
        public DataItemScheduleViewModel(DataItemService _dataItemService) : base(_dataItemService)
        {
        }
        private SelectedScheduleParameter _selectedScheduleParameter;
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // A null parameter becomes a fresh DataItemWorkFlowParameter, so CurrentParameter is
            // never null afterwards. ResetProps must run after CurrentNewDataItem is assigned,
            // because it reads that item's Schedule.
            CurrentParameter = (DataItemWorkFlowParameter)parameter ?? new DataItemWorkFlowParameter();
            CurrentNewDataItem = CurrentParameter.CurrentDataItem;
            ResetProps();

        }

        public RelayCommand NextCommand
        {
            get
            {
                // The getter builds a new RelayCommand on every read.
                return new RelayCommand(async () =>
                {
                    //Valida os campos obrigatorios
                    var canProcess = await ValidatedNext();
                    // A failed check returns before the loading indicator is shown, so there is
                    // nothing to hide.
                    if (!canProcess)
                        return;

                    try
                    {
                        UserDialogService.ShowLoading("Aguarde...");

                        var result = await DataItemService.Update(CurrentNewDataItem);

                        // A null result or an empty Id counts as failure, and ErrorMessage is
                        // shown instead of navigating.
                        if (!string.IsNullOrEmpty(result?.Id))
                        {

                            // The two mode flags are checked separately. If both are true, the
                            // image page is pushed and then NavigateBack runs. If neither is true,
                            // the command stays on this page.
                            if (CurrentParameter.IsNextAndBackMode)
                                await NavigationService.NavigateAsync(new DataItemImagePage(), new DataItemWorkFlowParameter() { CurrentDataItem = CurrentNewDataItem });
                            if (CurrentParameter.IsSaveMode)
                                await NavigateBack();
                        }
                        else
                        {
                            await UserDialogService.AlertAsync(ErrorMessage, "Ops!");
                        }
                    }
                    catch (Exception ex)
                    {
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        // Hides the loading indicator whether Update returned an Id, returned
                        // none, or threw.
                        UserDialogService.HideLoading();
                    }
                });
            }
        }

        private async Task<bool> ValidatedNext()
        {
            var msg = "";

            // The placeholder built in ResetProps sets only a Description, so unless Schedule
            // supplies an Id itself, leaving the placeholder selected fails this check.
            if (string.IsNullOrEmpty(SelectedScheduleParameter?.SelectedSchedule?.Id))
                msg += "Selecione um horário";

            if (!string.IsNullOrEmpty(msg))
                await UserDialogService.AlertAsync(msg, "Ops! Parece que faltou algo");

            // An empty message means every check passed.
            return string.IsNullOrEmpty(msg);
        }

        public void ResetProps()
        {
            PageTitle = "Selecione um Horario de Funcionamento";
            // Assigning a new wrapper raises change notification for SelectedScheduleParameter.
            // The placeholder is used when the item or its Schedule is null.
            SelectedScheduleParameter = new SelectedScheduleParameter
            {
                SelectedSchedule = CurrentNewDataItem?.Schedule != null ? CurrentNewDataItem.Schedule : new Schedule { Description = "Selecione seu horário de funcionamento"}
            };
        }

        public SelectedScheduleParameter SelectedScheduleParameter { get { return _selectedScheduleParameter; } set { Set(ref _selectedScheduleParameter, value); } }




    }

    /// <summary>
    /// Holds the selected Schedule and raises change notification whenever it is replaced.
    /// </summary>
    public class SelectedScheduleParameter : ObservableObject
    {
        private Schedule _selectedSchedule;

        public Schedule SelectedSchedule
        {
            get
            {
                return _selectedSchedule;
            }
            set
            {
                Set(ref _selectedSchedule, value);
            }
        }
    }

}
