/*
 * Lists the current application user's appointments and opens one in the detail page.
 * LoadAppointments fetches them for that user and keeps them newest first in AppointmentFullList.
 * FilterAppointments copies that list into the bound AppointmentList and selects its first item.
 * The details command passes SelectedAppointment on as the navigation parameter.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Agenda;
using FenroRio.Services.Dialog;
using FenroRio.ViewModels.Base;
using FenroRio.Views;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public partial class AppointmentListViewModel : FenroRioViewModelBase
    {
        /// <summary>
        /// AppointmentList is what the view binds to; AppointmentFullList holds every fetched
        /// appointment and is the source that list is rebuilt from.
        /// </summary>
        private ObservableCollection<Appointment> _appointmentList;
        private List<Appointment> _appointmentFullList;
        private Appointment _selectedAppointment;

        public AppointmentService AppointmentService { get; set; }

        #region [ ==== Construtor ==== ]
        public AppointmentListViewModel(
            AppointmentService _appointmentService    
        )
        {
            AppointmentService = _appointmentService;
        }
        #endregion

        #region [ ==== Overrides ==== ]
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // Expects a TargetPageParameter, whose PageTitle becomes the page title; "as" yields
            // null for any other type.
            var par = parameter as TargetPageParameter;

            PageTitle = par.PageTitle;
            await LoadData();
        }
        #endregion

        #region [ ==== Implementations ==== ]
        private void AppointmentListViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private async Task LoadAppointments()
        {

            // Built the same way as the creator reference in AppointmentCreateViewModel,
            // identifying the current application user within the current application.
            var res = await AppointmentService.GetAllByUser(new UserReference()
            {
                ClientType = UserReferenceType.InternalApplicationUser,
                UserApplicationInfo = new CreatedByApplicationInfo()
                {
                    ApplicationId = CurrentApplication.Id,
                    ApplicationUserId = CurrentApplicationUser.Id
                }
            });

            // A null reply leaves the previous full list in place; exceptions are not caught here
            // and go to the caller.
            if(res != null)
            {
                // Sorted by Start descending, so the newest appointment comes first.
                AppointmentFullList = res.OrderByDescending(x => x.Start).ToList();
            }
        }

        /// <summary>
        /// Async void, so callers cannot await it; any exception while copying is shown through
        /// DialogExceptionService instead of escaping.
        /// </summary>
        private async void FilterAppointments()
        {
            try
            {
                // Copies every appointment and keeps the newest-first order. The selection below
                // is therefore the most recent appointment, or null if the list is empty.
                AppointmentList = AppointmentFullList.ToObservableCollection();
                SelectedAppointment = AppointmentList.FirstOrDefault();
            }
            catch(Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
        }


        private async Task NavigateToDetails()
        {
            try
            {
                // SelectedAppointment becomes the parameter that AppointmentDetailViewModel casts
                // to Appointment; a null selection reaches it as null.
                await NavigationService.NavigateAsync(new AppointmentDetailPage(), SelectedAppointment, true);
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
        }

        #endregion

        /// <summary>
        /// Leaves empty collections rather than null, so bindings and FilterAppointments have a
        /// list to work on.
        /// </summary>
        private void ResetProps()
        {
            AppointmentFullList = new List<Appointment>();
            AppointmentList = new ObservableCollection<Appointment>();
            SelectedAppointment = null;
        }

        #region [ ==== Commands ==== ]
       
        /// <summary>
        /// Expression-bodied, so each read creates a new RelayCommand.
        /// </summary>
        public RelayCommand NavigateToDetailsCommand => new RelayCommand(async () => await NavigateToDetails());
        #endregion

        #region [ ==== Properties ==== ]
        public ObservableCollection<Appointment> AppointmentList
        {
            get => _appointmentList;
            set => Set(ref _appointmentList, value);
        }

        public List<Appointment> AppointmentFullList
        {
            get => _appointmentFullList;
            set => Set(ref _appointmentFullList, value);
        }

        public Appointment SelectedAppointment
        {
            get => _selectedAppointment;
            set => Set(ref _selectedAppointment, value);
        }
        #endregion
    }
}
