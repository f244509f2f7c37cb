using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
    /// <summary>
    /// Removes [title] and [lottie] blocks from text and turns carriage returns into line breaks.
    /// </summary>
    public class LineBreakModeLabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var textValue = (string)value;
            if (String.IsNullOrEmpty(textValue))
            {
                return value;
            }

            string startTag = "[title]", stopTag = "[/title]", titleVM = "";
            if (textValue.Trim().Contains(startTag) && textValue.IndexOf(stopTag, textValue.IndexOf(startTag) + startTag.Length) >= 0)
            {
                var start = textValue.IndexOf(startTag) + startTag.Length;
                // The block is only handled when a closing tag follows the opening tag.
                var stop = textValue.IndexOf(stopTag,start);
                titleVM = textValue.Substring(start, stop - start);

                // Only the first title block is removed; the same text elsewhere in the body stays.
                textValue = textValue.Remove(start - startTag.Length, stop + stopTag.Length - (start - startTag.Length))
                                     .Replace(startTag, "")
                                     .Replace(stopTag, "");
            }

            startTag = "[lottie]";
            stopTag = "[/lottie]";
            if (textValue.Trim().Contains(startTag) && textValue.IndexOf(stopTag, textValue.IndexOf(startTag) + startTag.Length) >= 0)
            {
                var start = textValue.IndexOf(startTag) + startTag.Length;
                var stop = textValue.IndexOf(stopTag, start);

                // Only the first lottie block is removed; the same text elsewhere in the body stays.
                textValue = textValue.Remove(start - startTag.Length, stop + stopTag.Length - (start - startTag.Length))
                                     .Replace(startTag, "")
                                     .Replace(stopTag, "");
            }


            // A "\r\n" pair becomes two line breaks.
            return textValue.Replace("\r", "\n");

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
