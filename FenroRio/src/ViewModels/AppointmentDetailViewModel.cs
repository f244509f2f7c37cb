/*
 * Shows one appointment received through navigation and computes the last day on which a return
 * visit is allowed. LoadData receives the appointment when the page is reached, and ReturnLimit
 * reads it together with its item's return configuration.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Dialog;
using FenroRio.Services.PageNavigation;
using FenroRio.ViewModels.Base;
using FenroRio.Views;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public partial class AppointmentDetailViewModel : FenroRioViewModelBase
    {
        private Appointment _selectedAppointment;

        #region [ ==== Construtor ==== ]
        public AppointmentDetailViewModel()
        {

        }
        #endregion

        #region [ ==== Overrides ==== ]
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // The navigation parameter must be an Appointment, because this cast throws for any
            // other type; AppointmentListViewModel passes its SelectedAppointment here.
            await LoadData((Appointment)parameter);
        }
        #endregion

        #region [ ==== Implementations ==== ]
        private void AppointmentDetailViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        
        #endregion

        private void ResetProps()
        {
            SelectedAppointment = null;
        }

        #region [ ==== Properties ==== ]
        public Appointment SelectedAppointment
        {
            get => _selectedAppointment;
            set => Set(ref _selectedAppointment, value);
        }
        #endregion

        #region [ ==== Properties Compute ==== ]
        /// <summary>
        /// Example: an appointment starting on day 10 at 15:00 with MaximumDaysForReturn 7 yields
        /// day 17 at midnight, because Date drops the time of day.
        /// </summary>
        public DateTime? ReturnLimit
        {
            get
            {
                // Any exception along the property chain, such as a missing DataItem or
                // configuration, gives null just like "return not allowed", so the view never sees
                // an error.
                try
                {
                    if (SelectedAppointment == null)
                        return null;

                    if (!SelectedAppointment.DataItem.AgendaInfo.AppointmentConfig.ReturnConfig.AllowReturn)
                        return null;

                    return SelectedAppointment.Start.DateTime.Date.AddDays(SelectedAppointment.DataItem.AgendaInfo.AppointmentConfig.ReturnConfig.MaximumDaysForReturn);
                }
                catch(Exception)
                {
                    return null;
                }

            }

        }
        #endregion
    }
}
