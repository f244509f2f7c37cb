/*
 * Maps an appointment status to a Portuguese display label for bindings. A status outside the four
 * listed cases yields an empty string. The value must be an Appointment.AppointmentStatus, because
 * the direct cast throws on null or on any other type. ConvertBack throws NotImplementedException.
 */
using System;
using System.Globalization;
using FenroRio.Core.Data.DataModels;
using Xamarin.Forms;

namespace FenroRio.Converters
{
    public class AppointmentStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var obj =  (Appointment.AppointmentStatus)value;
            switch (obj)
            {
                case Appointment.AppointmentStatus.Canceled:
                    return "Cancelado";
                case Appointment.AppointmentStatus.Completed:
                    return "Completo";
                case Appointment.AppointmentStatus.Pending:
                    return "Pendente";
                case Appointment.AppointmentStatus.Scheduled:
                    return "Agendado";
                default:
                    return string.Empty;
            }
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
