/*
 * Supplies the About screen with company contact details picked by the selected app build, and
 * exposes commands that dial, open WhatsApp, open the website or search the address. Each
 * navigation to the page runs LoadData, which first replaces the address and phone objects with
 * empty ones and then fills them in ConfigureInformation from a switch on
 * CompanyAppInfo.CompanyAppSelected. The commands read these shared properties only when invoked,
 * so they use whatever the last load set.
 */
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using FenroRio.ViewModels.Base;
using FenroRio.Views;
using Naylah.Xamarin.Helpers;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenroRio.ViewModels
{
    public class AboutViewModel : FenroRioViewModelBase
    {
        private string _appName;
        public AboutViewModel()
        {
        }

        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            await LoadData();
        }

        private async Task LoadData()
        {
            // This must run before ConfigureInformation: the constructor sets nothing, so these
            // object properties start null, and the switch writes into their members.
            ResetProps();
            ConfigureInformation();
        }

        private void AboutViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Loading also runs on the navigating event, so the data is rebuilt on both events of a
        /// single navigation.
        /// </summary>
        public override async Task OnNavigatingToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            LoadData();
        }

        private async Task Call()
        {
            // DDD and number are joined with no separator; for example, DDD "11" and number
            // "12345678" give tel:1112345678.
            Device.OpenUri(new Uri($"tel:{CurrentPhone.DDD}{CurrentPhone.PhoneNumber}"));
        }

        private async Task OpenWhatsapp()
        {
            // The country code 55 is placed before DDD and number in a WhatsApp send link.
            Device.OpenUri(new Uri($"https://api.whatsapp.com/send?phone=+55{CurrentWhatsappNumber.DDD}{CurrentWhatsappNumber.PhoneNumber}"));
        }

        private async Task OpenSite()
        {
            // Opens an in-app WebViewPage titled with the company name; new Uri needs WebSite to
            // be an absolute URL, which both switch branches set.
            await App.Current.NavigationService.NavigateAsync(new WebViewPage(),new WebViewParameters(){PageTitle = CompanyName,Link = new Uri(this.WebSite)});
        }

        private async Task FindLocation()
        {
            try
            {
                // The query is street, number and city separated by commas; any exception from the
                // search is caught and ignored.
                LocationHelper.SearchAddress($"{CurrentAdress.AddressLine1}, {CurrentAdress.Number}, {CurrentAdress.City}");
            }
            catch (Exception ex)
            {
            }
        }

        private void ConfigureInformation()
        {
            var companyInfo = CompanyAppInfo.CompanyAppSelected;

            // The development and production builds of one app share a branch; every other
            // selection falls through to the default details.
            switch (companyInfo)
            {
                case CompanyAppInfo.CompanyApp.FENLARIA_DEV:
                case CompanyAppInfo.CompanyApp.FENLARIA_PROD:
                    CompanyName = "Fenlaria";
                    CurrentAdress.City = "Curitiba";
                    CurrentAdress.AddressLine1 = "Rua Exemplo";
                    CurrentAdress.Number = "100";
                    CurrentAdress.StateProvince = "PR";
                    CurrentPhone.DDD = "41";
                    CurrentPhone.PhoneNumber = "30000000";
                    CurrentWhatsappNumber.DDD = "";
                    CurrentWhatsappNumber.PhoneNumber = "";
                    LogoName = DeviceHelper.ImageResource("logo_fenlaria");
                    WebSite = "http://www.fenlaria.example";
                    break;
                default:
                    CompanyName = "Dornerex Solutions";
                    CurrentAdress.City = "Curitiba";
                    CurrentAdress.AddressLine1 = "Rua Modelo";
                    CurrentAdress.Number = "200";
                    CurrentAdress.StateProvince = "PR";
                    CurrentPhone.DDD = "41";
                    CurrentPhone.PhoneNumber = "990000000";
                    CurrentWhatsappNumber.DDD = "41";
                    CurrentWhatsappNumber.PhoneNumber = "990000000";
                    LogoName = DeviceHelper.ImageResource("dornerex_logo");
                    WebSite = "http://apps.example/";

                    break;
            }

            // These auto-properties raise no change events of their own, and ResetProps replaced
            // the objects without notifying, so bindings refresh only through these explicit
            // notifications.
            RaisePropertyChanged<AddressComplex>(() => CurrentAdress);
            RaisePropertyChanged<PhoneComplex>(() => CurrentPhone);
            RaisePropertyChanged<PhoneComplex>(() => CurrentWhatsappNumber);
            RaisePropertyChanged<string>(() => CompanyName);
            RaisePropertyChanged<string>(() => LogoName);
            RaisePropertyChanged<string>(() => WebSite);
        }

        #region Commands
        /// <summary>
        /// Each expression-bodied getter builds a new RelayCommand on every read, and each wraps
        /// one of the private async methods.
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand CallCommand => new GalaSoft.MvvmLight.Command.RelayCommand(async () => { await Call(); });
        public GalaSoft.MvvmLight.Command.RelayCommand FindLocationCommand => new GalaSoft.MvvmLight.Command.RelayCommand(async () => { await FindLocation(); });
        public GalaSoft.MvvmLight.Command.RelayCommand OpenWhatsappCommand => new GalaSoft.MvvmLight.Command.RelayCommand(async () => { await OpenWhatsapp(); });
        public GalaSoft.MvvmLight.Command.RelayCommand OpenSiteCommand => new GalaSoft.MvvmLight.Command.RelayCommand(async () => { await OpenSite(); });


        private void ResetProps()
        {
            CurrentAdress = new AddressComplex();
            CurrentPhone = new PhoneComplex();
            CurrentWhatsappNumber = new PhoneComplex();
        }
        #endregion

        #region Properties
        public string AppName
        {
            get => _appName;
            // Unlike the properties below, AppName raises its change notification through Set when
            // assigned.
            set => Set(ref _appName, value);
        }

        public AddressComplex CurrentAdress { get; set; }
        public PhoneComplex CurrentPhone { get; set; }
        public PhoneComplex CurrentWhatsappNumber { get; set; }

        public string CompanyName { get; set; }
        public string LogoName { get; set; }
        public string WebSite { get; set; }
        #endregion

    }
}
