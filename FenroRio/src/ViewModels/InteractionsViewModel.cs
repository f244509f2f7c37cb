/*
 * Tracks like and dislike interactions on one data item or publication, and sets the icons and
 * sizes of the two buttons. LoadInteractions fetches all interactions for an id, counts likes and
 * dislikes, styles the buttons from the current user's own interaction and then sets LikeEnable.
 * CreateInteraction only works while LikeEnable is true: it updates or registers the user's
 * interaction and then reloads through LoadInteractions, which is what turns LikeEnable back on.
 * Navigation only resets the selections, so LoadInteractions must run once with a non-empty id
 * before any interaction can be created.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using FenroRio.Services.DataStore;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class InteractionsViewModel : FenroRioViewModelBase
    {
        #region Props

        /// <summary>
        /// Button scale factors: 0.7 for both buttons when the user has no interaction, and
        /// otherwise 1 for the chosen button and 0.5 for the other.
        /// </summary>
        const double buttonNormalSize = 0.7;
        const double buttonIncreasedSize = 1;
        const double buttonDecreasedSize = 0.5;

        private List<DataItemInteractions> _interactions;
        public List<DataItemInteractions> Interactions
        {
            get { return _interactions; }
            set { Set(ref _interactions, value); }
        }


        private string _likeImageSource;
        public string LikeImageSource
        {
            get { return _likeImageSource; }
            set { Set(ref _likeImageSource, value); }
        }


        private string _dislikeImageSource;
        public string DislikeImageSource
        {
            get { return _dislikeImageSource; }
            set { Set(ref _dislikeImageSource, value); }
        }


        private double _buttonLikeSize;
        public double ButtonLikeSize
        {
            get { return _buttonLikeSize; }
            set { Set(ref _buttonLikeSize, value); }
        }


        private double _buttonDislikeSize;
        public double ButtonDislikeSize
        {
            get { return _buttonDislikeSize; }
            set { Set(ref _buttonDislikeSize, value); }
        }


        private DataItem _selectedDataItem;
        public DataItem SelectedDataItem
        {
            get { return _selectedDataItem; }
            set { Set(ref _selectedDataItem, value); }
        }


        private Publication _selectedPublication;
        public Publication SelectedPublication
        {
            get { return _selectedPublication; }
            set { Set(ref _selectedPublication, value); }
        }


        private int _likeCount;
        public int LikeCount
        {
            get { return _likeCount; }
            set { Set(ref _likeCount, value); }
        }


        private int _dislikeCount;
        public int DislikeCount
        {
            get { return _dislikeCount; }
            set { Set(ref _dislikeCount, value); }
        }

        /// <summary>
        /// Gates CreateInteraction. It is false by default and is only set true at the end of a
        /// LoadInteractions run that gets past the fetch.
        /// </summary>
        private bool _likeEnable;
        public bool LikeEnable
        {
            get { return _likeEnable; }
            set { Set(ref _likeEnable, value); }
        }






        #endregion


        #region Services
        DataItemInteractionsService interactionService { get; set; }
        #endregion


        #region Constructors

        public InteractionsViewModel(DataItemInteractionsService _interactionService)
        {
            interactionService = _interactionService;
        }

        #endregion




        #region OnNavigated
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            await LoadData();
        }

        #endregion

        #region services

        /// <summary>
        /// Only resets the selections; counts, icons and LikeEnable are left for LoadInteractions.
        /// </summary>
        private async Task LoadData()
        {
            this.ResetProps();
        }

        public async Task CreateInteraction(DataItemInteractions.Interaction interaction)
        {
            // Records whether this call turned LikeEnable off, so the catch only re-enables a lock
            // this call set. An exception raised before that point leaves LikeEnable as it was.
            bool disabledHere = false;
            try
            {

                await RequireAuthentication(async () =>
                {

                    // Three guards must pass: no load in progress, a signed-in user with an Id,
                    // and enabled buttons. If any of them fails, nothing runs except the finally.
                    if (!IsLoading && !String.IsNullOrEmpty(CurrentApplicationUser.Id) && LikeEnable)
                    {
                        SetIsLoading(true);

                        // LikeEnable is turned off before any awaited call, so a second tap cannot
                        // start another interaction. On success it stays false until the reload
                        // below re-enables it.
                        LikeEnable = false;
                        disabledHere = true;
                       

                        // Each user has one interaction: an existing one is edited in place,
                        // otherwise a new one is registered.
                        if (Interactions.Any(x => x.User.Id == CurrentApplicationUser.Id))
                        {
                            

                            DataItemInteractions auxInteraction = Interactions.Where(x => x.User.Id == CurrentApplicationUser.Id).FirstOrDefault();

                            auxInteraction.InteractionDate = DateTime.Now;
                            auxInteraction.DataItemInteracted = this.SelectedDataItem;
                            auxInteraction.PublicationInteracted = this.SelectedPublication;

                            // Tapping the same button again clears the choice. For example, a
                            // stored Like tapped with Like becomes NotApplicable, while a stored
                            // Like tapped with Dislike becomes Dislike.
                            if (auxInteraction.InteractionPerfomed == interaction) auxInteraction.InteractionPerfomed = DataItemInteractions.Interaction.NotApplicable;
                            else auxInteraction.InteractionPerfomed = interaction;
                            
                            // The buttons are styled from the updated value before the server
                            // call, so the icons change even if the update then fails.
                            await VerifyInteraction(auxInteraction.InteractionPerfomed);

                            await interactionService.UpdateInteraction(auxInteraction);
                        }
                        else
                        {
                            var interacaoEdit = new DataItemInteractions()
                            {
                                InteractionPerfomed = interaction,
                                User = CurrentApplicationUser,
                                DataItemInteracted = this.SelectedDataItem,
                                PublicationInteracted = this.SelectedPublication
                            };

                            // VerifyInteraction is not called here; the new interaction's styling
                            // comes from the LoadInteractions call that follows.
                            await interactionService.RegisterInteraction(interacaoEdit);
                        }

                        // A SelectedDataItem with an id always wins; ResetProps sets it to a new
                        // DataItem with no id, so the publication branch is taken otherwise.
                        if (this.SelectedDataItem != null && !String.IsNullOrEmpty(this.SelectedDataItem.Id))
                        {
                            await LoadInteractions(this.SelectedDataItem.Id, true);
                        }
                        else
                        {
                            await LoadInteractions(this.SelectedPublication.Id, false);
                        }
                    }
                }, true);
            }

            catch (Exception ex)
            {
                if (disabledHere) LikeEnable = true;
                await FenroRio.Services.Dialog.DialogExceptionService.Show(ex);
            }

            finally
            {
                // Clears the loading flag on every path, including failures.
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Has no awaited work, so it completes synchronously. Any value other than Like or
        /// Dislike, including NotApplicable, falls to the default styling.
        /// </summary>
        public async Task VerifyInteraction(DataItemInteractions.Interaction interaction)
        {

            switch(interaction)
            {
                case DataItemInteractions.Interaction.Like:

                    LikeImageSource = FenroRio.Core.Constants.Icons.LikeFilled;
                    DislikeImageSource = FenroRio.Core.Constants.Icons.Dislike;
                    // For Like, the like button grows to 1 and the dislike button shrinks to 0.5,
                    // alongside the filled like icon.
                    ButtonLikeSize = buttonIncreasedSize;
                    ButtonDislikeSize = buttonDecreasedSize;

                    break;
                case DataItemInteractions.Interaction.Dislike:
                    LikeImageSource = FenroRio.Core.Constants.Icons.Like;
                    DislikeImageSource = FenroRio.Core.Constants.Icons.DislikeFilled;
                    ButtonLikeSize = buttonDecreasedSize;
                    ButtonDislikeSize = buttonIncreasedSize;
                    break;

                default:
                    LikeImageSource = FenroRio.Core.Constants.Icons.Like;
                    DislikeImageSource = FenroRio.Core.Constants.Icons.Dislike;
                    ButtonLikeSize = buttonNormalSize;
                    ButtonDislikeSize = buttonNormalSize;
                    break;
            }

        }

        public async Task LoadInteractions(string id, bool isDataItem)
        {
            try
            {
                // An empty id returns before anything changes, leaving LikeEnable as it was.
                if (String.IsNullOrEmpty(id)) return;

                this.LikeCount = 0;
                this.DislikeCount = 0;
                // Locks the buttons and clears the list while fetching. If the fetch throws, the
                // catch shows the error and LikeEnable stays false.
                this.LikeEnable = false;
                this.Interactions = new List<DataItemInteractions>();

                if (isDataItem)
                {

                    this.Interactions = await interactionService.GetAllByDataItemId(id);
                }
                else
                {

                    this.Interactions = await interactionService.GetAllByPublicationId(id);
                }


                // Counts are taken over the full list, so interactions [Like, Like, Dislike,
                // NotApplicable] give LikeCount 2 and DislikeCount 1.
                if(Interactions.Count > 0)
                {
                    this.LikeCount = Interactions.Where(x => x.InteractionPerfomed == DataItemInteractions.Interaction.Like).Count();
                    this.DislikeCount = Interactions.Where(x => x.InteractionPerfomed == DataItemInteractions.Interaction.Dislike).Count();
                }

                // With no signed-in user, the ?. compares against null, so only an interaction
                // whose user Id is null would match.
                var auxInteraction = Interactions.Where(x => x.User.Id == CurrentApplicationUser?.Id).FirstOrDefault();

                if (auxInteraction != null)
                {
                    await VerifyInteraction(auxInteraction.InteractionPerfomed);
                }

                else
                {
                    await VerifyInteraction(DataItemInteractions.Interaction.NotApplicable);
                }

                    this.LikeEnable = true;
            }
            catch (Exception ex)
            {
                await FenroRio.Services.Dialog.DialogExceptionService.Show(ex);
            }


        }
        #endregion

        #region Props

        /// <summary>
        /// Replaces both selections with blank objects rather than null, and empties Interactions.
        /// </summary>
        private void ResetProps()
        {
            this.Interactions = new List<DataItemInteractions>();

            this.SelectedPublication = new Publication();

            this.SelectedDataItem = new DataItem();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read builds a new command that forwards the bound Interaction value to
        /// CreateInteraction.
        /// </summary>
        public RelayCommand<DataItemInteractions.Interaction> CreateInteractionCommand => new RelayCommand<DataItemInteractions.Interaction>(async (DataItemInteractions.Interaction i) => await CreateInteraction(i));

        #endregion


    }
}
