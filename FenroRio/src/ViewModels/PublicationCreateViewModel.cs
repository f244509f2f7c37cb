/*
 * Lets a user compose a publication around one photo, publish it as a generated HTML page, and
 * then leave the screen. Each navigation to the view model starts a fresh draft in
 * PublicationToCreate and clears PhotoToUpload. SelectImage fills PhotoToUpload from the device.
 * CreatePublication then fills the fixed fields, uploads the photo, and passes the draft to
 * GenerateHtmlUriFromPublication. That method renders an HTML page with every value encoded,
 * uploads it to a storage URI and returns the page address. The order matters: the page embeds the
 * uploaded image URI, and the draft is registered only after the page address is stored on it.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Dialog;
using FenroRio.Services.NativeApiAccess;
using FenroRio.Services.Publication;
using FenroRio.Services.Storage;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Helpers;
using Naylah.Xamarin.Services.NavigationService;
using Plugin.Media.Abstractions;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using static FenroRio.Core.Data.DataModels.DataItemVehicleInfo;

namespace FenroRio.ViewModels
{
    /// <summary>
    /// Bound view model; bindings reach its state through the three notifying properties and its
    /// actions through the two commands.
    /// </summary>
    public class PublicationCreateViewModel : FenroRioViewModelBase
    {
        /// <summary>
        /// Injected services: publicationService registers the finished draft, and storageService
        /// issues the upload URI for the generated HTML page.
        /// </summary>
        PublicationService publicationService;
        StorageService storageService;

        public PublicationCreateViewModel(PublicationService _publicationService, StorageService _storageService)
        {
            this.publicationService = _publicationService;
            this.storageService = _storageService;
        }

        /// <summary>
        /// Runs on every navigation mode, including a return to this page, so each arrival discards
        /// any unfinished draft and photo.
        /// </summary>
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            await LoadData();
        }

        /// <summary>
        /// Loading consists only of resetting the draft; nothing is fetched.
        /// </summary>
        private async Task LoadData()
        {
            ResetProps();

        }

        /// <summary>
        /// Publishes the current draft. On success it navigates back. On any failure the user stays
        /// on the screen, and the loading state is cleared in every case.
        /// </summary>
        public async Task CreatePublication()
        {
            try
            {
                // Raises two loading indicators, the view model's own flag and a global overlay,
                // and the finally block lowers both.
                SetIsLoading(true);
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Criando Postagem");

                // These fields are never taken from user input: the target is always Profile, the
                // data store comes from the signed-in user's application, and the post always
                // shows on the feed.
                PublicationToCreate.TargetType = PublicationTargetType.Profile;
                PublicationToCreate.DataStoreId = CurrentApplicationUser.Application.DataStoreId;
                PublicationToCreate.ShowOnFeed = true;
                // The title is the first 15 characters of the body plus an ellipsis. A
                // 20-character body gives a 15-character prefix followed by "...". A body of 15
                // characters or fewer is copied unchanged. A null body makes the Length access
                // throw, and the catch below reports it.
                PublicationToCreate.Description.Title = (PublicationToCreate.Description.Body.Length > 15) ? PublicationToCreate.Description.Body.Substring(0, 15) + "..." : PublicationToCreate.Description.Body;
                // The author is taken from the current account at publish time, not when the draft
                // was created.
                PublicationToCreate.CreatedBy = AccountService.CurrentAccount.User;

                // The photo is uploaded before the page is generated because the page embeds
                // WideImageUri. PhotoToUpload must be set, otherwise reading Path throws and the
                // error dialog is shown.
                var uri = await MediaService.BlobUpload(PhotoToUpload.Path);

                // WideImageUri is set only when the upload returned a non-empty address; otherwise
                // the page is rendered with an empty image source.
                if (!string.IsNullOrEmpty(uri.ToString()))
                    PublicationToCreate.MediaImageData.WideImageUri = uri.ToString();

                // GenerateHtmlUriFromPublication shows its own error dialog and returns null on
                // failure. In that case registration is skipped and the user stays on the screen.
                PublicationToCreate.HtmlUri = await GenerateHtmlUriFromPublication(PublicationToCreate);
                if (PublicationToCreate.HtmlUri == null)
                    return;

                // Registration happens only after HtmlUri holds a real page address, so a draft is
                // never registered without its page.
                await publicationService.Register(PublicationToCreate);

                // Navigation back happens only on the success path; the early return above and the
                // catch both keep the user on this screen.
                await NavigateBack();
            }
            catch (Exception exc)
            {
                // Any exception from the image upload, the title step or registration ends up here
                // as a dialog. GenerateHtmlUriFromPublication catches its own errors and signals
                // failure with null instead.
                await DialogExceptionService.Show(exc);
            }
            finally
            {
                // The finally block also runs after the early return when page generation fails,
                // so neither indicator is left on screen.
                SetIsLoading(false);
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Lets the user pick a photo from the device. A null result, for example a cancelled
        /// picker, keeps any photo chosen earlier.
        /// </summary>
        public async Task SelectImage()
        {
            try
            {
                var result = await MediaService.SelectImageFromDevice(false);
                if (result != null)
                    PhotoToUpload = result;
            }
            catch (Exception exc)
            {
                await DialogExceptionService.Show(exc);
            }
        }

        /// <summary>
        /// Checks the two inputs CreatePublication depends on. The photo is checked before the
        /// body, so when both are missing ErrorMessage holds the photo message. Success returns
        /// true without clearing an earlier ErrorMessage.
        /// </summary>
        public bool ValidatePublication()
        {
            if (PhotoToUpload == null)
            {
                ErrorMessage = "Necessário selecionar alguma imagem";
                return false;
            }

            if (string.IsNullOrEmpty(PublicationToCreate.Description.Body))
            {
                ErrorMessage = "Necessário escrever algo na descrição";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Renders the publication as a standalone HTML page, uploads it and returns its absolute
        /// URI. Without a name, a new GUID plus ".html" is used as the file name, so repeated calls
        /// create separate files. Any exception is shown in a dialog and null is returned, which
        /// callers treat as failure.
        /// </summary>
        public async Task<string> GenerateHtmlUriFromPublication(Publication publication, string name = null)
        {
            try
            {
                string _fileName = string.IsNullOrEmpty(name) ? Guid.NewGuid() + ".html" : name;
                // The upload address comes from the storage service for this file name and the
                // "html" kind, before any markup is built; a failure here aborts the whole method.
                Uri uri = await storageService.GetSasUriForStorageFile(_fileName, "html");
                // A missing MediaImageData or a null or empty WideImageUri both become "", so the
                // img tag always gets a string source.
                var _imagemMain = string.IsNullOrEmpty(publication.MediaImageData?.WideImageUri) ? "" : publication.MediaImageData?.WideImageUri;

                // Collects the optional info panels as fieldsets. It stays empty when there are no
                // characteristics and no DataItem, and in that case the panel wrapper below is
                // omitted.
                string _structuralInformation = "";
                if (!string.IsNullOrEmpty(publication.DataItem?.Description?.Characteristics))
                {
                    _structuralInformation += @"<fieldset>";
                    _structuralInformation += @"<legend>Caracteristicas </legend>";
                    // Encoding runs before each carriage return is replaced, so the inserted br
                    // tags are not escaped; reversing the order would show them as literal text.
                    _structuralInformation += HtmlText(publication.DataItem?.Description?.Characteristics).Replace("\r", "<br/>");
                    _structuralInformation += @"</fieldset>";
                }

                if (publication.DataItem != null)
                {
                    // Exact, case-sensitive match on the type string. Any other type adds no
                    // type-specific panel, but the address and price panels below still apply.
                    switch (publication.DataItem.Type)
                    {
                        case "Event":
                            _structuralInformation += @"<br/>";
                            _structuralInformation += @"<fieldset>";
                            // Comparing with true turns a null from the conditional chain into
                            // false. The legend and the date line are written only when
                            // EventDateTime has a value, while the empty fieldset is emitted
                            // either way.
                            _structuralInformation += publication.DataItem?.Event?.EventDateTime.HasValue == true ? "<legend>" + HtmlText(publication.DataItem.Event?.DayNumber) + " / " + HtmlText(publication.DataItem.Event?.EventDateTime) + "</legend>" : "";
                            _structuralInformation += publication.DataItem?.Event?.EventDateTime.HasValue == true ? HtmlText(publication.DataItem.Event?.EventDateTime) + "</br>" : "";
                            _structuralInformation += @"</fieldset>";
                            break;
                        case "Product":
                            #region Product
                            _structuralInformation += @"<br/>";
                            _structuralInformation += @"<fieldset>";
                            _structuralInformation += @"<legend>Informações do produto </legend>";
                            _structuralInformation += @"<ul>";

                            // Product is dereferenced without a null check, so a "Product" item
                            // without Product data throws and the method returns null. Each list
                            // entry is written only when its text is non-empty.
                            if (!string.IsNullOrEmpty(publication.DataItem.Product.Group))
                                _structuralInformation += @"<li> Grupo: " + HtmlText(publication.DataItem.Product.Group) + "</li>";

                            if (!string.IsNullOrEmpty(publication.DataItem.Product.SubGroup))
                                _structuralInformation += @"<li> Subgrupo: " + HtmlText(publication.DataItem.Product.SubGroup) + "</li>";

                            if (!string.IsNullOrEmpty(publication.DataItem.Product.Mark))
                                _structuralInformation += @"<li> Marca: " + HtmlText(publication.DataItem.Product.Mark) + "</li>";

                            if (!string.IsNullOrEmpty(publication.DataItem.Product.MarkLine))
                                _structuralInformation += @"<li> Linha: " + HtmlText(publication.DataItem.Product.MarkLine) + "</li>";

                            if (!string.IsNullOrEmpty(publication.DataItem.Product.Unity))
                                _structuralInformation += @"<li> Unidade: " + HtmlText(publication.DataItem.Product.Unity) + "</li>";

                            _structuralInformation += @"</ul>";
                            _structuralInformation += @"</fieldset>";
                            #endregion
                            break;

                        case "Vehicle":
                            #region Vehicle
                            _structuralInformation += @"<br/>";
                            _structuralInformation += @"<fieldset>";
                            _structuralInformation += @"<legend>Informações do veículo </legend>";
                            _structuralInformation += @"<ul>";

                            // Same pattern as the product panel: Vehicle must be present for a
                            // "Vehicle" item, and empty text fields are left out of the list.
                            if (!string.IsNullOrEmpty(publication.DataItem.Vehicle.Brand))
                                _structuralInformation += @"<li> Marca: " + HtmlText(publication.DataItem.Vehicle.Brand) + "</li>";

                            if (!string.IsNullOrEmpty(publication.DataItem.Vehicle.Color))
                                _structuralInformation += @"<li> Cor: " + HtmlText(publication.DataItem.Vehicle.Color) + "</li>";

                            if (!string.IsNullOrEmpty(publication.DataItem.Vehicle.Family))
                                _structuralInformation += @"<li> Família: " + HtmlText(publication.DataItem.Vehicle.Family) + "</li>";

                            if (!string.IsNullOrEmpty(publication.DataItem.Vehicle.Frame))
                                _structuralInformation += @"<li> Chassi: " + HtmlText(publication.DataItem.Vehicle.Frame) + "</li>";

                            // These three fields are compared with null instead of IsNullOrEmpty,
                            // and HtmlText renders them through ToString.
                            if (publication.DataItem.Vehicle.FuelType != null)
                                _structuralInformation += @"<li> Tipo de combustível: " + HtmlText(publication.DataItem.Vehicle.FuelType) + "</li>";

                            if (publication.DataItem.Vehicle.GearBoxType != null)
                                _structuralInformation += @"<li> Câmbio: " + HtmlText(publication.DataItem.Vehicle.GearBoxType) + "</li>";

                            if (!string.IsNullOrEmpty(publication.DataItem.Vehicle.Model))
                                _structuralInformation += @"<li> Modelo: " + HtmlText(publication.DataItem.Vehicle.Model) + "</li>";

                            if (!string.IsNullOrEmpty(publication.DataItem.Vehicle.ModelReference))
                                _structuralInformation += @"<li> Modelo de referência: " + HtmlText(publication.DataItem.Vehicle.ModelReference) + "</li>";

                            if (!string.IsNullOrEmpty(publication.DataItem.Vehicle.NumberOfDors))
                                _structuralInformation += @"<li> Número de cores: " + HtmlText(publication.DataItem.Vehicle.NumberOfDors) + "</li>";

                            if (publication.DataItem.Vehicle.Odometer != null)
                                _structuralInformation += @"<li> Odómetro: " + HtmlText(publication.DataItem.Vehicle.Odometer) + "</li>";

                            if (!string.IsNullOrEmpty(publication.DataItem.Vehicle.Plate))
                                _structuralInformation += @"<li> Chapa: " + HtmlText(publication.DataItem.Vehicle.Plate) + "</li>";

                            if (!string.IsNullOrEmpty(publication.DataItem.Vehicle.Renavam))
                                _structuralInformation += @"<li> Renavam: " + HtmlText(publication.DataItem.Vehicle.Renavam) + "</li>";

                            if (!string.IsNullOrEmpty(publication.DataItem.Vehicle.YearModel))
                                _structuralInformation += @"<li> Ano: " + HtmlText(publication.DataItem.Vehicle.YearModel) + "</li>";

                            if (!string.IsNullOrEmpty(publication.DataItem.Vehicle.YearManufacture))
                                _structuralInformation += @"<li> Ano de fabricação: " + HtmlText(publication.DataItem.Vehicle.YearManufacture) + "</li>";

                            _structuralInformation += @"</ul>";
                            _structuralInformation += @"</fieldset>";
                            #endregion
                            break;
                    }

                    // The address panel depends only on FullAddress being non-empty. Each part is
                    // encoded separately and a null part becomes "". For example, a missing Number
                    // yields the street followed by ", " and then " | ".
                    if (!string.IsNullOrEmpty(publication.DataItem?.Location?.LocationAsAddress.FullAddress))
                    {
                        var _address = publication.DataItem?.Location?.LocationAsAddress;
                        _structuralInformation += @"<br/>";
                        _structuralInformation += @"<fieldset>";
                        _structuralInformation += @"<legend>Endereço </legend>";
                        _structuralInformation += HtmlText(_address.AddressLine1) + " " + HtmlText(_address.AddressLine2) + ", " + HtmlText(_address.Number)
                                                    + " | " + HtmlText(_address.District) + " <br/> " + HtmlText(_address.City) + " - " + HtmlText(_address.StateProvince)
                                                    + " | " + HtmlText(_address.Country) + "<br/>CEP: " + HtmlText(_address.PostalCode);
                        _structuralInformation += @"</fieldset>";
                    }

                    // The price panel needs both a Price object and PriceVisible set to true; a
                    // hidden price leaves no trace in the page.
                    if (publication.DataItem.Price != null && publication.DataItem.Price.PriceVisible == true)
                    {
                        _structuralInformation += @"<br/>";
                        _structuralInformation += @"<fieldset>";
                        _structuralInformation += @"<legend>Preço </legend>";
                        _structuralInformation += @"<ul>";
                        _structuralInformation += @"<li> R$ " + HtmlText(publication.DataItem.Price.FinalPrice) + "</li>";
                        _structuralInformation += @"</ul>";
                        _structuralInformation += @"</fieldset>";
                    }
                }

                // Page head and main section. Each interpolated value passes through HtmlText, and
                // the page title is the application name, " - " and the publication title. Body
                // line breaks use the same encode-then-replace order as the characteristics.
                string _html = @"
                <!DOCTYPE html>
                <html lang='pt-br' xmlns='http://www.w3.org/1999/xhtml'>
                <!--[if lt IE 7]>      <html class='no-js lt-ie9 lt-ie8 lt-ie7'> <![endif]-->
                <!--[if IE 7]>         <html class='no-js lt-ie9 lt-ie8'> <![endif]-->
                <!--[if IE 8]>         <html class='no-js lt-ie9'> <![endif]-->
                <!--[if gt IE 8]><!--> <html class='no-js'> <!--<![endif]-->
	                <head>
	                <meta charset='utf-8'>
	                <meta http-equiv='X-UA-Compatible' content='IE=edge'>
	                <title>" + HtmlText(ApplicationService.CurrentApplication.Name) + " - " + HtmlText(publication.Description?.Title) + @"</title>
	                <meta name='viewport' content='width=device-width, initial-scale=1'>

	                <!-- <link href='http://fonts.googleapis.com/css?family=Roboto:300,400,700' rel='stylesheet' type='text/css'> -->
	                <link rel='stylesheet' href='https://assets-host.example/customization/style.min.css'>
	                <script src='https://assets-host.example/customization/modernizr-2.6.2.min.js'></script>
	                <!-- FOR IE9 below -->
	                <!--[if lt IE 9]>
	                <script src='js/respond.min.js'></script>
	                <![endif]-->

	                </head>
	                <body>

                    <!-- The Modal -->
                    <div id='myModal' class='modal'>

                      <!--The Close Button -->
                      <span class='close' onclick='document.getElementById('myModal').style.display='none''>&times;</span>

                      <!-- Modal Content(The Image) -->
                      <img class='modal-content' id='img01'>

                      <!-- Modal Caption(Image Text) -->
                      <div id='caption'></div>

                    </div>

                    <div id='fh5co-main'>
			            <div class='animate-box fh5co-product-2'>
				            <div class='fh5co-half-left'>
                            <img id='myImg' style='width:100%; height:100%;' src='" + HtmlText(_imagemMain)
                            + @"'/>

                                </div>
				                <div class='fh5co-half-rigth'>
					                <h2>" + HtmlText(publication.Description?.Title) + "<br/>"
                                          + "<small>" + HtmlText(publication.Description?.SubTitle) + "</small>" + @"</h2>
					                <p>" + HtmlText(publication.Description?.Body).Replace("\r", "<br/>") + @"</p>
				                </div>
			                    </div>
                                ";

                // The panels are wrapped in the testimonial container only when at least one was
                // produced.
                if (!string.IsNullOrEmpty(_structuralInformation))
                {
                    _html += @"<div id='fh5co-testimonial'><div class='container'><div class='row'><p>"
                     + _structuralInformation + "</p></div></div></div>";
                }

                // Closes the main section and adds the footer, styles and scripts. The creation
                // time is the device's local DateTime.Now in its default string form, taken when
                // the page is generated.
                _html +=
                        @"
                </div>
		            <footer role='contentinfo' id='fh5co-footer'>
			            <a href='#' class='fh5co-arrow fh5co-gotop footer-box'>▲</a>
			            <div class='container'>
				            <div class='row'>

					            <div class='col-md-12 footer-box text-center'>
						            <div class='fh5co-copyright'>
						            <p>" + HtmlText(ApplicationService.CurrentApplication.Name) + @" <br/>
							            Criado em " + DateTime.Now + @" com <a href='https://studio-site.example/' target='_blank'>studio-site.example</a></p>
						            </div>
					            </div>
					
				            </div>
			            </div>
		            </footer>

                    <style>
                        #fh5co-testimonial {
                                padding:1em;
                            }

                        .fh5co-half-left {
                                padding:1em;
                                width:55%;
                                font-size:20px;
                                line-height:38px;
                                background-color:#f7f7f7;
                            }

                        .fh5co-half-rigth {
                                padding:1em;
                                width:45%;
                                font-size:20px;
                                line-height:38px;
                                background-color:#f7f7f7;
                        }

                        @media only screen and (max-width: 768px) {
                            /* For mobile phones: */
                            .fh5co-half-left {
                                width: 100%;
                                height:50%;
                                }

                            .fh5co-half-rigth {
                                width: 100%;
                                }
                            }


                            /* Style the Image Used to Trigger the Modal */
                            img {
                                border-radius: 5px;
                                cursor: pointer;
                                transition: 0.3s;
                            }

                            img:hover {opacity: 0.7;}

                            /* The Modal (background) */
                            .modal {
                                display: none; /* Hidden by default */
                                position: fixed; /* Stay in place */
                                z-index: 1; /* Sit on top */
                                padding-top: 100px; /* Location of the box */
                                left: 0;
                                top: 0;
                                width: 100%; /* Full width */
                                height: 100%; /* Full height */
                                overflow: auto; /* Enable scroll if needed */
                                background-color: rgb(0,0,0); /* Fallback color */
                                background-color: rgba(0,0,0,0.9); /* Black w/ opacity */
                            }

                            /* Modal Content (Image) */
                            .modal-content {
                                margin: auto;
                                display: block;
                                width: 80%;
                                max-width: 700px;
                            }

                            /* Caption of Modal Image (Image Text) - Same Width as the Image */
                            #caption {
                                margin: auto;
                                display: block;
                                width: 80%;
                                max-width: 700px;
                                text-align: center;
                                color: #ccc;
                                padding: 10px 0;
                                height: 150px;
                            }

                            /* Add Animation - Zoom in the Modal */
                            .modal-content, #caption { 
                                -webkit-animation-name: zoom;
                                -webkit-animation-duration: 0.6s;
                                animation-name: zoom;
                                animation-duration: 0.6s;
                            }

                            @-webkit-keyframes zoom {
                                from {-webkit-transform:scale(0)} 
                                to {-webkit-transform:scale(1)}
                            }

                            @keyframes zoom {
                                from {transform:scale(0)} 
                                to {transform:scale(1)}
                            }

                            /* The Close Button */
                            .close {
                                position: absolute;
                                top: 15px;
                                right: 35px;
                                color: #f1f1f1;
                                font-size: 40px;
                                font-weight: bold;
                                transition: 0.3s;
                            }

                            .close:hover,
                            .close:focus {
                                color: #bbb;
                                text-decoration: none;
                                cursor: pointer;
                            }

                            /* 100% Image Width on Smaller Screens */
                            @media only screen and (max-width: 700px){
                                .modal-content {
                                    width: 100%;
                                }
                            }

                    </style>

                    <script>

                        // Get the modal
                        var modal = document.getElementById('myModal');

                        // Get the image and insert it inside the modal - use its 'alt' text as a caption
                        var img = document.getElementById('myImg');
                        var modalImg = document.getElementById('img01');
                        var captionText = document.getElementById('caption');

                        img.onclick = function(){
                            modal.style.display = 'block';
                            modalImg.src = this.src;
                            captionText.innerHTML = this.alt;
                        }

                        // Get the <span> element that closes the modal
                        var span = document.getElementsByClassName('close')[0];

                        // When the user clicks on <span> (x), close the modal
                        span.onclick = function() {
                            modal.style.display = 'none';
                        }

                    </script>


		            <script src='https://assets-host.example/customization/script.js'></script>

	                </body>
                </html>
                ";

                // The page is encoded as UTF-8 to match its charset meta tag and is uploaded
                // through the address obtained at the start.
                var blob = await StorageExtensions.UploadToBlobHtml(new MemoryStream(Encoding.UTF8.GetBytes(_html)), uri);

                // The result is the uploaded blob's absolute URI, which CreatePublication stores
                // as HtmlUri.
                return blob.Uri.AbsoluteUri;

            }
            catch (Exception exc)
            {
                await DialogExceptionService.Show(exc);
            }
            // Reached only after the catch, so null always means an error dialog has already been
            // shown.
            return null;
        }

        #region [.Properties.]

        /// <summary>
        /// The expression body builds a new command each time the property is read. The async
        /// lambda runs CreatePublication, which handles its own exceptions.
        /// </summary>
        public RelayCommand CreatePublicationCommand => new RelayCommand(async () => await CreatePublication(), false);
        public RelayCommand SelectImageCommand => new RelayCommand(async () => await SelectImage(), false);

        /// <summary>
        /// Draft being edited; it is replaced by a new instance in ResetProps and filled further by
        /// CreatePublication. Set in the setter notifies bindings of each replacement.
        /// </summary>
        Publication _publicationToCreate;
        public Publication PublicationToCreate
        {
            get { return _publicationToCreate; }
            set { Set(ref _publicationToCreate, value); }
        }

        /// <summary>
        /// Chosen photo; its Path is what CreatePublication uploads. Null means nothing has been
        /// selected since the last reset.
        /// </summary>
        MediaFile _photoToUpload;
        public MediaFile PhotoToUpload
        {
            get { return _photoToUpload; }
            set { Set(ref _photoToUpload, value); }
        }

        /// <summary>
        /// Holds the last message set by ValidatePublication; neither ResetProps nor a successful
        /// validation clears it.
        /// </summary>
        string _errorMessage;
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { Set(ref _errorMessage, value); }
        }

        #endregion

        #region [.Common.]

        /// <summary>
        /// Starts a new draft with no photo. Every navigation to the page passes through here, so
        /// an old Publication instance is never reused.
        /// </summary>
        private void ResetProps()
        {
            PublicationToCreate = new Publication();
            PhotoToUpload = null;
        }

        /// <summary>
        /// Turns any value into HTML-safe text, with null becoming "" and other values going
        /// through ToString. For example, "&lt;b&gt;A&amp;B&lt;/b&gt;" becomes
        /// "&amp;lt;b&amp;gt;A&amp;amp;B&amp;lt;/b&amp;gt;". This is what keeps user text from
        /// changing the page's markup.
        /// </summary>
        private static string HtmlText(object value)
        {
            return value == null ? "" : WebUtility.HtmlEncode(value.ToString());
        }
        #endregion
    }
}
