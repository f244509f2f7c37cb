/*
 * Lists application users, either all accounts or those of one data item, sorted by full name and
 * shown in pages of 20 with a name search. On a New navigation LoadData resets the three lists and
 * sets the page title once. LoadFollowers then fetches users by the parameter's ReferencyType into
 * FollowerFullList, and LoadMoreFollowers copies the first page into FollowerListLimited. The view
 * shows FollowerList, which points at FollowerListLimited when no search is active and at a fresh
 * filtered collection during a search. IsLoading guards the fetch and is shared with the paging
 * and search commands.
 */
using FenroRio.Core.Data.DataModels;
using FenroRio.Mvvm;
using FenroRio.Services.DataStore;
using FenroRio.Services.Dialog;
using FenroRio.Views;
using Naylah.Xamarin.Extensions;
using GalaSoft.MvvmLight.Command;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class FollowerListViewModel:AppViewModelBase
    {
        private DataItemUserService dataItemUserService;
        private ObservableCollection<ApplicationUser> _followerFullList;
        private ObservableCollection<ApplicationUser> _followerList;
        private ObservableCollection<ApplicationUser> _followerListLimited;
        private string _searchInput;

        private FollowerListParameter _currentParameter;

        public FollowerListViewModel(DataItemUserService _dataItemUserService)
        {
            dataItemUserService = _dataItemUserService;
        }

        public override async  Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            // A null parameter gives a default one whose ReferencyType is All, so all accounts are
            // loaded.
            CurrentParameter = parameter != null ? (FollowerListParameter)parameter : new FollowerListParameter();//aqui vem uma propriedade do follower list se eu quero follower de dataItemUser ou talvez todos do sistema
            //aqui eu faço a validação. Deve levar em consideração a alteração de pagina, pois caso gere a alteração page o mesmo ficou deastualizado
            if (mode == Naylah.Xamarin.Services.NavigationService.NavigationMode.New)
            {
                await LoadData();
            }
        }


        private async Task LoadData()
        {
            //chamar loading
            try
            {
                IsBusy = true;
                ResetProps();
                SetPageTitle();
                await LoadFollowers();
            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
            finally
            {
                IsBusy = false;
            }

        }

   

        /// <summary>
        /// The title is set only while PageTitle is empty, so an existing title stays. All always
        /// gets its fixed title. DataItemUser gets a title only for the Subscriber type, so any
        /// other type or a missing DataItemUserType leaves the title empty.
        /// </summary>
        private void SetPageTitle()
        {
            if (!string.IsNullOrEmpty(PageTitle))
            {
                return;
            }

            switch (CurrentParameter.ReferencyType)
            {
                case FollowerListParameter.FollowerType.All:
                    PageTitle = "Seguidores";
                    break;
                case FollowerListParameter.FollowerType.DataItemUser:
                    {
                        if (CurrentParameter.DataItemUserType.HasValue)
                        {
                            switch (CurrentParameter.DataItemUserType.GetValueOrDefault())
                            {
                                case DataItemUser.DataItemUserType.Subscriber:
                                    PageTitle = "Inscritos";
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Creates new collections each time, so users from an earlier parameter are dropped.
        /// Paging also restarts at zero, because LoadMoreFollowers skips by
        /// FollowerListLimited.Count.
        /// </summary>
        private void ResetProps()
        {
            //reset props
            FollowerList = new ObservableCollection<ApplicationUser>();
            FollowerFullList=new ObservableCollection<ApplicationUser>();
            FollowerListLimited=new ObservableCollection<ApplicationUser>();
        }

   

        private async Task LoadFollowers()
        {
            // Returns at once while another load is running.
            if (IsLoading)
            {
                return;
            }

            try
            {
                SetIsLoading(true);

                var followers = new System.Collections.Generic.List<ApplicationUser>();

                 // An unknown ReferencyType leaves followers empty, which produces an empty list
                 // without an error.
                 switch (CurrentParameter.ReferencyType)
                {
                    case FollowerListParameter.FollowerType.All:
                        {
                            //seleciona da API a lista de aplicationUser
                            followers = await AccountService.GetAllAccountsAsync();
                        }
                        break;
                    case FollowerListParameter.FollowerType.DataItemUser:
                        {
                            followers = await LoadFollowerByDataItem();
                            //envia o id da anotaçao para ele preencher a lista com os seguidores da anotação
                        }
                        break;
                    default:
                        break;
                }

                // The full set is sorted once, so every page and every search result stays in
                // alphabetical order by FullName.
                FollowerFullList = followers.OrderBy(x=>x.FullName).ToObservableCollection();

                //paginação na lista de seguidores
                await LoadMoreFollowers();

            }
            catch (Exception exception)
            {
                await DialogExceptionService.Show(exception);
            }
            finally
            {
                SetIsLoading(false);
            }

        }

        /// <summary>
        /// Maps each data item user record to its ApplicationUser, keeping the service's order and
        /// any repeats; LoadFollowers does the sorting afterwards.
        /// </summary>
        private async Task<System.Collections.Generic.List<ApplicationUser>> LoadFollowerByDataItem()
        {
            var currentDataItemUserList = await dataItemUserService.GetAllByDataItemId(CurrentParameter.ReferencyId, CurrentParameter.DataItemUserType);
            return currentDataItemUserList.Select(x => x.ApplicationUser).ToList();
        }


        /// <summary>
        /// Appends the next 20 users after those already shown. With 40 shown it skips 40 and takes
        /// up to 20 more, fewer near the end, and none once all are shown. It does nothing while
        /// search text is present, so paging never mixes into search results. When FollowerList
        /// already is FollowerListLimited the assignment raises nothing, but the added items notify
        /// the view themselves.
        /// </summary>
        private async Task LoadMoreFollowers()
        {
            try
            {
                if (string.IsNullOrEmpty(SearchInput))
                {
                    FollowerFullList
                                   .Skip(FollowerListLimited.Count)
                                   .Take(20)
                                   .ToList()
                                   .ForEach(x =>
                                   {
                                       FollowerListLimited.Add(x);
                                   });
                    FollowerList = FollowerListLimited;
                }

            }
            catch (Exception exception)
            {
                await DialogExceptionService.Show(exception);
            }
            finally
            {
                // When called from LoadFollowers, this clears the flag before that method's own
                // finally runs.
                SetIsLoading(false);
            }
        }

        //load more data in ui
        public RelayCommand LoadMoreFollowersCommand =>
            new RelayCommand(async () =>
            {
                await LoadMoreFollowers();
            },
            () => !IsLoading);


        /// <summary>
        /// Matches the search text, ignoring case, anywhere in FullName across the full sorted set
        /// rather than only the loaded pages. For example, input ar matches any name containing ar
        /// or AR. Empty input returns to the paged list.
        /// </summary>
        public RelayCommand SearchCommand => new RelayCommand(async () =>
        {
            try
            {
                SetIsLoading(true);

                if (!string.IsNullOrEmpty(SearchInput))
                {
                    var resultList = FollowerFullList.Where(x =>x.FullName.ToLower().Contains(SearchInput.ToLower()));
                    FollowerList = new ObservableCollection<ApplicationUser>(resultList);                  
                }
                else
                {
                    FollowerList = FollowerListLimited;
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                SetIsLoading(false);
            }
        });


        public RelayCommand<ApplicationUser> NavigateToFollowerDetailCommand => new RelayCommand<ApplicationUser>(async (u) =>
        {
            await NavigateToFollowerDetail(u);
        });

        /// <summary>
        /// The selected user itself is passed as the navigation parameter for the profile page.
        /// </summary>
        private async Task NavigateToFollowerDetail(ApplicationUser user)
        {     
            await NavigationService.NavigateAsync(new FollowerProfilePage(), user);
        }

        public ObservableCollection<ApplicationUser> FollowerFullList
        {
            get => _followerFullList;
            set => Set(ref _followerFullList, value);
        }


        public ObservableCollection<ApplicationUser> FollowerList
        {
            get => _followerList;
            set => Set(ref _followerList, value);
        }

        public ObservableCollection<ApplicationUser> FollowerListLimited
        {
            get => _followerListLimited;
            set => Set(ref _followerListLimited, value);
        }

        public string SearchInput
        {
            get => _searchInput;
            set => Set(ref _searchInput, value);
        }

        public FollowerListParameter CurrentParameter
        {
            get => _currentParameter;
            set => Set(ref _currentParameter, value);
        }
    }
}
