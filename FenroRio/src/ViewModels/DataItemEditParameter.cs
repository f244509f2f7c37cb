/*
 * Holds the values passed to the data item edit page: the item being edited, whether it needs
 * payment, and which parent type it must be linked to. A separate observable holder keeps an
 * item's date, start hour, duration and end date. Every setter goes through Set, which stores the
 * value and raises PropertyChanged only when it differs, so bound views refresh.
 */
using GalaSoft.MvvmLight;
using FenroRio.Core.Data.DataModels;
using FenroRio.Core.Data.Enums;
using System;

namespace FenroRio.ViewModels
{
    public class DataItemEditParameter : ObservableObject
    {
        private DataItem _currentDataItem;
        public DataItem CurrentDataItem
        {
            get { return _currentDataItem; }
            set
            {
                Set(ref _currentDataItem, value);
            }
        }

        /// <summary>
        /// Computed on each read from the selected company app and the current item's flags, with
        /// no change notification of its own; apps other than the two listed never require payment.
        /// </summary>
        public bool RequiredPayment
        {
            get
            {
                switch (CompanyAppInfo.CompanyAppSelected)
                {
                    case CompanyAppInfo.CompanyApp.SocialClub:
                        return CurrentDataItem.IsEvent;
                    case CompanyAppInfo.CompanyApp.AluguelPizzaiolo:
                        return CurrentDataItem.IsInscription;
                    default:
                        return false;
                }
            }
        }

        private DataItemEditParameterRequireAParent _requireAParent;
        public DataItemEditParameterRequireAParent RequireAParent
        {
            get { return _requireAParent; }
            set
            {
                Set(ref _requireAParent, value);
            }
        }

        /// <summary>
        /// Starts with an empty item and an empty parent rule (ParentType null, OnlyApplicationUser
        /// false), so callers that set only CurrentDataItem still get a non-null RequireAParent.
        /// </summary>
        public DataItemEditParameter()
        {
            CurrentDataItem = new DataItem();
            RequireAParent = new DataItemEditParameterRequireAParent();
        }
    }

    /// <summary>
    /// Setters only store and notify; EndDate is not derived from Date, HourInitial and Duration
    /// here.
    /// </summary>
    public class DataItemDateInfo : ObservableObject
    {
        private DateTime _dateSelected;
        public DateTime DateSelected
        {
            get { return _dateSelected; }
            set
            {
                Set(ref _dateSelected, value);
            }
        }

        private DateTime _date;
        public DateTime Date
        {
            get { return _date; }
            set
            {
                Set(ref _date, value);
            }
        }

        private TimeSpan _hourInitial;
        public TimeSpan HourInitial
        {
            get { return _hourInitial; }
            set
            {
                Set(ref _hourInitial, value);
            }
        }


        private TimeSpan _duration;
        public TimeSpan Duration
        {
            get { return _duration; }
            set
            {
                Set(ref _duration, value);
            }
        }


        private DateTime _endDate;
        public DateTime EndDate
        {
            get { return _endDate; }
            set
            {
                Set(ref _endDate, value);
            }
        }
    }

    public class DataItemEditParameterRequireAParent
    {
        public DataItemEnums.DataItemType? ParentType { get; set; }

        public bool OnlyApplicationUser { get; set; }
    }
}
