/*
 * Backs a company details screen, turning the company information on the current application into
 * a dialer link, a map search, an e-mail, a WhatsApp chat link and an embeddable video URL. Each
 * command property builds a new RelayCommand on every read, and each one reads CompanyInformation
 * when it runs, so it uses whatever that object holds at that moment. LoadData sets the base class
 * loading flag, always clears it in the finally block, and sends any exception to the dialog
 * service.
 */
using System;




using FenroRio.Core.Data.DataModels;

using System.Threading.Tasks;

using GalaSoft.MvvmLight.Command;

using Naylah.Xamarin.Helpers;

using FenroRio.Helpers;

using Plugin.Messaging;

using FenroRio.ViewModels.Base;

using Xamarin.Forms;



namespace FenroRio.ViewModels

{
	public class CompanyDescriptionViewModel : FenroRioViewModelBase

	{

		private string _companyInstitutionalVideo;

		private string _phone;



		public RelayCommand CallCommand => new RelayCommand(() =>

		{

			// Phone joins area code and number with nothing between them, so DDD 21 and 99998888
			// give tel:2199998888.
			Device.OpenUri(new Uri($"tel:{Phone}"));

		});



		public RelayCommand FindLocationCommand => new RelayCommand(() =>

		{

			var address = CurrentApplication.CompanyInformation.Address.AddressLine1;

			var city = CurrentApplication.CompanyInformation.Address.City;

			var number = CurrentApplication.CompanyInformation.Address.Number;



			LocationHelper.SearchAddress($"{address}, {number}, {city}");

		});

		public RelayCommand SendEmailCommand => new RelayCommand(() =>

		{

			UriHelper.SendEmail(CurrentApplication.CompanyInformation.Email);

		});



		public RelayCommand OpenWhatsappCommand => new RelayCommand(() =>

		{

			var phoneCompany = ApplicationService.CurrentApplication.CompanyInformation.WhatsappBusiness;

			// The country code 55 is prefixed to the area code and number, so DDD 21 and 987654321
			// give 5521987654321.
			var phoneCompanyNumber = "55" + phoneCompany.DDD + phoneCompany.PhoneNumber;



			// The greeting includes the user's first name only when CurrentAccount is set.
			var messageToSend = AccountService.CurrentAccount != null ? "Olá, sou o usuário " + AccountService.CurrentAccount.User.FirstName + " do App ZENROFEN" : "Olá, sou usuário do app ZENROFEN";

			Device.OpenUri(new Uri("https://api.whatsapp.com/send?phone=" + phoneCompanyNumber + "&text=" + messageToSend ?? ""));

		});

		public async override Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)

		{

			await LoadData();

		}



		private async Task LoadData()

		{

			try

			{

				SetIsLoading();



				if (!string.IsNullOrEmpty(CurrentApplication.CompanyInformation.VideoUri))

				{

					// The embedded form is stored only when a VideoUri exists; otherwise
					// CompanyInstitutionalVideo keeps its previous value.
					CompanyInstitutionalVideo = UriHelper.FormatUrlAsEmbeded(CurrentApplication?.CompanyInformation?.VideoUri);

				}



			}

			catch (Exception ex)

			{

				await Services.Dialog.DialogExceptionService.Show(ex);

			}

			finally

			{

				SetIsLoading(false);

			}

		}

		public string CompanyInstitutionalVideo

		{

			get => _companyInstitutionalVideo; set => Set(ref _companyInstitutionalVideo, value);

		}



		public string Phone

		{

			// The getter ignores _phone and rebuilds the number from CompanyInformation on every
			// read, so values written through the setter are stored but never read back.
			get => $"{CurrentApplication.CompanyInformation.Phone.DDD}{CurrentApplication.CompanyInformation.Phone.PhoneNumber}";

			set => Set(ref _phone, value);

		}

	}

}
