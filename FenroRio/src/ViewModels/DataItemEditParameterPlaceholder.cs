/*
 * Holds three observable text values (title, description and price), each setter raising
 * PropertyChanged only when the value changes; price is kept as a string, so any formatting or
 * parsing happens outside this class.
 */
using GalaSoft.MvvmLight;

namespace FenroRio.ViewModels
{
    public class DataItemEditParameterPlaceholder : ObservableObject
    {
        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                Set(ref _title, value);
            }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set
            {
                Set(ref _description, value);
            }
        }

        private string _price;
        public string Price
        {
            get { return _price; }
            set
            {
                Set(ref _price, value);
            }
        }
    }
}
