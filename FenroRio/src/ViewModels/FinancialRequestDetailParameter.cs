/*
 * Holds the values passed to the financial request detail page. The five properties backed by
 * fields go through ObservableObject.Set, so each raises PropertyChanged only when the new value
 * differs from the old one. The list view model fills only CurrentSalesOrder and
 * FinancialRequestTypeNavigate. It picks the navigate type from the WhatsApp solution flag and
 * replaces it with TrackOrder when the request status is EmRota.
 */
using FenroRio.Core.Data.DataModels;
using GalaSoft.MvvmLight;
using FenroRio.ViewModels;
using FenroRio.ViewModels.Settings.ApplicationSetting;
using FenroRio.Views._Shared.DataStore.DataItems;
using Xamarin.Forms;

namespace FenroRio.ViewModels
{
    public class FinancialRequestDetailParameter:ObservableObject {
        #region Private Props
        private FinancialRequest _currentSalesOrder;
        private FinancialRequestTypeNavigate _financialRequestTypeNavigate;
        private bool _saveCurrentDataItem;
        private bool _saveCurrentBooking;
        private DataItem _parentDataItem;
        #endregion

        #region Current Props
        public FinancialRequest CurrentSalesOrder
        {
            get => _currentSalesOrder;
            set => Set(ref _currentSalesOrder, value);
        }
        public FinancialRequestTypeNavigate FinancialRequestTypeNavigate
        {
            get => _financialRequestTypeNavigate;
            set => Set(ref _financialRequestTypeNavigate, value);
        }
        public bool SaveCurrentDataItem
        {
            get => _saveCurrentDataItem;
            set => Set(ref _saveCurrentDataItem, value);
        }
        
        public bool SaveCurrentBooking
        {
            get => _saveCurrentBooking;
            set => Set(ref _saveCurrentBooking, value);
        }

        public DataItem ParentDataItem
        {
            get => _parentDataItem;
            set => Set(ref _parentDataItem, value);
        }

        /// <summary>
        /// These last three are plain auto-properties, so changing them raises no PropertyChanged
        /// and bound views do not refresh on their own.
        /// </summary>
        public bool HideNullValues { get; set; }
        public string TagIdForRelationItens { get; set; }
        
        public bool RequiredDataUserConfirmation { get; set; }
        #endregion
    }
}
