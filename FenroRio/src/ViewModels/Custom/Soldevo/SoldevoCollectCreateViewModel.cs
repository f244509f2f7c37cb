/*
 * Creates a collection request for the signed-in Soldevo clinic. The requester name is taken from
 * the current user and validated. It is then sent with the observation and the clinic Id from
 * SoldevoService.CurrentSoldevoUser, and on success the page shows a confirmation and navigates
 * back.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Services.Account;
using Naylah.Xamarin.Services.NavigationService;
using System;
using Acr.UserDialogs;
using System.Threading.Tasks;
using FenroRio.Services.Custom.Soldevo;
using FenroRio.ViewModels.Base;
using FenroRio.Services.Custom.Soldevo.Models;
using FenroRio.Core.Data.Commands.Custom.Soldevo;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Dialog;

namespace FenroRio.ViewModels.Custom.Soldevo
{
	public class SoldevoCollectCreateViewModel : FenroRioViewModelBase
	{
		SoldevoService soldevoService;

		public SoldevoCollectCreateViewModel(SoldevoService _soldevoService)
		{
			soldevoService = _soldevoService;
		}

		public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
		{
			// The form is reset only on a New navigation, so returning to the page keeps what was
			// entered.
			if (mode == NavigationMode.New)
			{
				await LoadData();
			}
		}

		private async Task LoadData()
		{
			try
			{
				SetIsLoading(true);
				ResetProps();
			}
			catch (Exception)
			{
			}
			finally
			{
				SetIsLoading(false);
			}
		}

		SoldevoCollect _collectToCreate;
		public SoldevoCollect CollectToCreate { get => _collectToCreate; set => Set(ref _collectToCreate, value); }

		public RelayCommand CreateCollectCommand
		{
			get
			{
				return new RelayCommand(async () =>
				{
					await CreateCollect();
				});
			}
		}

		private async Task CreateCollect()
		{
			if (IsBusy)
			{
				return;
			}
			try
			{

				if (!IsBusy)
				{
					IsBusy = true;
					// RequesterName is overwritten from the current user on each attempt. A user
					// that is not a Person gives null, which ValidateFields then rejects with an
					// alert.
					CollectToCreate.RequesterName = (CurrentApplicationUser as Person)?.FullName;
					if (await ValidateFields())
					{
						var command = new SoldevoCollectCreateCommand()
						{
							RequesterName = CollectToCreate.RequesterName,
							Observation = CollectToCreate.Observation,
							ClinicId = SoldevoService.CurrentSoldevoUser.Clinic.Id,
						};

						// A false result keeps the page open with a retry message. Exceptions go
						// to the dialog service, and IsBusy is cleared in finally either way.
						if (await soldevoService.CreateCollect(command))
						{
							await UserDialogService.AlertAsync("Pedido criado com sucesso", "Coleta");
							await NavigateBack();
						}
						else
						{
							await UserDialogService.AlertAsync("Não foi possível gerar a solicitação, por favor tente novamente mais tarde.", "Coleta");
						}
					}
				}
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

		private async Task<bool> ValidateFields()
		{
			string message = "";
			if (string.IsNullOrEmpty(CollectToCreate.RequesterName))
			{
				message += "Necessário preencher o nome do solicitante. \n";
			}
			if (!string.IsNullOrEmpty(message))
			{
				await UserDialogService.AlertAsync(message, "Erro ao salvar");
				return false;
			}
			return true;
		}

		private void ResetProps()
		{
			CollectToCreate = new SoldevoCollect();
		}
	}
}
