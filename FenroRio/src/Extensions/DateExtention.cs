/*
 * Time-of-day and date helpers. CalculatePeriod measures a span that may cross midnight, and
 * ToPresentation formats a date as a long text using the current culture's day and month names.
 */
using System;
using System.Globalization;

namespace FenroRio.Extensions
{
    public static class DateExtention
    {
        /// <summary>
        /// Calculates the period between the star time/hour and end time/hour.
        /// </summary>
        /// <returns>The period.</returns>
        /// <param name="start">Start.</param>
        /// <param name="end">End.</param>
        public static TimeSpan CalculatePeriod(this TimeSpan start, TimeSpan end)
        {
              
            try
            {
                TimeSpan diff = new TimeSpan();
  
                // An end earlier than the start is taken as falling on the next day. For example,
                // start 22:00 and end 02:00 give 02:00 tomorrow minus 22:00 today, which is 4
                // hours. Equal times give zero.
                if (end < start)
                {
                    DateTime startTime = DateTime.Now.Date.Add(start);
                    DateTime endTime = DateTime.Now.Date.AddDays(1).Add(end);

                    diff = endTime.Subtract(startTime);
                }
                else
                {
                    diff = end - start;
                }
                return diff;
            }
            catch (Exception){
                // Any exception yields a zero span instead of propagating.
                return new TimeSpan();
            }
        }

        public static string ToPresentation(this DateTime dateTime){
            // The day name and abbreviated month come from the current culture, while " de " is a
            // fixed literal. "dd" pads the day to two digits.
            return DateTimeFormatInfo.CurrentInfo.GetDayName(dateTime.DayOfWeek) + ", " + dateTime.ToString("dd") + " de " +  DateTimeFormatInfo.CurrentInfo.GetAbbreviatedMonthName(dateTime.Month) + " de " + dateTime.ToString("yyyy");
        }
    }
}
