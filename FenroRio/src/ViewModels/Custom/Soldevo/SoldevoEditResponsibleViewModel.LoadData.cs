/*
 * Prepares the responsible editor: state resets with the change handler detached, then states,
 * species, races and pets load one after another before pending items are checked. A failure at
 * any step skips the later ones and is shown as an alert, and the loading flag still clears.
 */
using FenroRio.Services.Dialog;
using System;
using System.Threading.Tasks;

namespace FenroRio.ViewModels.Custom.Soldevo
{
    public partial class SoldevoEditResponsibleViewModel
    {
        /// <summary>
        /// Species load before the pets, which are matched to them by name.
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                SetIsLoading(true);
                PropertyChanged -= SoldevoEditResponsibleViewModel_PropertyChanged;
                ResetProps();
                PropertyChanged += SoldevoEditResponsibleViewModel_PropertyChanged;
                await LoadStateProvinces();
                await LoadSpecies();
                await LoadRaces();
                await LoadPets();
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
