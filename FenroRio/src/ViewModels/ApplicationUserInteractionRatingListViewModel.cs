/*
 * Lists the ratings left on one data item and lets the current user create or update their own.
 * Navigating here stores the parameter and calls LoadData, which fetches the ratings for
 * CurrentParameter.DataItem.Id, orders them for display and picks out the current user's rating as
 * CurrentInteraction, which the view edits. Save creates a rating when CurrentInteraction has no
 * Id and updates it otherwise, then calls LoadData again after a successful save. TitleInfo
 * reflects whether the user already has a stored rating.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.Commands;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.ApplicationUserService;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class ApplicationUserInteractionRatingListViewModel : FenroRioViewModelBase
    {
        ApplicationUserInteractionRating _currentInteraction;
        string _titleInfo;
        ObservableCollection<ApplicationUserInteractionRating> _currentInteractions;
        ApplicationUserInteractionRatingListViewModelParameter _currentParameter;
        public ApplicationUserInteractionRatingService ApplicationUserInteractionService { get; set; }
        public ApplicationUserInteractionRatingListViewModel(ApplicationUserInteractionRatingService _applicationUserInteractionService)
        {
            ApplicationUserInteractionService = _applicationUserInteractionService;
        }
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // A null parameter is replaced by a new, empty parameter whose DataItem is left unset.
            CurrentParameter = (ApplicationUserInteractionRatingListViewModelParameter)parameter ?? new ApplicationUserInteractionRatingListViewModelParameter();
            await LoadData();
        }
        public async Task LoadData()
        {
            try
            {
                SetIsLoading(true);
                // Resetting leaves CurrentInteraction as an empty rating unless a match is found
                // below. That empty Id is what later makes Save create rather than update.
                ResetProps();

                var interactions = await ApplicationUserInteractionService.GetAllByDataStoreId(CurrentApplication.DataStoreId, x => x.DataItemId == CurrentParameter.DataItem.Id);

                if (interactions.Count > 0)
                {
                    // The second sort becomes the main key, and because LINQ sorting is stable,
                    // ties keep the CreatedAt order. For example, ratings updated on days 3, 5 and
                    // 5 come out as the two day-5 ratings first (newest created first), then the
                    // day-3 one.
                    CurrentInteractions = interactions.OrderByDescending(x => x?.CreatedAt).OrderByDescending(x => x?.UpdatedAt).ToObservableCollection();

                    if (!string.IsNullOrEmpty(CurrentApplicationUser?.Id))
                    {
                        // The lookup runs on the unsorted result. If the user has no rating, or
                        // there is no user Id, the empty rating from ResetProps stays.
                        CurrentInteraction = interactions.FirstOrDefault(x => x.ApplicationUserId.Equals(CurrentApplicationUser?.Id)) ?? new ApplicationUserInteractionRating();
                    }
                }

                // An empty Id means there is no stored rating yet, so the title invites a new
                // rating.
                TitleInfo = string.IsNullOrEmpty(CurrentInteraction?.Id) ? "Avaliar" : "Atualizar a última avaliação";
            }
            catch (Exception ex) {
                await Services.Dialog.DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false);
            }

        }

        public RelayCommand Save
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    try
                    {
                        UserDialogService.ShowLoading("Salvando...");
                        ApplicationUserInteractionRating interaction;

                        // Whether to create or update depends only on whether CurrentInteraction
                        // has an Id.
                        if (string.IsNullOrEmpty(CurrentInteraction.Id))
                        {
                             interaction = await ApplicationUserInteractionService.Create(new ApplicationUserInteractionRatingCreateCommand {
                                ApplicationUserId = CurrentApplicationUser.Id,
                                DataItemId = CurrentParameter.DataItem.Id,
                                Comment = CurrentInteraction.Comment,
                                Value = CurrentInteraction.Value,
                                DataStoreId = CurrentApplication.DataStoreId
                            });


                            // If the service returns null, the edited values are kept, and the
                            // null result is reported below.
                            CurrentInteraction = interaction ?? CurrentInteraction;
                        }
                        else
                        {
                            interaction = await ApplicationUserInteractionService.Update(new ApplicationUserInteractionRatingUpdateCommand
                            {
                                Id = CurrentInteraction.Id,
                                Comment = CurrentInteraction.Comment,
                                Value = CurrentInteraction.Value,
                                
                            });

                            CurrentInteraction = interaction ?? CurrentInteraction;
                        }

                        // After a successful save, LoadData resets and refetches, so
                        // CurrentInteraction becomes the stored rating and the title switches to
                        // the update wording.
                        if (interaction != null)
                        {
                            UserDialogService.Toast("Salvo com sucesso!");
                            await LoadData();
                        }
                        else
                        {
                            await UserDialogService.AlertAsync("Algo de errado aconteceu, tente novamente mais tarde.","Ops!");
                        }

                    }
                    catch (Exception ex)
                    {
                        await Services.Dialog.DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        UserDialogService.HideLoading();
                    }
                });
            }
        }
        void ResetProps()
        {
            CurrentInteraction = new ApplicationUserInteractionRating();
            CurrentInteractions = new ObservableCollection<ApplicationUserInteractionRating>();
        }

        public ApplicationUserInteractionRating CurrentInteraction { get => _currentInteraction; set => Set(ref _currentInteraction, value); }
        public string TitleInfo { get => _titleInfo; set => Set(ref _titleInfo, value); }
        public ObservableCollection<ApplicationUserInteractionRating> CurrentInteractions { get => _currentInteractions; set => Set(ref _currentInteractions, value); }
        public ApplicationUserInteractionRatingListViewModelParameter CurrentParameter { get => _currentParameter; set => Set(ref _currentParameter, value); }
    }

    /// <summary>
    /// Passed on navigation. DataItem selects which item's ratings are loaded and saved, and
    /// CanRating is not read in the view model.
    /// </summary>
    public class ApplicationUserInteractionRatingListViewModelParameter
    {
        public DataItem DataItem { get; set; }

        public bool CanRating { get; set; }
    }
}
