/*
 * Manages a hierarchical tag browser: CurrentTag is the level on screen, its child tags are paged
 * into CurrentTagList, and TagHistory keeps the parent tags visited so that leaving a level can
 * restore the previous one. Data item selections made for each target tag accumulate in
 * CurrentFinancialRequestItemList, which survives moves between levels and is saved by
 * AddCurrentItensInCardCommand. NavigateToTagCommand sets CurrentTargetTag, which
 * SetSelectedDataItemByTag needs because it matches and replaces items by that tag's Id.
 * ResetProps clears the paging state (TagList, LastSkip, LastItemOnList) whenever the level
 * changes.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Models;
using FenroRio.Services.BlobStorageManager;
using FenroRio.Services.Dialog;
using FenroRio.Services.Infrastructure;
using FenroRio.Services.Logger;
using FenroRio.Services.Settings;
using FenroRio.Services.Tags;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using FenroRio.Database;
using Naylah.Xamarin.Services.UserDialog.Dialogs;
using FenroRio.Views;

namespace FenroRio.ViewModels
{
	public partial class TagListViewModel : FenroRioViewModelBase
    {
        /// <summary>
        /// These are injected through the constructor. The two relation services answer child-tag
        /// and data-item lookups by tag id.
        /// </summary>
        private TagService tagService;
        private TagTagRelationService tagTagRelationService;
        private TagDataItemRelationService tagDataItemRelationService;

        #region Constructors

        public TagListViewModel(TagService _tagService, TagTagRelationService _tagTagRelationService, TagDataItemRelationService _tagDataItemRelationService)
        {
            tagService = _tagService;
            tagTagRelationService = _tagTagRelationService;
            tagDataItemRelationService = _tagDataItemRelationService;
        }

        /// <summary>
        /// Resolved through GetService on each read rather than held in a field.
        /// </summary>
        public ShoppingCartViewModel ShoppingCartDetailVM
        {
            get
            {
                return GetService<ShoppingCartViewModel>();
            }
        }

        #endregion

        #region ViewModel inherited

        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            // The parameter must be a tag id string. The tag is fetched here and, because LoadData
            // defaults refreshTag to true, fetched again there.
            CurrentTag = await tagService.GetById((string)parameter);

            ResetProps();

            await LoadData();
        }

        public override async Task OnNavigatedFromAsync()
        {

            // A level that shows no child tags has nothing to restore, so the page navigates back
            // instead.
            if (CurrentTagList.Count == 0)
            {
                await NavigateBack();
                return;
            }

            await ShoppingCartDetailVM.LoadData();

            // NavigateToTagCommand sets this before opening the data item list. Returning from
            // that list therefore keeps the current level and its loaded tags untouched.
            if (NavigatedFromDataItem)
            {
                NavigatedFromDataItem = false;
                return;
            }

            // Restores the parent level pushed by NavigateToTagCommand. With a null or empty
            // history, CurrentTag becomes null and LoadData below returns at once, leaving the
            // lists that were just reset empty.
            CurrentTag = TagHistory?.LastOrDefault();

            if (!string.IsNullOrEmpty(CurrentTag?.Id))
            {
                TagHistory.Remove(TagHistory.LastOrDefault());
            }

            ResetProps();

            // Passing false skips the refetch, so the tag object stored in the history is used as
            // it is.
            await LoadData(false);

        }

        #endregion

        #region LoadData
        private async Task LoadData(bool refreshTag = true)
        {
            if (string.IsNullOrEmpty(CurrentTag?.Id))
            {
                //Tag de hierarquia root inválida.
                return;
            }
            try
            {
                SetIsLoading(true);

                if (refreshTag)
                    CurrentTag = await GetTagById(CurrentTag.Id);

                // When the tag has no children, LoadTags may navigate to the data item list.
                // Execution still continues here afterwards and sets the title and the description
                // item.
                await LoadTags();

                PageTitle = CurrentTag.Presentation.Title;

                // A description-only item is appended once per level title.
                if (!CurrentFinancialRequestItemList.Any(x => x != null && string.IsNullOrEmpty(x.TagId) && x.Description == CurrentTag.Presentation.Title))
                CurrentFinancialRequestItemList.Add(new FinancialRequestItem
                {
                    Description = CurrentTag.Presentation.Title
                });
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

        public async Task<Tag> GetTagById(string id)
        {
            return await tagService.GetById(id);
        }

        /// <summary>
        /// Records the data item chosen for CurrentTargetTag, which must already be set, normally
        /// by NavigateToTagCommand. An item outside its schedule only triggers an alert showing the
        /// day's start and end times.
        /// </summary>
        public async Task SetSelectedDataItemByTag(DataItem dataItem, int quantity = default)
        {
            if (dataItem.Schedule != null && !dataItem.Schedule.AvailableNow)
            {
                await UserDialogService.AlertAsync(new Acr.UserDialogs.AlertConfig
                {
                    Title = "Adicionar",
                    Message = $"Fora do horário de pedidos ({dataItem.Schedule.ScheduleConfigOfTheDay.StartTime.TimeOfDay} às {dataItem.Schedule.ScheduleConfigOfTheDay.EndTime.TimeOfDay})"
                });
                return;
            }

            // Every displayed tag with the target's Id gets the selection, and
            // ValidateNavigationToFinancialRequest later checks exactly this.
            foreach (var tag in CurrentTagList)
            {
                if (tag.Id.Equals(CurrentTargetTag.Id))
                {
                    tag.SelectedDataItem = dataItem;
                }
            }

            // Replaces TagList with a copy and raises CurrentTagList so that bindings reread the
            // tags whose SelectedDataItem changed, even though the collection instance itself is
            // unchanged.
            TagList = TagList.ToList();
            RaisePropertyChanged(() => CurrentTagList);

            //Converto o item selecionado para um RequestItem baseando no SelectedDataItem
            var request = dataItem.ToFinancialRequestItem(CurrentTargetTag);
            // An omitted quantity is default(int), so the item is stored with Quantity 0.
            request.Quantity = quantity;
            //Removo o item desejado se existir
            var item = CurrentFinancialRequestItemList.FirstOrDefault(x => !string.IsNullOrEmpty(x?.TagId) && x.TagId.Equals(CurrentTargetTag.Id));
            // Replacing by TagId keeps at most one item per target tag. Description-only items
            // have no TagId and are never matched here.
            if (item != null)
            {
                CurrentFinancialRequestItemList.Remove(item);
            }
            CurrentFinancialRequestItemList.Add(request);
            //mostro o botão adicionar.
            AddInCardVisible = true;
        }

        /// <summary>
        /// Clears per-level state. CurrentFinancialRequestItemList is created only when it is null,
        /// so selections from earlier levels survive a level change.
        /// </summary>
        private void ResetProps()
        {
            NavigatedFromDataItem = false;
            TagList = new List<Tag>();
            LastItemOnList = new Tag();
            LastSkip = 0;

            if (CurrentFinancialRequestItemList == null)
                CurrentFinancialRequestItemList = new List<FinancialRequestItem>();

            CurrentTagList = new ObservableCollection<Tag>();
        }

        #endregion

        #region Properties
        public Tag CurrentTag
        {
            get
            {
                return _currentTag;
            }
            set
            {
                Set(() => CurrentTag, ref _currentTag, value);
            }
        }
        private Tag _currentTag;

        public ObservableCollection<Tag> CurrentTagList
        {
            get
            {
                return _currentTagList;
            }
            set
            {
                Set(() => CurrentTagList, ref _currentTagList, value);
            }
        }
        private ObservableCollection<Tag> _currentTagList;

        //Uso TagList para ter a lista original e implementar paginação facilmente
        public List<Tag> TagList { get; set; }

        public Tag CurrentTargetTag
        {
            get
            {
                return _currentTargetTag;
            }
            set
            {
                Set(() => CurrentTargetTag, ref _currentTargetTag, value);
            }
        }
        private Tag _currentTargetTag;

        /// <summary>
        /// Holds the last child tag of the most recent page, or null after an empty page.
        /// ResetProps sets it to a new empty Tag.
        /// </summary>
        public Tag LastItemOnList
        {
            get
            {
                return _lastItemOnList;
            }
            set
            {
                Set(() => LastItemOnList, ref _lastItemOnList, value);
            }
        }
		private Tag _lastItemOnList;

		/// <summary>
		/// The offset of the last requested page. LoadMoreTagsCommand advances it in steps of 6,
		/// matching the page size LoadTags requests.
		/// </summary>
		public int LastSkip
        {
            get
            {
                return _lastSkip;
            }
            set
            {
                Set(() => LastSkip, ref _lastSkip, value);
            }
        }
        private int _lastSkip;

        public bool AddInCardVisible
        {
            get
            {
                return _addInCardVisible;
            }
            set
            {
                Set(() => AddInCardVisible, ref _addInCardVisible, value);
            }
        }
        private bool _addInCardVisible;

        //Usado para controlar: Criar uma nova lista?
        public List<FinancialRequestItem> CurrentFinancialRequestItemList { get; set; }

        /// <summary>
        /// A stack of parent levels: NavigateToTagCommand pushes CurrentTag before opening a child
        /// level, and OnNavigatedFromAsync pops the last entry. It is null until the first push.
        /// </summary>
        public List<Tag> TagHistory
        {
            get
            {
                return _tagHistory;
            }
            set
            {
                Set(() => TagHistory, ref _tagHistory, value);
            }
        }
		private List<Tag> _tagHistory;

		public bool NavigatedFromDataItem
		{
			get
			{
				return _navigatedFromDataItem;
			}
			set
			{
				Set(() => NavigatedFromDataItem, ref _navigatedFromDataItem, value);
			}
		}
		private bool _navigatedFromDataItem;

		#endregion

	}
}
