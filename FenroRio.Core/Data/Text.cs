/*
 * Formats values as display text in Brazilian style: R$ currency with comma decimals and dot
 * grouping, dd/MM/yyyy dates, 24-hour times and Portuguese month abbreviations, plus a join that
 * drops blank parts. Dates use fixed patterns with the invariant culture, so the device culture
 * does not change the output.
 */
using System;
using System.Globalization;
using System.Linq;

namespace FenroRio.Core.Data
{
	internal static class Text
	{
		/// <summary>
		/// Positive pattern 2 puts the symbol first with a space and negative pattern 12 puts the
		/// minus after it: 1234.5 gives "R$ 1.234,50" and -5 gives "R$ -5,00".
		/// </summary>
		static readonly NumberFormatInfo Money = new NumberFormatInfo { CurrencySymbol = "R$", CurrencyDecimalSeparator = ",", CurrencyGroupSeparator = ".", CurrencyDecimalDigits = 2, CurrencyPositivePattern = 2, CurrencyNegativePattern = 12, NumberDecimalSeparator = ",", NumberGroupSeparator = "." };
		static readonly string[] Months = { "JAN", "FEV", "MAR", "ABR", "MAI", "JUN", "JUL", "AGO", "SET", "OUT", "NOV", "DEZ" };

		/// <summary>
		/// Blank parts are dropped and the rest trimmed, so (" - ", " a ", null, "b") gives "a - b"
		/// with no dangling separator.
		/// </summary>
		public static string Join(string separator, params string[] parts) => string.Join(separator, parts.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p.Trim()));
		public static string Currency(decimal value) => value.ToString("C", Money);
		public static string Number(double value, string format) => value.ToString(format, Money);
		/// <summary>
		/// default(DateTime) stands for an unset date and yields empty text; DateTime below does
		/// the same.
		/// </summary>
		public static string Date(DateTime date) => date == default ? string.Empty : date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
		public static string DateTime(DateTime date) => date == default ? string.Empty : date.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
		/// <summary>
		/// Converts to the device's local time first, so the shown day can differ from the offset's
		/// own date near midnight.
		/// </summary>
		public static string Date(DateTimeOffset? date) => date.HasValue ? Date(date.Value.LocalDateTime) : string.Empty;
		public static string Hour(DateTime date) => date.ToString("HH:mm", CultureInfo.InvariantCulture);
		/// <summary>
		/// hh is the hours component, not total hours, so a span of 26 hours shows as 02:00.
		/// </summary>
		public static string Hour(TimeSpan time) => time.ToString(@"hh\:mm", CultureInfo.InvariantCulture);
		/// <summary>
		/// Month runs 1 to 12 and the array is indexed 0 to 11, so March gives MAR.
		/// </summary>
		public static string Month(DateTime date) => Months[date.Month - 1];
	}
}
