/*
 * Runs a form that creates or edits one DataItem. The item's Type (company, person, event,
 * inscription, pet and others) and the CompanyAppInfo app that is selected decide which fields
 * show, which checks apply and what a save does. Navigating to the page resets all form state and
 * then loads groups, candidate parents, customization defaults and the company address and phone
 * check, in a fixed order. SaveCommand validates the form and asks for confirmation, which may
 * also write event and inscription dates onto the item. It then either saves through
 * DataItemService or, for new items that require payment, builds a FinancialRequest and leaves
 * saving to the order detail page. CurrentNewDataItem, CurrentDataItemDateInfo and the group,
 * sub-group and parent selection parameters are the shared state that these steps read and write.
 */
using FenroRio.Core.Data;
using FenroRio.Core.Data.Commands;
using FenroRio.Core.Data.DataModels;
using FenroRio.Core.Data.Enums;
using FenroRio.Extensions;
using FenroRio.Services.ApplicationUserService;
using FenroRio.Services.Customization;
using FenroRio.Services.CustomizationApp;
using FenroRio.Services.DataItem;
using FenroRio.Services.Dialog;
using FenroRio.Services.Group;
using FenroRio.Services.NativeApiAccess;
using FenroRio.Services.Profile;
using FenroRio.Services.Tags;
using FenroRio.Services.Wallet;
using FenroRio.Validations;
using FenroRio.ViewModels.Base;
using FenroRio.Views;
using Naylah.Core.Storage.IO.Media;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Contracts;
using FenroRio.Core.Data.Commands.Base;
using Xamarin.Forms;

namespace FenroRio.ViewModels
{
    public class DataItemEditViewModel : FenroRioViewModelBase
    {
        #region Services /////////////////////
        /// <summary>
        /// The constructor assigns each service once. The public setters allow replacement, and the
        /// methods below always reach the services through these properties.
        /// </summary>
        public DataItemService DataItemService { get; set; }
        public GroupService GroupService { get; set; }
        public ApplicationUserGroupService ApplicationUserGroupService { get; set; }
        public CustomizationDataItemService CustomizationDataItemService { get; set; }
        public PersonalizedDataItemService PersonalizedDataItemService { get; set; }
        public ApplicationUserService ApplicationUserService { get; set; }
        public TagDataItemRelationService TagDataItemRelationService { get; set; }
        public TagService TagService { get; set; }
        #endregion

        #region Constructors /////////////////////
        /// <summary>
        /// The constructor only stores its dependencies. It loads nothing, so the view model has no
        /// item until OnNavigatedToAsync runs.
        /// </summary>
        public DataItemEditViewModel(DataItemService _dataItemService, GroupService _groupService, PersonalizedDataItemService
            _personalizedDataItemService, ApplicationUserGroupService _applicationUserGroupService, 
            CustomizationDataItemService _customizationDataItemService, ApplicationUserService _applicationUserService,
            TagService _tagService, TagDataItemRelationService _tagDataItemRelationService
        )
        {
            DataItemService = _dataItemService;
            GroupService = _groupService;
            ApplicationUserGroupService = _applicationUserGroupService;
            CustomizationDataItemService = _customizationDataItemService;
            PersonalizedDataItemService = _personalizedDataItemService;
            ApplicationUserService = _applicationUserService;
            TagService = _tagService;
            TagDataItemRelationService = _tagDataItemRelationService;
        }
        #endregion

        #region Methods ////////////////////////

        /// <summary>
        /// ResetProps must run before the loaders. It creates the group, sub-group and parent lists
        /// that LoadRelationItens tests for emptiness. It also replaces BankAccountTypeList and
        /// PetSexOptions with empty collections, which the last two loaders then fill. Any
        /// exception stops the rest of the chain and is shown in the exception dialog, and loading
        /// is switched off on every path.
        /// </summary>
        public override async Task OnNavigatedToAsync(object parameter = null, NavigationMode mode = NavigationMode.New)
        {
            try
            {
                // A null parameter becomes an empty DataItemEditParameter, and a parameter without
                // an item gets a new DataItem, so a plain navigation starts a blank item.
                CurrentParameter = (DataItemEditParameter) parameter ?? new DataItemEditParameter();
                CurrentNewDataItem = CurrentParameter?.CurrentDataItem ?? new DataItem();
                // The page title is taken from the item that was passed in, before
                // LoadDataItemByApplicationUser can swap in the user's stored person.
                PageTitle = CurrentNewDataItem?.Description?.Title;
                // ResetProps runs before the user's stored person can replace the item. So IsNew,
                // IsEdited, InitialPrice and the labels it derives come from the item that was
                // passed in.
                ResetProps();
                await LoadDataItemByApplicationUser();
                await LoadRelationItens();
                await LoadRequireData();
                await LoadCustomizationDataItem();
                LoadBankAccountTypes();
                LoadPetSexOptions();

                // Most of these are getters computed from CurrentNewDataItem with no backing
                // field. The view sees their new values only through these explicit notifications,
                // which are raised after every loader has settled the item.
                RaisePropertyChanged(() => TitleVisible);
                RaisePropertyChanged(() => SubTitleVisible);
                RaisePropertyChanged(() => PriceLayoutVisible);
                RaisePropertyChanged(() => PriceVisibleCheckVisible);
                RaisePropertyChanged(() => InviteEventListVisible);
                RaisePropertyChanged(() => DescriptionLayoutVisible);
                RaisePropertyChanged(() => PriceDescriptionLayoutVisible);
                RaisePropertiesChanged(() => CurrentNewDataItem);
                RaisePropertiesChanged(() => CurrentParameter);
                RaisePropertiesChanged(() => Placeholder);
                RaisePropertyChanged(() => PhoneButtonVisible);
                RaisePropertyChanged(() => ScheduleVisible);
            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
            finally
            {
                SetIsLoading(false);
            }
        }
        /// <summary>
        /// Leaving the page runs the company address and phone check again. A saved company that
        /// still lacks either one is sent to the matching edit page.
        /// </summary>
        public override async Task OnNavigatedFromAsync()
        {
             await LoadRequireData();
        }

        private async Task LoadDataItemByApplicationUser()
        {
            // This applies only to TelmeLin persons. The user's existing person item, the first of
            // up to 10 fetched, replaces the one passed in, so the user edits their own record
            // instead of creating another.
            if (CompanyAppInfo.CompanyAppSelected != CompanyAppInfo.CompanyApp.TelmeLin)
                return;

            if (!CurrentNewDataItem.IsPerson)
                return;

            try
            {
                var responseGetApplicationUserDataItem =
                    await DataItemService.GetAllByDataStoreId(CurrentApplication.DataStoreId, x => x.ApplicationUserId == CurrentApplicationUser.Id && x.Type == DataItemEnums.DataItemType.Person.ToString(), null, 0, 10, false);

                // A null or empty result keeps the item that was passed in, together with the
                // image ResetProps chose for it.
                if (responseGetApplicationUserDataItem == null)
                    return;
                if (responseGetApplicationUserDataItem.Count.Equals(0))
                    return;

                CurrentNewDataItem = responseGetApplicationUserDataItem.FirstOrDefault();
                // The form image is taken from the stored person, which overwrites the value that
                // ResetProps set.
                WideImageSelected = CurrentNewDataItem.MediaImageData.WideImageUri;
            }
            catch(Exception e)
            {
                await DialogExceptionService.Show(e);
            }
        }
        /// <summary>
        /// Only persons get bank account types. The list is freshly emptied by ResetProps on every
        /// visit, so adding one entry per BankAccountTypes value does not duplicate entries across
        /// visits.
        /// </summary>
        private void LoadBankAccountTypes()
        {
            if (!CurrentNewDataItem.IsPerson)
                return;

            foreach (var item in ((BankAccountType.BankAccountTypes[]) Enum.GetValues(typeof(BankAccountType.BankAccountTypes))).Cast<BankAccountType.BankAccountTypes>().ToObservableCollection())
            {
                BankAccountTypeList.Add(new BankAccountType()
                {
                    AccountType = item
                });
            }

            // The stored type string is compared with each enum value's name. An empty stored type
            // selects the first entry, and a name that matches nothing leaves the selection null.
            SelectedBankAccountType = string.IsNullOrEmpty(CurrentNewDataItem.Person.BankAccount.Type) ? BankAccountTypeList.FirstOrDefault() : BankAccountTypeList.FirstOrDefault(x => x.AccountType.ToString() == CurrentNewDataItem.Person.BankAccount.Type);

            RaisePropertyChanged(() => SelectedBankAccountType);
        }
        private void LoadPetSexOptions()
        {
            if (!CurrentNewDataItem.IsPet)
                return;

            // Pets get every SexOptions value. Other types keep the empty collection that
            // ResetProps created.
            PetSexOptions = ((DataItemPetInfo.SexOptions[]) Enum.GetValues(typeof(DataItemPetInfo.SexOptions))).Cast<DataItemPetInfo.SexOptions>().ToObservableCollection();
        }

        /// <summary>
        /// Rebuilds all per-visit state from CurrentParameter and CurrentNewDataItem: labels,
        /// selection parameters with placeholder entries, date info, image, price, flags and empty
        /// option lists. It reads CurrentParameter.CurrentDataItem.Type directly, so the parameter
        /// must carry an item when this runs.
        /// </summary>
        public void ResetProps()
        {
            // Each label joins a fixed Portuguese prefix with the type's presentation name, and an
            // Event gets its own price label. For example, a type presented as X gets the title
            // label "Nome para seu/sua X*".
            Placeholder = new DataItemEditParameterPlaceholder()
            {
                Description = "Descreva seu/sua " + CurrentParameter?.CurrentDataItem?.Type.ToPresentation(),
                Title = "Nome para seu/sua " + CurrentParameter?.CurrentDataItem?.Type.ToPresentation() + "*",
                Price = CurrentParameter.CurrentDataItem.Type.Equals("Event") ? "Preço para participar *" : " Preço do/da" + CurrentParameter?.CurrentDataItem?.Type.ToPresentation() + "*"
            };
            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin && CurrentParameter.CurrentDataItem != null)
            {
                // TelmeLin inscriptions use request-style labels and an hourly price label.
                if (CurrentParameter.CurrentDataItem.IsInscription)
                {
                    Placeholder.Title = "Título";
                    Placeholder.Description = "Descrição da solicitação";
                    Placeholder.Price = "Valor da Hora: ";
                }
            }

            // An item without a group gets a placeholder group with Id "0" and a prompt as its
            // title. That Id is not empty, so ValidatedRelationInformation accepts it, while
            // ValidateGroupSelect checks the item's GroupTypeId instead.
            SelectedGroupParameter = new SelectedGroupParameter()
            {
                SelectedGroup = CurrentNewDataItem?.GroupType ?? new Group()
                {
                     Id = "0",
                     Title = "Selecione um Grupo"
                }
            };
            // The sub-group uses the same pattern: the item's own sub-group, or a placeholder with
            // Id "0" and a prompt title.
            SelectedSubGroupParameter = new SelectedSubGroupParameter()
            {
                SelectedSubGroup = CurrentNewDataItem?.SubGroupType ?? new SubGroup()
                {
                    Id = "0",
                    Title = "Selecione um Sub-Grupo"
                }
            };
            // A placeholder schedule carries only a prompt description, so the item's ScheduleId
            // stays empty until a real schedule is chosen.
            SelectedScheduleParameter = new SelectedScheduleParameter()
            {
                SelectedSchedule = CurrentNewDataItem?.Schedule ?? new Schedule()
                {
                    Description = "Selecione seu horário de funcionamento"
                }
            };
            // A fresh parent selection is created, so nothing chosen on an earlier visit carries
            // over. SelectedParent mirrors the item's stored parent, or an empty DataItem when
            // there is none.
            SelectedParentParameter = new SelectedParentParameter();
            SelectedParent = CurrentNewDataItem?.Parent ?? new DataItem();

            // These lines leave every list non-null, because LoadRelationItens and the validators
            // read Count on them without null checks. The sub-group list comes from the selected
            // group's SubGroups, so it is empty when that group has none.
            SelectedGroupParameter.GroupList = SelectedGroupParameter.GroupList?.Count > 0 ? SelectedGroupParameter.GroupList : new List<Group>();
            SelectedSubGroupParameter.SubGroupList = SelectedGroupParameter.SelectedGroup.SubGroups?.Count > 0 ? SelectedGroupParameter.SelectedGroup.SubGroups.ToList() : new List<SubGroup>();
            SelectedParentParameter.ParentList = SelectedParentParameter.ParentList?.Count > 0 ? SelectedParentParameter.ParentList : new List<DataItem>();

            // Both dates start at the current time, with a zero start hour and a zero duration.
            // ValidatedEvent treats those zero spans as not entered.
            CurrentDataItemDateInfo = new DataItemDateInfo()
            {
                Date = DateTime.Now,
                EndDate = DateTime.Now,
                HourInitial = new TimeSpan(0,0,0),
                Duration = new TimeSpan(0, 0, 0),
            };

            // An inscription shows its parent's image and title. Both are copied onto the item so
            // the save stores them.
            if (CurrentParameter.CurrentDataItem.IsInscription)
            {
                WideImageSelected = SelectedParent?.MediaImageData?.WideImageUri;
                CurrentNewDataItem.MediaImageData.WideImageUri = WideImageSelected;
                CurrentNewDataItem.Description.Title = SelectedParent.Description.Title;
            }
            else
            {
                // Other types keep their own image, or an empty string, which
                // ValidatedBaseInformation reports as no image selected.
                WideImageSelected = CurrentNewDataItem?.MediaImageData?.WideImageUri ?? "";
            }

            // A stored event fills Date with its start, HourInitial with the start's time of day
            // and Duration with end minus start. For example, 20:00 to 23:30 gives HourInitial
            // 20:00 and Duration 3:30.
            if(CurrentNewDataItem.Event.EventDateTime != null)
            {
                CurrentDataItemDateInfo.Date = (DateTime)CurrentNewDataItem.Event.EventDateTime;
                CurrentDataItemDateInfo.Duration = (DateTime)CurrentNewDataItem.Event.EventEndDateTime - (DateTime)CurrentNewDataItem.Event.EventDateTime;
                CurrentDataItemDateInfo.HourInitial = ((DateTime)CurrentNewDataItem.Event.EventDateTime).TimeOfDay;
            }
            // For inscriptions, Duration holds the end's time of day, not a length. An end at
            // 18:00 gives Duration 18:00, and SetInscriptionData later rebuilds End as EndDate's
            // day plus that value. EndDate itself keeps the default set above.
            if (CurrentNewDataItem.IsInscription)
            {
                if (CurrentNewDataItem.Inscription.Start != null)
                {
                    CurrentDataItemDateInfo.Date = CurrentNewDataItem.Inscription.Start.Value.DateTime;
                    CurrentDataItemDateInfo.Duration = CurrentNewDataItem.Inscription.End.Value.TimeOfDay;
                    CurrentDataItemDateInfo.HourInitial = CurrentNewDataItem.Inscription.Start.Value.TimeOfDay;
                }
            }

            // Only companies in SocialClub are rentable. Rentable items, and items that are
            // neither a company nor a department, carry a price.
            IsRentable = CurrentNewDataItem.Type.Equals("Company") && CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub;
            HasPrice = IsRentable || CurrentNewDataItem.NotIsCompanyOrDepartment;
            // An item counts as edited once it has an Id, and IsNew is always the opposite. IsNew
            // decides whether the event and company checks run and whether a required payment
            // diverts the save.
            IsEdited = CurrentNewDataItem != null && !string.IsNullOrEmpty(CurrentNewDataItem?.Id);
            IsNew = !IsEdited;
            // A missing stored initial price shows in the form as 0.
            InitialPrice = CurrentNewDataItem.Price.InitialPrice ?? 0;
            CurrentDataItemTypeText = CurrentNewDataItem.Type.ToPresentation();
            BankAccountTypeList = new ObservableCollection<BankAccountType>();
            // This runs with the default argument, so every visit starts with legal-entity labels
            // and IsPhysicalPerson set to false.
            LoadPlaceholderByDataItemType();
            
            PetSexOptions = new  ObservableCollection<DataItemPetInfo.SexOptions>();
        }
        /// <summary>
        /// There are three label sets: physical person; otherwise company or department; otherwise
        /// generic. For example, a company with isPhysicalPerson false gets "Nome Fantasia", "Razão
        /// Social" and "CNPJ". The flag also chooses CPF or CNPJ checking in ValidatedCompany.
        /// </summary>
        public void LoadPlaceholderByDataItemType(bool isPhysicalPerson = false)
        {
            TitleDescription = !isPhysicalPerson ? !CurrentNewDataItem.IsCompanyOrDepartment ? "Titulo" : "Nome Fantasia" : "Apelido / Nome do Estabelecimento";
            SubTitleDescription = !isPhysicalPerson ? !CurrentNewDataItem.IsCompanyOrDepartment ? "Sub-Titulo" : "Razão Social" : "Nome Completo";
            DocumentPlaceholder = !isPhysicalPerson ? "CNPJ" : "CPF";
            IsPhysicalPerson = isPhysicalPerson;
        }
        /// <summary>
        /// Fetches groups when the group list is empty. It then fetches parent candidates, but only
        /// when the parameter requires a parent, no parent Id is set yet and no candidates are
        /// loaded. Failures go to the exception dialog and leave the lists as they were.
        /// </summary>
        public async Task LoadRelationItens()
        {
            try
            {
                if (SelectedGroupParameter.GroupList.Count.Equals(0))
                {
                    // Groups are fetched for the item's type, together with their relations.
                    var responseGetGroups = await GroupService.GetAllByTypeWithRelations(CurrentApplication.DataStoreId, CurrentNewDataItem.Type);

                    SelectedGroupParameter.GroupList = responseGetGroups;

                    // In SocialClub the fetched groups are replaced by the data store's tags,
                    // converted to groups. There, a selected group Id is a tag Id, which is how
                    // SaveCurrentDataItem and CreateFinancialRequest use GroupTypeId.
                    if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub)
                    {
                        var responseTags = await TagService.GetAllByDataStoreId(CurrentApplication.DataStoreId);
                        SelectedGroupParameter.GroupList = responseTags.ToGroup();
                    }
                }

                // Each of these three checks ends the method early, so candidates are fetched at
                // most once while the list stays filled or a parent is chosen.
                if (!CurrentParameter.RequireAParent.ParentType.HasValue)
                    return;

                if (!string.IsNullOrEmpty(SelectedParentParameter?.SelectedParent?.Id))
                    return;

                if (!SelectedParentParameter.ParentList.Count.Equals(0))
                    return;

                var parentTypeString = CurrentParameter.RequireAParent.ParentType.ToString();
                // At most 100 visible items whose Type equals the required parent type's name are
                // fetched, with no ordering passed.
                var responseSchools = await DataItemService.GetAllByDataStoreId(CurrentApplication.DataStoreId, x => x.Type == parentTypeString && x.Visible == true, null, 0, 100, false);
                
                // The owner filter runs on the client after the fetch, so it sees only those first
                // 100 items.
                if (CurrentParameter.RequireAParent.OnlyApplicationUser)
                    responseSchools =  responseSchools.Where(x => x.ApplicationUserId == CurrentApplicationUser.Id).ToList();

                SelectedParentParameter.ParentList = responseSchools;
                await SetParentTitle();
            }
            catch (Exception e)
            {

                await DialogExceptionService.Show(e);
            }

        }
        /// <summary>
        /// Builds the picker prompt from the parent type's label ("HOST" in SocialClub) and the
        /// item's type. With exactly one candidate, that candidate is selected at once through
        /// SetParentInfo. With none, the user is alerted and sent to their own list of that parent
        /// type. RequireAParent.ParentType must have a value here.
        /// </summary>
        private async Task SetParentTitle()
        {
            string parentTitle = CurrentParameter.RequireAParent.ParentType.Value.ToPresentation();
            if(CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub)
            {
                parentTitle = "HOST";
            }
            var itemTitle = CurrentNewDataItem.Type.ToPresentation();

            if (SelectedParentParameter.ParentList.Count > 0)
            {
                SelectedParentParameter.Title = "Selecione um " + parentTitle + " para o seu(a) " +  itemTitle + "*";

                if (SelectedParentParameter.ParentList.Count == 1)
                {
                    SetParentInfo(SelectedParentParameter.ParentList.FirstOrDefault());
                }
            }
            else
            {
                await UserDialogService.AlertAsync("Necessário cadastrar um " + parentTitle);
                await NavigationService.NavigateAsync(new DataItemListByCurrentApplicationUserPage(), 
                    new DataItemListByCurrentApplicationUserParameter() {
                            DataItemType = CurrentParameter.RequireAParent.ParentType.Value
                        }
                    );
            }

        }

        /// <summary>
        /// Returns true at once when no parent is chosen. Otherwise the user confirms dropping the
        /// current parent: a refusal returns false, and consent rebuilds the prompt and then clears
        /// SelectedParent before returning true. The item's ParentId is not changed here.
        /// </summary>
        public async Task<bool> ValidateChangeParent()
        {
            if (string.IsNullOrEmpty(SelectedParentParameter?.SelectedParent?.Id))
                return true;

            var response = await UserDialogService.ConfirmAsync("Você ja selecionou o "+ SelectedParentParameter.SelectedParent.Description.Title + " para o seu "+ CurrentNewDataItem.Type.ToPresentation() + ", caso altere este valor o mesmo será removido.\n\n Deseja Continuar?");

            if (!response)
            {
                return false;
            }

            await SetParentTitle();
            SelectedParentParameter.SelectedParent = new DataItem();
            return true;
        }

        #endregion

        #region Commands /////////////////////

        /// <summary>
        /// Each read of this property builds a new RelayCommand. The group picker receives the list
        /// already loaded, a fixed title and the AtachInDataItemEdit mode.
        /// </summary>
        public RelayCommand SelectedGroupCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    await NavigationService.NavigateAsync(new GroupListPage(), new GroupListParameter()
                    {
                        GroupList = SelectedGroupParameter.GroupList,
                        Title = "Selecione um Grupo",
                        Mode = GroupListParameterMode.AtachInDataItemEdit
                    });
                });
            }
        }
        /// <summary>
        /// The sub-group picker receives the sub-groups of the currently selected group, as set up
        /// by ResetProps.
        /// </summary>
        public RelayCommand SelectedSubGroupCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    await NavigationService.NavigateAsync(new SubGroupListPage(), new SubGroupListViewParameter()
                    {
                        SubGroupList = SelectedSubGroupParameter.SubGroupList,
                        Title = "Selecione um Sub-Grupo",
                        Mode = GroupListParameterMode.AtachInDataItemEdit
                    });
                });
            }
        }
        /// <summary>
        /// In SocialClub the event fields, group and sub-group are checked first, because
        /// NavigateToDataItemList builds its date window from CurrentDataItemDateInfo and its tag
        /// from the selected group. Any messages are joined into one alert and navigation is
        /// cancelled.
        /// </summary>
        public RelayCommand SelectedParentCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    if(CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub)
                    {
                        var validationMsg = "";
                        validationMsg += ValidatedEvent();
                        validationMsg += ValidateGroupSelect();
                        validationMsg += ValidateSubGroupSelect();

                        if (!string.IsNullOrEmpty(validationMsg))
                        {
                            await UserDialogService.AlertAsync(validationMsg);
                            return;
                        }

                    }
                    await NavigateToDataItemList();
                });
            }
        }
        /// <summary>
        /// Builds the parent search. By default it looks for visible companies whose person
        /// capacity is at least the event's expected number of people, using an OData filter and
        /// the prompt built by SetParentTitle as the page title.
        /// </summary>
        private async Task NavigateToDataItemList()
        {
            var dtItemType = DataItemEnums.DataItemType.Company.ToString();
            var filter = new DataItemListParameter()
            {
                PageTitle = SelectedParentParameter.Title,
                Mode = DataItemListParameterMode.AtachInDataItemEdit,
                SearchType = SearchType.ODataFilterParameter,
                EntityFilter = x => x.Type == dtItemType && x.Property.Capacity.PersonCapacity >= CurrentNewDataItem.Event.ExpectedNumberPeople && x.Visible == true
            };

            // SocialClub switches to a tag search over a time window. The start is Date plus
            // HourInitial, and the end is the start plus Duration. For example, a date at 00:00
            // with HourInitial 19:00 and Duration 3:00 gives 19:00 to 22:00 that day.
            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub)
            {
                filter.Filter = new DataItemListParameterFilters()
                {
                    EventDateTimeStart = CurrentDataItemDateInfo.Date.Add(CurrentDataItemDateInfo.HourInitial),
                    TagId = SelectedGroupParameter.SelectedGroup.Id,
                };
                filter.SearchType = SearchType.Tag;
                filter.Filter.EventDateTimeEnd = filter.Filter.EventDateTimeStart.Add(CurrentDataItemDateInfo.Duration);
            }

            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin)
            {
                // TelmeLin replaces the filter with the user's own companies.
                filter.EntityFilter = x => x.ApplicationUserId == CurrentApplicationUser.Id && x.Type == DataItemEnums.DataItemType.Company.ToString();
            }

            // In SocialClub the user picks between partner hosts, which uses the filter, and their
            // own hosts. For their own hosts, the filter is set directly on the
            // DataItemListViewModel from GetService before navigating, because the navigation
            // parameter given there carries only a title and a type.
            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub)
            {
                UserDialogService.ActionSheet(new ActionSheetConfig()
                {
                    Options = new List<ActionSheetOption>()
                    {
                        new ActionSheetOption("Em HOSTS parceiros", async () =>
                        {
                            await NavigationService.NavigateAsync(new DataItemsListPage(), filter);
                        }),
                        new ActionSheetOption("Em Meus HOSTS", async () =>
                        {
                            GetService<DataItemListViewModel>().CurrentParameter = filter;
                            await NavigationService.NavigateAsync(new DataItemListByCurrentApplicationUserPage(), new DataItemListByCurrentApplicationUserParameter()
                            {
                                PageTitle = "Selecione um Host",
                                DataItemType = DataItemEnums.DataItemType.Company
                            }, true);
                        })
                    }
                });
            }
            else
            {
                await NavigationService.NavigateAsync(new DataItemsListPage(), filter);
            }
        }

        /// <summary>
        /// Salvar Informações do Host Selecionado no Current DataItem
        /// </summary>
        public void SetParentInfo(DataItem parent)
        {
            // A null parent is ignored, which leaves any earlier selection and the item untouched.
            if (parent == null)
                return;

            SelectedParentParameter.SelectedParent = parent;
            // The picker's prompt is replaced by a "Selecionado:" line with the parent's title.
            SelectedParentParameter.Title = "Selecionado: " + parent.Description.Title;
            
            // The parent's Id is written onto the item. For TelmeLin and SocialClub, the parent's
            // image is copied as well.
            CurrentNewDataItem.ParentId = parent.Id;
            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin && CurrentNewDataItem.IsInscription)
            {
                // TelmeLin inscriptions take the parent's title as their own.
                CurrentNewDataItem.Description.Title = parent.Description.Title;
            }
            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin ||
                CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub)
            {
                WideImageSelected = parent.MediaImageData.WideImageUri;
                CurrentNewDataItem.MediaImageData.WideImageUri = WideImageSelected;
            }
            
        }

        /// <summary>
        /// Verifica se a empresa atual já tem endereço e telefone cadastrados; se faltar algum, avisa e navega para o cadastro pendente.
        /// </summary>
        public async Task<bool> LoadRequireData()
        {
            // Only saved companies are checked. The item is reloaded by Id so the address and
            // phone counts are current, and the server copy replaces CurrentNewDataItem. Because
            // the address is checked before the phone, at most one page opens per call. The method
            // returns true only when it navigated, and SaveCommand uses that to stay instead of
            // going back.
            try
            {
                UserDialogService.ShowLoading("Aguarde...");
                
                if (!string.IsNullOrEmpty(CurrentNewDataItem?.Id))
                {
                    if(CurrentNewDataItem.IsCompany)
                    {
                        CurrentNewDataItem = await DataItemService.GetDataItemById(CurrentNewDataItem.Id);
                        // The loading indicator is hidden before any alert can appear, and hidden
                        // again in finally for the other paths.
                        UserDialogService.HideLoading();

                        if (CurrentNewDataItem.Addresses.Count == 0)
                        {
                            await UserDialogService.AlertAsync("Agora cadastre um endereço para "+ CurrentNewDataItem.Description.Title);
                            await NavigationService.NavigateAsync(new AddressEditPage(), new AddressEditParameter()
                            {
                                CurrentDataItem = CurrentNewDataItem
                            }, true);
                            return true;
                        }
                        else
                        {
                            if (CurrentNewDataItem.Phones.Count == 0)
                            {
                                await UserDialogService.AlertAsync("Falta Pouco! Agora cadastre o telefone de " + CurrentNewDataItem.Description.Title);

                                var navigationParameter = new PhoneEditParameter()
                                {
                                    CurrentDataItem = CurrentNewDataItem,
                                    ThanksPageMessage = "Sucesso! Agora é só aguardar, analisaremos o cadastro e entraremos em contato com você, somente após aprovação você podera adicionar os seus itens."
                                };
                                // The thanks message differs by app, and TelmeLin shows none.
                                switch (CompanyAppInfo.CompanyAppSelected)
                                {
                                    case CompanyAppInfo.CompanyApp.SocialClub:

                                        navigationParameter.ThanksPageMessage = "Sucesso! Agora é só aguardar, analisaremos o cadastro e entraremos em contato com você";
                                        break;
                                    case CompanyAppInfo.CompanyApp.TelmeLin:
                                        navigationParameter.ThanksPageMessage = "";
                                        break;
                                }

                                await NavigationService.NavigateAsync(new PhoneEditPage(), navigationParameter, true); ;
                                return true;
                            }
                        }
                    }
                }

                // Returns false when nothing is missing, or when the item is not a saved company.
                return false;
            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
                // A failure also returns false, so callers act as if nothing were missing.
                return false;
            }
            finally
            {
                UserDialogService.HideLoading();
            }
        }

        /// <summary>
        /// Only the first customization found for the item's type is used. Its default price
        /// replaces the item's price when its InitialPrice is neither null nor 0, and this happens
        /// for existing items too. For new items with an empty or absent parent selection, a
        /// configured place of publication is then preselected as the parent.
        /// </summary>
        private async Task LoadCustomizationDataItem()
        {
            var customizationDataItem = 
                await CustomizationDataItemService.GetAllByDataStoreIdAndReferency(CurrentApplication.DataStoreId
                    , CurrentNewDataItem.Type);

            if (customizationDataItem?.Count>0)
            {
                var price = customizationDataItem.FirstOrDefault().DefaultPrice.InitialPrice;
                if (price != null && price != 0)
                {
                    CurrentNewDataItem.Price = customizationDataItem.FirstOrDefault().DefaultPrice;
                }
            }

            //Pre set palce of publication
            if (!string.IsNullOrEmpty(CurrentNewDataItem.Id))
                return;

            if (SelectedParentParameter == null || SelectedParentParameter.ParentList?.Count == 0)
            {
                var customizationPersonalizedDataItem =
                    await PersonalizedDataItemService.GetByReferency(CustomizationReferencyDescription.PlaceOfPublication,
                        CurrentNewDataItem.Type, CurrentApplication.Id);

                if (customizationPersonalizedDataItem != null)
                {
                    if (!string.IsNullOrEmpty(customizationPersonalizedDataItem.PlaceOfPublicationId))
                    {
                        // The replacement selection carries only the parent Id. It has no list and
                        // no title, and the item's ParentId is not set here.
                        SelectedParentParameter = new SelectedParentParameter()
                        {
                            SelectedParent = new DataItem()
                            {
                                Id = customizationPersonalizedDataItem.PlaceOfPublicationId
                            }
                        };
                    }
                }
            }
           
        }

        #region Save
        public RelayCommand SaveCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    // TelmeLin forces visibility before validation. Inscriptions also go to the
                    // feed, and persons and companies become visible.
                    if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin)
                    {
                        if (CurrentNewDataItem.IsInscription)
                        {
                            CurrentNewDataItem.ShowInFeed = true;
                            CurrentNewDataItem.Visible = true;
                        }
                              
                        if (CurrentNewDataItem.IsPerson || CurrentNewDataItem.IsCompany)
                            CurrentNewDataItem.Visible = true;
                    }
                    // Validation comes before confirmation, and confirmation must come before
                    // saving, because ConfirmEvent and ConfirmInscription write the start and end
                    // onto the item. If the user declines, those values stay written but nothing
                    // is saved.
                    if (!await ValidatedCurrentDataItem())
                        return;
                    if (!await Confirm())
                        return;

                    // New items whose parameter requires payment are not saved here.
                    // CreateFinancialRequest builds an order, and the detail page saves the item.
                    if (IsNew && CurrentParameter.RequiredPayment)
                    {
                        await CreateFinancialRequest();
                    }
                    else
                    {

                        var resultSave = await SaveCurrentDataItem();

                        if (resultSave)
                        {
                            // After a save, a company that still lacks an address or phone is sent
                            // to that edit page, and the command then does not go back.
                            resultSave = !await LoadRequireData();
                        }

                        if (resultSave)
                        {
                            await NavigationService.GoBack();
                        }
                    }
                });
            } 
        }
        public RelayCommand NavigateToPhoneCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    // TelmeLin person phones belong to the application user, not the item, so no
                    // item is passed.
                    var type = PhoneListParameter.PhoneTargetType.DataItem;
                    var dataItem = CurrentNewDataItem;

                    if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin && CurrentNewDataItem.IsPerson)
                    {
                        type = PhoneListParameter.PhoneTargetType.ApplicationUser;
                        dataItem = null;
                    }

                    // The phone list always gets the current user's Id, whatever the target type.
                    await NavigationService.NavigateAsync(new PhoneListPage(), new PhoneListParameter()
                    {
                        Type = type,
                        ApplicationUserId = CurrentApplicationUser.Id,
                        DataItem = dataItem
                    }, true);
                });
            }
        }
        /// <summary>
        /// Each validator returns an empty string when its case does not apply, so the messages
        /// join into one alert that lists every problem at once. The method returns false after
        /// showing the alert, and true when nothing was reported. ValidatePerson also writes the
        /// chosen bank account type onto the item as it runs.
        /// </summary>
        public async Task<bool> ValidatedCurrentDataItem()
        {
            var validationFormMsg = "";
            validationFormMsg += ValidatedBaseInformation();
            validationFormMsg += ValidatedRelationInformation();
            validationFormMsg += ValidatedCompany();
            validationFormMsg += ValidatedEvent();
            validationFormMsg += ValidatedIsRentable();
            validationFormMsg += ValidateInscription();
            validationFormMsg += ValidatePerson();
            validationFormMsg += ValidatePrice();
            validationFormMsg += ValidateGroupSelect();
            validationFormMsg += ValidateSubGroupSelect();
            
            if (!string.IsNullOrEmpty(validationFormMsg))
            {
                await UserDialogService.AlertAsync(validationFormMsg, "Ops! Parece que faltou algo");
                return false;
            }
            return string.IsNullOrEmpty(validationFormMsg);
        }
        /// <summary>
        /// Companies, departments, persons and inscriptions skip this check. Every other type needs
        /// an InitialPrice other than 0, and a negative value passes.
        /// </summary>
        private string ValidatePrice()
        {
            var msg = "";

            if (CurrentNewDataItem.IsCompanyOrDepartment || CurrentNewDataItem.IsPerson || CurrentNewDataItem.IsInscription)
            {
                return msg;
            }

            if (InitialPrice == 0)
            {
                msg += "- Informar um valor diferente de 0 \n";
            }

            return msg;
        }
        /// <summary>
        /// The check applies only when groups are available. It then tests the item's GroupTypeId,
        /// not the placeholder held in SelectedGroupParameter.
        /// </summary>
        private string ValidateGroupSelect()
        {
            string msg = "";
            if (SelectedGroupParameter.GroupList == null || SelectedGroupParameter.GroupList.Count.Equals(0)) return msg;
            if (string.IsNullOrEmpty(CurrentNewDataItem?.GroupTypeId))
            {
                msg += "- Selecione um Grupo\n";
            }
            return msg;
        }
        /// <summary>
        /// The sub-group check works the same way, against the item's SubGroupTypeId, and applies
        /// only when the selected group offers sub-groups.
        /// </summary>
        private string ValidateSubGroupSelect()
        {
            string msg = "";
            if (SelectedSubGroupParameter.SubGroupList == null || SelectedSubGroupParameter.SubGroupList.Count.Equals(0)) return msg;
            if (string.IsNullOrEmpty(CurrentNewDataItem?.SubGroupTypeId))
            {
                msg += "- Selecione um Sub-Grupo\n";
            }

            return msg;
        }
        /// <summary>
        /// For persons, the selected bank account type is written onto the item as its enum name
        /// before the first name is checked, so SelectedBankAccountType must not be null here.
        /// </summary>
        private string ValidatePerson()
        {
            if (!CurrentNewDataItem.IsPerson)
                return string.Empty;

            CurrentNewDataItem.Person.BankAccount.Type = SelectedBankAccountType.AccountType.ToString();
            var msg = string.Empty;

            if (string.IsNullOrEmpty(CurrentNewDataItem.Person.FirstName))
            {
                msg += "- Nome não informado \n";
            }
            return msg;
        }
        /// <summary>
        /// The start is Date's day plus HourInitial, and it must not lie in the past. The end is
        /// EndDate's day plus Duration, which holds the end time of day. For example, on a single
        /// day, a start of 08:00 and a Duration of 12:00 give 4 hours, which TelmeLin rejects under
        /// its 5-hour minimum.
        /// </summary>
        private string ValidateInscription()
        {
            if (!CurrentNewDataItem.IsInscription)
                return string.Empty;

            var msg = string.Empty;

            if((CurrentDataItemDateInfo.Date.Date.Add(CurrentDataItemDateInfo.HourInitial)) < DateTime.Now)
            {
                msg += "Data inicial menor que a data atual \n";
            }

            if (CurrentDataItemDateInfo.EndDate.Equals(DateTime.MinValue))
            {
                msg += "- Data final não informada.\n";
            }

            var initialDate = new DateTime(CurrentDataItemDateInfo.Date.Date.Year, CurrentDataItemDateInfo.Date.Date.Month, CurrentDataItemDateInfo.Date.Date.Day).Add(CurrentDataItemDateInfo.HourInitial);

            var endDate = new DateTime(CurrentDataItemDateInfo.EndDate.Date.Year, CurrentDataItemDateInfo.EndDate.Date.Month, CurrentDataItemDateInfo.EndDate.Date.Day).Add(CurrentDataItemDateInfo.Duration);
            
            if (endDate < initialDate)
            {
                msg += "- Data final menor que a data inicial\n";      
            }

            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin)
            {
                if (endDate - initialDate < new TimeSpan(0,5,0,0))
                {
                    msg += "- Necessário ter no mínimo 05 horas de duração\n";
                }

                // A capacity of 0 is rejected only for TelmeLin. Elsewhere, ConfirmInscription
                // presents 0 as unlimited places.
                if(CurrentNewDataItem.Inscription.Capacity == 0)
                    msg += "- Necessário informar a quantidade de vagas\n";
            }

            return msg;
        }
        /// <summary>
        /// A parent is required only when a parent type is required and candidates exist, and
        /// SocialClub calls it "HOST" in the message. The group and sub-group checks only need a
        /// non-empty Id, which the placeholder "0" satisfies.
        /// </summary>
        public string ValidatedRelationInformation()
        {
            string message = "";

            if (CurrentParameter.RequireAParent.ParentType.HasValue)
            {
                string parentTitle = CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub? "HOST" : CurrentParameter.RequireAParent.ParentType.Value.ToPresentation();
                if (SelectedParentParameter.ParentList.Count > 0)
                {
                    if (string.IsNullOrEmpty(SelectedParentParameter?.SelectedParent?.Id))
                    {
                        message += "- Nenhum " + parentTitle + " selecionado.\n";
                    }
                }
            }

            if (SelectedGroupParameter.GroupList.Count > 0)
            {
                if (string.IsNullOrEmpty(SelectedGroupParameter?.SelectedGroup?.Id))
                {
                    message += "- Nenhum grupo selecionado.\n";
                }
            }

            if (SelectedSubGroupParameter.SubGroupList.Count > 0)
            {
                if (string.IsNullOrEmpty(SelectedSubGroupParameter?.SelectedSubGroup?.Id))
                {
                    message += "- Nenhum sub-grupo selecionado.\n";
                }
            }

            return message;
        }
        /// <summary>
        /// An image is needed (a local path or an address), and so is a title. The message names
        /// the title field with TitleDescription, so it follows LoadPlaceholderByDataItemType.
        /// </summary>
        public string ValidatedBaseInformation()
        {
            string message = "";

            if (string.IsNullOrEmpty(WideImageSelected))
            {
                message += "- Nenhuma imagem selecionada.\n";
            }

            if (string.IsNullOrEmpty(CurrentNewDataItem?.Description?.Title))
            {
                message += "- Nenhum " + TitleDescription + " informado.\n";
            }

            return message;
        }
        /// <summary>
        /// Only new companies are checked. A schedule is required only when
        /// CurrentApplication.Customization.ShowMessageClosedAndBlockDataItemWithSchedule is set.
        /// The document number is tested with IsCPF for physical persons and with IsCNPJ otherwise.
        /// </summary>
        public string ValidatedCompany()
        {
            string message = "";
            if (!CurrentNewDataItem.Type.Equals("Company"))
                return message;

            if (IsNew)
            {
                if (CurrentApplication.Customization.ShowMessageClosedAndBlockDataItemWithSchedule)
                {
                    if (string.IsNullOrEmpty(CurrentNewDataItem?.ScheduleId))
                    {
                        message += "- Selecione um horário de funcionamento.\n";
                    }
                }

                if (string.IsNullOrEmpty(CurrentNewDataItem.Description.SubTitle))
                {
                    message += "- " + SubTitleDescription + " não informado.\n";
                }

                if (IsPhysicalPerson)
                {
                    if (!CurrentNewDataItem.Company.DocumentNumber.IsCPF())
                        message += "- CPF Inválido.\n";
                }
                else
                {
                    if (!CurrentNewDataItem.Company.DocumentNumber.IsCNPJ())
                        message += "- CNPJ Inválido.\n";
                }
            }

            return message;
        }
        /// <summary>
        /// For new events, a zero value means not entered, so an event that starts at exactly 00:00
        /// is reported as having no start hour. SocialClub also requires an expected number of
        /// people, for edits as well.
        /// </summary>
        public string ValidatedEvent()
        {
            string message = "";
            if (!CurrentNewDataItem.Type.Equals("Event"))
                return message;

            if (IsNew)
            {
                if (CurrentDataItemDateInfo.Date.Equals(DateTime.MinValue))
                {
                    message += "- Nenhuma data selecionada.\n";
                }

                if (CurrentDataItemDateInfo.HourInitial.Equals(new TimeSpan(0,0,0)))
                {
                    message += "- Horario de início não informado.\n";
                }

                if (CurrentDataItemDateInfo.Duration.Equals(new TimeSpan(0,0,0)))
                {
                    message += "- Duração não informada.\n";
                }
            }

            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub && CurrentNewDataItem.Event.ExpectedNumberPeople == 0)
            {
                message += "- Quantidade prevista de pessoas não informada.\n";
            }

            return message;
        }
        /// <summary>
        /// Rentable companies need a person capacity and a rental price, and 0 counts as not
        /// entered for both.
        /// </summary>
        public string ValidatedIsRentable()
        {
            string message = "";

            if (!IsRentable)
                return message;

            if (CurrentNewDataItem.Property.Capacity.PersonCapacity.Equals(0))
            {
                message += "- Capacidade de Pessoas não informada.\n";
            }

            if (InitialPrice.Equals(0))
            {
                message += "- Preço do aluguel não informado.\n";
            }

            return message;
        }
        /// <summary>
        /// The prompt is a fixed question followed by the event and inscription summaries. Building
        /// the summaries can write the dates onto the item, so the dialog shows the values that
        /// will be saved.
        /// </summary>
        private async Task<bool> Confirm()
        {
            var msgConfirm = "";
            msgConfirm += ConfirmBaseInfo();
            msgConfirm += ConfirmEvent();
            msgConfirm += ConfirmInscription();
            return await UserDialogService.ConfirmAsync(msgConfirm);
        }
        private string ConfirmBaseInfo()
        {
            var msg = "";

            msg += "Tem certeza que deseja salvar agora?\n\n";

            return msg;
        }
        /// <summary>
        /// SetInscriptionData runs first, so the summary shows the Start and End that will be
        /// stored. A single-day inscription shows one day, and a longer one shows a range. A
        /// capacity of 0 reads as unlimited, and TelmeLin appends PriceDataItem as the value.
        /// </summary>
        private string ConfirmInscription()
        {
            var msgConfirm = string.Empty;

            if (!CurrentNewDataItem.IsInscription)
                return msgConfirm;

            SetInscriptionData();

            if (CurrentNewDataItem.Inscription.Start.Value.Date == CurrentNewDataItem.Inscription.End.Value.Date)
            {
                msgConfirm += string.Format("Dia {0} \n", CurrentNewDataItem.Inscription.Start.Value.ToString("dd/MM"));

            }
            else
            {
                msgConfirm += string.Format("Dia {0} até o dia {1} \n", CurrentNewDataItem.Inscription.Start.Value.ToString("dd/MM"), CurrentNewDataItem.Inscription.End.Value.ToString("dd/MM"));
            }
            msgConfirm += string.Format("Horário: Das {0} até as {1}\n", CurrentNewDataItem.Inscription.Start.Value.ToString("HH: mm"), CurrentNewDataItem.Inscription.End.Value.ToString("HH: mm"));

            msgConfirm += CurrentNewDataItem.Inscription.Capacity > 0 ? string.Format("Número de vagas: {0}. \n", CurrentNewDataItem.Inscription.Capacity) : string.Format("Número de vagas: Ilimitado \n");

            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin)
            {
                msgConfirm += string.Format("Valor: R$ {0}", PriceDataItem.ToString("N2"));
            }

            return msgConfirm;
        }
        /// <summary>
        /// For new events only, the start becomes Date's day plus HourInitial's hours, minutes and
        /// seconds, and the end adds Duration's Hours. For example, a 19:30 start with a Duration
        /// of 3:00 ends at 22:30. The expected-people line appears only when the count is positive.
        /// </summary>
        private string ConfirmEvent()
        {
            if (!CurrentNewDataItem.Type.Equals("Event"))
                return "";

            var msgConfirm = "";
            if (IsNew)
            {

                var date = CurrentDataItemDateInfo.Date;
                var hourInitial = CurrentDataItemDateInfo.HourInitial;
                var duration = CurrentDataItemDateInfo.Duration;


                CurrentNewDataItem.Event.EventDateTime = new DateTime(date.Year, date.Month, date.Day, hourInitial.Hours, hourInitial.Minutes, hourInitial.Seconds);

                CurrentNewDataItem.Event.EventEndDateTime = CurrentNewDataItem.Event.EventDateTime.Value.AddHours(duration.Hours);


                msgConfirm += "Para: " +
                              "\nInício: " + CurrentNewDataItem.Event.EventDateTime +
                              ".\nTermino: " + CurrentNewDataItem.Event.EventEndDateTime +
                              ".\n\n";

                if (CurrentNewDataItem.Event.ExpectedNumberPeople > 0)
                {
                    var msgEventExpectedNumberPeople =
                        string.Format("Quantidade prevista de pessoas: {0}. \n",
                            CurrentNewDataItem.Event.ExpectedNumberPeople);
                    msgConfirm += msgEventExpectedNumberPeople;
                }
            }

            return msgConfirm;
        }
        /// <summary>
        /// After a fixed one-second pause, copies the typed price and discount onto the item,
        /// uploads a local image, saves, and runs follow-up steps for each app. It returns true
        /// only when the service returned an item. A null response shows an alert and an exception
        /// shows the exception dialog, and both return false. The using block disposes the progress
        /// dialog after finally hides it.
        /// </summary>
        public async Task<bool> SaveCurrentDataItem()
        {
            const string saveMsg = "Salvando...";
            using (var progress = UserDialogs.Instance.Progress(saveMsg))
            {
                try
                {
                    progress.Show();
                    progress.PercentComplete = 5;
                    await Task.Delay(1000);

                    // A typed price of 0 leaves the item's stored price as it is. The discount is
                    // applied only to companies, and only when it is positive.
                    if (InitialPrice > 0)
                    {
                        CurrentNewDataItem.Price.InitialPrice = _initialPrice;
                    }

                    if (DiscountPercent > 0 && CurrentNewDataItem.IsCompany)
                    {
                        CurrentNewDataItem.Price.DiscountPercent = DiscountPercent;
                    }

                    progress.Title = "Salvando mais alguns dados...";
                    progress.PercentComplete = 15;
                    // A value without "http" is treated as a local file from the picker and
                    // uploaded. A non-empty blob address then replaces the item's image. Addresses
                    // are saved unchanged.
                    if (!string.IsNullOrEmpty(WideImageSelected) && !WideImageSelected.Contains("http"))
                    {
                        progress.Title = "Enviando imagem...";
                        progress.PercentComplete = 25;

                        var resultBlob = await MediaService.BlobUpload(WideImageSelected);

                        if (!string.IsNullOrEmpty(resultBlob.ToString()))
                        {
                            CurrentNewDataItem.MediaImageData.WideImageUri = resultBlob.ToString();
                        }
                    }
                    
                    progress.Title = saveMsg;
                    progress.PercentComplete = 86;

                    // A person's title is always rebuilt from Person.FullName at save time.
                    if (CurrentNewDataItem.IsPerson)
                        CurrentNewDataItem.Description.Title = CurrentNewDataItem.Person.FullName;
                    

                    //Validacoes realizadas, para tirar o grupo pois esse grupo quando é tag não deve ter as relações na interface.
                    var newDataItemSetInTag = "";
                    if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub)
                    {
                        newDataItemSetInTag = CurrentNewDataItem.GroupTypeId;
                        CurrentNewDataItem.GroupTypeId = null;
                    }

                    var responseDataItemSave = await DataItemService.Save(CurrentNewDataItem);

                    if (responseDataItemSave != null)
                    {
                        // The response replaces CurrentNewDataItem, so the steps below and
                        // LoadRequireData see the server's copy, including its new Id.
                        CurrentNewDataItem = responseDataItemSave;

                        // The tag Id held back before the save is linked to the saved item's Id
                        // through the tag service, so the relation is stored on the tag rather
                        // than on the item.
                        if (!string.IsNullOrEmpty(newDataItemSetInTag))
                        {
                            await TagService.Update(new TagUpdateCommand()
                            {
                                Id = newDataItemSetInTag,
                                DataItemIds = new List<string>() { responseDataItemSave.Id }
                            });
                        }


                        if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin)
                        {

                            if (CurrentNewDataItem.IsInscription)
                            {
                                // Saved TelmeLin inscriptions are added to a fixed group. Persons
                                // update the user's profile name and image.
                                await ApplicationUserGroupService.AddDataItemToGroup(new ApplicationUserGroupManageCommand()
                                {
                                    GroupId = "09316185-FF6F-441D-95B6-45B5D55C9B67",
                                    UserIds = new List<string>() { responseDataItemSave.Id }
                                });

                            }
                            else if (CurrentNewDataItem.IsPerson)
                            {
                                // TelmeLin persons copy their first name, last name and image onto
                                // the current application user.
                                await ApplicationUserService.Update(new UpdateApplicationUserCommand(CurrentApplicationUser.Id)
                                {
                                    FirstName = CurrentNewDataItem.Person.FirstName,
                                    LastName = CurrentNewDataItem.Person.LastName,
                                    ImageUri = CurrentNewDataItem.MediaImageData.WideImageUri
                                });
                                
                            }
                        }
                        UserDialogService.Toast("Salvo com sucesso!");

                        return true;
                    }

                    await UserDialogService.AlertAsync("Algo de errado aconteceu, tente novamente mais tarde");
                    
                    return false;
                }
                catch (Exception e)
                {
                    await DialogExceptionService.Show(e);

                    return false;
                }
                finally
                {
                    progress.Hide();
                }
            }
        }
        /// <summary>
        /// The start is Date's day plus HourInitial, and the end is EndDate's day plus Duration.
        /// For example, Date and EndDate on the same day with HourInitial 09:00 and Duration 17:00
        /// give 09:00 to 17:00. Both offsets come from the DateTime's Kind, which means the local
        /// offset for local or unspecified values.
        /// </summary>
        private void SetInscriptionData()
        {
            CurrentNewDataItem.Inscription.Start = new DateTimeOffset(CurrentDataItemDateInfo.Date.Date.Add(CurrentDataItemDateInfo.HourInitial));
            CurrentNewDataItem.Inscription.End = new DateTimeOffset(CurrentDataItemDateInfo.EndDate.Date.Add(CurrentDataItemDateInfo.Duration));
        }

        #endregion

        /// <summary>
        /// Builds an open order for a new item that requires payment, clears modal history and
        /// opens the order detail page. The item is not saved here. The parameter asks the detail
        /// page to save it and, in SocialClub, the booking and the tag relations too. Failures go
        /// to the exception dialog, and the progress dialog is hidden in every case.
        /// </summary>
        public async Task CreateFinancialRequest()
        {
            using (var progress = UserDialogs.Instance.Progress("Limpando o Carrinho..."))
            {
                try
                {
                    progress.Show();
                    progress.Title = "Aguarde...";
                    progress.PercentComplete = 5;

                    var listSalesOrderItem = new List<FinancialRequestItem>();

                    if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub)
                    {
                        progress.Title = "Buscando itens de " + SelectedParentParameter.SelectedParent.Description.Title + "...";
                        progress.PercentComplete = 15;

                        // The required items are the data items related to the chosen tag with
                        // relation type Required. When there are none, the list becomes null and
                        // then an empty order list.
                        var responseTagdataItemRelation = await TagDataItemRelationService.GetAllByTagId(CurrentNewDataItem.GroupTypeId, x => x.RelationType.ToString() == TagDataItemRelation.TagDataItemRelationType.Required.ToString());
                        var hostsRequired = responseTagdataItemRelation?.Count > 0
                            ? responseTagdataItemRelation.Select(x => x.DataItem)
                            : null;

                        hostsRequired = hostsRequired?.Select(x =>
                        {
                            // The recommended quantity scales yield per person by the expected
                            // number of people, rounding halves away from zero: 0.5 × 25 = 12.5
                            // gives 13. For priced persons and speakers, any positive quantity
                            // becomes 1. TotalPrice is the quantity times FinalPrice, and items
                            // without a final price get no total here.
                            x.RecommendedQuantity = Convert.ToInt32(Math.Round(x.YieldPerPerson * CurrentNewDataItem.Event.ExpectedNumberPeople, MidpointRounding.AwayFromZero));

                            if (x.Price.FinalPrice.HasValue)
                            {
                                if (x.Type.Equals(DataItemEnums.DataItemType.Person.ToString())
                                    || x.Type.Equals(DataItemEnums.DataItemType.Speaker.ToString()))
                                {
                                    x.RecommendedQuantity = x.RecommendedQuantity == 0 ? 0 : 1;
                                }
                                x.TotalPrice = x.RecommendedQuantity == 0 ? 0 : x.RecommendedQuantity * x.Price.FinalPrice.Value;
                            }

                            return x;
                        }).ToList();

                        listSalesOrderItem = hostsRequired?.ToList().ToFinancialRequestItem() ?? new List<FinancialRequestItem>();

                        // The chosen host is added as a fixed, non-removable line with quantity 1
                        // at its initial price, or 0 when that is unset.
                        listSalesOrderItem.Add(new FinancialRequestItem()
                        {
                            Price = new Price()
                            {
                                InitialPrice = SelectedParentParameter.SelectedParent.Price.InitialPrice ?? 0
                            },
                            Quantity = 1,
                            IsEditableQuantity = false,
                            CanRemoveItem = false,
                            Description = "2- " + SelectedParentParameter.SelectedParent.Description.Title + " (" + SelectedParentParameter.SelectedParent.Type.ToPresentation() + " selecionado)",
                            MediaImageData = SelectedParentParameter.SelectedParent.MediaImageData,
                            FromItem = new FinancialRequestItemFrom()
                            {
                                Type = FinancialRequestItemParentType.CurrentDataItem,
                                Id = SelectedParentParameter.SelectedParent.Id
                            }
                        });
                    }

                    // This is the line for the item being created. FromItem has no Id because the
                    // item is not saved yet. The detail page receives SaveCurrentDataItem = true
                    // and saves it there, so the line takes the typed price as that save stores it.
                    var currentFItem = new FinancialRequestItem()
                    {
                        Price = new Price()
                        {
                            InitialPrice = _initialPrice > 0 ? _initialPrice : CurrentNewDataItem.Price.InitialPrice ?? 0
                        },
                        Quantity = 1,
                        IsEditableQuantity = false,
                        CanRemoveItem = false,
                        Description = "1- " + CurrentNewDataItem.Description.Title + " (Seu " + CurrentNewDataItem.Type.ToPresentation() + ")",
                        MediaImageData = new MediaImageData()
                        {
                            WideImageUri = WideImageSelected
                        },
                        FromItem = new FinancialRequestItemFrom()
                        {
                            Type = FinancialRequestItemParentType.CurrentDataItem,
                        }
                    };
                    // TelmeLin inscriptions are charged the computed total from PriceDataItem
                    // instead of the raw InitialPrice.
                    if ((CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin && CurrentNewDataItem.IsInscription))
                    {
                        currentFItem.Price = new Price()
                        {
                            InitialPrice = PriceDataItem
                        };
                    }

                    // The line for the item being created is added last. Its position in the order
                    // comes from the description sort below.
                    listSalesOrderItem.Add(currentFItem);

                    // When SalesOrderWhatsApp is available, the detail page opens in Done mode,
                    // and otherwise in Creation mode.
                    var financialNavigateType = CurrentSolutionsAvailable.SalesOrderWhatsApp ? FinancialRequestTypeNavigate.Done : FinancialRequestTypeNavigate.Creation;

                    // Items are sorted by Description, so the "1-" line for the item comes before
                    // the "2-" host line. Required items fall wherever their own descriptions
                    // sort.
                    var currentSalesOrder = new FinancialRequest()
                    {
                        CreatedAt = DateTime.Now,
                        Status = FinancialRequestStatus.Open,
                        Items = listSalesOrderItem.OrderBy(x => x.Description).ToList()
                    };

                    // Modal history is cleared before the detail page opens, so that page is
                    // reached from a clean stack.
                    await NavigationService.ModalClearHistory();

                    progress.Title = "Navegando Para Detalhe do Pedido... ";
                    progress.PercentComplete = 95;

                    var parameter = new FinancialRequestDetailParameter()
                    {
                        CurrentSalesOrder = currentSalesOrder,
                        FinancialRequestTypeNavigate = financialNavigateType,
                        SaveCurrentDataItem = true
                    };

                    if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub)
                    {
                        parameter.SaveCurrentBooking = true;
                        parameter.TagIdForRelationItens = CurrentNewDataItem.GroupTypeId;
                    }

                    await NavigationService.NavigateAsync(new FinancialRequestDetailPage(), parameter);

                }
                catch (Exception e)
                {
                    await DialogExceptionService.Show(e);
                }
                finally
                {
                    progress.Hide();
                }
            }
        }
        #endregion

        #region Actions
        /// <summary>
        /// The editor's save callback stores the edited image on both the form and the item.
        /// SaveCurrentDataItem later uploads it when the value lacks "http".
        /// </summary>
        public RelayCommand SelectImageCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    try
                    {
                        await MediaService.SelectImageFromDevice(false, new WithEditor()
                        {
                            CommandSave = new Command<string>((image) =>
                            {
                                WideImageSelected = image;
                                CurrentNewDataItem.MediaImageData.WideImageUri = WideImageSelected;
                            })
                        });
                    }
                    catch (Exception e)
                    {
                        await DialogExceptionService.Show(e);
                    }
                });
            }
        }

        #region
        /// <summary>
        /// A change notification is raised again after Set. ValidatedBaseInformation,
        /// SaveCurrentDataItem and the order line all read this value.
        /// </summary>
        public string WideImageSelected
        {
            get => _wideImagSelected;
            set
            {
                Set(ref _wideImagSelected, value, false, nameof(WideImageSelected));
                RaisePropertyChanged(() => WideImageSelected);
            }
        }
        /// <summary>
        /// This is the form's price field. It reaches the item only through SaveCurrentDataItem
        /// when it is positive, or through the order line in CreateFinancialRequest.
        /// </summary>
        public decimal InitialPrice
        {
            get => _initialPrice;
            set => Set(ref _initialPrice, value, false, nameof(InitialPrice));
        }
        /// <summary>
        /// The discount is applied only to companies, and only when it is positive at save time.
        /// </summary>
        public int DiscountPercent
        {
            get => _discountPercent;
            set => Set(ref _discountPercent, value, false, nameof(DiscountPercent));
        }
        public ObservableCollection<BankAccountType> BankAccountTypeList
        {
            get => _bankAccountTypeList;
            set => Set(ref _bankAccountTypeList, value, false, nameof(BankAccountTypeList));
        }
        /// <summary>
        /// ValidatePerson dereferences this selection, so persons need one set before saving.
        /// </summary>
        public BankAccountType SelectedBankAccountType
        {
            get => _selectedBankAccountType;
            set => Set(ref _selectedBankAccountType, value, false, nameof(SelectedBankAccountType));
        }

        /// <summary>
        /// The sub-title is hidden for persons, inscriptions and pets, and when no item is loaded.
        /// </summary>
        public bool SubTitleVisible
        {
            get
            {
                if (CurrentNewDataItem == null)
                    return false;

                if (CurrentNewDataItem.IsPerson)
                    return false;
                
                if (CurrentNewDataItem.IsInscription)
                    return false;
                if (CurrentNewDataItem.IsPet)
                    return false;

                return true;
            }
        }

        #endregion

        public string TitleDescription
        {
            get => _titleDescription;
            set => Set(ref _titleDescription, value, false, nameof(TitleDescription));
        }
        public string SubTitleDescription
        {
            get => _subTitleDescription;
            set => Set(ref _subTitleDescription, value, false, nameof(SubTitleDescription));
        }
        public string DocumentPlaceholder
        {
            get => _documentPlaceholder;
            set => Set(ref _documentPlaceholder, value, false, nameof(DocumentPlaceholder));
        }
        /// <summary>
        /// This flag chooses CPF rather than CNPJ checking in ValidatedCompany, and it comes with
        /// the matching labels.
        /// </summary>
        public bool IsPhysicalPerson
        {
            get => _isPhysicalPerson;
            set => Set(ref _isPhysicalPerson, value, false, nameof(IsPhysicalPerson));
        }
        public decimal PriceDataItem
        {
            get
            {
                switch (CompanyAppInfo.CompanyAppSelected)
                {
                    case CompanyAppInfo.CompanyApp.TelmeLin:
                        // This is the TelmeLin inscription price: InitialPrice × hours per day ×
                        // days × capacity. The day count is the difference in calendar days, with
                        // a minimum of 1. For example, 50 × 6 h × 2 days × 3 places = 1800. Only
                        // the whole-hour part of the period counts.
                        var diffDays = (CurrentDataItemDateInfo.EndDate.Date - CurrentDataItemDateInfo.Date.Date);

                        var period = (diffDays.Days > 0 ? diffDays.Days : 1);

                        var hoursPerdiod = CurrentDataItemDateInfo.HourInitial.CalculatePeriod(CurrentDataItemDateInfo.Duration);

                        var totalHours = hoursPerdiod.Hours * period;

                        return (decimal)(CurrentNewDataItem.Price.InitialPrice * totalHours * CurrentNewDataItem.Inscription.Capacity);

                    // Other apps always price an inscription at 0, which ConfirmInscription does
                    // not show and CreateFinancialRequest uses only for TelmeLin.
                    default:
                        return 0;
                }
            }
        }

        #endregion

        #region Props ////////////////////////////
        public Expression<Func<DataItem, bool>> Filter { get; set; }
        /// <summary>
        /// Each selection parameter holds both the choice list and the current choice. ResetProps
        /// replaces them on every visit.
        /// </summary>
        public SelectedGroupParameter SelectedGroupParameter
        {
            get => _selectedGroupParameterr;
            set => Set(ref _selectedGroupParameterr, value, false, nameof(SelectedGroupParameter));
        }
        public SelectedSubGroupParameter SelectedSubGroupParameter
        {
            get => _selectedSubGroupParameter;
            set => Set(ref _selectedSubGroupParameter, value, false, nameof(SelectedSubGroupParameter));
        }
        /// <summary>
        /// LoadCustomizationDataItem can replace this selection with one holding only a preset
        /// parent Id.
        /// </summary>
        public SelectedParentParameter SelectedParentParameter
        {
            get => _selectedParentParameter;
            set => Set(ref _selectedParentParameter, value, false, nameof(SelectedParentParameter));
        }
        public SelectedScheduleParameter SelectedScheduleParameter
        {
            get => _selectedScheduleParameter;
            set => Set(ref _selectedScheduleParameter, value, false, nameof(SelectedScheduleParameter));
        }
        /// <summary>
        /// This is the item being edited. LoadDataItemByApplicationUser, LoadRequireData and a
        /// successful save each replace it, and each replacement raises a change notification so
        /// the bindings follow.
        /// </summary>
        public DataItem CurrentNewDataItem
        {
            get => _currentNewDataItem;
            set
            {
                Set(ref _currentNewDataItem, value, false, nameof(CurrentNewDataItem));
                RaisePropertyChanged(() => CurrentNewDataItem);
            }
        }
        public DataItemEditParameterPlaceholder Placeholder
        {
            get => _placeholder;
            set => Set(ref _placeholder, value, false, nameof(Placeholder));
        }
        /// <summary>
        /// This is the navigation parameter. Its RequireAParent and RequiredPayment settings steer
        /// parent loading, validation and the save path.
        /// </summary>
        public DataItemEditParameter CurrentParameter
        {
            get => _currentParameter;
            set => Set(ref _currentParameter, value, false, nameof(CurrentParameter));
        }
        public bool IsRentable
        {
            get => _isRentable;
            set => Set(ref _isRentable, value, false, nameof(IsRentable));
        }
        public bool HasPrice
        {
            get => _hasPrice;
            set => Set(ref _hasPrice, value, false, nameof(HasPrice));
        }
        public bool IsEdited
        {
            get => _isEdited;
            set => Set(ref _isEdited, value, false, nameof(IsEdited));
        }
        public bool IsNew
        {
            get => _isNew;
            set => Set(ref _isNew, value, false, nameof(IsNew));
        }
        public string CurrentDataItemTypeText
        {
            get => _currentDataItemTypeText;
            set => Set(ref _currentDataItemTypeText, value, false, nameof(CurrentDataItemTypeText));
        }
        /// <summary>
        /// This is separate from SelectedParentParameter.SelectedParent. ResetProps sets it from
        /// the item's stored Parent and uses it to give inscriptions their image and title.
        /// </summary>
        public DataItem SelectedParent
        {
            get => _selectedParent;
            set => Set(ref _selectedParent, value, false, nameof(SelectedParent));
        }
        /// <summary>
        /// The phone button shows only for saved persons. That is the case NavigateToPhoneCommand
        /// routes to the user's own phones in TelmeLin.
        /// </summary>
        public bool PhoneButtonVisible
        {
            get
            {
                if (CurrentNewDataItem == null || (string.IsNullOrEmpty(CurrentNewDataItem.Id)))
                    return false;

                if (CurrentNewDataItem.IsPerson)
                    return true;
                return false;
            }
        }
        public bool ScheduleVisible
        {
            get
            {
                // Schedules are shown only for companies, and never in TelmeLin or on Zendania
                // service applications.
                if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin || CurrentNewDataItem == null || CurrentApplication.IsZendaniaService)
                    return false;

                if (CurrentNewDataItem.IsCompany)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Events and inscriptions share this value. For events, Duration is a length, and for
        /// inscriptions it is the end time of day.
        /// </summary>
        public DataItemDateInfo CurrentDataItemDateInfo
        {
            get => _currentDataItemEventInfo;
            set => Set(ref _currentDataItemEventInfo, value, false, nameof(CurrentDataItemDateInfo));
        }
        /// <summary>
        /// The check that controls price visibility is hidden for inscriptions and persons.
        /// </summary>
        public bool PriceVisibleCheckVisible
        {
            get
            {
                if (CurrentNewDataItem == null || CurrentNewDataItem.IsInscription || CurrentNewDataItem.IsPerson)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// The invite list shows only for events.
        /// </summary>
        public bool InviteEventListVisible
        {
            get
            {
                if (CurrentNewDataItem == null || !CurrentNewDataItem.IsEvent)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Companies and departments are ruled out first, then inscriptions, persons and pets. The
        /// layout shows only for the remaining types.
        /// </summary>
        public bool PriceLayoutVisible
        {
            get
            {
                if (CurrentNewDataItem != null && !CurrentNewDataItem.NotIsCompanyOrDepartment)
                    return false;

                if (CurrentNewDataItem == null || CurrentNewDataItem.IsInscription || CurrentNewDataItem.IsPerson || CurrentNewDataItem.IsPet)
                    return false;

                return true;
            }
        }
        /// <summary>
        /// Only inscriptions show the price description layout. For TelmeLin it carries the hourly
        /// price label set in ResetProps.
        /// </summary>
        public bool PriceDescriptionLayoutVisible
        {
            get
            {
                if (CurrentNewDataItem == null)
                    return false;

                if (CurrentNewDataItem.IsInscription)
                    return true;

                return false;
            }
        }
        /// <summary>
        /// Persons hide the description, and their title comes from FullName at save time.
        /// </summary>
        public bool DescriptionLayoutVisible
        {
            get
            {
                if (CurrentNewDataItem == null || CurrentNewDataItem.IsPerson)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// The title is hidden for inscriptions and persons. Inscriptions take their title from the
        /// parent, and persons from FullName.
        /// </summary>
        public bool TitleVisible
        {
            get
            {
                if (CurrentNewDataItem == null || CurrentNewDataItem.IsInscription || CurrentNewDataItem.IsPerson)
                    return false;

                return true;
            }
        }
       
        public ObservableCollection<DataItemPetInfo.SexOptions> PetSexOptions
        {
            get => _petSexOptions;
            set => Set(ref _petSexOptions, value, false, nameof(PetSexOptions));
        }
        #endregion

        #region Global Props
        /// <summary>
        /// These are the backing fields of the bound properties. Each one is written through its
        /// property's Set call so change notifications fire.
        /// </summary>
        private string _wideImagSelected;
        private decimal _initialPrice;
        private int _discountPercent;
        private ObservableCollection<BankAccountType> _bankAccountTypeList;
        private BankAccountType _selectedBankAccountType;
        private string _titleDescription;
        private string _subTitleDescription;
        private string _documentPlaceholder;
        private bool _isPhysicalPerson;
        private SelectedGroupParameter _selectedGroupParameterr;
        private SelectedSubGroupParameter _selectedSubGroupParameter;
        private SelectedParentParameter _selectedParentParameter;
        private SelectedScheduleParameter _selectedScheduleParameter;
        private DataItem _currentNewDataItem;
        private DataItemEditParameterPlaceholder _placeholder;
        private DataItemEditParameter _currentParameter;
        private bool _isRentable;
        private bool _hasPrice;
        private bool _isEdited;
        private bool _isNew;
        private string _currentDataItemTypeText;
        private DataItem _selectedParent;
        /// <summary>
        /// This field backs CurrentDataItemDateInfo for both events and inscriptions.
        /// </summary>
        private DataItemDateInfo _currentDataItemEventInfo;
        private ObservableCollection<DataItemPetInfo.SexOptions> _petSexOptions;
        #endregion
    }
}
