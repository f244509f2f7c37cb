/*
 * Drives an SMS confirmation step. On navigation it takes a target number and a follow-up action
 * from ConfirmationCodeViewModelParameter, then asks TwilioService to send a code and keeps the
 * code it returns. ValidatedCommand compares the user's entry with that stored code and runs the
 * follow-up action on a match. The send must finish before validation can succeed, because
 * CurrentCodeGenerated stays unset until it returns.
 */
using Acr.UserDialogs;

using GalaSoft.MvvmLight.Command;

using FenroRio.Core.Data.Commands.ExternalDependence.Twilio;

using FenroRio.Services;

using FenroRio.Services.ExternalDependence.Twilio;

using FenroRio.ViewModels.Base;

using FenroRio.Views;

using Xamarin.Forms;

using System;




using System.Threading.Tasks;

using Naylah.Xamarin.Services.NavigationService;

using FenroRio.Services.Dialog;



namespace FenroRio.ViewModels

{
	public class ConfirmationCodeViewModel : FenroRioViewModelBase

	{

		private string _code;

		private string _currentCodeGenerated;

		private ConfirmationCodeViewModelParameter _currentParameter;



		public TwilioService TwilioService { get; set; }



		public ConfirmationCodeViewModel(TwilioService _twilioService)

		{

			TwilioService = _twilioService;

		}



		public async override Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)

		{

			// A null parameter yields an empty parameter object, so later reads of SendToNumber
			// and CurrentTask have an object to read from; a parameter of any other type makes the
			// cast throw.
			CurrentParameter = (ConfirmationCodeViewModelParameter)parameter

				?? new ConfirmationCodeViewModelParameter();



			await GenerateCode();

		}

		private async Task GenerateCode()

		{

			try

			{

				UserDialogService.ShowLoading("Enviando código para " + CurrentParameter.SendToNumber);



				// If sending fails, the exception is shown and CurrentCodeGenerated keeps its
				// earlier value.
				CurrentCodeGenerated = await TwilioService.VerifyNumber(new CreateTwilioVerifyNumberSMSCommand()

				{

					IdentityCompany = App.AppInfo.Info.AppName,

					ToNumber = CurrentParameter.SendToNumber

				});

			}

			catch (Exception ex)

			{

				await DialogExceptionService.Show(ex);

			}

			finally

			{

				UserDialogService.HideLoading();

			}

		}



		public RelayCommand ValidatedCommand => new RelayCommand(async () =>

		{

			// string.Equals here is ordinal and case-sensitive, and a null Code always counts as
			// invalid.
			if (Code != null && Code.Equals(CurrentCodeGenerated))

			{

				UserDialogService.Toast("Sucesso! Código válido.");



				// A missing parameter or callback falls back to a completed task, so a match with
				// no follow-up only shows the toast.
				await (CurrentParameter?.CurrentTask?.Invoke() ?? Task.CompletedTask);

			}

			else

			{

				UserDialogService.Toast("Ops! Código inválido.");

			}

		});





		public string Code

		{

			get => _code; set => Set(ref _code, value);

		}



		public string CurrentCodeGenerated

		{

			get => _currentCodeGenerated; set => Set(ref _currentCodeGenerated, value);

		}

		public ConfirmationCodeViewModelParameter CurrentParameter

		{

			get => _currentParameter; set => Set(ref _currentParameter, value);

		}

	}



	public class ConfirmationCodeViewModelParameter

	{

		public Func<Task> CurrentTask { get; set; }

		public string SendToNumber { get; set; }

	}



}
