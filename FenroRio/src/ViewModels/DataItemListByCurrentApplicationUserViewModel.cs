/*
 * Shows the current user's data items of one type as a paged list and starts the creation of a new
 * one. Navigating in casts the parameter, resets the list holder and loads the first page. The
 * load-more command raises the offset by ten and merges the next page in, skipping Ids already
 * shown. The add command asks for confirmation before the first item, builds a new item tied to
 * the user and data store, and opens an edit page chosen by the selected company app.
 * CurrentParameter must be set before ResetProps and LoadData, as both read its DataItemType.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Core.Data.Enums;
using FenroRio.Services;
using FenroRio.Services.DataItem;
using FenroRio.Services.Dialog;
using FenroRio.ViewModels.Base;
using FenroRio.ViewModels.DataItemWorkFlow;
using FenroRio.Views;
using FenroRio.Views.DataItemWorkFlow;
using Naylah.Core.Entities;
using Naylah.Xamarin.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class DataItemListByCurrentApplicationUserViewModel : FenroRioViewModelBase
    {
        /// <summary>
        /// Page size and offset step: each load passes this value to the service and each load-more
        /// moves LastSkip by it, so requests start at 0, 10, 20 and so on.
        /// </summary>
        public int DefaultSkip
        {
            get
            {
                return 10;
            }
        }

        private LoadItensCurrentApplicationUser _currentDataItemList;

        public LoadItensCurrentApplicationUser CurrentDataItemList
        {
            get { return _currentDataItemList; }
            set
            {
                Set(ref _currentDataItemList, value);
            }
        }

        public DataItemService DataItemService { get; set; }

        public DataItemListByCurrentApplicationUserViewModel(DataItemService _dataItemService)
        {
            DataItemService = _dataItemService;
        }

        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            #region ControlParameter
            // A null parameter becomes a default one; the cast sits outside the try, so a
            // parameter of another type throws from this method instead of reaching the error
            // dialog.
            CurrentParameter = (DataItemListByCurrentApplicationUserParameter)parameter ?? new DataItemListByCurrentApplicationUserParameter();
            // Must follow the parameter assignment: it reads DataItemType for the button text and
            // replaces the list holder, so the first load below finds an empty list and takes the
            // page whole.
            ResetProps();
            #endregion

            try
            {
                SetIsLoading(true);
                await LoadData();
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


        public override async Task OnNavigatedFromAsync()
        {
            // Fetches the page at skip 0 again; when the shown list is non-empty, new items are
            // merged by Id rather than replacing the list.
            await LoadData();
        }

        private async Task LoadData(int skip = 0)
        {
            // The enum name is the value matched against each item's Type, the same string the add
            // command writes into new items.
            string dtItemType = CurrentParameter.DataItemType.ToString();
            // The fetched page replaces DataItemListService on every call, so
            // LoadMoreDataItemCommand sees only the latest page's count.
            CurrentDataItemList.DataItemListService = await DataItemService.GetAllByCollaboratorEmail(CurrentApplication.DataStoreId, CurrentApplicationUser.Email, x=>x.Type == dtItemType, null, skip, DefaultSkip);
            // Only an empty displayed list takes the page whole; later pages are merged instead.
            // Every item shown is marked IsAdmin.
            if (CurrentDataItemList.DataItemList.Count.Equals(0))
            {
                // Select runs only for its side effect; ToList forces it, so every fetched item is
                // flagged before the list is built.
                CurrentDataItemList.DataItemListService.Select(x =>
                {
                    x.IsAdmin = true;
                    return x;
                }).ToList();
                CurrentDataItemList.DataItemList = CurrentDataItemList.DataItemListService.ToObservableCollection();
            }
            else
            {
                foreach (var item in CurrentDataItemList.DataItemListService)
                {
                    // Linear Id check against the shown list, so a page that overlaps items
                    // already shown, such as a reload from skip 0, adds only the new ones.
                    if (!CurrentDataItemList.DataItemList.Any(x => x.Id.Equals(item.Id)))
                    {
                        item.IsAdmin = true;
                        CurrentDataItemList.DataItemList.Add(item);
                    }
                }
            }

            // Becomes null when the shown list is empty, replacing the placeholder item the holder
            // starts with.
            CurrentDataItemList.LastItemOnList = CurrentDataItemList.DataItemList.LastOrDefault();
        }

        public RelayCommand LoadMoreDataItemCommand
        {
            get
            {
                // A new command is created on each read of this property.
                return new RelayCommand(async () =>
                {
                    if (CurrentDataItemList == null)
                        return;

                    // Stops once the latest page came back empty; a short but non-empty page still
                    // lets one more request go out.
                    if (CurrentDataItemList.DataItemListService.Count.Equals(0))
                        return;

                    try
                    {
                        IsBusy = true;
                        // Skip grows before the call and goes back in the catch, so a failed
                        // page is asked for again on the next load-more.
                        CurrentDataItemList.LastSkip += DefaultSkip;
                        // Example: after the first page LastSkip is 0; the first load-more sets it
                        // to 10 and passes skip 10 with DefaultSkip 10 to the service.
                        await LoadData(skip: CurrentDataItemList.LastSkip);
                    }
                    catch (Exception ex)
                    {
                        CurrentDataItemList.LastSkip -= DefaultSkip;
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        private string _buttonText;
        public string ButtonText
        {
            get { return _buttonText; }
            set
            {
                Set(ref _buttonText, value);
            }
        }

        public RelayCommand NavigateToAddDataItemCommand
        {
            get => new RelayCommand(async () =>
            {
                // Confirmation is asked only when nothing is shown yet; a false answer returns
                // before the loading indicator appears, so HideLoading is not reached.
                if (CurrentDataItemList.DataItemList.Count.Equals(0))
                    if (!await ConfirmFirstDataItem())
                        return;

                try
                {
                    // The inner catch shows the error dialog, and the outer finally hides the
                    // loading indicator afterwards, on both success and failure.
                    try
                    {
                        UserDialogService.ShowLoading("Navegando...");

                        // The new item carries the list's type name, the current user's Id and the
                        // data store, so its Type matches the filter used by LoadData.
                        var dtItem = new DataItem()
                        {
                            Type = CurrentParameter.DataItemType.ToString(),
                            ApplicationUserId = CurrentApplicationUser.Id,
                            DataStoreId = CurrentApplication.DataStoreId
                        };

                        // The two checks below test different item types, so at most one replaces
                        // the default RequireAParent from the constructor.
                        var param = new DataItemEditParameter() { CurrentDataItem = dtItem };

                        if (CurrentParameter.DataItemType == DataItemEnums.DataItemType.FraternidadeItem && CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub)
                        {
                            param.RequireAParent = new DataItemEditParameterRequireAParent()
                            {
                                ParentType = DataItemEnums.DataItemType.Fraternidade
                            };
                        }

                        // Sets the same ParentType as the check above and also sets
                        // OnlyApplicationUser to true.
                        if (CurrentParameter.DataItemType == DataItemEnums.DataItemType.AluguelPizzaiolo && CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.AluguelPizzaiolo)
                        {
                            param.RequireAParent = new DataItemEditParameterRequireAParent()
                            {
                                ParentType = DataItemEnums.DataItemType.Fraternidade,
                                OnlyApplicationUser = true
                            };
                        }

                        // ZendaNia opens a different page and passes only the new item, so the
                        // RequireAParent settings above are not used there.
                        switch (CompanyAppInfo.CompanyAppSelected)
                        {
                            case CompanyAppInfo.CompanyApp.ZendaNia:
                                await NavigationService.NavigateAsync(new DataItemDescriptionPage(), new DataItemWorkFlowParameter() { CurrentDataItem = dtItem }, true);
                                break;

                            default:
                                await NavigationService.NavigateAsync(new DataItemEditPage(), param, true);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        await DialogExceptionService.Show(ex);
                    }
                }
                finally
                {
                    UserDialogService.HideLoading();
                }
            }
            );
        }


        /// <summary>
        /// Returns true without asking for Soldevo, and for Fraternidade or Bar in
        /// AluguelPizzaiolo; otherwise the user's answer decides.
        /// </summary>
        public async Task<bool> ConfirmFirstDataItem()
        {
            // The texts are built up front for every case, including those that return true
            // without showing them; the first two placeholders take the type and the application
            // name, and the third uses ToPresentation(true).
            var confirmConfig = new ConfirmConfig()
            {
                Title = string.Format("Confirmar o cadastro do seu primeiro {0}", CurrentParameter.DataItemType.ToPresentation()),
                OkText = "Ok, Prosseguir para o cadastro",
                CancelText = "Cancelar",
                Message = string.Format("- Você será redirecionado para cadastrar o seu {0} na próxima tela.\n" +
                "- O seu cadastro ficara pendente de aprovação, até um responsável do {1} entrar em contato.\n" +
                "- Não cadastre {2} que você não é responsável e ou não pode responder.",
                CurrentParameter.DataItemType.ToPresentation(), CurrentApplication.Name, CurrentParameter.DataItemType.ToPresentation(true))
            };

            switch (CompanyAppInfo.CompanyAppSelected)
            {
                case CompanyAppInfo.CompanyApp.Soldevo:
                    return true;
                case CompanyAppInfo.CompanyApp.AluguelPizzaiolo:
                    // Here the default texts are replaced before the user is asked; in this app
                    // any type other than the two below falls through to the default dialog.
                    if (CurrentParameter.DataItemType == DataItemEnums.DataItemType.AluguelPizzaiolo)
                    {
                        confirmConfig.Title = "Confirmar o cadastro de sua primeira solicitação";
                        confirmConfig.Message = "- Você será redirecionado para cadastrar sua primeira solicitação de pizzaiolo na próxima tela";
                    }
                    else if (CurrentParameter.DataItemType == DataItemEnums.DataItemType.Fraternidade || CurrentParameter.DataItemType == DataItemEnums.DataItemType.Bar)
                    {
                        return true;
                    }
                    break;
            }

            return await UserDialogService.ConfirmAsync(confirmConfig);
        }

        /// <summary>
        /// Replaces the list holder, which resets LastSkip to 0 and empties both lists; for
        /// AluguelPizzaiolo items in the AluguelPizzaiolo app the label becomes a fixed text
        /// instead of "Novo" plus the type name.
        /// </summary>
        public void ResetProps()
        {
            CurrentDataItemList = new LoadItensCurrentApplicationUser();
            ButtonText = "Novo " + CurrentParameter.DataItemType.ToPresentation();
            if (CurrentParameter.DataItemType == DataItemEnums.DataItemType.AluguelPizzaiolo && CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.AluguelPizzaiolo)
            {
                ButtonText = "Nova Solicitação";
            }
        }

        private DataItemListByCurrentApplicationUserParameter _currentParameter;
        public DataItemListByCurrentApplicationUserParameter CurrentParameter
        {
            get { return _currentParameter; }
            set
            {
                Set(ref _currentParameter, value);
            }
        }

    }

    /// <summary>
    /// Navigation input for this page; DataItemTypeString gives the enum name, the same text
    /// LoadData filters on.
    /// </summary>
    public class DataItemListByCurrentApplicationUserParameter
    {
        public DataItemEnums.DataItemType DataItemType { get; set; }
        public string PageTitle { get; set; }
        public string DataItemTypeString
        {
            get
            {
                return this.DataItemType.ToString();
            }
        }
    }

    /// <summary>
    /// State of one paged list: DataItemListService holds only the latest fetched page,
    /// DataItemList is the accumulated list bound to the view, and LastSkip is the offset of the
    /// latest requested page.
    /// </summary>
    public class LoadItensCurrentApplicationUser : GalaSoft.MvvmLight.ObservableObject
    {
        public List<DataItem> DataItemListService { get; set; }


        private System.Collections.ObjectModel.ObservableCollection<DataItem> _dataItemList;
        public System.Collections.ObjectModel.ObservableCollection<DataItem> DataItemList
        {
            get { return _dataItemList; }
            set
            {
                Set(ref _dataItemList, value);
            }
        }

        public DataItem LastItemOnList { get; set; }
        public int LastSkip { get; set; }

        /// <summary>
        /// Starts with empty lists, so the first LoadData takes the page whole, and with a
        /// placeholder LastItemOnList until the first load sets it.
        /// </summary>
        public LoadItensCurrentApplicationUser()
        {
            DataItemListService = new List<DataItem>();
            DataItemList = new System.Collections.ObjectModel.ObservableCollection<DataItem>();
            LastItemOnList = new DataItem();
        }
    }

}
