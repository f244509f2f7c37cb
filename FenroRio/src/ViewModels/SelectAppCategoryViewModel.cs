/*
 * Drives the screen where the user picks which application the client runs against, either by
 * scanning a QR code or by opening the application list. Both paths end in
 * SelectApplicationCategory. That method copies the chosen application's id and secret into the
 * static App.AppInfo, resets the shell menu, switches ApplicationService to those credentials and
 * re-initializes the app. The scan path stores its pick in SelectedApplication first and then
 * calls SelectApplicationCategory with no argument, so that method reads the shared property.
 */
namespace FenroRio.ViewModels
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Naylah.Core.Data.Model.ModelBase;
    using Naylah.Core.Extensions;
    using Naylah.Xamarin.Extensions;
    using Naylah.Xamarin.Services.NavigationService;
    using GalaSoft.MvvmLight.Command;

    using static App.AppInfo;
    using FenroRio.Mvvm;
    using FenroRio.Views;
    using FenroRio.ViewModels.Base;
    using FenroRio.Services.Application;
    using FenroRio.Core.Data.DataModels;
    using FenroRio.Services.Dialog;
    using FenroRio.Common;

    public class SelectAppCategoryViewModel : FenroRioViewModelBase
    {
        private List<FactoryAppInfo> _listApplication;
        private FactoryAppInfo _selectedApplication;
        private bool _listVisible;
        private bool _buttonsVisible;

        public SelectAppCategoryViewModel()
        {
        }


        /// <summary>
        /// Every navigation to this page resets its visible state through LoadData.
        /// </summary>
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            await LoadData();
        }

        async Task LoadData()
        {
            ResetProps();
        }

        /// <summary>
        /// When app is null the method relies on SelectedApplication already holding the choice, as
        /// ScanQrCodeCommand arranges; a passed app replaces that selection.
        /// </summary>
        public async Task SelectApplicationCategory(Application app = null) {
            try
            {
                // The null-conditional keeps the loading text from failing when no app is passed;
                // the name part of the message is then empty.
                UserDialogService.ShowLoading($"Entrando em {app?.Name}");

                if (app != null)
                {
                    SelectedApplication = new FactoryAppInfo
                    {
                        AppId = app.AppId,
                        AppSecret = app.AppSecret,
                        Name = app.Name
                    };
                }
                
                // The credentials are written to the static AppInfo, the menu is reset and the
                // service is switched, and all three finish before InitializeApp is awaited.
                App.AppInfo.AppId = SelectedApplication.AppId;
                App.AppInfo.AppSecret = SelectedApplication.AppSecret;
                Common.AppShell.MenuListData.ResetMenu();
                await ApplicationService.ChangeCurrentApplicationInfo(SelectedApplication.AppId,
                                                                        SelectedApplication.AppSecret);
                await App.Current.InitializeApp();
                
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                // Runs in both the success and the error path, so the overlay is hidden after the
                // exception dialog as well.
                UserDialogService.HideLoading();
            }
        }

        /// <summary>
        /// Sets the initial screen state: an empty list, the list hidden and the choice buttons
        /// shown.
        /// </summary>
        void ResetProps()
        {
            ListApplication = new List<FactoryAppInfo>();
            ListApplication = ListApplication.OrderBy(x => x.Name)
                                                .ToList();
            ListVisible = false;
            ButtonsVisible = true;
        }

        /// <summary>
        /// Each read of the property builds a new command. A run scans a code, treats its text as
        /// an AppId and, when a matching application exists, selects it and switches to it.
        /// </summary>
        public RelayCommand ScanQrCodeCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    try
                    {
                        var scanner = new ZXing.Mobile.MobileBarcodeScanner();
                        scanner.TopText = "Aponte para o QR Code na plataforma Dornerex";

                        //Scan
                        var result = await scanner.Scan();

                        // A null result means no code was read; an AppId with no matching
                        // application is likewise dropped without a message.
                        if (result != null) {
                            //criando uma vaiavel app do tipo application para guardar as informações
                            Application app = await ApplicationService.GetByAppId(result.Text);
                            if (app != null) {
                                SelectedApplication = new FactoryAppInfo
                                {
                                    AppId = app.AppId,
                                    AppSecret = app.AppSecret,
                                    Name = app.Name
                                };
                                // Called without an argument so the method uses the
                                // SelectedApplication assigned just above.
                                await SelectApplicationCategory();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        await DialogExceptionService.Show(ex);
                    }
                });
            }
        }

        public RelayCommand NavigateToAppListPageCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    await NavigationService.NavigateAsync(new SelectAppListPage(), null, true);
                });
            }
        }

        public List<FactoryAppInfo> ListApplication
        {
            get { return _listApplication; }
            set { Set(ref _listApplication, value); }
        }

        public FactoryAppInfo SelectedApplication {
            get { return _selectedApplication; } 
            set { Set(ref _selectedApplication, value); }
        }

        public bool ListVisible {
            get { return _listVisible; }
            set { Set(ref _listVisible, value); }
        }

        public bool ButtonsVisible {
            get { return _buttonsVisible; }
            set { Set(ref _buttonsVisible, value); }
        }
    }
}
