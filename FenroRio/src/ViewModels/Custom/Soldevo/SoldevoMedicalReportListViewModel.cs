/*
 * Runs a paged, filterable list of medical reports for one target id, which may be a pet, a clinic
 * or a responsible. Forward navigation clears all filters, resolves the target from the parameter
 * or the current user, and loads the first page. LoadMore adds further pages, using the current
 * item count as the offset, until a short page sets LoadedAll. Filter either looks up a single
 * report by protocol number and opens it if it belongs to the target, or empties the list and
 * reloads it with the name filters. Opening a row fetches the full report into
 * SelectedMedicalReport, which the detail view model reads, and then navigates to the detail page.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.Commands.Custom.Soldevo;
using FenroRio.Services.Custom.Soldevo;
using FenroRio.Services.Custom.Soldevo.Models;
using FenroRio.Services.Dialog;
using FenroRio.ViewModels.Base;
using FenroRio.Views.Custom.Soldevo;
using Naylah.Xamarin;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using Naylah.Xamarin.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace FenroRio.ViewModels.Custom.Soldevo
{
    public class SoldevoMedicalReportListViewModel : FenroRioViewModelBase
    {
        #region private members
        private SoldevoService soldevoService;
        private ObservableCollection<MedicalReportListPresentation> _medicalReportList;
        private MedicalReportListPresentation _selectedMedicalReportList;
        private ResponseMedicalReport _selectedMedicalReport;
        private string _protocolNumberFilter;
        private string _responsibleNameFilter;
        private string _petNameFilter;
        private bool _filterVisible;
        private string _targetId;
        private bool _loadedAll;
        #endregion

        #region ctor
        public SoldevoMedicalReportListViewModel(SoldevoService _soldevoService)
        {
            soldevoService = _soldevoService;
        }
        #endregion
        #region INavigation methods
        public async override Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // A null parameter passes the cast; a non-string parameter throws an
            // InvalidCastException here, outside any try.
            var id = (string)parameter;
            if (mode == NavigationMode.Forward)
            {
                await LoadData(id);
            }
        }

        #endregion
        #region private methods
        private async Task LoadData(string id)
        {
            try
            {
                SetIsLoading(true, "");
                ResetProps();
                // The parameter wins, then the current user's clinic id, then the responsible id;
                // with a null parameter and a clinic id of "C1", TargetId becomes "C1".
                TargetId = id ?? SoldevoService.CurrentSoldevoUser?.Clinic?.Id ?? SoldevoService.CurrentSoldevoUser?.Responsible?.Id;
                // Loads the first page from offset 0 with the default page size of 30.
                await LoadMedicalReports(0);
            }
            catch (Exception e)
            {
            }
            finally
            {
                SetIsLoading(false, "");
            }
        }

        private void SoldevoMedicalReportListViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        async Task LoadMedicalReports(int start, int count = 30)
        {
            try
            {
                // Every page request sends the current target and name filters, so changing those
                // filters without a reset mixes results.
                var data = await soldevoService.GetAllMedicalReport(new SoldevoMedicalReportFilterCommand()
                {
                    TargetId = TargetId,
                    Amount = count,
                    Start = start,
                    PetName = PetNameFilter,
                    ResponsibleName = ResponsibleNameFilter
                });

                if (data != null)
                {
                    // Asking for 30 and getting 12 sets LoadedAll; getting exactly 30 leaves it
                    // false, so one more request may return 0 items before paging stops.
                    LoadedAll = data.Count < count;

                    var list = MedicalReportList.ToList();
                    list.AddRange(data);

                    // The old and new items are merged and the whole list is re-sorted newest
                    // first, then set as a new collection so the binding picks up the new
                    // instance.
                    MedicalReportList = list.OrderByDescending(x => x.MedicalReportDate).ToObservableCollection();
                }

            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
            finally
            {
                // ListMedicalReportEmpty is computed and has no backing field, so it is raised by
                // hand here, including after a failed load.
                RaisePropertyChanged(() => ListMedicalReportEmpty);
            }
        }

        async Task LoadMore()
        {
            try
            {
                // The IsBusy check stops overlapping page loads. Because the offset is the current
                // count, a list of 60 items asks for items from 60 onward.
                if (!LoadedAll && !IsBusy)
                {
                    IsBusy = true;
                    await LoadMedicalReports(MedicalReportList.Count);
                }
            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
            finally
            {
                IsBusy = false;
            }


        }

        void ChangeFilterVisibility()
        {
            // Opening the filter panel clears the protocol number, so the next Filter uses the
            // name filters unless a new protocol is typed.
            FilterVisible = !FilterVisible;
            if (FilterVisible)
            {
                ProtocolNumberFilter = null;
            }
        }

        async Task Filter()
        {
            try
            {
                UserDialogService.ShowLoading("Buscando dados do servidor Soldevo...");

                // Cleared so that paging can resume on the new result set.
                LoadedAll = false;

                // A protocol number takes precedence over the pet and responsible name filters.
                if (!string.IsNullOrEmpty(ProtocolNumberFilter))
                {
                    var result = await soldevoService.GetMedicalReportById(ProtocolNumberFilter);

                    if (result == null)
                    {
                        await UserDialogService.AlertAsync("Nenhum laudo localizado", "Consulta");

                        // Returning from inside the try still runs finally, so the loading
                        // indicator is hidden on every early exit.
                        return;
                    }

                    // Clinic users must match the report's ClinicID and other users its PatientId;
                    // a mismatch shows the same "not found" alert as a missing report.
                    if (SoldevoService.CurrentSoldevoUser.IsClinic)
                    {
                        if (result.Header.ClinicID != TargetId)
                        {
                            await UserDialogService.AlertAsync("Nenhum laudo localizado", "Consulta");
                            return;
                        }
                    }
                    else
                    {
                        if (result.Header.PatientId != TargetId)
                        {
                            await UserDialogService.AlertAsync("Nenhum laudo localizado", "Consulta");
                            return;
                        }
                    }

                    // Stored before navigating because the detail view model reads
                    // SelectedMedicalReport from this view model.
                    SelectedMedicalReport = result;
                    await NavigationService.NavigateAsync(new SoldevoMedicalReportDetailPage(), result);

                }
                else
                {
                    // Emptied first so that LoadMedicalReports starts a fresh list instead of
                    // adding to the old one.
                    MedicalReportList = new ObservableCollection<MedicalReportListPresentation>();
                    await LoadMedicalReports(0);
                }
            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
            finally
            {
                UserDialogService.HideLoading();
            }

        }

        async Task NavigateToMedicalReportDetail()
        {
            try
            {
                // Status is compared in upper case; reports in these two states are not fetched,
                // and only an alert is shown.
                switch (SelectedMedicalReportList.Status.ToUpper())
                {
                    case "EM ANDAMENTO":
                    case "AGUARDANDO RECOLETA":
                        {
                            await UserDialogService.AlertAsync("Nenhuma informação disponível sobre o laudo", "Laudo");
                            return;
                        }
                }

                IsBusy = true;


                // The list row's protocol is used as the id to fetch the full report.
                SelectedMedicalReport = await soldevoService.GetMedicalReportById(SelectedMedicalReportList.Protocol);

                if (SelectedMedicalReport != null)
                {
                    await NavigationService.NavigateAsync(new SoldevoMedicalReportDetailPage(), SelectedMedicalReport);
                }
                else
                {
                    await UserDialogService.AlertAsync("Não foi possível carregar o laudo, por favor tente novamente mais tarde", "Laudo");
                }

                IsBusy = false;


            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
        }
        /// <summary>
        /// TargetId is not reset here; LoadData sets it right after this call.
        /// </summary>
        private void ResetProps()
        {
            MedicalReportList = new ObservableCollection<MedicalReportListPresentation>();
            SelectedMedicalReport = null;

            LoadedAll = false;

            ProtocolNumberFilter = string.Empty;

            PetNameFilter = string.Empty;
            ResponsibleNameFilter = string.Empty;
        }
        #endregion

        #region commands
        public RelayCommand ChangeFilterVisibilityCommand
        {
            get
            {
                return new RelayCommand(() => ChangeFilterVisibility());
            }
        }
        public RelayCommand NavigateToMedicalReportDetailCommand
        {
            get
            {
                return new RelayCommand(async () => await NavigateToMedicalReportDetail());
            }
        }

        public RelayCommand LoadMoreCommand
        {
            get
            {
                return new RelayCommand(async () => await LoadMore());
            }
        }

        public RelayCommand FilterCommand
        {
            get
            {
                return new RelayCommand(async () => await Filter());
            }
        }

        #endregion
        #region Prop
        public ObservableCollection<MedicalReportListPresentation> MedicalReportList { get { return _medicalReportList; } set { Set(ref _medicalReportList, value); } }

        public MedicalReportListPresentation SelectedMedicalReportList { get { return _selectedMedicalReportList; } set { Set(ref _selectedMedicalReportList, value); } }

        public ResponseMedicalReport SelectedMedicalReport { get { return _selectedMedicalReport; } set { Set(ref _selectedMedicalReport, value); } }

        public string ProtocolNumberFilter { get { return _protocolNumberFilter; } set { Set(ref _protocolNumberFilter, value); } }
        public string ResponsibleNameFilter { get { return _responsibleNameFilter; } set { Set(ref _responsibleNameFilter, value); } }
        public string PetNameFilter { get { return _petNameFilter; } set { Set(ref _petNameFilter, value); } }

        public bool FilterVisible { get { return _filterVisible; } set { Set(ref _filterVisible, value); } }

        public string TargetId { get { return _targetId; } set { Set(ref _targetId, value); } }

        public bool LoadedAll { get { return _loadedAll; } set { Set(ref _loadedAll, value); } }

        public bool ListMedicalReportEmpty
        {
            get
            {
                // True only when the list exists and is empty; a null list gives false.
                return MedicalReportList?.Count == 0 ? true : false;
            }
        }

        #endregion
    }
}
