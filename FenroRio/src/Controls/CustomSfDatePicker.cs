/*
 * Pairs a text entry with a Syncfusion picker for choosing a date. Focusing the entry opens the
 * picker. The picker's OK button turns the chosen day, month and year columns into SelectedDate.
 * Any change to SelectedDate, whether from the picker or a two-way binding, rewrites the entry
 * text and can append the weekday.
 */
using System;
using FenroRio.Helpers;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
namespace FenroRio.Controls
{
	public class CustomSfDatePicker : StackLayout
	{
		public CustomEntry Entry { get; set; }
		public CustomSfPicker Picker { get; set; }
		public bool ShowDayOfWeak { get; set; }

		public static readonly BindableProperty SelectedDateProperty =
			BindableProperty.Create(
				nameof(SelectedDate),
				typeof(DateTime),
				typeof(CustomSfDatePicker),
				default(DateTime),
				BindingMode.TwoWay);

		public DateTime SelectedDate
		{
			get => (DateTime)GetValue(SelectedDateProperty);
			set => SetValue(SelectedDateProperty, value);
		}

		protected override void OnPropertyChanged(string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);
			if (propertyName == SelectedDateProperty.PropertyName)
			{
				// Entry is only read here, after the constructor has created it. ShowDayOfWeak
				// takes effect on the next date change, and the weekday is the DayOfWeek enum
				// name.
				Entry.Text = $"{SelectedDate.Day} de {SelectedDate.ToString("MMMM")} de {SelectedDate.Year}";
				if (ShowDayOfWeak)
					Entry.Text = $"{Entry.Text} - {SelectedDate.DayOfWeek.ToString()}";
			}
		}

		public CustomSfDatePicker(CustomSfPikerOption option = null)
		{
			Entry = new CustomEntry() ;
			Picker = new CustomSfPicker(option);

			Entry.Focused += (sender, e) =>
			{
				// Unfocusing straight away keeps the entry from holding focus, so each later tap
				// raises Focused again and reopens the picker.
				Picker.IsOpen = true;
				Entry.Unfocus();
			};

			Children.Add(new CustomSfTextInputLayout(Entry));
			Children.Add(Picker);
			Picker.OkButtonClicked += Picker_OkButtonClicked;
		}

		private void Picker_OkButtonClicked(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
		{
			if (e?.NewValue == null)
				return;


			// The columns are read as day, abbreviated month name and year. A null provider parses
			// the month with the current culture. new DateTime throws if the day doesn't exist in
			// that month.
			var month = DateTime.ParseExact((e?.NewValue as System.Collections.IList)[1].ToString(), "MMM", null).Month;
			var day = int.Parse((e?.NewValue as System.Collections.IList)[0].ToString());
			var year = int.Parse((e?.NewValue as System.Collections.IList)[2].ToString());
			var date = new DateTime(year, month, day);
			SelectedDate = date;
		}


	}

	public class CustomSfPikerOption
	{
		public bool ShowFooter { get; set; } = true;
		public bool ShowHeader { get; set; } = true;
		public bool ShowColumnHeader { get; set; } = true;

		public string HeaderText { get; set; } = "Selecione uma data";

		public int? MinYear { get; set; }
		public int? MaxYear { get; set; }
	}
}
