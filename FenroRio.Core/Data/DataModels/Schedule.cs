/*
 * Weekly opening hours. A Schedule holds per-weekday ScheduleConfig time ranges and, using the
 * current time in its own time zone, answers whether it is open now and which range applies today.
 * It also formats the whole week as text. DateTimeZone pairs a DateTime with a local DateTime and
 * orders by the first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace FenroRio.Core.Data.DataModels
{
	public class DateTimeZone : ObservableModel, IComparable<DateTimeZone>, IComparable
	{
		DateTime _dateTime; public DateTime DateTime { get => _dateTime; set => Set(ref _dateTime, value); }
		DateTime _localDateTime; public DateTime LocalDateTime { get => _localDateTime; set => Set(ref _localDateTime, value); }

		/// <summary>
		/// Orders by DateTime only. A null, or any object that is not a DateTimeZone, sorts before
		/// this instance.
		/// </summary>
		public int CompareTo(DateTimeZone other) => other == null ? 1 : DateTime.CompareTo(other.DateTime);
		public int CompareTo(object obj) => CompareTo(obj as DateTimeZone);
	}

	public class DateTimeZonePeriod : ObservableModel
	{
		DateTimeZone _start; public DateTimeZone Start { get => _start; set => Set(ref _start, value); }
		DateTimeZone _end; public DateTimeZone End { get => _end; set => Set(ref _end, value); }
	}

	public class TimeBox : DateTimeZonePeriod
	{
	}

	public class Schedule : EntityBaseExtended
	{
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		/// <summary>
		/// Short Portuguese day names indexed by (int)DayOfWeek, so Sunday must stay first.
		/// </summary>
		static readonly string[] Days = { "Dom", "Seg", "Ter", "Qua", "Qui", "Sex", "Sáb" };

		string _description; public string Description { get => _description; set => Set(ref _description, value); }
		string _timeZoneInfoId; public string TimeZoneInfoId { get => _timeZoneInfoId; set => Set(ref _timeZoneInfoId, value); }
		List<ScheduleConfig> _configs; public List<ScheduleConfig> Configs { get => _configs; set => Set(ref _configs, value); }

		DateTime Now
		{
			get
			{
				// Current time in the zone named by TimeZoneInfoId. An empty id, or one the system
				// cannot find, falls back to the machine's local time.
				try { return string.IsNullOrEmpty(TimeZoneInfoId) ? DateTime.Now : TimeZoneInfo.ConvertTime(DateTime.UtcNow, TimeZoneInfo.FindSystemTimeZoneById(TimeZoneInfoId)); }
				catch (Exception) { return DateTime.Now; }
			}
		}

		/// <summary>
		/// Ranges for one weekday, sorted by start. A null Configs list yields no ranges.
		/// </summary>
		IEnumerable<ScheduleConfig> ConfigsOf(DayOfWeek day) => (Configs ?? new List<ScheduleConfig>()).Where(c => c.DayOfWeek == day).OrderBy(c => c.Start);

		/// <summary>
		/// Only ranges on the current weekday are checked. A range from 22:00 to 02:00 set on
		/// Friday covers Friday 23:00 but not Saturday 01:00.
		/// </summary>
		[JsonIgnore] public bool AvailableNow { get { var now = Now; return ConfigsOf(now.DayOfWeek).Any(c => c.Contains(now.TimeOfDay)); } }

		[JsonIgnore] public ScheduleConfigOfTheDay ScheduleConfigOfTheDay
		{
			get
			{
				var now = Now;
				// Picks the earliest range that is running or still ahead, and otherwise the day's
				// earliest. With 08:00-12:00 and 14:00-18:00, 13:00 picks 14:00-18:00 and 19:00
				// falls back to 08:00-12:00. A day with no ranges gives null.
				var config = ConfigsOf(now.DayOfWeek).FirstOrDefault(c => c.Contains(now.TimeOfDay) || c.Start > now.TimeOfDay) ?? ConfigsOf(now.DayOfWeek).FirstOrDefault();
				return config == null ? null : new ScheduleConfigOfTheDay { StartTime = now.Date + config.Start, EndTime = now.Date + config.End };
			}
		}

		/// <summary>
		/// One line per weekday that has ranges, Sunday first, each showing the day name followed
		/// by its comma-separated start - end hours.
		/// </summary>
		[JsonIgnore] public string ScheduleWithConfigPresentation => string.Join("\n", Enumerable.Range(0, 7).Select(d => (DayOfWeek)d).Where(d => ConfigsOf(d).Any())
			.Select(d => $"{Days[(int)d]}: {string.Join(", ", ConfigsOf(d).Select(c => $"{Text.Hour(c.Start)} - {Text.Hour(c.End)}"))}"));

		[JsonIgnore] public string DescriptionAndConfigPresentation => Text.Join("\n", Description, ScheduleWithConfigPresentation);
	}

	public class ScheduleConfig : ObservableModel
	{
		DayOfWeek _dayOfWeek; public DayOfWeek DayOfWeek { get => _dayOfWeek; set => Set(ref _dayOfWeek, value); }
		TimeSpan _start; public TimeSpan Start { get => _start; set => Set(ref _start, value); }
		TimeSpan _end; public TimeSpan End { get => _end; set => Set(ref _end, value); }

		/// <summary>
		/// Start is inclusive and end exclusive. When End is not after Start, the range wraps past
		/// midnight, so 22:00-02:00 holds 23:00 and 01:00 but not 03:00, and equal bounds hold
		/// every time.
		/// </summary>
		internal bool Contains(TimeSpan time) => End > Start ? time >= Start && time < End : time >= Start || time < End;
	}

	public class ScheduleConfigOfTheDay : ObservableModel
	{
		DateTime _startTime; public DateTime StartTime { get => _startTime; set => Set(ref _startTime, value); }
		DateTime _endTime; public DateTime EndTime { get => _endTime; set => Set(ref _endTime, value); }
	}

	public class WeekConfigurationTimeOperating : ObservableModel
	{
		string _dayOfWeek; public string DayOfWeek { get => _dayOfWeek; set => Set(ref _dayOfWeek, value); }
		string _startIn; public string StartIn { get => _startIn; set => Set(ref _startIn, value); }
		string _endIn; public string EndIn { get => _endIn; set => Set(ref _endIn, value); }
	}
}
