/*
 * Drives a page that shows either a link or HTML content. On navigation it resets to a blank
 * placeholder, then stores the WebViewParameters it receives and takes their title, with the
 * loading flag raised only while this happens. CheckNavigatedCommand clears the loading flag for
 * HTML content, or for any link other than about:blank.
 */
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Command;
using FenroRio.Services.Dialog;

namespace FenroRio.ViewModels
{
    public class WebViewViewModel : FenroRioViewModelBase
    {
        private WebViewParameters _parameters;
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // A parameter of another type becomes null. Parameters is then set to null, reading
            // its title throws, and the exception dialog is shown.
            await LoadData(parameter as WebViewParameters);
        }

        private async Task LoadData(WebViewParameters _parameter)
        {
            try
            {
                SetIsLoading(true);
                // Defaults are applied before the received parameters overwrite them.
                ResetProps();
                //Load the parameters
                Parameters = _parameter;
                //Asign the title
                PageTitle = Parameters.PageTitle;
                // An extra notification for Parameters, raised after Set has already assigned it.
                RaisePropertyChanged(() => Parameters);
            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
            finally
            {
                SetIsLoading(false);
            }
        }

        public void ResetProps()
        {
            // Defaults: an about:blank link and a generic title, which CheckNavigatedCommand
            // treats as not yet loaded.
            Parameters = new WebViewParameters
            {
                PageTitle = "WebPage",
                Link = new Uri("about:blank")
            };
            PageTitle = "Web Page";
        }

        public RelayCommand CheckNavigatedCommand
        {
            get
            {
                return new RelayCommand(() => 
                {
                    // HTML content clears the flag whatever Link holds. For a link, the flag is
                    // cleared only when the link is not the about:blank placeholder.
                    if (Parameters.PageType == WebViewSourceType.Html) 
                    {
                        
                        SetIsLoading(false);
                    }
                    else
                    {
                        if (Parameters.Link.ToString() != "about:blank")
                        {
                            
                            SetIsLoading(false);
                        }
                    }
                    // Raised on every run, even when the flag was not changed.
                    RaisePropertyChanged(() => IsLoading);
                });
            }
        }

        public WebViewParameters Parameters
        {
            get
            {
                return _parameters;
            }
            set
            {
                Set(ref _parameters, value);
            }
        }
    }

    public class WebViewParameters
    {
        /// <summary>
        /// HasNavigationBar defaults to true. The other properties start as null or as the enum
        /// default, so PageType decides whether Link or CodeHtml is the content
        /// CheckNavigatedCommand checks.
        /// </summary>
        public bool HasNavigationBar { get; set; } = true;
        public string PageTitle { get; set; }
        public Uri Link { get; set; }
        public HtmlWebViewSource CodeHtml { get; set; }
        public WebViewSourceType PageType { get; set; }
    }
}
