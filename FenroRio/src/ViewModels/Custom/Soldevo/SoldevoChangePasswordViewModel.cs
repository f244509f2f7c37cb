/*
 * Changes the signed-in Soldevo user's password. Local validation runs first and also checks the
 * old password against the one held on SoldevoService.CurrentSoldevoUser. The request then goes to
 * the clinic or the responsible endpoint, depending on IsClinic. On success the in-memory Soldevo
 * password is updated, the new password is encrypted and saved on the application user of
 * AccountService.CurrentAccount, and the page navigates back; a false result shows a retry
 * message.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Services.Account;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenroRio.Core.Data.Commands.Custom.Soldevo;
using FenroRio.Services.Custom.Soldevo;
using UserDialogs = Acr.UserDialogs.UserDialogs;
using FenroRio.Services.Encryption;
using FenroRio.Services.ApplicationUserService;
using Naylah.Core.Entities;
using FenroRio.Services.Custom.Soldevo.Models;
using FenroRio.Mvvm;
using FenroRio.Services.Dialog;
using FenroRio.ViewModels.Base;
using FenroRio.Extensions;

namespace FenroRio.ViewModels.Custom.Soldevo
{
	public class SoldevoChangePasswordViewModel : FenroRioViewModelBase
	{
		SoldevoService soldevoService;
		AccountService accountService;
		private EncryptionService encryptionService;

		private ApplicationUserService ApplicationUserService { get; set; }

		public SoldevoChangePasswordViewModel(SoldevoService _soldevoService, AccountService _accountService, EncryptionService _encryptionService, ApplicationUserService _applicationUserService)
		{
			soldevoService = _soldevoService;
			accountService = _accountService;
			encryptionService = _encryptionService;
			ApplicationUserService = _applicationUserService;
		}

		public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
		{
			if (mode == NavigationMode.New)
			{
				PageTitle = "Troca de senha";
			}
			// The title is set only on a New navigation, but LoadData runs on every navigation and
			// replaces the Password model, so typed values are cleared on return.
			await LoadData();
		}

		private async Task LoadData()
		{
			try
			{
				SetIsLoading(true);
				ResetProps();
			}
			catch (Exception ex)
			{

			}
			finally
			{
				SetIsLoading(false);
			}
		}

		private void SoldevoChangePasswordViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}

		SoldevoPasswordModel _password;
		public SoldevoPasswordModel Password { get => _password; set => Set(ref _password, value); }

		public RelayCommand ChangePasswordCommand
		{
			get
			{
				return new RelayCommand(async () =>
				{
					await ChangePassword();
				});
			}
		}

		private async Task ChangePassword()
		{
			try
			{
				SetIsLoading(true);

				if (ValidateFields())
				{
					bool updated = false;
					// IsClinic selects which command is sent and which in-memory password, Clinic
					// or Responsible, is updated. The Id of CurrentSoldevoUser is sent as either
					// ClinicId or ResponsibleId.
					if (SoldevoService.CurrentSoldevoUser.IsClinic)
					{

						var command = new SoldevoClinicPasswordCommand()
						{
							ClinicId = SoldevoService.CurrentSoldevoUser.Id,
							NewPassword = Password.NewPassword,
							OldPassword = Password.OldPassword
						};
						updated = await soldevoService.UpdateClinicPassword(command);
						if (updated)
						{
							SoldevoService.CurrentSoldevoUser.Clinic.Password = Password.NewPassword;
						}
					}
					else
					{
						var command = new SoldevoResponsiblePasswordCommand()
						{
							NewPassword = Password.NewPassword,
							OldPassword = Password.OldPassword,
							ResponsibleId = SoldevoService.CurrentSoldevoUser.Id
						};
						updated = await soldevoService.UpdateResponsiblePassword(command);
						if (updated)
						{
							SoldevoService.CurrentSoldevoUser.Responsible.Password = Password.NewPassword;
						}
					}

					// UpdateUser runs only after the service reports success and before the
					// success alert, so the stored encrypted copy follows the accepted new
					// password.
					if (updated)
					{
						await UpdateUser();
						await UserDialogService.AlertAsync("Senha atualizada com sucesso", "Troca de senha");

						await NavigateBack();
					}
					else
					{
						await UserDialogService.AlertAsync("Não foi possível atualizar a senha, por favor tente novamente mais tarde", "Troca de senha");
					}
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

		private async Task UpdateUser()
		{
			var passwordEncrypted = await encryptionService.Encrypt(Password.NewPassword);
			await ApplicationUserService.Update(new Core.Data.Commands.UpdateApplicationUserCommand(AccountService.CurrentAccount.User.Id)
			{
				CustomProperties = new Core.Data.DataModels.ApplicationUserProperties() { Password = passwordEncrypted }
			});
		}

		private bool ValidateFields()
		{
			string message = string.Empty;
			if (string.IsNullOrEmpty(Password.OldPassword))
			{
				message += "Necessário preencher a senha antiga\n";
			}
			if (string.IsNullOrEmpty(Password.NewPassword))
			{
				message += "Necessário preencher a nova senha\n";
			}
			// The comparison accepts a null NewPassword, since the empty check above only adds a
			// message.
			if (!string.Equals(Password.NewPassword, Password.NewPasswordConfirmation))
			{
				message += "Senha de confirmação diferente da nova senha \n";
			}
			// A null or short password makes the length test true, and || then skips the letter
			// and number calls on it. For example, "abc12" fails on length, "abcdefg" has no
			// number and fails, and "abc123" passes.
			if ((Password.NewPassword?.Length ?? 0) < 6 || !Password.NewPassword.ContainsLetters() || !Password.NewPassword.ContainsNumber())
			{
				message += "Nova senha deve possuir no minímo 6 caracteres, 1 letra e 1 número\n";
			}
			// The old-password check runs after the other messages are built but returns first. A
			// wrong current password therefore shows only that alert, and the other messages are
			// dropped.
			if (!string.Equals(Password.OldPassword, SoldevoService.CurrentSoldevoUser.Password))
			{
				UserDialogService.AlertAsync("Senha atual incorreta", "Falha na validação, por favor verique:");
				return false;
			}
			if (!string.IsNullOrEmpty(message))
			{
				UserDialogService.AlertAsync(message, "Falha na validação, por favor verique:");
				return false;
			}
			return true;
		}


		private void ResetProps()
		{
			Password = new SoldevoPasswordModel();
		}
	}
}
