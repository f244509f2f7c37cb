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
            if (textValue.Trim().Contains(startTag))
            {
                var start = textValue.IndexOf(startTag) + startTag.Length;
                // A missing closing tag gives -1 and a negative length, so Substring throws.
                var stop = textValue.IndexOf(stopTag,start);
                titleVM = textValue.Substring(start, stop - start);

                // Replace removes every occurrence of the inner text, including matches elsewhere
                // in the body; an empty title makes Replace throw.
                textValue = textValue.Replace(startTag, "")
                                     .Replace(stopTag, "")
                                     .Replace(titleVM, "");
            }

            startTag = "[lottie]";
            stopTag = "[/lottie]";
            if (textValue.Trim().Contains(startTag))
            {
                var start = textValue.IndexOf(startTag) + startTag.Length;
                var stop = textValue.IndexOf(stopTag, start);
                var lottieName = textValue.Substring(start, stop - start);

                textValue = textValue.Replace(startTag, "")
                                     .Replace(stopTag, "")
                                     .Replace(lottieName, "");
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
