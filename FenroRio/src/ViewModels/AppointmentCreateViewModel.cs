/*
 * Books one appointment for a data item. After navigation hands the view model a DataItem, a
 * change of SelectedDateTime fetches that day's free time slots, orders them by start and
 * preselects the earliest. The generate command checks the chosen slot and, for the Soldevo
 * company app, also prompts for the requester. It then asks the user to confirm, creates the
 * appointment and sends any queued extra details tagged with the new appointment's Id.
 * CmdAdditionalInfoList is the state these steps share: ValidateSoldevo adds to it,
 * SaveAdditionalInfo completes and sends it, and GenerateAppointment empties it after every
 * attempt so entries never carry over to the next one.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.Commands;
using FenroRio.Core.Data.Commands.Agenda;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.AdditionalInfos;
using FenroRio.Services.Agenda;
using FenroRio.Services.Custom.Soldevo;
using FenroRio.Services.DataItem;
using FenroRio.Services.Dialog;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public partial class AppointmentCreateViewModel : FenroRioViewModelBase
    {
        public DataItemService DataItemService { get; set; }
        public AppointmentService AppointmentService { get; set; }
        public AdditionalInfoService AdditionalInfoService { get; set; }

        // Estado interno
        private DataItem _selectedDataItem;
        private DateTime _selectedDateTime;
        private ObservableCollection<TimeBox> _timeBoxList;
        private TimeBox _selectedTimeBox;
        /// <summary>
        /// Extra details that can only be sent once the appointment exists; filled during
        /// validation and saving, and replaced with an empty list after each attempt.
        /// </summary>
        private List<AdditionalInfoCreateCommand> _cmdAdditionalInfoList;
        private string _observation;

        #region [ ==== Construtor ==== ]
        /// <summary>
        /// The injected services are kept in public properties and used by GetTimeBoxes,
        /// GenerateAppointment and SaveAdditionalInfo.
        /// </summary>
        public AppointmentCreateViewModel(
            DataItemService _dataItemService,
            AppointmentService _appointmentService,
            AdditionalInfoService _additionalInfoService
        )
        {
            DataItemService = _dataItemService;
            AppointmentService = _appointmentService;
            AdditionalInfoService = _additionalInfoService;
        }
        #endregion

        #region [ ==== Overrides ==== ]
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            await LoadData((DataItem)parameter);
        }
        #endregion

        #region [ ==== Implementations ==== ]
        /// <summary>
        /// Reacts only to SelectedDateTime changes, so picking another day reloads the slots; it is
        /// async void because it is an event handler, and GetTimeBoxes catches its own errors.
        /// </summary>
        private async void AppointmentCreateViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SelectedDateTime))
            {
                await GetTimeBoxes();
            }
        }

        private async Task GetTimeBoxes()
        {
            try
            {
                // The loading flag is cleared in finally, so a failed request does not leave the
                // page stuck in the loading state.
                SetIsLoading(true);
                // Only the date part is sent, so 14:35 on a given day asks for that whole day from
                // midnight; SelectedDataItem must already be set, otherwise the exception is
                // caught below and shown.
                var res = await DataItemService.GetTimeBoxes(new TimeBoxCommand()
                {
                    DataItemId = SelectedDataItem.Id,
                    Start = SelectedDateTime.Date
                });

                // A null reply becomes an empty collection rather than null, keeping
                // TimeBoxListEmpty true; sorting by Start makes FirstOrDefault on the next line
                // pick the earliest slot, or null when there is none.
                TimeBoxList = res != null ? res.OrderBy(x => x.Start).ToObservableCollection() : new ObservableCollection<TimeBox>();
                SelectedTimeBox = TimeBoxList.FirstOrDefault();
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

        private async Task GenerateAppointment()
        {
            try
            {
                // ValidateAppointment returns false both on validation errors and when the user
                // declines the confirmation; any "Responsável" entry it queued is discarded here
                // so a retry does not send it twice.
                if (!(await ValidateAppointment()))
                {
                    CmdAdditionalInfoList = new List<AdditionalInfoCreateCommand>();
                    return;
                }

                // HideLoading in the finally block closes this overlay on success, on a null
                // result and on an exception.
                UserDialogService.ShowLoading("Gerando agendamento...");
                // Duration comes from the item's appointment configuration, not from the slot's
                // End; the appointment is marked as not a return visit and as created by the
                // current application user.
                var res = await AppointmentService.CreateAppointment(new AppointmentCreateCommand()
                {
                    DataItemId = SelectedDataItem.Id,
                    Observation = Observation,
                    IsReturn = false,
                    Start = SelectedTimeBox.Start,
                    Duration = SelectedDataItem.AgendaInfo.AppointmentConfig.TimeSpent,
                    User = new UserReference()
                    {
                        ClientType = UserReferenceType.InternalApplicationUser,
                        UserApplicationInfo = new CreatedByApplicationInfo()
                        {
                            ApplicationId = CurrentApplication.Id,
                            ApplicationUserId = CurrentApplicationUser.Id
                        }
                    }
                });

                // A null result means no appointment was created, so no extra details are sent and
                // the page stays open for another try.
                if (res != null)
                {
                    // Extra details need the Id of the created appointment, so they can only be
                    // saved after CreateAppointment returns.
                    await SaveAdditionalInfo(res.Id);
                    UserDialogService.Toast("Agendamento realizado com sucesso");
                    await NavigateBack();
                }
                else
                {
                    UserDialogService.Alert("Não foi possível realizar o agendamento, por favor tente novamente mais tarde");
                }
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                // Emptied after every outcome, including exceptions, so the next attempt starts
                // with no queued details.
                CmdAdditionalInfoList = new List<AdditionalInfoCreateCommand>();
                UserDialogService.HideLoading();
            }
        }

        /// <summary>
        /// Sends the queued extra details, each tagged with the appointment Id. For the Soldevo
        /// deployment, requester details are appended after the "Responsável" entry added during
        /// validation.
        /// </summary>
        private async Task SaveAdditionalInfo(string appointmentId)
        {
            // For a tutor the list ends with eight entries: "Responsável" plus the seven added
            // here. For a clinic it ends with six, because the two pet entries are skipped.
            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.Soldevo)
            {
                CmdAdditionalInfoList.Add(new AdditionalInfoCreateCommand()
                {
                    Title = "Tipo de Usuário",
                    Description = SoldevoService.CurrentSoldevoUser.IsClinic ? "Clínica" : "Tutor"
                });

                CmdAdditionalInfoList.Add(new AdditionalInfoCreateCommand()
                {
                    Title = "Nome",
                    Description = SoldevoService.CurrentSoldevoUser.Name
                });

                CmdAdditionalInfoList.Add(new AdditionalInfoCreateCommand()
                {
                    Title = "Login",
                    Description = SoldevoService.CurrentSoldevoUser.Id
                });

                CmdAdditionalInfoList.Add(new AdditionalInfoCreateCommand()
                {
                    Title = "Telefone",
                    Description = SoldevoService.CurrentSoldevoUser.Phone ?? "Não informado"
                });

                // Email falls back to the application user's email when the Soldevo user has none,
                // while a missing phone falls back to a fixed "not informed" text.
                CmdAdditionalInfoList.Add(new AdditionalInfoCreateCommand()
                {
                    Title = "Email",
                    Description = SoldevoService.CurrentSoldevoUser.Email ?? CurrentApplicationUser.Email
                });

                // Pet fields apply only to non-clinic users. ValidateSoldevo has already checked
                // that SelectedPet.Id is non-empty for them.
                if (!SoldevoService.CurrentSoldevoUser.IsClinic)
                {
                    CmdAdditionalInfoList.Add(new AdditionalInfoCreateCommand()
                    {
                        Title = "Carteirinha",
                        Description = SoldevoService.CurrentSoldevoUser.Responsible.SelectedPet.Id
                    });

                    CmdAdditionalInfoList.Add(new AdditionalInfoCreateCommand()
                    {
                        Title = "Paciente",
                        Description = SoldevoService.CurrentSoldevoUser.Responsible.SelectedPet.Name
                    });
                }
            }

            // Outside the Soldevo app the list can be empty, and then no request is made.
            if (CmdAdditionalInfoList.Count > 0)
            {
                // The commands were built before the appointment existed, so each one gets its
                // AppointmentId just before the batch is sent.
                CmdAdditionalInfoList.ForEach(x => { x.AppointmentId = appointmentId; });
                await AdditionalInfoService.CreateList(CmdAdditionalInfoList);
            }
        }

        private async Task<bool> ValidateAppointment()
        {
            // Messages are appended with trailing newlines, so several failures appear together in
            // one alert.
            var errorMsg = string.Empty;

            if (SelectedTimeBox == null)
            {
                errorMsg += "Necessário selecionar um horário\n";
            }

            // The slot's clock time is compared with local DateTime.Now. For example, a 09:00 slot
            // chosen at 10:30 adds the "already passed" message.
            if (SelectedTimeBox != null && SelectedTimeBox.Start.DateTime < DateTime.Now)
            {
                errorMsg += "Não é possível agendar em uma data que já passou\n";
            }

            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.Soldevo)
            {
                // The Soldevo prompt appears only if the basic checks passed, so the user is not
                // asked for the requester when the slot is invalid.
                if (string.IsNullOrEmpty(errorMsg))
                    errorMsg = await ValidateSoldevo();
            }

            // On this path SelectedTimeBox is non-null, since a null slot would have added an
            // error. The confirmation shows start and end as HH:mm, and the user's answer becomes
            // the result.
            if (string.IsNullOrEmpty(errorMsg))
            {
                var config = new ConfirmConfig()
                {
                    Title = "Confirmação de Agendamento",
                    Message = $"Agendamento para {SelectedDataItem.Description.Title}\n\n" +
                              $"Início às {SelectedTimeBox.Start.DateTime.ToString("HH:mm")}\n\n" +
                              $"Término às {SelectedTimeBox.End.DateTime.ToString("HH:mm")}\n"
                };

                var confirm = await UserDialogService.ConfirmAsync(config);

                return confirm;
            }


            // Any error, including one returned by ValidateSoldevo, is shown here and the booking
            // stops.
            await UserDialogService.AlertAsync(errorMsg, "Validação");
            return false;
        }

        /// <summary>
        /// Returns an error message or an empty string. Both checks return early, so at most one
        /// message is reported, and the "Responsável" entry is queued only when both pass.
        /// </summary>
        private async Task<string> ValidateSoldevo()
        {
            string errorMsg = string.Empty;

            // The prompt text differs by user type: a clinic is asked only for the doctor, a tutor
            // for the doctor and/or clinic.
            var msgResponsible = SoldevoService.CurrentSoldevoUser.IsClinic ? "Informe o médico responsável pelo exame" : "Informe o médico e / ou clínica responsável pelo exame";
            var userResponsible = await UserDialogService.PromptAsync(new PromptConfig()
            {
                InputType = InputType.Name,
                Title = "Requisição",
                Message = msgResponsible
            });

            // Empty text fails validation.
            if (string.IsNullOrEmpty(userResponsible.Text))
            {
                return "Necessário possuir algum médico ou clínica responsável pelo exame\n";
            }

            if (!SoldevoService.CurrentSoldevoUser.IsClinic)
            {
                // The null-conditional access treats a missing Responsible or SelectedPet the same
                // as an empty pet Id.
                if (string.IsNullOrEmpty(SoldevoService.CurrentSoldevoUser.Responsible?.SelectedPet?.Id))
                {
                    return "Necessário selecionar o paciente";
                }
            }

            CmdAdditionalInfoList.Add(new AdditionalInfoCreateCommand()
            {
                Title = "Responsável",
                Description = userResponsible.Text
            });

            return errorMsg;
        }
        #endregion

        /// <summary>
        /// Restores defaults: the current moment as the date, empty slot and detail lists, and no
        /// selection. Because SelectedDateTime goes through Set, this assignment raises the change
        /// that reloads slots when the handler is attached.
        /// </summary>
        private void ResetProps()
        {
            SelectedDataItem = null;
            SelectedDateTime = DateTime.Now;
            TimeBoxList = new ObservableCollection<TimeBox>();
            Observation = string.Empty;
            SelectedTimeBox = null;
            CmdAdditionalInfoList = new List<AdditionalInfoCreateCommand>();
        }

        #region [ ==== Commands ==== ]
        /// <summary>
        /// Expression-bodied, so each read of this property creates a new RelayCommand.
        /// </summary>
        public RelayCommand GenerateAppointmentCommand => new RelayCommand(async () => await GenerateAppointment());
        #endregion

        #region [ ==== Properties ==== ]

        public DataItem SelectedDataItem
        {
            get => _selectedDataItem;
            set => Set(ref _selectedDataItem, value);
        }

        public DateTime SelectedDateTime
        {
            get => _selectedDateTime;
            set => Set(ref _selectedDateTime, value);
        }

        public ObservableCollection<TimeBox> TimeBoxList
        {
            get => _timeBoxList;
            set
            {
                Set(ref _timeBoxList, value);
                // TimeBoxListEmpty is derived from this list, so its change is raised together
                // with the list's.
                RaisePropertyChanged(() => TimeBoxListEmpty);
            }
        }

        public TimeBox SelectedTimeBox
        {
            get => _selectedTimeBox;
            set => Set(ref _selectedTimeBox, value);
        }

        public List<AdditionalInfoCreateCommand> CmdAdditionalInfoList
        {
            get => _cmdAdditionalInfoList;
            set => Set(ref _cmdAdditionalInfoList, value);
        }

        public string Observation
        {
            get => _observation;
            set => Set(ref _observation, value);
        }
        #endregion

        #region [ ==== Computed Properties ==== ]
        /// <summary>
        /// True when the list is null or has zero items.
        /// </summary>
        public bool TimeBoxListEmpty
        {
            get
            {
                if (TimeBoxList == null)
                    return true;

                return TimeBoxList.Count == 0 ? true : false;
            }
        }
        #endregion

    }
}
