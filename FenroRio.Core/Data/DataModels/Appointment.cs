/*
 * Models an appointment tied to a data item, with zoned start and end times, a status enum that
 * defaults to Pending, and a display string for its hours.
 */
using Newtonsoft.Json;

namespace FenroRio.Core.Data.DataModels
{
	public class Appointment : EntityBaseExtended
	{
		public enum AppointmentStatus
		{
			Pending, Scheduled, Completed, Canceled
		}
		DataItem _dataItem; public DataItem DataItem { get => _dataItem; set => Set(ref _dataItem, value); }
		DateTimeZone _start; public DateTimeZone Start { get => _start; set => Set(ref _start, value); }
		DateTimeZone _end; public DateTimeZone End { get => _end; set => Set(ref _end, value); }
		Appointment.AppointmentStatus _status; public Appointment.AppointmentStatus Status { get => _status; set => Set(ref _status, value); }
		string _observation; public string Observation { get => _observation; set => Set(ref _observation, value); }
		/// <summary>
		/// Gives an empty string when there is no Start. Otherwise it joins the LocalDateTime hours
		/// of Start and End, and a null End passes null as the second part.
		/// </summary>
		[JsonIgnore] public string HourPresentation => Start == null ? string.Empty : Text.Join(" - ", Text.Hour(Start.LocalDateTime), End == null ? null : Text.Hour(End.LocalDateTime));
	}
}
