/*
 * Lets the current user join application user groups, then returns to the main page. Navigating
 * here clears state and loads the application's groups sorted by name: GroupListFull keeps every
 * group, and GroupList shows only those with AllowAutoInvitation. AddUserToGroupsCommand takes
 * SelectedGroups and drops groups the user already belongs to. For the Zalteto company app it may
 * add one more group based on the user's answer, and in single-selection mode it asks for
 * confirmation only when the user has no groups yet. The remaining groups are sent to the service
 * and appended to the in-memory account, and then navigation resets the root page and closes the
 * modal.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using FenroRio.Common.AppShell;
using FenroRio.Core.Data.Commands;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.ApplicationUserService;
using FenroRio.Services.Dialog;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using Syncfusion.ListView.XForms;
using SelectionMode = Syncfusion.ListView.XForms.SelectionMode;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenroRio.ViewModels
{
    public class ApplicationUserGroupChooseViewModel : FenroRioViewModelBase
    {
        ApplicationUserGroupService applicationUserGroupService;
        private ObservableCollection<ApplicationUserGroup> _groupList;
        private List<ApplicationUserGroup> _groupListFull;
        private ObservableCollection<object> _selectedGroups;

        public ApplicationUserGroupChooseViewModel(ApplicationUserGroupService _applicationUserGroupService)
        {
            applicationUserGroupService = _applicationUserGroupService;
        }

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            await LoadData();
        }

        async Task LoadData()
        {
            ResetProps();
            await LoadGroups();
        }

        private void ApplicationUserGroupChooseViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        async Task LoadGroups()
        {
            var q = await applicationUserGroupService.GetAllByApplicationId(CurrentApplication.Id);

            // On a null result both lists stay as the empty collections set by ResetProps.
            if (q is null)
                return;

            // The full list keeps groups that GroupList hides, so the fixed-Id lookups for the
            // association answer can still find groups the user cannot pick directly.
            GroupListFull = q.OrderBy(x => x.Name).ToList();
            GroupList = GroupListFull.Where(x => x.AllowAutoInvitation).ToObservableCollection();
        }

        async Task AddUserToGroups()
        {
            try
            {
                // With nothing selected, only a validation alert is shown; no request is made and
                // no navigation happens.
                if (SelectedGroups.Count == 0)
                {
                    await UserDialogService.AlertAsync("Necessário selecionar ao menos um perfil", "Validação");
                    return;
                }

                // canAdd turns false only in single-selection mode when the user already has a
                // group. In that case nothing is sent, but navigation still runs.
                bool canAdd = true;

                await RequireAuthentication(async () =>
                {
                    var listGroups = SelectedGroups.Cast<ApplicationUserGroup>().ToList();

                    // Groups are matched by Id. For example, selecting A and B while already in A
                    // leaves only B. If nothing remains, no request is made, but the user is still
                    // navigated away.
                    listGroups = listGroups.Where(x => !CurrentApplicationUser.Groups.Any(y => y.Id.Equals(x.Id))).ToList();

                    if (listGroups.Count > 0)
                    {
                        if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.Zalteto)
                        {
                            // "Sim" and "Não" each add one extra group from GroupListFull by its
                            // fixed Id. Any other result, such as "Voltar", leaves the lambda
                            // early, with no request and no navigation.
                            var result = await UserDialogService.ActionSheetAsync("Você já é associado à ZALTETO?", "Voltar", null, null, "Sim", "Não");

                            if (result == "Sim")
                            {
                                listGroups.Add(GroupListFull.FirstOrDefault(x => x.Id == "46B261DC-F612-42FD-B863-36DADAB3EFD8"));
                            }
                            else if (result == "Não")
                            {
                                listGroups.Add(GroupListFull.FirstOrDefault(x => x.Id == "CC0260BA-4B70-4D68-8359-7F769D6CB46E"));
                            }
                            else { return; }
                        }

                        if (this.ListSelectionMode.Equals(SelectionMode.Single))
                        {
                            if (CurrentApplicationUser.Groups.Count == 0)
                            {
                                // The confirmation names the first selected group. Any group added
                                // by the association question is appended after the selected ones,
                                // so it is not the one named.
                                var thisGroup = listGroups.FirstOrDefault();

                                var response = await UserDialogService.ConfirmAsync(new ConfirmConfig
                                {
                                    Title = "Perfil",
                                    Message = $"Você será cadastrado com o perfil de {thisGroup.Name.ToUpper()} e não será possível alterar esta escolha futuramente. Deseja continuar?",
                                    OkText = "Sim",
                                    CancelText = "Cancelar",

                                });

                                if (!response)
                                    return;
                            } else
                            {
                                canAdd = false;
                            }
                        }

                        if (canAdd)
                        {
                            UserDialogService.ShowLoading();
                            await applicationUserGroupService.AddUsersInMultipleGroups(
                                new ApplicationUserGroupManageCommand
                                {
                                    UserIds = new List<string> { CurrentApplicationUser.Id },
                                    GroupListIds = listGroups.Select(x => x.Id).ToList()
                                });

                            // Mirrors the membership just sent to the service by appending each
                            // group to AccountService.CurrentAccount.User.Groups.
                            foreach (var item in listGroups)
                            {
                                AccountService.CurrentAccount.User.Groups.Add(item);
                            }
                        }
                    }

                    // Navigation is posted to the main thread and its tasks are not awaited. It
                    // runs on every path that reaches this point, including when no group was
                    // added.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        NavigationService.NavigateSetRootAsync(new MainMasterDetailPage());
                        NavigationService.ModalGoBack();
                    });
                });

            }
            catch (Exception ex)
            {
                await Services.Dialog.DialogExceptionService.Show(ex);
            }
            finally
            {
                // HideLoading runs on every path, including the early validation return where
                // ShowLoading was never called.
                UserDialogService.HideLoading();
            }
        }

        void ResetProps()
        {
            GroupList = new ObservableCollection<ApplicationUserGroup>();
            SelectedGroups = new ObservableCollection<object>();
            GroupListFull = new List<ApplicationUserGroup>();
        }

        #region Commands
        public RelayCommand AddUserToGroupsCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    await AddUserToGroups();

                });
            }
        }
        #endregion
        public ObservableCollection<ApplicationUserGroup> GroupList { get => _groupList; set => Set(ref _groupList, value); }
        public List<ApplicationUserGroup> GroupListFull { get => _groupListFull; set => Set(ref _groupListFull, value); }

        /// <summary>
        /// Computed from the application's customization on every read. Because it is not stored
        /// through Set, changing AllowMultipleGroups raises no change notification.
        /// </summary>
        public SelectionMode ListSelectionMode
        {
            get
            {
                if (!CurrentApplication.Customization.AppUserCustomization.AllowMultipleGroups)
                    return SelectionMode.Single;

                return SelectionMode.Multiple;
            }
        }

        public ObservableCollection<object> SelectedGroups { get => _selectedGroups; set => Set(ref _selectedGroups, value); }
    }
}
