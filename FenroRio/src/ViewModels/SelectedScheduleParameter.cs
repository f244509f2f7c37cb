/*
 * Wraps one selected Schedule in an observable property; with no constructor, SelectedSchedule is
 * null until set.
 */
using GalaSoft.MvvmLight;
using FenroRio.Core.Data.DataModels;

namespace FenroRio.ViewModels
{
    public class SelectedScheduleParameter : ObservableObject
    {
        private Schedule _selectedSchedule;
        public Schedule SelectedSchedule
        {
            get { return _selectedSchedule; }
            set
            {
                Set(ref _selectedSchedule, value);
            }
        }
    }
}
