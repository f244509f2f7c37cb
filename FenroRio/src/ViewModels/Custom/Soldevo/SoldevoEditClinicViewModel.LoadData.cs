using FenroRio.Services.Dialog;
using System;
using System.Threading.Tasks;

namespace FenroRio.ViewModels.Custom.Soldevo
{
    public partial class SoldevoEditClinicViewModel
    {
        /// <summary>
        /// The postal-code handler is attached only after ResetProps has loaded the stored code, so
        /// loading does not trigger a lookup.
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                SetIsLoading(true);
                PropertyChanged -= SoldevoEditClinicViewModel_PropertyChanged;
                ResetProps();
                PropertyChanged += SoldevoEditClinicViewModel_PropertyChanged;
                await LoadStateProvinces();
                await VerifyPendencies();
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false);
            }
        }
    }
}
