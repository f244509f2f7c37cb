/*
 * Lets the user set a start and end time for each weekday and a time zone, then saves them as a
 * new schedule for the current application's data store. On each navigation it clears the seven
 * day configurations and loads the existing schedules and the time zone list. Saving runs in a
 * fixed order: validate, confirm, then create. Each of these rebuilds the day list from the
 * current day properties through GetConfigListToCreate. After a successful create, the new
 * schedule is written into the two data-item view models when they have a new item in progress,
 * and then the view navigates back.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.Commands.Agenda;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Agenda;
using FenroRio.Services.Dialog;
using FenroRio.ViewModels.Base;
using FenroRio.ViewModels.DataItemWorkFlow;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class ScheduleEditViewModel : FenroRioViewModelBase
    {
        public ScheduleService ScheduleService { get; set; }

        /// <summary>
        /// The schedule service is injected here and used for loading, listing time zones and
        /// creating the schedule.
        /// </summary>
        public ScheduleEditViewModel(ScheduleService _scheduleService)
        {
            ScheduleService = _scheduleService;
        }

        /// <summary>
        /// A null parameter becomes an empty ScheduleEditViewModelParameter; a non-null parameter
        /// of any other type makes the cast throw InvalidCastException.
        /// </summary>
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            CurrrentParameter = (ScheduleEditViewModelParameter)parameter ?? new ScheduleEditViewModelParameter();
            // The day configurations are reset before loading, so every visit starts with seven
            // fresh ScheduleConfig objects rather than the values from the previous visit.
            ResetProps();
            await LoadData();
        }

        private void ResetProps()
        {
            SundayConfig = new ScheduleConfig();
            MondayConfig = new ScheduleConfig();
            TuesdayConfig = new ScheduleConfig();
            WednesdayConfig = new ScheduleConfig();
            ThursdayConfig = new ScheduleConfig();
            FridayConfig = new ScheduleConfig();
            SaturdayConfig = new ScheduleConfig();
        }

        /// <summary>
        /// Errors from either service call are shown through DialogExceptionService, and the
        /// finally block always clears the loading flag. If a call fails, the properties after it,
        /// such as NextTitleConfig, keep their old values.
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                SetIsLoading(true);

                // Only the number of existing schedules is used from this list; it feeds the
                // default title below.
                var currentScheduleList = await ScheduleService.GetAllByDadaStoreId(ApplicationService.CurrentApplication.DataStoreId, false);

                TimeZoneList = await ScheduleService.GetSystemTimeZones();

                // Upper-casing lets the match work in any letter case, and both spellings are
                // checked so the accented and unaccented names both match. If no name matches, the
                // first zone is used; with an empty list SelectedTimeZone ends up null.
                SelectedTimeZone = TimeZoneList.FirstOrDefault(x => x.DisplayName.ToUpper().Contains("BRASILIA") || x.DisplayName.ToUpper().Contains("BRASÍLIA"))
                                 ?? TimeZoneList.FirstOrDefault();

                // The title is built from the count of existing schedules, for example 2 existing
                // schedules give "Configuração 2". It is later sent as the new schedule's
                // Description.
                NextTitleConfig = "Configuração " + currentScheduleList.Count;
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

        /// <summary>
        /// The zone picked in the action sheet is stored in SelectedTimeZone. Cancelling only
        /// returns, so SelectedTimeZone keeps its current value.
        /// </summary>
        public RelayCommand SelectedTimeZoneCommand
        {
            get
            {
                // The getter builds a new RelayCommand on every access, so each binding read gets
                // its own instance.
                return new RelayCommand(async () =>
                {
                    var canceLabel = "Cancelar";

                    // The sheet offers the display name of every zone. The result is compared with
                    // the same cancel label string that was passed in, to detect cancelling.
                    var selectedItem = await UserDialogService.ActionSheetAsync("Selecione seu timezone: ", canceLabel, null, null, TimeZoneList.Select(x => x.DisplayName).ToArray());
                    if (selectedItem == canceLabel)
                    {
                        return;
                    }

                    // The zone is looked up again by display name. If no zone has that exact name,
                    // the previous selection is kept instead of being set to null.
                    SelectedTimeZone = TimeZoneList.FirstOrDefault(x => x.DisplayName == selectedItem) ?? SelectedTimeZone;
                });
            }
        }

        public RelayCommand SaveCommand
        {
            get
            {
                // Validation and confirmation both show dialogs and return before the loading
                // indicator appears, so cancelling either one leaves nothing to hide.
                return new RelayCommand(async () =>
                {
                    if (!await Validated())
                    {
                        return;
                    }

                    if (!await Confirm())
                    {
                        return;
                    }

                    try
                    {
                        // Once the loading indicator is shown, every exit path reaches the finally
                        // block, including the early return for an empty list, so HideLoading
                        // always runs.
                        UserDialogService.ShowLoading("Salvando...");

                        var configList = GetConfigListToCreate();

                        // An empty list means no day has both a non-zero start and a non-zero end,
                        // so nothing is sent to the service.
                        if (configList.Count.Equals(0))
                        {
                            await UserDialogService.AlertAsync("Nenhum horário configurado");
                            return;
                        }

                        // If SelectedTimeZone is null, reading its Id throws, and the catch block
                        // shows the exception through DialogExceptionService.
                        var createCommand = new ScheduleCreateCommand()
                        {
                            DataStoreId = ApplicationService.CurrentApplication.DataStoreId,
                            Description = NextTitleConfig,
                            TimeZoneInfoId = SelectedTimeZone.Id,
                            Configs = configList
                        };

                        var result = await ScheduleService.Create(createCommand);

                        if (result != null)
                        {
                            UserDialogService.Toast("Salvo com sucesso!");

                            // Both view models are checked independently. Each one that has a new
                            // data item in progress gets the created schedule as its selection and
                            // its Id as the item's ScheduleId, so the screen reached by GoBack
                            // shows the new schedule.
                            var dataItemEditVm = GetService<DataItemEditViewModel>();

                            var dataItemScheduleVm = GetService<DataItemScheduleViewModel>();

                            if (dataItemEditVm?.CurrentNewDataItem != null)
                            {
                                dataItemEditVm.SelectedScheduleParameter.SelectedSchedule = result;
                                dataItemEditVm.CurrentNewDataItem.ScheduleId = result.Id;
                            }

                            if (dataItemScheduleVm?.CurrentNewDataItem != null) {
                                dataItemScheduleVm.SelectedScheduleParameter.SelectedSchedule = result;
                                dataItemScheduleVm.CurrentNewDataItem.ScheduleId = result.Id;
                            }

                            await NavigationService.GoBack();
                            return;
                        }

                        // A null result from Create is treated as a failure: the view stays open
                        // and a generic alert is shown.
                        await UserDialogService.AlertAsync("Ops! Algo de errado aconteceu, tente novamente mais tarde.");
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
        /// Turns the seven day properties into create commands in Sunday-to-Saturday order. A day
        /// is included only when both its start and its end differ from a zero TimeSpan. For
        /// example, Monday 08:00–12:00 is included, but Monday 00:00–06:00 is skipped because its
        /// start equals midnight.
        /// </summary>
        private List<ScheduleConfigCreateCommand> GetConfigListToCreate()
        {
            var resultList = new List<ScheduleConfigCreateCommand>();

            var defaultTime = new TimeSpan(0, 0, 0);

            if (SundayConfig.Start != defaultTime && SundayConfig.End != defaultTime)
            {
                resultList.Add(new ScheduleConfigCreateCommand()
                {
                    DayOfWeek = DayOfWeek.Sunday,
                    Start = SundayConfig.Start,
                    End = SundayConfig.End
                });
            }

            if (MondayConfig.Start != defaultTime && MondayConfig.End != defaultTime)
            {
                resultList.Add(new ScheduleConfigCreateCommand()
                {
                    DayOfWeek = DayOfWeek.Monday,
                    Start = MondayConfig.Start,
                    End = MondayConfig.End
                });
            }

            if (TuesdayConfig.Start != defaultTime && TuesdayConfig.End != defaultTime)
            {
                resultList.Add(new ScheduleConfigCreateCommand()
                {
                    DayOfWeek = DayOfWeek.Tuesday,
                    Start = TuesdayConfig.Start,
                    End = TuesdayConfig.End
                });
            }

            if (WednesdayConfig.Start != defaultTime && WednesdayConfig.End != defaultTime)
            {
                resultList.Add(new ScheduleConfigCreateCommand()
                {
                    DayOfWeek = DayOfWeek.Wednesday,
                    Start = WednesdayConfig.Start,
                    End = WednesdayConfig.End
                });
            }

            if (ThursdayConfig.Start != defaultTime && ThursdayConfig.End != defaultTime)
            {
                resultList.Add(new ScheduleConfigCreateCommand()
                {
                    DayOfWeek = DayOfWeek.Thursday,
                    Start = ThursdayConfig.Start,
                    End = ThursdayConfig.End
                });
            }

            if (FridayConfig.Start != defaultTime && FridayConfig.End != defaultTime)
            {
                resultList.Add(new ScheduleConfigCreateCommand()
                {
                    DayOfWeek = DayOfWeek.Friday,
                    Start = FridayConfig.Start,
                    End = FridayConfig.End
                });
            }

            if (SaturdayConfig.Start != defaultTime && SaturdayConfig.End != defaultTime)
            {
                resultList.Add(new ScheduleConfigCreateCommand()
                {
                    DayOfWeek = DayOfWeek.Saturday,
                    Start = SaturdayConfig.Start,
                    End = SaturdayConfig.End
                });
            }

            return resultList;
        }

        /// <summary>
        /// Returns false and shows one alert when any included day has the same start and end.
        /// Every such day is listed, not just the first one found.
        /// </summary>
        private async Task<bool> Validated()
        {
            var sbMsg = "";
            foreach (var config in GetConfigListToCreate().OrderBy(x=> x.DayOfWeek).ToList())
            {
                // Days whose start and end differ are skipped, so only equal pairs add to the
                // message.
                if (config.Start != config.End) continue;
                // The header is added only before the first offending day, so the message has one
                // header followed by one line per day.
                if (string.IsNullOrEmpty(sbMsg))
                {
                    sbMsg += "Horario inicial é igual o horário final: \n\n";
                }
                switch (config.DayOfWeek)
                {
                    case DayOfWeek.Sunday:
                        sbMsg += "DOM: ";
                        break;
                    case DayOfWeek.Monday:
                        sbMsg += "SEG: ";
                        break;
                    case DayOfWeek.Tuesday:
                        sbMsg += "TER: ";
                        break;
                    case DayOfWeek.Wednesday:
                        sbMsg += "QUA: ";
                        break;
                    case DayOfWeek.Thursday:
                        sbMsg += "QUI: ";
                        break;
                    case DayOfWeek.Friday:
                        sbMsg += "SEX: ";
                        break;
                    case DayOfWeek.Saturday:
                        sbMsg += "SAB: ";
                        break;
                }
                // Converting the TimeSpan to a DateTime turns it into a time of day that can be
                // formatted. For example, 09:30 becomes "09:30" followed by the current culture's
                // AM/PM designator.
                var timeStart = new DateTime(config.Start.Ticks).ToString("HH:mm tt");
                var timeEnd = new DateTime(config.End.Ticks).ToString("HH:mm tt");
                sbMsg += $" de {timeStart} até {timeEnd}\n";
            }

            if (!string.IsNullOrEmpty(sbMsg))
            {
                await UserDialogService.AlertAsync(sbMsg, "Ops! Parece que faltou algo.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a summary of every included day in Sunday-to-Saturday order and returns the
        /// user's answer. Only "Sim" lets the save continue.
        /// </summary>
        private async Task<bool> Confirm()
        {
            var sbMsg = "Confirmar a seguinte configuração: \n\n";
            foreach (var config in GetConfigListToCreate().OrderBy(x => x.DayOfWeek).ToList())
            {
                switch (config.DayOfWeek)
                {
                    case DayOfWeek.Sunday:
                        sbMsg += "DOM: ";
                        break;
                    case DayOfWeek.Monday:
                        sbMsg += "SEG: ";
                        break;
                    case DayOfWeek.Tuesday:
                        sbMsg += "TER: ";
                        break;
                    case DayOfWeek.Wednesday:
                        sbMsg += "QUA: ";
                        break;
                    case DayOfWeek.Thursday:
                        sbMsg += "QUI: ";
                        break;
                    case DayOfWeek.Friday:
                        sbMsg += "SEX: ";
                        break;
                    case DayOfWeek.Saturday:
                        sbMsg += "SAB: ";
                        break;
                }
                var timeStart = new DateTime(config.Start.Ticks).ToString("HH:mm tt");
                var timeEnd = new DateTime(config.End.Ticks).ToString("HH:mm tt");
                sbMsg += $" de {timeStart} até {timeEnd}\n";
            }

            return await UserDialogService
                .ConfirmAsync(sbMsg,
                "Confirmação",
                "Sim", "Cancelar");
        }

        #region Prop Changeds
        private ScheduleEditViewModelParameter _currrentParameter;
        public ScheduleEditViewModelParameter CurrrentParameter
        {
            get { return _currrentParameter; }
            set { Set(ref _currrentParameter, value); }
        }


        private ScheduleConfig _sundayConfig;
        public ScheduleConfig SundayConfig
        {
            get { return _sundayConfig; }
            set { Set(ref _sundayConfig, value); }
        }

        private ScheduleConfig _mondayConfig;
        public ScheduleConfig MondayConfig
        {
            get { return _mondayConfig; }
            set { Set(ref _mondayConfig, value); }
        }

        private ScheduleConfig _stuesdayConfig;
        public ScheduleConfig TuesdayConfig
        {
            get { return _stuesdayConfig; }
            set { Set(ref _stuesdayConfig, value); }
        }

        private ScheduleConfig _wednesdayConfig;
        public ScheduleConfig WednesdayConfig
        {
            get { return _wednesdayConfig; }
            set { Set(ref _wednesdayConfig, value); }
        }

        private ScheduleConfig _thursdayConfig;
        public ScheduleConfig ThursdayConfig
        {
            get { return _thursdayConfig; }
            set { Set(ref _thursdayConfig, value); }
        }

        private ScheduleConfig _fridayConfig;
        public ScheduleConfig FridayConfig
        {
            get { return _fridayConfig; }
            set { Set(ref _fridayConfig, value); }
        }

        private ScheduleConfig _saturdayConfig;
        public ScheduleConfig SaturdayConfig
        {
            get { return _saturdayConfig; }
            set { Set(ref _saturdayConfig, value); }
        }

        /// <summary>
        /// Filled from ScheduleService.GetSystemTimeZones on load. Both the default zone choice and
        /// the action sheet read from it.
        /// </summary>
        private List<TimeZoneInfo> _timeZoneList;

        public List<TimeZoneInfo> TimeZoneList
        {
            get { return _timeZoneList; }
            set { Set(ref _timeZoneList, value); }
        }

        /// <summary>
        /// Its Id is sent as TimeZoneInfoId when the schedule is created.
        /// </summary>
        private TimeZoneInfo _selectedTimeZone;

        public TimeZoneInfo SelectedTimeZone
        {
            get { return _selectedTimeZone; }
            set { Set(ref _selectedTimeZone, value); }
        }

        private string _nextTitleConfig;

        public string NextTitleConfig
        {
            get { return _nextTitleConfig; }
            set { Set(ref _nextTitleConfig, value); }
        }


        #endregion
    }

    /// <summary>
    /// Passed as the navigation parameter; a null argument is replaced by a fresh instance.
    /// </summary>
    public class ScheduleEditViewModelParameter
    {
        public Schedule CurrentSchedule { get; set; }
    }
}
