/*
 * Backs the customer create and edit form. Navigation either passes in a FinancialRequest wrapping
 * an existing customer, or a fresh one is built with an empty Customer. SaveCustomerCommand shows
 * a loading dialog and requires a first name. It then copies the form fields into the nested
 * Address, Phone and Person parts of either a create or an update command, chosen by the
 * customer's Edited flag. When the service returns an Id, it shows a success alert and navigates
 * back.
 */
using GalaSoft.MvvmLight.Command;

using FenroRio.Core.Data.DataModels;

using FenroRio.Core.Data.Commands;

using FenroRio.Services;

using FenroRio.Services.SalesOrder;

using FenroRio.ViewModels.Base;



using System;




using System.Threading.Tasks;

using Naylah.Xamarin.Services.NavigationService;

using Acr.UserDialogs;

using Naylah.Xamarin.Helpers;


using FenroRio.Controls;

using FenroRio.Core.Data.DataModels;

using FenroRio.Services.Dialog;



namespace FenroRio.ViewModels

{
	public class CustomerCreateViewModel : FenroRioViewModelBase

	{

		private CustomerService Service;

		private FinancialRequest _customer;

		public async override Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)

		{

			// Because of this cast, any parameter that is neither null nor a FinancialRequest
			// throws here.
			await LoadData((FinancialRequest)parameter);

		}

		public CustomerCreateViewModel(CustomerService _service)

		{

			Service = _service;

		}



		private async Task LoadData(FinancialRequest parameter)

		{

			if (parameter != null)

				SelectedCustomer = (FinancialRequest)parameter;

			else

			{

				// The nested Customer is created up front so bindings and the save command can
				// read SelectedCustomer.Customer without a null check.
				SelectedCustomer = new FinancialRequest { Customer = new Customer() };

			}





		}

		private void ResetProps()

		{

			SelectedCustomer = null;

		}



		public RelayCommand SaveCustomerCommand => new RelayCommand(async () =>

		{

			try
			{
				UserDialogs.Instance.ShowLoading("Salvando dados...");

				if (!String.IsNullOrEmpty(SelectedCustomer.Customer.FirstName))

				{
					// The customer list sets Edited before opening an existing customer, so
					// customers opened from the list go to Update while new ones go to Create.
					if (!SelectedCustomer.Customer.Edited)
					{

						// Address, Phone and Person use nested object initializers without new,
						// which assign into objects the command already holds; the customer's
						// FullAddress is sent as AddressLine1.
						var data = await Service.Create(new CreateCustomerCommand
						{
							DataStoreId = CurrentApplication.DataStoreId,
							IdentityDocument = SelectedCustomer.Customer.IdentityDocument,
							Address =
							{
								AddressLine1 = SelectedCustomer.Customer.Address.FullAddress,
								City = SelectedCustomer.Customer.Address.City,
							},
							Phone =
							{
								PhoneNumber = SelectedCustomer.Customer.Phone.PhoneNumber
							},
							Person =
							{
								Email = SelectedCustomer.Customer.Email,
								LastName = SelectedCustomer.Customer.LastName,
								FirstName = SelectedCustomer.Customer.FirstName,
							}
						}); ;

						// A missing response or an empty Id is treated as a failed save, and the
						// form stays open with an error alert.
						if (!String.IsNullOrEmpty(data?.Id))
						{

							await UserDialogService.AlertAsync("Cliente " + data.FullName + " salvo.", "Sucesso!");

							await NavigationService.GoBack();
						}
						else
						{
							await UserDialogService.AlertAsync("Algo de errado aconteceu tente novamente mais tarde", "Ops!");
						}
					}
					else
					{
						// The update identifies the customer by Id and, unlike the create branch,
						// sends no DataStoreId.
						var data = await Service.Update(new UpdateCustomerCommand
						{
							Id = SelectedCustomer.Customer.Id,
							IdentityDocument = SelectedCustomer.Customer.IdentityDocument,
							Address =
							{
								AddressLine1 = SelectedCustomer.Customer.Address.FullAddress,
								City = SelectedCustomer.Customer.Address.City,
							},
							Phone =
							{
								PhoneNumber = SelectedCustomer.Customer.Phone.PhoneNumber
							},
							Person =
							{
								Email = SelectedCustomer.Customer.Email,
								LastName = SelectedCustomer.Customer.LastName,
								FirstName = SelectedCustomer.Customer.FirstName,
							}
						}); ;

						if (!String.IsNullOrEmpty(data?.Id))
						{

							await UserDialogService.AlertAsync("Cliente " + data.FullName + " salvo.", "Sucesso!");

							await NavigationService.GoBack();
						}
						else
						{
							await UserDialogService.AlertAsync("Algo de errado aconteceu tente novamente mais tarde", "Ops!");
						}
					}



				}

				else

				{

					await UserDialogService.AlertAsync("Nome está vazio.", "Dados inválidos", "Ok");

				}

				// Loading is hidden after whichever alert was shown; on an exception the catch
				// hides it before the error dialog appears.
				UserDialogs.Instance.HideLoading();


			}

			catch (Exception ex)
			{
				UserDialogs.Instance.HideLoading();
				await DialogExceptionService.Show(ex);
			}

		});



		public FinancialRequest SelectedCustomer

		{

			get => _customer; set => Set(ref _customer, value);

		}

	}

}
