/*
 * Drives the group and sub-group step of the data item workflow. On arrival it puts tap-prompt
 * placeholder selections in place, loads the groups that match the item's type, and restores any
 * group and sub-group already saved on the item. The two selection commands open list pages fed
 * from the selection parameters. The Next command validates, saves the item through the data item
 * service, and then either moves on to the schedule step or returns, depending on the workflow
 * parameter's mode. The selection parameters are state shared by loading, validation and the list
 * commands, so ResetProps must run before LoadData fills them.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.DataItem;
using FenroRio.Services.Group;
using FenroRio.Services.SubGroup;
using FenroRio.Views;
using FenroRio.Views.DataItemWorkFlow;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenroRio.ViewModels.DataItemWorkFlow
{
    public class DataItemGroupAndSubgroupViewModel : DataItemBaseWorkFlow
    {
        public GroupService GroupService { get; set; }

        public DataItemGroupAndSubgroupViewModel(DataItemService _dataItemService, GroupService _groupService) : base(_dataItemService)
        {
            GroupService = _groupService;
        }

        private SelectedGroupParameter _selectedGroupParameterr;
        private SelectedSubGroupParameter _selectedSubGroupParameter;

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // A null parameter becomes an empty workflow parameter; if the item it carries is
            // null, LoadData's read of Type throws and the catch there shows the error.
            CurrentParameter = (DataItemWorkFlowParameter)parameter ?? new DataItemWorkFlowParameter();
            CurrentNewDataItem = CurrentParameter.CurrentDataItem;
            // ResetProps must come first: LoadData writes the group list into the selection
            // parameter and falls back to its placeholder group when the saved one is not found.
            ResetProps();
            await LoadData();
        }

        public void ResetProps()
        {
            // Placeholder selections with Id "0" show the tap prompt until a real group or
            // sub-group is chosen.
            SelectedGroupParameter = new SelectedGroupParameter()
            {
                SelectedGroup = new Group()
                {
                    Id = "0",
                    Title = "Toque para selecionar um Grupo"
                }                
            };
            SelectedSubGroupParameter = new SelectedSubGroupParameter()
            {
                SelectedSubGroup = new SubGroup()
                {
                    Id = "0",
                    Title = "Toque para selecionar um Sub-Grupo"
                }
            };
        }

        public async Task LoadData()
        {
            try
            {
                SetIsLoading(true, "Buscando grupos...");
                // Only groups of the same type as the item are offered, each with its sub-groups.
                var list = await GroupService.GetAllByTypeWithRelations(CurrentApplication.DataStoreId, CurrentNewDataItem.Type);
                // Stored on the group parameter so SelectedGroupCommand passes this same list to
                // the picker, and ValidatedNext can tell whether a choice is required.
                SelectedGroupParameter.GroupList = list;
                // Example: an item with GroupTypeId "g1" and a three-group list that contains "g1"
                // gets that group restored; with an empty GroupTypeId or an empty list the tap
                // prompt stays selected.
                if (!string.IsNullOrEmpty(CurrentNewDataItem?.GroupTypeId) && SelectedGroupParameter.GroupList.Count > 0)
                {
                    // Restores the item's saved group. If the saved Id is not in the list, the
                    // placeholder selection is kept.
                    SelectedGroupParameter.SelectedGroup = SelectedGroupParameter.GroupList.FirstOrDefault(x => x.Id.Equals(CurrentNewDataItem.GroupTypeId)) ?? SelectedGroupParameter.SelectedGroup;
                    //now set de subgroupt
                    if (!string.IsNullOrEmpty(CurrentNewDataItem?.SubGroupTypeId) && SelectedGroupParameter.SelectedGroup.SubGroups?.Count > 0)
                    {
                        // The sub-group is searched only within the restored group, so a sub-group
                        // saved under another group is not restored.
                        SelectedSubGroupParameter.SelectedSubGroup = SelectedGroupParameter.SelectedGroup.SubGroups.FirstOrDefault(x => x.Id.Equals(CurrentNewDataItem.SubGroupTypeId));
                    }
                }
            }
            catch (Exception e)
            {
                await Services.Dialog.DialogExceptionService.Show(e);                
            }
            finally
            {
                // In finally so the busy state clears whether the fetch succeeds or throws.
                SetIsLoading(false);
            }
        }

        public RelayCommand SelectedGroupCommand
        {
            get
            {
                // A new command is built on each read of the property; it only opens the picker
                // with the loaded list in attach-in-edit mode and does not change the item itself.
                return new RelayCommand(async () =>
                {
                    //navigate
                    await NavigationService.NavigateAsync(new GroupListPage(), new GroupListParameter()
                    {
                        GroupList = SelectedGroupParameter.GroupList,
                        Title = "Selecione um Grupo",
                        Mode = GroupListParameterMode.AtachInDataItemEdit
                    }, false);
                });
            }
        }

        public RelayCommand SelectedSubGroupCommand
        {
            get
            {
                // Passes whatever sub-group list the sub-group parameter currently holds, in the
                // same attach-in-edit mode as the group picker.
                return new RelayCommand(async () =>
                {
                    //navigate
                    await NavigationService.NavigateAsync(new SubGroupListPage(), new SubGroupListViewParameter()
                    {
                        SubGroupList = SelectedSubGroupParameter.SubGroupList,
                        Title = "Selecione um Sub-Grupo",
                        Mode = GroupListParameterMode.AtachInDataItemEdit
                    }, false);
                });
            }
        }

        public RelayCommand NextCommand
        {
            get
            {
                // Validation runs before the loading overlay appears, so its alert is shown
                // without the overlay and a failed check never reaches the save.
                return new RelayCommand(async () =>
                {
                    //validations
                    if (!await ValidatedNext())//if is not validate
                        return;
                    //do next
                    try
                    {
                        UserDialogService.ShowLoading("Aguarde...");
                        // This step only updates; the item is expected to already have an Id,
                        // which the description step assigns when it creates the item.
                        var item = await DataItemService.Update(CurrentNewDataItem);
                        if (!string.IsNullOrEmpty(item?.Id))
                        {
                            // Unlike the description step, the local CurrentNewDataItem, not the
                            // returned item, is handed to the schedule page.
                            if (CurrentParameter.IsNextAndBackMode)
                                await NavigationService.NavigateAsync(new DataItemSchedulePage(), new DataItemWorkFlowParameter()
                                {
                                    CurrentDataItem = CurrentNewDataItem
                                }, true);
                            if (CurrentParameter.IsSaveMode)
                            {
                                await NavigateBack();
                            }
                        }
                        else
                        {
                            // A null reply or one with an empty Id counts as a failed save and
                            // shows the base class's ErrorMessage.
                            await UserDialogService.AlertAsync("Ops!", ErrorMessage);
                        }
                    }
                    catch (Exception e)
                    {
                        await Services.Dialog.DialogExceptionService.Show(e);                        
                    }
                    finally
                    {
                        // Hides the loading overlay after success, a failed save or an exception
                        // alike.
                        UserDialogService.HideLoading();
                    }
                });
            }
        }

        /// <summary>
        /// A choice is required only when there are options to choose from; an empty list lets the
        /// user continue without one.
        /// </summary>
        private async Task<bool> ValidatedNext()
        {
            string msg = "";
            //1 - validar grupo
            if (SelectedGroupParameter?.GroupList?.Count > 0)
            {
                if (string.IsNullOrEmpty(CurrentNewDataItem?.GroupTypeId))
                    msg += $"Selecione um grupo";
            }
            if (SelectedSubGroupParameter?.SubGroupList?.Count > 0)
            {
                if (string.IsNullOrEmpty(CurrentNewDataItem?.SubGroupTypeId))
                    msg += $"Selecione um sub-grupo";
            }
            if (!string.IsNullOrEmpty(msg))
                await UserDialogService.AlertAsync(msg, "Ops! Parece que faltou algo");
            // True only when neither check added a message.
            return string.IsNullOrEmpty(msg);
        }

        public SelectedGroupParameter SelectedGroupParameter
        {
            get
            {
                return _selectedGroupParameterr;
            }
            set
            {
                // Goes through Set so bindings are notified when the whole parameter is replaced,
                // as ResetProps does on each visit.
                Set(ref _selectedGroupParameterr, value);
            }
        }

        public SelectedSubGroupParameter SelectedSubGroupParameter
        {
            get
            {
                return _selectedSubGroupParameter;
            }
            set
            {
                // Same as the group parameter: each visit replaces this object with a fresh
                // placeholder selection, and the setter notifies bindings.
                Set(ref _selectedSubGroupParameter, value);
            }
        }

    }
}
