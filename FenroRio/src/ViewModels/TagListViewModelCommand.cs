/*
 * Holds the commands of the tag browser. NavigateToTagCommand decides where a tapped tag leads: to
 * a deeper tag level when it has child relations, to the data item list when it has data item
 * relations, and otherwise to a toast. LoadMoreTagsCommand pages child tags six at a time through
 * LoadTags, which merges each page into CurrentTagList. AddCurrentItensInCardCommand checks that
 * every shown tag has a selection, then saves all accumulated request items to the cache service
 * and goes back.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Database;
using FenroRio.Models;
using FenroRio.Services.BlobStorageManager;
using FenroRio.Services.Dialog;
using FenroRio.Services.Infrastructure;
using FenroRio.Services.Logger;
using FenroRio.Services.Settings;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.UserDialog.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using FenroRio.Views;

namespace FenroRio.ViewModels
{
    public partial class TagListViewModel
    {

        #region NavigateToTag

        /// <summary>
        /// A new command is built on each read. The async lambda catches its own exceptions, and
        /// its finally block hides the loading dialog on every path, including the early returns.
        /// </summary>
        public RelayCommand<Tag> NavigateToTagCommand
        {
            get
            {
                return new RelayCommand<Tag>(
                async (targetTag) =>
                {
                    try
                    {
                        UserDialogService.ShowLoading("Abrindo " + targetTag.Presentation.Title + "...");
                        // CurrentTargetTag is stored before any lookup so that later selections
                        // made through SetSelectedDataItemByTag are matched to it.
                        CurrentTargetTag = targetTag;

                        //Verifico se a Tag em questão possui algum pai
                        if ((await tagTagRelationService.GetAllByTagId(CurrentTargetTag.Id,
                                                                       null,
                                                                       0,
                                                                       1,
                                                                       PageOrderType.Ascending)).Count > 0)
                        {
                            // Reached only when the query, which is the same child-relation lookup
                            // LoadTags uses and is limited here to one record, returned anything.
                            // The current level is pushed so that OnNavigatedFromAsync can restore
                            // it.
                            if (TagHistory == null)
                                TagHistory = new List<Tag>();

                            TagHistory.Add(CurrentTag);
                            await NavigationService.NavigateAsync(new TagListPage(),
                                                                  CurrentTargetTag.Id,
                                                                  false);
                            return;
                        }

                        //Verifico se a Tag em questão possui algum relacionamento com um DataItem
                        if ((await tagDataItemRelationService.GetAllByTagId(CurrentTargetTag.Id,
                                                                            null,
                                                                            0,
                                                                            1,
                                                                            PageOrderType.Descending)).Count > 0)
                        {
                            // Tells OnNavigatedFromAsync to keep this level when the data item
                            // list closes.
                            NavigatedFromDataItem = true;

                            // The default mode applies to other apps. For SolleNo a null list
                            // counts as empty, since null > 0 is false, which gives
                            // OnlySelectDataItem.
                            var mode = DataItemListParameterMode.AddInCurrentShoppingCart;
                            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SolleNo)
                            {
                                // For SolleNo the mode depends on whether request items already
                                // exist.
                                mode = (CurrentFinancialRequestItemList?.Count > 0 ? DataItemListParameterMode.EditItemInCard : DataItemListParameterMode.OnlySelectDataItem);
                            }


							await NavigationService.NavigateAsync(new DataItemsListPage(),
                                                                  new DataItemListParameter
                                                                  {
                                                                      PageTitle = $"Selecione uma opção de {CurrentTargetTag.Presentation.Title}",
                                                                      Mode = mode,
                                                                      SearchType = SearchType.Tag,
                                                                      Filter = new DataItemListParameterFilters
                                                                      {
                                                                          TagId = CurrentTargetTag.Id
                                                                      }
                                                                  },
                                                                  false);
                            return;
                        }

                        // Neither relation exists, so there is nothing to open.
                        UserDialogService.Toast("Nenhum item encontrado");

                    }
                    catch (Exception ex)
                    {
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        UserDialogService.HideLoading();
                    }
                });
            }
        }

        #endregion

        #region AddCurrentItensInCard

        public RelayCommand AddCurrentItensInCardCommand
        {
            get
            {
                return new RelayCommand(
                async () =>
                {
                    try
                    {
                        UserDialogService.ShowLoading("Adicionando no carrinho...");

                        // A failed check returns early, and the finally block still hides the
                        // loading dialog.
                        if (!(await ValidateNavigationToFinancialRequest()))
                        {
                            return;
                        }

                        var itens = new List<FinancialRequestItemCached>();
                        // Every accumulated item is converted, including the description-only
                        // entries added once per level.
                        foreach (var item in CurrentFinancialRequestItemList)
                        {
                            itens.Add(item.ToFinancialRequestItemCached());
                        }

                        // On a false result, both the list and the page are left unchanged.
                        if (await FinancialRequestItemCachedService.Save(itens))
                        {
                            CurrentFinancialRequestItemList = new List<FinancialRequestItem>();
                            UserDialogService.Toast("Adicionado com sucesso!");
                            await NavigationService.GoBack();
                        }
                    }
                    catch (Exception ex)
                    {
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        UserDialogService.HideLoading();
                    }
                });
            }
        }

        /// <summary>
        /// Returns true when every tag in CurrentTagList has a selected data item. Otherwise it
        /// shows one alert line per missing tag and returns false; for two unselected tags titled A
        /// and B, the alert lists "- Selecione uma opção de A" and the same line for B. An empty
        /// CurrentTagList passes.
        /// </summary>
        private async Task<bool> ValidateNavigationToFinancialRequest()
        {
            var msg = "";

            // Every tag loaded so far in CurrentTagList is checked, not only the current page.
            foreach (var tagDisplay in this.CurrentTagList)
            {
                if (string.IsNullOrEmpty(tagDisplay?.SelectedDataItem?.Id))
                {
                    msg += $"- Selecione uma opção de {tagDisplay.Presentation.Title}\n";
                }
            }

            if (!string.IsNullOrEmpty(msg))
            {
                await UserDialogService.AlertAsync(msg, "Ops! Parece que faltou algo");
            }

            return string.IsNullOrEmpty(msg);
        }

        /// <summary>
        /// Unlike NavigateToTagCommand, this opens the child level without showing loading, without
        /// pushing TagHistory and without setting CurrentTargetTag. It fetches all child relations
        /// (take null) only to test whether there are any.
        /// </summary>
        public RelayCommand<TagListParameter> NavigateToTagWithParameterCommand
        {
            get
            {
                return new RelayCommand<TagListParameter>(
                async (p) =>
                {
                    var tagTagList = await tagTagRelationService.GetAllByTagId(p.TagId, null, 0, null, PageOrderType.Ascending);
                    if (tagTagList?.Count > 0)
                    {
                        await NavigationService.NavigateAsync(new TagListPage(),
                                                              p.TagId,
                                                              false);
                    }
                });
            }
        }
        #endregion

        #region LoadMoreTags
        public RelayCommand LoadMoreTagsCommand
        {
            get
            {
                return new RelayCommand(
                async () =>
                {
                    try
                    {
                        // An empty last page leaves TagList empty, which stops any further paging.
                        if (TagList == null || TagList.Count.Equals(0))
                        {
                            return;
                        }

                        try
                        {
                            IsBusy = true;
                            // The offset is advanced before the request and rolled back in the
                            // catch, so a failed page can be requested again. Starting from 0, the
                            // first call asks for items 6 to 11.
                            LastSkip += 6;

                            await LoadTags(LastSkip);
                        }
                        catch (Exception ex)
                        {
                            LastSkip -= 6;
                            await DialogExceptionService.Show(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Handles anything that escapes the inner handler, such as a failure while
                        // it shows its own dialog.
                        await DialogExceptionService.Show(ex);
                    }
                });
            }
        }

        /// <summary>
        /// Fetches one page of up to six child relations of CurrentTag, starting at skip.
        /// </summary>
        private async Task LoadTags(int skip = 0)
        {
            //Busco todas as tags filhas
            var tmpList = await tagTagRelationService.GetAllByTagId(CurrentTag.Id, null, skip, 6, PageOrderType.Ascending);

            // An empty later page falls through and leaves TagList empty.
            if (tmpList.Count.Equals(0))
            {
                // No children at all on the first page means CurrentTag is a leaf, so its data
                // items are listed instead.
                if (CurrentTagList.Count.Equals(0))
                {
                   //Navego para dataitems
                    await NavigationService.NavigateAsync(new DataItemsListPage(),
                                                          new DataItemListParameter
                                                          {
                                                              PageTitle = CurrentTag.Presentation.Title,
                                                              SearchType = SearchType.Tag,
                                                              Filter = new DataItemListParameterFilters
                                                              {
                                                                  TagId = CurrentTag.Id
                                                              }
                                                          },
                                                          false);
                    return;
                }
            }

            // TagList holds only the latest page, and LoadMoreTagsCommand tests it before paging
            // on.
            TagList = tmpList.Select(x => x.ChildTag).ToList();

            if (CurrentTagList.Count.Equals(0))
            {
                CurrentTagList = TagList.ToObservableCollection();
            }
            else
            {

                foreach (var item in TagList)
                {
                    // Tags already shown are skipped by Id, so overlapping pages add no
                    // duplicates.
                    if (!CurrentTagList.Any(x => x.Id.Equals(item.Id)))
                    {
                        CurrentTagList.Add(item);
                    }
                }
            }

            // The merged list is re-sorted by title into a new collection, so the property setter
            // notifies the view. For pages C, A, B and then D, A, the view shows A, B, C, D.
            CurrentTagList = CurrentTagList.OrderBy(x => x.Presentation.Title)
                                       .ToObservableCollection();


            // Null when the page was empty.
            LastItemOnList = TagList.LastOrDefault();

        }
        #endregion

    }
}
