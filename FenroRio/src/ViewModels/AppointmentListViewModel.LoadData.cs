/*
 * Reloads the list by resetting state with the change handler detached, so the reset triggers none
 * of its reactions, then loading the appointments and filtering them. Any exception is shown as an
 * alert, and the loading flag clears either way.
 */
using FenroRio.Services.Dialog;
using System;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public partial class AppointmentListViewModel
    {
        private async Task LoadData()
        {
            try
            {
                SetIsLoading(true);
                PropertyChanged -= AppointmentListViewModel_PropertyChanged;
                ResetProps();
                PropertyChanged += AppointmentListViewModel_PropertyChanged;
                await LoadAppointments();
                FilterAppointments();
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
    }
}
