using FenroRio.ViewModels.Base;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Naylah.Xamarin.Extensions;
using FenroRio.Core.Data.DataModels;
using Naylah.Xamarin.Services.NavigationService;

namespace FenroRio.ViewModels
{
    public class SubGroupListViewModel : FenroRioViewModelBase
    {
        #region Constructors

        public SubGroupListViewModel()
        {

        }

        #endregion

        #region ViewModel inherited

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // The cast throws InvalidCastException for a non-null parameter of any other type. A
            // null parameter yields an empty one, whose constructor guarantees a non-null list.
            CurrentParameter = (SubGroupListViewParameter)parameter ?? new SubGroupListViewParameter();

            await LoadData();
        }

        #endregion

        #region LoadData
        private async Task LoadData()
        {

            // A null Mode is not equal to AtachInDataItemEdit, so it also gets the extra entry.
            if (CurrentParameter.Mode != GroupListParameterMode.AtachInDataItemEdit)
            {
                // The entry is added to the parameter's own list. It takes its GroupId from the
                // first existing sub-group, or null when the list is empty.
                CurrentParameter.SubGroupList.Add(new SubGroup  
                { 
                    Id = "0", 
                    Title = "Todos",
                    GroupId = CurrentParameter?.SubGroupList?.FirstOrDefault()?.GroupId 
                });
            }

            // The second OrderBy re-sorts the whole sequence by Id as a string. Because LINQ
            // ordering is stable, Title only breaks ties between equal Ids, so Ids "2", "0" and
            // "10" come out as "0", "10", "2".
            SubGroupList = CurrentParameter.SubGroupList
                                           .OrderBy(x => x.Title)
                                           .OrderBy(x => x.Id)
                                           .ToList()
                                           .ToObservableCollection();


        }
        #endregion

        #region Properties

        public ObservableCollection<SubGroup> SubGroupList
        {
            get
            {
                return _subGroupList;
            }
            set
            {
                Set(() => SubGroupList, ref _subGroupList, value);
            }
        }
        private ObservableCollection<SubGroup> _subGroupList;

        public SubGroupListViewParameter CurrentParameter
        {
            get
            {
                return _currentParameter;
            }
            set
            {
                Set(() => CurrentParameter, ref _currentParameter, value);
            }
        }
        private SubGroupListViewParameter _currentParameter;

        #endregion
    }

}
