using System;
using System.Collections.ObjectModel;
using System.Linq;
using Syncfusion.SfPicker.XForms;

namespace FenroRio.Controls
{
	/// <summary>
	/// Date picker of three columns: day ("dd"), month ("MMM" in the current culture) and year,
	/// years running from MaxYear down to MinYear (default: 100 years back to this year).
	/// </summary>
	public class CustomSfPicker : SfPicker
	{
		public CustomSfPicker(CustomSfPikerOption option = null)
		{
			option = option ?? new CustomSfPikerOption();
			var today = DateTime.Today;
			var maxYear = option.MaxYear ?? today.Year;
			var minYear = Math.Min(option.MinYear ?? maxYear - 100, maxYear);

			ShowHeader = option.ShowHeader;
			ShowFooter = option.ShowFooter;
			ShowColumnHeader = option.ShowColumnHeader;
			HeaderText = option.HeaderText;
			ColumnHeaderText = new ObservableCollection<string> { "Dia", "Mês", "Ano" };
			ItemsSource = new ObservableCollection<object>
			{
				new ObservableCollection<object>(Enumerable.Range(1, 31).Select(d => (object)d.ToString("00"))),
				new ObservableCollection<object>(Enumerable.Range(1, 12).Select(m => (object)new DateTime(2000, m, 1).ToString("MMM"))),
				new ObservableCollection<object>(Enumerable.Range(minYear, maxYear - minYear + 1).Reverse().Select(y => (object)y.ToString()))
			};
			SelectedItem = new ObservableCollection<object> { today.ToString("dd"), today.ToString("MMM"), Math.Max(minYear, Math.Min(today.Year, maxYear)).ToString() };
		}
	}
}
