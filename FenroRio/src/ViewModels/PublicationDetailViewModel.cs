/*
 * Shows the details of one publication passed in by navigation. On arrival the page clears its
 * state, stores the publication and hands it to an InteractionsViewModel taken from the service
 * container. It then works out whether the current user created the publication and loads its
 * interactions. When the accessibility preference is on, it also reads the text aloud. Sharing,
 * speech and deletion are exposed as commands, and deletion is open only to the creator, after a
 * confirmation. Two static helpers let any view model open a publication, either by id or from an
 * object it already has.
 */
using Acr.UserDialogs;
using FFImageLoading.Forms;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using static FenroRio.Core.Data.DataModels.DataItemInteractions;
using FenroRio.Helpers;
using FenroRio.Mvvm;
using FenroRio.Services.DataItem;
using FenroRio.Services.Publication;
using FenroRio.ViewModels.Base;
using FenroRio.Views;
using Naylah.Xamarin.Services.NavigationService;
using NavigationMode = Naylah.Xamarin.Services.NavigationService.NavigationMode;
using Plugin.Media;
using Plugin.Media.Abstractions;
using PublicationViewModel = FenroRio.Core.Data.DataModels.Publication;
using PlacesViewModel = FenroRio.Core.Data.DataModels.Place;
using DataItemViewModel = FenroRio.Core.Data.DataModels.DataItem;
using FenroRio.Services.NativeApiAccess;
using FenroRio.Services.Dialog;
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static FenroRio.Core.Data.DataModels.AllowedInteraction;

namespace FenroRio.ViewModels
{
    [AppViewModel(AutomaticRegistration = true, SingleInstance = false)]
    public class PublicationDetailViewModel : FenroRioViewModelBase
    {

        private PublicationService publicationService;
        private DataItemService dataItemService;
        private DataItemMediaService dataItemMediaService;
        private IShare SharePublication;
        private System.Threading.CancellationTokenSource cts;
        public PublicationDetailViewModel(PublicationService _publicationService, DataItemService _dataItemService, DataItemMediaService _dataItemMediaService, IShare _share) : base()
        {
            publicationService = _publicationService;
            dataItemService = _dataItemService;
            dataItemMediaService = _dataItemMediaService;
            SharePublication = _share;
        }

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // The `as` cast gives null for a parameter of any other type, so only a Publication
            // reaches LoadData as a real value.
            await LoadData(parameter as FenroRio.Core.Data.DataModels.Publication);
        }
        private async Task LoadData(PublicationViewModel parameter)
        {
            try
            {
                SetIsLoading(true);
                // Clearing first means IsCreator from a previously shown publication cannot remain
                // if a later step throws before IsCreator is set again.
                ResetProps();
                SelectedPublication = parameter;

                //get correct interactionsVM for this detailPage and set relevant properties
                InteractionsVM = GetService<InteractionsViewModel>();
                // The interactions view model needs the publication before LoadInteractions, which
                // reads SelectedPublication.Id through it.
                InteractionsVM.SelectedPublication = SelectedPublication;
                // Creator detection uses an ordinal, case-sensitive comparison of ids: "u1"
                // against "u1" gives true, and "U1" against "u1" gives false. A missing creator or
                // empty id counts as not the creator.
                if (SelectedPublication.CreatedBy != null && !string.IsNullOrEmpty(SelectedPublication.CreatedBy.Id))
                {
                    IsCreator = SelectedPublication.CreatedBy.Id.Equals(CurrentApplicationUser.Id);
                }
                else
                {
                    IsCreator = false;
                }
                await LoadInteractions();

                // Execute runs the async lambda without awaiting it, so speech continues after
                // LoadData returns and the loading flag is cleared.
                if (PreferenceService.IsAccessibility)
                    SpeakDescriptionCommand.Execute(null);
            }
            catch (Exception ex)
            {
                // Any failure while loading is reported through the shared exception dialog, not
                // rethrown to the navigation caller.
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false);
            }
        }

        private void ResetProps()
        {
            SelectedPublication = null;
            IsCreator = false;                  
        }

        #region Commands

        /// <summary>
        /// Each read of this property builds a new RelayCommand wrapping the current
        /// SelectedPublication.
        /// </summary>
        public RelayCommand SharedCommand
        {

            get
            {
                return new RelayCommand(async () =>
                {
                    // Shares the link when the publication has one, otherwise its body text; both
                    // paths read Description.Title, which a publication may lack.
                    if (!string.IsNullOrEmpty(SelectedPublication?.HtmlUri))
                    {
                        await SharePublication.ShareUri(SelectedPublication.HtmlUri, SelectedPublication.Description?.Title);
                    }
                    else
                    {
                        await SharePublication.ShareText(SelectedPublication.Description?.Body, SelectedPublication.Description?.Title);
                    }

                });
            }
        }
        public RelayCommand SpeakDescriptionCommand
        {

            get
            {
                return new RelayCommand(async () =>
                {
                    // Null parts interpolate as empty text, so Title "A", no SubTitle and Body "B"
                    // yield "A  B".
                    string text = $"{SelectedPublication?.Description?.Title} {SelectedPublication?.Description?.SubTitle} {SelectedPublication?.Description?.Body}";
                    // Each call replaces the stored source with a new one, so only the latest
                    // speech request's token is kept in the field.
                    cts = new System.Threading.CancellationTokenSource();
                    await TextToSpeech.SpeakAsync(text, cts.Token);
                });
            }
        }
        public RelayCommand DeleteCommand
        {

            get
            {
                return new RelayCommand(async () =>
                {

                    await DeletePublication();
                });

            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Reloads the publication by id and reports loading and errors through the caller's view
        /// model. A null result returns quietly, and finally still clears the loading flag.
        /// </summary>
        public static async Task OpenPublicationById(AppViewModelBase vm, string publicationId, PublicationViewModel publicationOffline = null)
        {
            try
            {
                vm.SetIsLoading(true);
                var publication = await App.Resolve<PublicationService>().GetById(publicationId);
                if (publication == null)
                    return;

                // A publication tied to a DataItem opens the data item detail page, with the
                // publication wrapped in a DataItemDetailParameter. Any other publication opens
                // this view model's page.
                if (!string.IsNullOrEmpty(publication.DataItemId))
                {
                    //open detail dataitem
                    DataItemDetailParameter param = new DataItemDetailParameter() { Publication = publication };
                    await vm.NavigationService.NavigateAsync(new DataItemDetailPage(), param);
                }
                else
                {
                    //fazer a navegacao somente com a publicacao.
                    await NavigateToPublication(vm, publication);
                }
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                vm.SetIsLoading(false);
            }
        }
        /// <summary>
        /// Relies on LoadData having set InteractionsVM first.
        /// </summary>
        public async Task CreateInteraction(Interaction interaction)
        {
            await InteractionsVM.CreateInteraction(interaction);
        }


        public async Task DeletePublication()
        {
            try
            {
                // Uses the IsCreator value computed in LoadData, so it reflects the publication
                // loaded at navigation time.
                if (IsCreator)
                {
                    var confirmConfig = new ConfirmConfig
                    {
                        Message = "Deseja excluir a postagem?",
                        OkText = "Sim",
                        CancelText = "Não"
                    };
                    var okCancel = await UserDialogs.Instance.ConfirmAsync(confirmConfig);
                    // Deletes and leaves the page only on confirmation; declining does nothing.
                    if (okCancel)
                    {
                        await publicationService.Delete(SelectedPublication);
                        await NavigateBack();
                    }
                }
                else
                {
                    var alertConfig = new AlertConfig()
                    {
                        OkText = "Ok",
                        Message = "Somente o criador da postagem pode excluí-la",
                    };
                    // The alert is not awaited, so the method returns while it is still visible.
                    UserDialogs.Instance.Alert(alertConfig);
                }
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
        }

        public async Task LoadInteractions()
        {
            // Requires SelectedPublication to be set, because its Id is read directly.
            await InteractionsVM.LoadInteractions(SelectedPublication.Id, false);
        }
        #endregion

        private PublicationViewModel _selectedPublication;
        public PublicationViewModel SelectedPublication
        {
            get
            {
                return _selectedPublication;
            }
            set
            {
                Set(ref _selectedPublication, value);
            }
        }
        private InteractionsViewModel _interactionsVM;
        public InteractionsViewModel InteractionsVM
        {
            get
            {
                return _interactionsVM;
            }
            set
            {
                Set(ref _interactionsVM, value);
            }
        }

        private bool _isCreator;
        public bool IsCreator
        {
            get
            {
                return _isCreator;
            }
            set
            {
                Set(ref _isCreator, value);
            }
        }

        public static async Task NavigateToPublication(AppViewModelBase vm, PublicationViewModel p)
        {
            // The publication becomes the navigation parameter that OnNavigatedToAsync receives.
            await vm.NavigationService.NavigateAsync(new PublicationDetailPage(), p);
        }
    }
}
