/*
 * Loads an appointment synchronously, with the change handler detached while state resets and the
 * appointment is set so neither step triggers it. ReturnLimit is then raised and the loading flag
 * cleared.
 */
using FenroRio.Core.Data.DataModels;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public partial class AppointmentDetailViewModel
    {
        private Task LoadData(Appointment appointment)
        {
            PropertyChanged -= AppointmentDetailViewModel_PropertyChanged;
            ResetProps();
            SelectedAppointment = appointment;
            RaisePropertyChanged(() => ReturnLimit);
            PropertyChanged += AppointmentDetailViewModel_PropertyChanged;
            SetIsLoading(false);
            return Task.CompletedTask;
        }
    }
}
