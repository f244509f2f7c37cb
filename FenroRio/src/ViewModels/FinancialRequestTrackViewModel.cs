/*
 * Shows the invoices of a financial request by loading its first financial document. Navigation
 * stores the request passed as parameter. LoadData then fetches that document by id through
 * FinancialDocumentService, passing true as the second argument, and exposes its invoices as an
 * observable list for binding. IsRefreshing marks the fetch and is cleared in finally even on
 * failure, and any exception is shown in a dialog.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FenroRio.Core.Data.DataModels;
using FenroRio.Mvvm;
using FenroRio.Services.Dialog;
using FenroRio.Services.FInancial;
using GalaSoft.MvvmLight.Command;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using System.Collections.ObjectModel;
using Xamarin.Essentials;

namespace FenroRio.ViewModels
{
    public class FinancialRequestTrackViewModel : AppViewModelBase
    {
        private FinancialRequest _currentFinancialRequest;
        private FinancialDocument _currentFinancialDocument;

        private ObservableCollection<FinancialInvoice> _currentFinancialInvoiceList;
        public FinancialDocumentService FinancialDocumentService { get; set; }
        
        public FinancialRequestTrackViewModel(FinancialDocumentService _financialDocumentService)
        {
            FinancialDocumentService = _financialDocumentService;
        }
        public override async Task OnNavigatedToAsync(
            object parameter,
            Naylah.Xamarin.Services.NavigationService.NavigationMode mode
            )
        {
            // The parameter must be a FinancialRequest; any other type makes this cast throw
            // outside LoadData's catch.
            CurrentFinancialRequest = (FinancialRequest) parameter;
            await LoadData();
        }

        private async Task LoadData()
        {
            try
            {
                IsRefreshing = true;
              // Only the first entry of FinancialDocuments is used, and its Id selects the
              // document to fetch.
              CurrentFinancialDocument= await FinancialDocumentService.GetById(CurrentFinancialRequest.FinancialDocuments.FirstOrDefault().Id, true);
              CurrentFinancialInvoiceList = CurrentFinancialDocument.FinancialInvoices.ToObservableCollection();
            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        public FinancialRequest CurrentFinancialRequest
        {
            get => _currentFinancialRequest;
            set => Set(ref _currentFinancialRequest, value);
        }

        public FinancialDocument CurrentFinancialDocument
        {
            get => _currentFinancialDocument;
            set => Set(ref _currentFinancialDocument, value);
        }
        
        public ObservableCollection<FinancialInvoice> CurrentFinancialInvoiceList
        {
            get => _currentFinancialInvoiceList;
            set => Set(ref _currentFinancialInvoiceList, value);
        }
    }
}
