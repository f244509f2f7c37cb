/*
 * Shows a paged list of collection requests for the current user's clinic, newest solicitation
 * first, and shows an alert with details of the selected request. A New navigation resets every
 * property, uses the parameter as the title and loads the first page. The refresh and load-more
 * commands go through RefreshListCollects, which uses RefreshingList so that two runs never
 * overlap. Every load ends in LoadCollects, which merges the fetched items into the current list
 * and sorts it again, so the order holds whatever page arrives.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Services.Custom.Soldevo;
using FenroRio.Services.Custom.Soldevo.Models;
using FenroRio.Services.Dialog;
using FenroRio.ViewModels.Base;
using FenroRio.Views.Custom.Soldevo;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace FenroRio.ViewModels.Custom.Soldevo
{
    public class SoldevoCollectListViewModel : FenroRioViewModelBase
    {
        private SoldevoService soldevoService;

        private ObservableCollection<SoldevoCollect> _collectList;
        private SoldevoCollect _selectedCollect;
        private bool _listEmpty;
        private bool _buttonCreateVisible;
        private bool _refreshingList;

        public SoldevoCollectListViewModel(
            SoldevoService _soldevoService
        )
        {
            soldevoService = _soldevoService;
        }

        #region Navigation
        /// <summary>
        /// Loads only on NavigationMode.New, so coming back to this page keeps the list and
        /// selection as they were.
        /// </summary>
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            var title = (string)parameter;
            if (mode == NavigationMode.New)
            {
               await LoadData(title);
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Passes eraseList true, so the list is emptied and refilled from offset 0, with an amount
        /// of 1 as in the first load of LoadData.
        /// </summary>
        public RelayCommand RefreshListCommand => new RelayCommand(async () => {
            await RefreshListCollects(0,1, true);
        });

        /// <summary>
        /// Uses the number of loaded items as the offset. With 12 items shown, it asks for items
        /// from 12 onward, at most 30, and keeps the current ones.
        /// </summary>
        public RelayCommand LoadMoreCommand => new RelayCommand(async () => {
            await RefreshListCollects(CollectList.Count, 30, false);
        });

        public RelayCommand OpenCollectDetailCommand => new RelayCommand(async () => { await OpenCollectDetail(); });

        public RelayCommand NavigateToCreateCollectCommand => new RelayCommand(async () => { await NavigateToCreateCollect();});
        #endregion

        #region Properties
        public ObservableCollection<SoldevoCollect> CollectList
        {
            get => _collectList;
            set => Set(ref _collectList, value);
        }

        public SoldevoCollect SelectedCollect
        {
            get => _selectedCollect;
            set => Set(ref _selectedCollect, value);
        }

        public bool ListEmpty
        {
            get => _listEmpty;
            set => Set(ref _listEmpty, value);
        }

        public bool ButtonCreateVisible
        {
            get => _buttonCreateVisible;
            set => Set(ref _buttonCreateVisible, value);
        }

        public bool RefreshingList
        {
            get => _refreshingList;
            set => Set(ref _refreshingList, value);
        }
        #endregion

        #region Methods
        private async Task LoadData(string title)
        {
            try
            {
                SetIsLoading(true, "");
                // Clearing first keeps the title, list and flags of an earlier visit out of the
                // new load.
                ResetProps();
                PageTitle = title;
                await LoadCollects(0, 1);
                // ListEmpty is set only here, after the first load, and later refreshes leave it
                // unchanged. Exceptions are swallowed, and finally clears the loading indicator.
                if (CollectList.Count == 0)
                {
                    ListEmpty = true;
                    this.RaisePropertyChanged(() => ListEmpty);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                SetIsLoading(false, "");
            }
        }

        private async Task LoadCollects(int start, int amount)
        {
            try
            {
                // The clinic id is read from the service's current user, so that user must be set
                // before this runs.
                var list = await soldevoService.GetCollects(SoldevoService.CurrentSoldevoUser.Clinic.Id, start, amount);
                if (list != null && list.Count > 0)
                {
                    // Builds a sorted copy and assigns it, so the view gets one property change.
                    // For example, current items dated 5 and 3 plus a fetched item dated 4 become
                    // 5, 4, 3.
                    var newList = CollectList.ToList();
                    newList.AddRange(list);
                    CollectList = newList.OrderByDescending(x => x.SolicitationDate).ToObservableCollection();
                }

                // Set after any call that did not throw, even one that returned nothing. On an
                // exception the error dialog shows and the button keeps its state.
                ButtonCreateVisible = true;
            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
        }
       
        private async Task RefreshListCollects(int start = 0, int amount = 30, bool eraseList = false)
        {
            try
            {
                // A trigger that comes while a refresh is running is ignored, not queued.
                if (!RefreshingList)
                {
                    RefreshingList = true;
                    IsBusy = true;
                    if (eraseList)
                    {
                        CollectList = new ObservableCollection<SoldevoCollect>();
                    }
                    await LoadCollects(start, amount);
                    RefreshingList = false;
                    IsBusy = false;
                    this.RaisePropertyChanged(() => IsBusy);
                }
            }
            catch (Exception)
            {
            }
        }

        private async Task OpenCollectDetail()
        {
            if (SelectedCollect != null)
            {
                // Builds the alert text one section at a time, each followed by a blank line.
                // Optional sections are left out when their value is empty or missing.
                var message = "Data da solicitação: " + SelectedCollect.SolicitationDate.Value.Date.ToString("dd/MM/yyyy") + "\n\n";

                if (!string.IsNullOrEmpty(SelectedCollect.RequesterName))
                {
                    message += "Solicitante: " + SelectedCollect.RequesterName + "\n\n";
                }

                if (SelectedCollect.SolicitationScheduledDate.HasValue)
                {
                    message += "Data agendada: " + SelectedCollect.SolicitationScheduledDate.Value.Date.ToString("dd/MM/yyyy") + "\n\n";
                }
                else
                {
                    // With no scheduled date, the scheduled line shows the solicitation date
                    // instead.
                    message += "Data agendada: " + SelectedCollect.SolicitationDate.Value.Date.ToString("dd/MM/yyyy") + "\n\n";
                }

                if (!string.IsNullOrEmpty(SelectedCollect.Observation))
                {
                    message += "Observação: " + SelectedCollect.Observation + "\n\n";
                }

                if (SelectedCollect.SolicitationDateOutForDelivery.HasValue)
                {
                    message += "Saiu para entrega: " + SelectedCollect.SolicitationDateOutForDelivery.Value.Date.ToString("dd/MM/yyyy") + "\n\n";
                }

                if (SelectedCollect.Motoboy != null)
                {
                    message += "Motoboy: " + SelectedCollect.Motoboy?.Name + "\n\n";
                }

                if (!string.IsNullOrEmpty(SelectedCollect.AmountPaid))
                {
                    message += "Valor: R$" + SelectedCollect.AmountPaid + "\n";
                }

                await UserDialogService.AlertAsync(message, "Detalhes", null);
            }
        }

        private async Task NavigateToCreateCollect()
        {
            await NavigationService.NavigateAsync(new SoldevoCollectCreatePage(), null, true);
        }

        /// <summary>
        /// Returns every bound property to its starting state, so each New navigation starts with
        /// an empty list and a hidden create button.
        /// </summary>
        private void ResetProps()
        {
            PageTitle = string.Empty;
            CollectList = new ObservableCollection<SoldevoCollect>();
            ListEmpty = false;
            SelectedCollect = null;
            ButtonCreateVisible = false;
            RefreshingList = false;
        }
        #endregion
    }
}
