/*
 * Lists the customers of the current data store, with an in-memory name filter and entry points to
 * create or edit a customer. LoadData clears the lists and the search text, then CreateList
 * fetches every customer for the data store through Task.Run. This happens both when the page is
 * shown and when it is left. AuxCutomerList keeps the full fetch in its original order as the
 * filter source, while ClientList holds what is displayed.
 */
using GalaSoft.MvvmLight.Command;

using FenroRio.Core.Data.DataModels;

using FenroRio.Services;

using FenroRio.Services.SalesOrder;

using FenroRio.ViewModels.Base;

using FenroRio.Views;



using System;


using System.Linq;


using System.Threading.Tasks;

using System.Collections.ObjectModel;

using Naylah.Xamarin.Extensions;

using Naylah.Xamarin.Services.NavigationService;
using FenroRio.Services.FInancial;
using FenroRio.Services.Dialog;

namespace FenroRio.ViewModels
{
	public class CustomerListViewModel : FenroRioViewModelBase

	{

		private string _searchInput;
		private ObservableCollection<Customer> _clientList;



		public async override Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)

		{

			await LoadData();

		}

		public async override Task OnNavigatedFromAsync()

		{

			await LoadData();

		}

		public FinancialRequestService SalesOrderService { get; set; }
		public CustomerListViewModel(CustomerService _customerService = null, FinancialRequestService _salesOrderService = null)

		{

			CustomerService = _customerService;
			SalesOrderService = _salesOrderService;
		}

		private async Task LoadData()

		{
			ResetProps();

			await CreateList();

			GC.Collect();

		}
		private void ResetProps()
		{
			ClientList = null;

			AuxCutomerList = null;

			SearchInput = null;
		}
		private async Task CreateList()
		{
			try
			{

				IsBusy = true;
				// The data store id is read from ApplicationService at call time, so the list
				// always reflects the current application.
				var data = await Task.Run(() => { return CustomerService.GetAllCustomerByDadaStoreId(ApplicationService.CurrentApplication.DataStoreId); });

				ClientList = new ObservableCollection<Customer>(data);

				// AuxCutomerList keeps the fetched order and only ClientList is re-sorted by
				// FullName, so clearing the search shows the list in fetched rather than sorted
				// order.
				AuxCutomerList = ClientList;

				ClientList = ClientList.OrderBy(x => x.FullName).ToObservableCollection();

				IsBusy = false;
			}
			catch (Exception ex)
			{
				await DialogExceptionService.Show(ex);
			}
			finally
			{
				IsBusy = false;
			}
		}

		public RelayCommand SearchCommand => new RelayCommand(() =>

		{

			try

			{

				if (!String.IsNullOrEmpty(SearchInput))

				{

					// Both sides are lowercased before a substring check, so input "SIL" matches
					// any FullName containing "sil" in any case; results keep AuxCutomerList's
					// order.
					var data = AuxCutomerList.Where(x => x.FullName.ToLower().Contains(SearchInput.ToLower()));

					ClientList = new ObservableCollection<Customer>(data);

				}

				else

				{

					ClientList = AuxCutomerList;

				}

			}

			catch (Exception)

			{

			}

		});



		public RelayCommand CreateNewCustomerCommand => new RelayCommand(async () =>

		{

			await NavigationService.NavigateAsync(new CustomerCreatePage(), null, true);
		});



		public RelayCommand<Customer> EditCustomerCommand => new RelayCommand<Customer>(async s =>

		{

			await EditCustomer(s);

		});



		public async Task EditCustomer(Customer c)

		{

			try

			{
				// The flag is set on the same Customer instance the list holds, which sends the
				// create page to its update branch; the flag stays set on that instance
				// afterwards.
				c.Edited = true;

				var customer = new FinancialRequest();
				customer.Customer = c;
				// The customer is wrapped in a FinancialRequest because CustomerCreateViewModel
				// casts its navigation parameter to that type.
				await NavigationService.NavigateAsync(new CustomerCreatePage(), customer, true);

			}

			catch (Exception)

			{

			}

		}



		public RelayCommand<Customer> SelectedClientCommand => new RelayCommand<Customer>(async customer =>

		{

			await SelectedClient(customer);

		});



		private async Task SelectedClient(Customer customer)

		{

			var CustomerApp = new FinancialRequest();
			CustomerApp.Customer = customer;

		}



		public CustomerService CustomerService { get; set; }



		public string SearchInput

		{

			get => _searchInput; set => Set(ref _searchInput, value);

		}

		public ObservableCollection<Customer> ClientList

		{

			get => _clientList; set => Set(ref _clientList, value);

		}

		/// <summary>
		/// Holds the last fetch in its original order and is the source every search filters;
		/// ResetProps sets it to null until CreateList refills it.
		/// </summary>
		public ObservableCollection<Customer> AuxCutomerList { get; set; }

	}

}
