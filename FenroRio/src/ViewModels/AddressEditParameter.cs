/*
 * Carries the address to edit and an optional data item into the address edit screen. Both
 * properties raise change notifications through the MVVM Light Set helper.
 */
using GalaSoft.MvvmLight;
using FenroRio.Core.Data.DataModels;

namespace FenroRio.ViewModels
{
    public class AddressEditParameter : ObservableObject
    {
        private Address _currentAddress;
        private DataItem _currentDataItem;

        public Address CurrentAddress
        {
            get { return _currentAddress; }
            set { Set(ref _currentAddress, value); }
        }
        public DataItem CurrentDataItem
        {
            get { return _currentDataItem; }
            set { Set(ref _currentDataItem, value); }
        }
    }
}
