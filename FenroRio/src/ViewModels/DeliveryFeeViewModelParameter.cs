using FenroRio.Core.Data.DataModels;

namespace FenroRio.ViewModels
{
    /// <summary>
    /// Classe para parametro de view model
    /// </summary>
    public class DeliveryFeeViewModelParameter
    {
        /// <summary>
        /// The item whose delivery fees are listed; without an id the screen loads no fees.
        /// </summary>
        public DataItem DataItem { get; set; }
    }
}
