/*
 * Lists the options of a variation grid so one can be picked. On arrival it sorts the options with
 * available ones first and then by title, and names the page after the grid. Picking an option
 * hands it to the VariationChooseViewModel obtained through GetService and then returns to the
 * previous page.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class VariationOptionChooseViewModel : FenroRioViewModelBase
    {
        private ObservableCollection<VariationOption> _optionList;

        public VariationOptionChooseViewModel()
        {

        }

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // A parameter that is not a VariationGrid becomes null, and the next line throws.
            var variationGrid = parameter as VariationGrid;
            // Sorting descending on a bool puts true first. For example, B (unavailable), C
            // (available) and A (available) end up ordered as A, C, B.
            OptionList = variationGrid.Options
                .OrderByDescending(x => x.Available)
                .ThenBy(x => x.Title)
                .ToObservableCollection();
            PageTitle = $"Selecionar {variationGrid.Title}";
            
        }

        private async Task SelectOption(VariationOption option)
        {

        }

        public RelayCommand<VariationOption> SelectOptionCommand
        {
            get
            {
                return new RelayCommand<VariationOption>(async (o) => 
                {
                    try
                    {
                        // The option change is awaited before the page is left, so it is already
                        // applied when the previous page shows.
                        await GetService<VariationChooseViewModel>().ChangeOption(o);
                        await NavigationService.GoBack(false);
                    }
                    catch (Exception e)
                    {
                        // An error from either ChangeOption or GoBack is reported here, and the
                        // page stays open.
                        await Services.Dialog.DialogExceptionService.Show(e);                        
                    }
                });
            }
        }

        public ObservableCollection<VariationOption> OptionList
        {
            get
            {
                return _optionList;
            }
            set
            {
                Set(ref _optionList, value);
            }
        }

    }

}
