/*
 * Shows one medical report that the list view model has already fetched and selected.
 * InitializePage copies that selection from the list view model returned by GetService and sorts
 * each report's attributes by Position, so it needs the list to have set SelectedMedicalReport
 * first. Forward navigation swaps the attribute list, pet and responsible for empty objects but
 * leaves CurrentMedicalReport alone. Tapping an attribute shows an alert with its result and
 * reference value for Type 1, or opens its HTML in a web view for Type 2. The download command
 * fetches the report's PDF by its protocol and saves it to the Downloads folder.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Naylah.Xamarin;
using Plugin.DownloadManager.Abstractions;
using GalaSoft.MvvmLight.Command;
using FenroRio.ViewModels.Base;
using FenroRio.Services.Custom.Soldevo;
using FenroRio.Services.Custom.Soldevo.Models;
using FenroRio.Services.Dialog;
using INavigationService = Naylah.Xamarin.Services.NavigationService.INavigationService;
using NavigationMode = Naylah.Xamarin.Services.NavigationService.NavigationMode;
using FenroRio.Views;
using HtmlWebViewSource = Xamarin.Forms.HtmlWebViewSource;
using Acr.UserDialogs;
using Naylah.Xamarin.Services.NavigationService;
using FenroRio.Core.Data.Commands;
using FenroRio.Helpers;
using System.IO;

namespace FenroRio.ViewModels.Custom.Soldevo
{
    public class SoldevoMedicalReportDetailViewModel : FenroRioViewModelBase
    {

        #region private members
        private SoldevoService soldevoService;
        private ResponseMedicalReport _currentMedicalReport;
        private ObservableCollection<MedicalReportAttribute> _listAttributes;
        private SoldevoPet _currentPet;
        private string _currentPetAge;
        private SoldevoResponsibleFull _currentResponsible;
        #endregion

        #region ctor
        public SoldevoMedicalReportDetailViewModel(SoldevoService _soldevoService)
        {
            soldevoService = _soldevoService;
        }
        #endregion
        #region public methods
        public void InitializePage()
        {
            base.Initialize();
            // If the list view model's SelectedMedicalReport is null, reading MedicalReportList in
            // the loop below throws a NullReferenceException.
            SoldevoMedicalReportListViewModel ss = this.GetService<SoldevoMedicalReportListViewModel>();
            CurrentMedicalReport = ss.SelectedMedicalReport;

            foreach (SoldevoMedicalReport item in CurrentMedicalReport.MedicalReportList)
            {
                // OrderBy is a stable sort, so attributes with equal Position keep their relative
                // order; Positions 3, 1, 2 come out as 1, 2, 3 in a new list that replaces the old
                // one.
                item.Attributes = item.Attributes.OrderBy(x => x.Position).ToList();
            }
        }
        #endregion
        #region INavigation methods
        public async override Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // Back navigation skips LoadData, so the page keeps what it already shows when
            // returned to.
            if (mode == NavigationMode.Forward)
            {
                await LoadData();
            }
        }
        #endregion
        #region private methods
        private async Task LoadData()
        {
            try
            {
                SetIsLoading(true, "");
                // ResetProps does not touch CurrentMedicalReport, so the report set in
                // InitializePage survives this reset.
                ResetProps();
            }
            catch (Exception)
            {
            }
            finally
            {
                SetIsLoading(false, "");
            }
        }

        async Task ViewAttributeDetails(MedicalReportAttribute medicalReportAttribute)
        {
            

            if (medicalReportAttribute != null)
            {
                // Type 1 is shown as a plain-text alert, Type 2 as an HTML page; any other Type
                // value does nothing.
                if (medicalReportAttribute.Type == 1)
                {
                    string value = string.Empty;
                    if (!string.IsNullOrEmpty(medicalReportAttribute.Result))
                    {
                        // Result and Unity are joined with no space, so Result "12" and Unity "mg"
                        // give "Resultado: 12mg" and a newline; when Result is empty the unit is
                        // left out too.
                        value += $"Resultado: {medicalReportAttribute.Result}{medicalReportAttribute.Unity}\n";
                    }
                    if (!string.IsNullOrEmpty(medicalReportAttribute.ReferenceValue))
                    {
                        value += $"Valor de Referência: {medicalReportAttribute.ReferenceValue}";
                    }
                    // The attribute name becomes the alert title; when both Result and
                    // ReferenceValue are empty the alert still opens with an empty message.
                    await UserDialogService.AlertAsync(value, medicalReportAttribute.Name);
                }
                else if (medicalReportAttribute.Type == 2)
                {
                    // For Type 2 the Result field holds the HTML that the web view renders.
                    await NavigationService.NavigateAsync(new WebViewPage(), new WebViewParameters()
                    {
                        PageTitle = "Laudo",
                        PageType = WebViewSourceType.Html,
                        CodeHtml = new HtmlWebViewSource() { Html = medicalReportAttribute.Result }
                    });
                }
            }

        }

        /// <summary>
        /// Does nothing while IsLoading is set. IsBusy is cleared in finally, even when the request
        /// throws. The file name is built from the protocol, so "123" gives "Soldevo - 123.pdf".
        /// </summary>
        async Task DownloadPDF()
        {
            try
            {
                if (!IsLoading)
                {
                    IsBusy = true;
                    // The protocol from the report header doubles as the id for the PDF request.
                    var file = await soldevoService.GetPdfByMedicalReportId(CurrentMedicalReport.Header.Protocol);

                    if (file != null)
                    {
                        // The returned bytes are wrapped in a stream because FileHelper.SaveFile
                        // takes a stream, not a byte array.
                        MemoryStream stream = new MemoryStream(file);
                        string fileName = $"Soldevo - {CurrentMedicalReport.Header.Protocol}.pdf";

                        await FileHelper.SaveFile(stream, fileName, FileHelper.DirectoryType.Downloads);
                    }
                    else
                    {
                        // A null response counts as a failed download and shows a retry message;
                        // thrown errors go to the catch instead.
                        await UserDialogService.AlertAsync("Não foi possível realizar o download, por favor tente novamente mais tarde.", "Download");
                    }
                }
            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
            finally
            {
                IsBusy = false;
            }

        }

        /// <summary>
        /// Fresh empty objects keep bindings to pet and responsible fields pointing at non-null
        /// instances.
        /// </summary>
        private void ResetProps()
        {
            ListAttributes = new ObservableCollection<MedicalReportAttribute>();
            CurrentPet = new SoldevoPet();
            CurrentResponsible = new SoldevoResponsibleFull();
        }
        #endregion


        #region commands
        public RelayCommand<MedicalReportAttribute> ViewAttributeDetailsCommand
        {
            get
            {
                // Each read of the property builds a new command that wraps the attribute handler.
                return new RelayCommand<MedicalReportAttribute>(a => ViewAttributeDetails(a));
            }
        }

        public RelayCommand DownloadPDFCommand
        {
            get
            {
                return new RelayCommand(async () => await DownloadPDF());
            }
        }
        #endregion
        #region Prop
        public ResponseMedicalReport CurrentMedicalReport { get { return _currentMedicalReport; } set { Set(ref _currentMedicalReport, value); } }

        public ObservableCollection<MedicalReportAttribute> ListAttributes { get { return _listAttributes; } set { Set(ref _listAttributes, value); } }

        public SoldevoPet CurrentPet { get { return _currentPet; } set { Set(ref _currentPet, value); } }

        public string CurrentPetAge { get { return _currentPetAge; } set { Set(ref _currentPetAge, value); } }

        public SoldevoResponsibleFull CurrentResponsible { get { return _currentResponsible; } set { Set(ref _currentResponsible, value); } }

        #endregion
    }
}
