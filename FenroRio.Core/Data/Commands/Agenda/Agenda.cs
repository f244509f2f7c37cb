/*
 * Defines property bags for agenda requests: booking an appointment for a data item and user with
 * a start and duration, describing a schedule as per-weekday time windows, and marking a time box
 * start. Every property setter passes its backing field by reference to the inherited Set helper,
 * so any change handling lives in ObservableModel. ScheduleCreateCommand nests
 * ScheduleConfigCreateCommand entries in its Configs list.
 */
using System;
using System.Collections.Generic;
using FenroRio.Core.Data.DataModels;

namespace FenroRio.Core.Data.Commands.Agenda
{
	public class AppointmentCreateCommand : ObservableModel
	{
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		string _observation; public string Observation { get => _observation; set => Set(ref _observation, value); }
		bool _isReturn; public bool IsReturn { get => _isReturn; set => Set(ref _isReturn, value); }
		DateTimeZone _start; public DateTimeZone Start { get => _start; set => Set(ref _start, value); }
		TimeSpan _duration; public TimeSpan Duration { get => _duration; set => Set(ref _duration, value); }
		UserReference _user; public UserReference User { get => _user; set => Set(ref _user, value); }
	}

	public class ScheduleConfigCreateCommand : ObservableModel
	{
		DayOfWeek _dayOfWeek; public DayOfWeek DayOfWeek { get => _dayOfWeek; set => Set(ref _dayOfWeek, value); }
		TimeSpan _start; public TimeSpan Start { get => _start; set => Set(ref _start, value); }
		TimeSpan _end; public TimeSpan End { get => _end; set => Set(ref _end, value); }
	}

	public class ScheduleCreateCommand : ObservableModel
	{
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		string _description; public string Description { get => _description; set => Set(ref _description, value); }
		string _timeZoneInfoId; public string TimeZoneInfoId { get => _timeZoneInfoId; set => Set(ref _timeZoneInfoId, value); }
		/// <summary>
		/// Configs starts null, since no list is created here; each entry pairs one DayOfWeek with
		/// Start and End TimeSpan values.
		/// </summary>
		List<ScheduleConfigCreateCommand> _configs; public List<ScheduleConfigCreateCommand> Configs { get => _configs; set => Set(ref _configs, value); }
	}

	public class TimeBoxCommand : ObservableModel
	{
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		DateTime _start; public DateTime Start { get => _start; set => Set(ref _start, value); }
	}
}
