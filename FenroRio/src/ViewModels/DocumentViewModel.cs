/*
 * Shows the documents attached to a data item and lets the user narrow them by a title search and
 * an extension filter, then open one through its resource URI. OnNavigatingToAsync first resets
 * selection, list and filter; OnNavigatedToAsync then stores the data item and loads its media,
 * keeping only Document-type entries. The full loaded list is kept in auxiliarItemsList as the
 * source that every filter starts from, while the filtered result goes to DataItemDocuments for
 * the view. When no document is found the user is alerted and navigation goes back.
 */
using FenroRio.Core.Data.DataModels;
using FenroRio.Core.Data.Queries;
using FenroRio.Mvvm;
using FenroRio.Services;
using FenroRio.Services.DataItem;
using FenroRio.Services.Dialog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;

namespace FenroRio.ViewModels
{
    /// <summary>
    /// Classe que controla os dados da pagina "ListDocument"
    /// </summary>
    class DocumentViewModel : AppViewModelBase
    {
        #region Properties
        /// <summary>
        /// The list currently shown, which may be filtered.
        /// </summary>
        private IEnumerable<DataItemMedia> _dataItemDocuments;
        private DataItemMedia _selectedDataItemDocument;
        private DataItem _selectedDataItem;
        private string _searchInput;
        /// <summary>
        /// Unfiltered documents from the last successful load; Search and the type filter start
        /// from it.
        /// </summary>
        private IEnumerable<DataItemMedia> auxiliarItemsList { get; set; }
        private DataItemMediaService dataItemMediaService { get; set; }

        private List<string> _filterTypes;
        private string _filterTypeSelected;
        #endregion
        /// <summary>
        /// Construtor da classe
        /// </summary>
        /// <param name="_dornerexServiceClient"></param>
        public DocumentViewModel(FenroRioServiceClient _dornerexServiceClient, DataItemMediaService _dataItemMediaService)
            : base()
        {
            this.dataItemMediaService = _dataItemMediaService;
            this.FilterTypes = new List<string>(new string[] { "Todos", ".pdf", ".docx" });
        }

        /// <summary>
        /// Método para carregar a lista de documentos
        /// </summary>
        public async Task LoadDataItemList(DataItem dataItem)
        {
            try
            {
                SetIsLoading(true);

                // Fetches all media of the data item; the next line keeps only Document-type
                // entries.
                DataItemDocuments = await dataItemMediaService.GetDataItemMedia(dataItem.Id);

                this.DataItemDocuments = this.DataItemDocuments.Where(x => x.Type == Core.Data.DataModels.DataItemMediaType.Document).ToList();

                // auxiliarItemsList is replaced only when at least one document exists; otherwise
                // it keeps its previous contents while the page goes back.
                if (DataItemDocuments?.FirstOrDefault() != null)
                {
                    this.auxiliarItemsList = DataItemDocuments;
                }
                else
                {
                    await this.UserDialogService.AlertAsync("Nenhum documento encontrado", "Sem Documento");
                    await NavigationService.GoBack();
                }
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

        /// <summary>
        /// Método para navegar ate a pagina
        /// </summary>
        /// <returns></returns>
        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            // The navigation parameter is expected to be the DataItem whose documents are listed;
            // it is kept for RefreshCommand.
            this.SelectedDataItem = (DataItem)parameter;
            await LoadDataItemList((DataItem)parameter);
        }

        /// <summary>
        /// Método para navegar a pagina
        /// </summary>
        /// <returns></returns>
        public override async Task OnNavigatingToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            // Runs before the page appears, so the previous list and selection are not shown while
            // loading.
            ResetProps();
        }

        private void ResetProps()
        {
            this.SelectedDataItemDocument = null;
            this.DataItemDocuments = null;
            // Depends on FilterTypes having been filled in the constructor.
            this.FilterTypeSelected = FilterTypes[0];
        }

        #region Commands

        ///<summary>
        /// RefreshCommand
        ///</summary>
        public RelayCommand RefreshCommand => new RelayCommand(async () =>
        {
            //Carrega os dados.
            await LoadData();

            //Carrega a lista de dataItems
            await LoadDataItemList(this.SelectedDataItem);
            //Alterou a propriedade "IsBusy" para falso.
            IsBusy = false;
        });

        ///<summary>
        /// SearchCommand
        ///</summary>
        public RelayCommand SearchCommand => new RelayCommand(() =>
        {
            //Chama o método de  buscar
            Search();
        });

        /// <summary>
        /// Applies the type filter, then a case-insensitive title search. Example: ".pdf" selected
        /// and "manual" typed keeps only titles containing both; an empty search leaves the
        /// type-filtered list.
        /// </summary>
        private void Search()
        {
            var listToFilter = this.auxiliarItemsList;
            // FilterSearchForType also assigns DataItemDocuments, which the next statement
            // overwrites with the searched result.
            listToFilter = FilterSearchForType();

            this.DataItemDocuments = (!string.IsNullOrEmpty(this.SearchInput)) ?
                listToFilter.Where(x => x.Title.ToLower().Contains(this.SearchInput.ToLower())) :
                 listToFilter;
        }

        ///<summary>
        /// SearchTypeCommand
        ///</summary>
        public RelayCommand SearchTypeCommand => new RelayCommand(() =>
        {
            // Applies only the type filter; SearchInput is not considered here.
            FilterSearchForType();
        });

        private IEnumerable<DataItemMedia> FilterSearchForType()
        {

            // The extension is matched anywhere in the lowercased Title, so "a.pdf.docx" passes
            // both ".pdf" and ".docx".
            IEnumerable<DataItemMedia> resuList = this.FilterTypeSelected.Equals("Todos") ?
                  this.auxiliarItemsList :
                  this.auxiliarItemsList.Where(x => x.Title.ToLower().Contains(this.FilterTypeSelected.ToLower()));

            // Where is lazy, so the filter is evaluated when the view enumerates the list.
            this.DataItemDocuments = resuList;
            return DataItemDocuments;
        }

        ///<summary>
        /// OpenDocumentCommand
        ///</summary>
        public RelayCommand<object> OpenDocumentCommand => new RelayCommand<object>((x) =>
        {
            OpenDocument(x);
        });

        /// <summary>
        /// The command parameter must be the ListView itself; its SelectedItem's ResourceUri is
        /// opened by the platform through Device.OpenUri.
        /// </summary>
        private void OpenDocument(object obj)
        {
            //Obtém o documento clicado.
            var doc = (((ListView)obj).SelectedItem as DataItemMedia);
            //Abre o documento.
            Device.OpenUri(new Uri((doc.ResourceUri)));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Método para carregar dados auxiliares da página
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                
                // Clears selection, list and filter before RefreshCommand reloads the documents.
                ResetProps();
                IsBusy = true;
                SetIsLoading(true);
            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Both flags are cleared here; RefreshCommand sets IsBusy false again after the
                // reload.
                SetIsLoading(false);
                IsBusy = false;
            }
        }


		#endregion

		#region propriedades
		/// <summary>
		/// Each setter goes through Set, which raises change notification for the bound view.
		/// </summary>
		public IEnumerable<DataItemMedia> DataItemDocuments{
            get { return _dataItemDocuments; }
            set => Set(ref _dataItemDocuments, value);
        }

        public DataItemMedia SelectedDataItemDocument
        {
            get { return _selectedDataItemDocument; }
            set => Set(ref _selectedDataItemDocument, value);
        }

        public DataItem SelectedDataItem
        {
            get { return _selectedDataItem; }
            set => Set(ref _selectedDataItem, value);
        }

        public string SearchInput
        {
            get { return _searchInput; }
            set => Set(ref _searchInput, value);
        }

        public List<string> FilterTypes
        {
            get
            {
                return _filterTypes;
            }
            set => Set(ref _filterTypes, value);
        }

        public string FilterTypeSelected
        {
            get
            {
                return _filterTypeSelected;
            }
            set => Set(ref _filterTypeSelected, value);
        }

        #endregion
    }
}
