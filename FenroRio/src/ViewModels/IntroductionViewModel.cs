/*
 * Supplies the data for an introduction carousel. On each arrival, every image in
 * CompanyAppInfo.IntroductionImages becomes an IntroductionApp item. Next then decides whether the
 * start button shows as the user moves between pages. ResetProps runs first: it clears the list
 * and shows the button only when there is exactly one image, because a single page has no later
 * position to reach.
 */
using FenroRio.Core.Data.Presentation;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Naylah.Xamarin.Extensions;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class IntroductionViewModel : FenroRioViewModelBase
    {

        private ObservableCollection<IntroductionApp> _introductionList;

        public ObservableCollection<IntroductionApp> IntroductionList
        {
            get
            {
                return _introductionList;
            }
            set
            {
                Set(ref _introductionList, value, false);
            }
        }

        private bool _buttonStartVisible;
        public bool ButtonStartVisible
        {
            get
            {
                return _buttonStartVisible;
            }
            set
            {
                Set(ref _buttonStartVisible, value, false);
            }
        }

        public IntroductionViewModel()
        {
        }

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            LoadData();
        }


        void LoadData()
        {
            ResetProps();

            var list = CompanyAppInfo.IntroductionImages.Select(x => new IntroductionApp
            {
                Imagem = x
            }).ToList();

            IntroductionList = list.ToObservableCollection();
        }

        void ResetProps()
        {
            IntroductionList = new ObservableCollection<IntroductionApp>();
            ButtonStartVisible = CompanyAppInfo.IntroductionImages.Count.Equals(1);
        }

        public void Next(int position)
        {
            if (IntroductionList == null || position == 0)
                return;
            // The button is visible only on the last page. With 3 images, position 2 gives 2 + 1
            // == 3 and shows it, while position 1 hides it. Position 0 returns early and keeps the
            // value ResetProps set.
            ButtonStartVisible = position + 1 == IntroductionList.Count;
        }

    }
}
