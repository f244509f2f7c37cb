// Stand-in for Syncfusion.SfCalendar.XForms: a month grid of day buttons that holds the selected date(s) and raises SelectionChanged.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    public enum SelectionMode { SingleSelection, MultiSelection, RangeSelection }

    public class CalendarEventCollection : ObservableCollection<object> { }

    public class MonthViewSettings
    {
        public Color BlackoutColor { get; set; } = Color.Gray;
        public Color DateSelectionColor { get; set; } = Color.Default;
        public Color SelectedDayTextColor { get; set; } = Color.Default;
        public Color CurrentMonthBackgroundColor { get; set; } = Color.Default;
        public Color CurrentMonthTextColor { get; set; } = Color.Default;
        public Color PreviousMonthBackgroundColor { get; set; } = Color.Default;
        public Color PreviousMonthTextColor { get; set; } = Color.Default;
        public Color HeaderBackgroundColor { get; set; } = Color.Default;
        public Color HeaderTextColor { get; set; } = Color.Default;
        public Color DayHeaderBackgroundColor { get; set; } = Color.Default;
        public Color DayHeaderTextColor { get; set; } = Color.Default;
    }

    public class SfCalendar : ContentView
    {
        static BindableProperty Create(string name, Type type, object defaultValue = null, BindingMode mode = BindingMode.OneWay) =>
            BindableProperty.Create(name, type, typeof(SfCalendar), defaultValue, mode, propertyChanged: (b, o, n) => ((SfCalendar)b).Draw());

        public static readonly BindableProperty BlackoutDatesProperty = Create(nameof(BlackoutDates), typeof(List<DateTime>));
        public static readonly BindableProperty MinDateProperty = Create(nameof(MinDate), typeof(DateTime), DateTime.MinValue);
        public static readonly BindableProperty MaxDateProperty = Create(nameof(MaxDate), typeof(DateTime), DateTime.MaxValue);
        public static readonly BindableProperty SelectedDatesProperty = Create(nameof(SelectedDates), typeof(List<DateTime>), null, BindingMode.TwoWay);
        public static readonly BindableProperty SelectedDateProperty = Create(nameof(SelectedDate), typeof(DateTime?), null, BindingMode.TwoWay);
        /// <summary>
        /// Events in DataSource are never drawn here; Syncfusion shows them in the month cells.
        /// </summary>
        public static readonly BindableProperty DataSourceProperty = Create(nameof(DataSource), typeof(CalendarEventCollection));
        public static readonly BindableProperty SelectionModeProperty = Create(nameof(SelectionMode), typeof(SelectionMode), SelectionMode.SingleSelection);

        readonly Label title = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
        readonly StackLayout header;
        readonly Grid days = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
        DateTime month = First(DateTime.Today);
        bool enableDatesInPast = true;
        MonthViewSettings monthViewSettings = new MonthViewSettings();

        public SfCalendar()
        {
            header = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { Navigate("‹", -1), title, Navigate("›", 1) } };
            Content = new StackLayout { Children = { header, days } };
            Draw();
        }

        public List<DateTime> BlackoutDates { get => (List<DateTime>)GetValue(BlackoutDatesProperty); set => SetValue(BlackoutDatesProperty, value); }
        public DateTime MinDate { get => (DateTime)GetValue(MinDateProperty); set => SetValue(MinDateProperty, value); }
        public DateTime MaxDate { get => (DateTime)GetValue(MaxDateProperty); set => SetValue(MaxDateProperty, value); }
        public List<DateTime> SelectedDates { get => (List<DateTime>)GetValue(SelectedDatesProperty); set => SetValue(SelectedDatesProperty, value); }
        public DateTime? SelectedDate { get => (DateTime?)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }
        public CalendarEventCollection DataSource { get => (CalendarEventCollection)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public bool EnableDatesInPast { get => enableDatesInPast; set { enableDatesInPast = value; Draw(); } }
        public MonthViewSettings MonthViewSettings { get => monthViewSettings; set { monthViewSettings = value ?? new MonthViewSettings(); Draw(); } }

        public event EventHandler SelectionChanged;

        static DateTime First(DateTime date) => new DateTime(date.Year, date.Month, 1);

        Button Navigate(string text, int months) => new Button { Text = text, Command = new Command(() => { month = month.AddMonths(months); Draw(); }) };

        bool IsBlackout(DateTime day) => BlackoutDates?.Any(d => d.Date == day) == true;

        bool IsSelected(DateTime day) => SelectionMode == SelectionMode.SingleSelection ? SelectedDate?.Date == day : SelectedDates?.Any(d => d.Date == day) == true;

        bool CanSelect(DateTime day) => day >= MinDate.Date && day <= MaxDate.Date && !IsBlackout(day) && (EnableDatesInPast || day >= DateTime.Today);

        void Draw()
        {
            if (month < First(MinDate)) month = First(MinDate);
            if (month > First(MaxDate)) month = First(MaxDate);
            var s = MonthViewSettings;
            header.BackgroundColor = s.HeaderBackgroundColor;
            title.TextColor = s.HeaderTextColor;
            title.Text = month.ToString("MMMM yyyy");
            days.Children.Clear();
            var names = CultureInfo.CurrentCulture.DateTimeFormat.ShortestDayNames;
            for (int c = 0; c < 7; c++)
                days.Children.Add(new Label { Text = names[c], TextColor = s.DayHeaderTextColor, BackgroundColor = s.DayHeaderBackgroundColor, HorizontalTextAlignment = TextAlignment.Center }, c, 0);
            int offset = (int)month.DayOfWeek;
            // Only this month's days get cells, so the PreviousMonth colors go unused; Syncfusion
            // also fills in adjacent-month days.
            for (var d = month; d.Month == month.Month; d = d.AddDays(1))
            {
                var day = d;
                bool selected = IsSelected(day), enabled = CanSelect(day);
                days.Children.Add(new Button
                {
                    Text = day.Day.ToString(),
                    BackgroundColor = selected ? s.DateSelectionColor : IsBlackout(day) ? s.BlackoutColor : s.CurrentMonthBackgroundColor,
                    TextColor = selected ? s.SelectedDayTextColor : s.CurrentMonthTextColor,
                    Command = new Command(() => Select(day), () => enabled),
                }, (offset + day.Day - 1) % 7, 1 + (offset + day.Day - 1) / 7);
            }
        }

        void Select(DateTime day)
        {
            var dates = SelectedDates ?? new List<DateTime>();
            if (SelectionMode == SelectionMode.SingleSelection)
                SelectedDate = day;
            else if (SelectionMode == SelectionMode.MultiSelection)
                SelectedDates = (dates.Any(d => d.Date == day) ? dates.Where(d => d.Date != day) : dates.Append(day)).OrderBy(d => d).ToList();
            else if (dates.Count == 1)
            {
                DateTime from = dates[0].Date < day ? dates[0].Date : day, to = dates[0].Date < day ? day : dates[0].Date;
                SelectedDates = Enumerable.Range(0, (to - from).Days + 1).Select(i => from.AddDays(i)).ToList();
            }
            else
                SelectedDates = new List<DateTime> { day };
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
