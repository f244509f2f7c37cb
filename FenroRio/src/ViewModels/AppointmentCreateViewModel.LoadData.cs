using FenroRio.Core.Data.DataModels;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public partial class AppointmentCreateViewModel
    {
        /// <summary>
        /// Clears the previous state with the date handler detached, then loads the slots of today
        /// for the item; a later date change reloads them.
        /// </summary>
        private async Task LoadData(DataItem dataItem)
        {
            PropertyChanged -= AppointmentCreateViewModel_PropertyChanged;
            ResetProps();
            SelectedDataItem = dataItem;
            PropertyChanged += AppointmentCreateViewModel_PropertyChanged;
            await GetTimeBoxes();
        }
    }
}
