/*
 * Keeps the distance-based delivery fees of one data item and lets the user add or edit a fee tier
 * and delete existing ones. On navigation to or from the page, LoadData fetches the fees through
 * the service, orders them by kilometer, flags the last one and stores the highest kilometer in
 * InitialValue, which is the lower bound for the next tier. SaveCommand checks the edited fee
 * against that bound, asks for confirmation with the text built by ReloadText, then updates or
 * creates depending on whether CurrentDelivery has an Id, and reloads on success. DeleteCommand
 * confirms, deletes by Id and reloads the same way.
 */
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using FenroRio.Services;
using FenroRio.Services.Dialog;
using System;
using FenroRio.ViewModels.Base;
using FenroRio.Services.Delivery;
using System.Collections.Generic;
using FenroRio.Services.DataItem.Group;
using FenroRio.Core.Data.DataModels;
using System.Collections.ObjectModel;
using System.Linq;
using Naylah.Xamarin.Extensions;


namespace FenroRio.ViewModels
{
    /// <summary>
    /// Classe para visualizar um detalhe do delivery Fee
    /// </summary>
    /// 
    public class DeliveryFeeViewModel : FenroRioViewModelBase
    {
        private ObservableCollection<DeliveryFee> _deliveryFeeList;
        private DeliveryFee _currentDelivery;
        private string _textButton;
        /// <summary>
        /// Highest kilometer among the loaded fees, or 0 when there are none; both Validated and
        /// ReloadText read it.
        /// </summary>
        private double _initialValue;
        private DeliveryFeeViewModelParameter _currentParameter;
        public DeliveryFeeService Service { get; set; }

        public DeliveryFeeViewModel(DeliveryFeeService _service)
        {
            this.Service = _service;
        }

        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            // A null parameter becomes an empty parameter whose DataItem is null, so LoadData
            // takes the empty-list branch.
            this.CurrentParameter = (DeliveryFeeViewModelParameter)parameter ?? new DeliveryFeeViewModelParameter();
            await LoadData();
        }

        /// <summary>
        /// Ao sair da página
        /// </summary>
        /// <returns></returns>
        public override async Task OnNavigatedFromAsync()
        {
            // Reloading here also resets CurrentDelivery to a new blank fee.
            await LoadData();
        }

        private void ResetProps()
		{
            // Replaces the edited fee with a new object; ReloadText reads its Kilometer and Price
            // after this.
            this.CurrentDelivery = new DeliveryFee();
		}

        /// <summary>
        /// Método para carregar as taxas de entrega
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                SetIsLoading(true);
                IsRefreshing = true; 
                ResetProps();

                IList<DeliveryFee> list;
                // Without a data item Id the list stays empty, so InitialValue is 0 and
                // DeliveryFeeList is empty.
                if (!string.IsNullOrEmpty(this.CurrentParameter?.DataItem?.Id))
                {
                    list = await this.Service.GetAllByDataItemId(this.CurrentParameter.DataItem.Id);
                }
                else
                {
                    list = new ObservableCollection<DeliveryFee>();
                }

                // se tiver não pegar zero
                InitialValue = list.Count > 0 ? list.OrderByDescending(x => x.Kilometer).FirstOrDefault().Kilometer : 0;
                // Example: fees at 2, 5 and 10 km give InitialValue 10, and this picks the 10 km
                // fee as last; with an empty list it is null, but the Select below then never
                // runs.
                DeliveryFee last = list.OrderBy(x => x.Kilometer).LastOrDefault();
                this.DeliveryFeeList = (list.OrderBy(x => x.Kilometer).Select(x => 
                {
                    // Runs while ToObservableCollection enumerates, so every fee's IsLast is set
                    // once the collection is built; only the fee with the last one's Id gets true.
                    x.IsLast = x.Id.Equals(last.Id);
                    return x;
                })).ToObservableCollection();
                // Refreshes the summary so it shows the new InitialValue and the blank fee.
                ReloadText();

            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                IsRefreshing = false;
                SetIsLoading(false);
            }
        }

        public void ReloadText()
        {
            // Example: InitialValue 10, Kilometer 15 and FinalPrice 0 give "De: 10 km até: 15 km
            // Preço:  Gratuito "; a nonzero price is formatted as currency in the current culture.
            this.TextButton = $"De: {InitialValue} km até: {this.CurrentDelivery.Kilometer} km Preço: {(CurrentDelivery.Price.FinalPrice == 0 ? " Gratuito " : CurrentDelivery.Price.FinalPrice.ToString("C")) }";
        }

        /// <summary>
        /// Being expression-bodied, a new RelayCommand is created each time the property is read.
        /// </summary>
        public RelayCommand SaveCommand => new RelayCommand(async () =>
        {
            // has any validation
            if (!Validated())
                return;
            // confirm
            bool response = await UserDialogService.ConfirmAsync(this.TextButton, "Confirma essas informações?", "sim", "editar");
            // The "editar" answer returns false, leaving the current values in place for further
            // editing.
            if (!response)
                return;

            try
            {
                UserDialogService.ShowLoading("Salvando...");

                // create a new object
                DeliveryFee entity = new DeliveryFee();

				//edição
				if (!string.IsNullOrEmpty(this.CurrentDelivery?.Id))
				{
					// An existing Id means the fee is updated in place.
					entity = await this.Service.Update(new Core.Data.Commands.UpdateDeliveryFeeCommand
					{
						Id = this.CurrentDelivery.Id,
						Kilometer = this.CurrentDelivery.Kilometer,
						Price = this.CurrentDelivery.Price
					});
				}
				else //inclusão
				{
					// A new fee is tied to the parameter's data item and to the application's data
					// store.
					entity = await this.Service.Create(new Core.Data.Commands.CreateDeliveryFeeCommand
					{
						DataItemId = this.CurrentParameter.DataItem.Id,
						Kilometer = this.CurrentDelivery.Kilometer,
						Price = this.CurrentDelivery.Price,
						DataStoreId = this.CurrentApplication.DataStoreId
					});
				}

				// Success is judged by the returned entity having an Id; otherwise ErrorMessage is
				// shown.
				if (!string.IsNullOrEmpty(entity?.Id))
                {
                    UserDialogService.Toast("Salvo com sucesso!");
                    await LoadData();
                }
				else
					await UserDialogService.AlertAsync(this.ErrorMessage, "Ops!");
			}
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                // Runs on success, failure or exception; the early returns above happen before
                // ShowLoading, so the loading dialog is only hidden after it was shown.
                UserDialogService.HideLoading();
            }
        });

		/// <summary>
		/// Receives the fee from the list; its Kilometer and FinalPrice are shown in the
		/// confirmation text.
		/// </summary>
		public RelayCommand<DeliveryFee> DeleteCommand => new RelayCommand<DeliveryFee>(async (model) =>
		{
			// confirm
			bool response = await UserDialogService.ConfirmAsync($"Tem certeza que deseja excluir: \n {model.Kilometer} km {model.Price.FinalPrice.ToString("C")}", "Confirmação", "sim", "cancelar");
			if (!response)
				return;

			try
			{
				UserDialogService.ShowLoading("Excluindo...");

				// The service reports success as a boolean; false shows ErrorMessage instead of
				// reloading.
				var resp = await this.Service.Delete(model.Id);
                if (resp)
                {
                    UserDialogService.Toast("Excluido com sucesso!");
                    await LoadData();
                }
                else
                    await UserDialogService.AlertAsync(this.ErrorMessage, "Ops!");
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

        private bool Validated()
        {
            // Equal values pass: with InitialValue 10, 8 is rejected while 10 and 12 are accepted.
            if (this.CurrentDelivery.Kilometer < InitialValue)
            {
                UserDialogService.AlertAsync($"Com base nos cadastros anteriores, você não pode informar um número menor que {InitialValue} km");
                return false;
            }
                
            return true;
        }

		#region Propriaty
		/// <summary>
		/// Each setter goes through Set, which raises change notification for the bound view.
		/// </summary>
		public ObservableCollection<DeliveryFee> DeliveryFeeList
		{
			get { return _deliveryFeeList; }
			set { Set(ref _deliveryFeeList, value); }
		}
		public DeliveryFee CurrentDelivery
        {
			get { return _currentDelivery; }
			set { Set(ref _currentDelivery, value); }
		}
		public string TextButton
		{
			get { return _textButton; }
			set { Set(ref _textButton, value); }
		}
		public double InitialValue
		{
			get { return _initialValue; }
			set { Set(ref _initialValue, value); }
		}
		public DeliveryFeeViewModelParameter CurrentParameter
		{
			get { return _currentParameter; }
			set { Set(ref _currentParameter, value); }
		}

		#endregion
	}
}
