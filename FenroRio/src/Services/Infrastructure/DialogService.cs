using FenroRio.Services.Infrastructure;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Views;

[assembly: Dependency(typeof(DialogService))]
namespace FenroRio.Services.Infrastructure
{
    /// <summary>
    /// Dialog service.
    /// </summary>
    public class DialogService : IDialogServiceExt
    {
        /// <summary>
        /// Set only by Initialize; every method below dereferences it, so calling any of them
        /// before Initialize throws a NullReferenceException.
        /// </summary>
        private Page _dialogPage;
        /// <summary>
        /// Inicializa la página actual sobre la cual se mostrarán los DialogService.
        /// </summary>
        /// <param name="dialogPage">Página base sobre la cual se mostrarán los DialogService.</param>
        public void Initialize(Page dialogPage)
        {
            // Replaces any earlier page, so dialogs follow whichever page was passed last; call
            // again when the root page changes.
            _dialogPage = dialogPage;

        }

        /// <summary>
        /// Muestra error
        /// </summary>
        /// <param name="message">Mensaje de error</param>
        /// <param name="title">Titulo</param>
        /// <param name="buttonText">Texto de botón</param>
        /// <param name="afterHideCallback">Callback</param>
        public async Task ShowError(string message, string title, string buttonText, Action afterHideCallback)
        {
            await _dialogPage.DisplayAlert(title, message, buttonText);
            // Runs only after the alert is dismissed, because DisplayAlert's task completes when
            // the user taps the button.
            afterHideCallback?.Invoke();
        }

        /// <summary>
        /// Muestra error
        /// </summary>
        /// <param name="error">Excepción</param>
        /// <param name="title">Título</param>
        /// <param name="buttonText">Texto de botón</param>
        /// <param name="afterHideCallback">Callback</param>
        public async Task ShowError(Exception error, string title, string buttonText, Action afterHideCallback = null)
        {
            // Only the exception's Message is shown; a null error throws here before any alert
            // appears.
            await _dialogPage.DisplayAlert(title, error.Message, buttonText);
            afterHideCallback?.Invoke();
        }

        /// <summary>
        /// Muestra el mensaje dado.
        /// </summary>
        /// <param name="message">Mensaje</param>
        /// <param name="title">Titulo</param>
        public async Task ShowMessage(string message, string title)
        {
            await _dialogPage.DisplayAlert(title, message, "OK");

        }

        /// <summary>
        /// Muestra el mensaje dado con el texto de confirmación y callback luego de aceptar.
        /// </summary>
        /// <param name="message">Mensaje</param>
        /// <param name="title">Título</param>
        /// <param name="buttonText">Texto del botón.</param>
        /// <param name="afterHideCallback">Callback que se produce luego de ocultar el dialogo.</param>
        public async Task ShowMessage(string message, string title, string buttonText,
            Action afterHideCallback)
        {
            await _dialogPage.DisplayAlert(title, message, buttonText);
            afterHideCallback?.Invoke();

        }

        /// <summary>
        /// Muestra mensaje, botones de confirmación y se llama el callback luego de aceptar.
        /// </summary>
        /// <param name="message">Mensaje</param>
        /// <param name="title">Título</param>
        /// <param name="buttonConfirmText">Texto del botón de confirmacion.</param>
        /// <param name="buttonCancelText">Texto del botón cancelar.</param>
        /// <param name="afterHideCallback">Callback.</param>
        public async Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback)
        {
            // True when the confirm button is tapped, false for cancel or back.
            bool answer = await _dialogPage.DisplayAlert(title, message, buttonConfirmText, buttonCancelText);
            // The callback and the returned value carry the same answer, so callers can use either
            // style.
            afterHideCallback?.Invoke(answer);

            return answer;
        }

        /// <summary>
        /// Muestra un mensaje
        /// </summary>
        /// <param name="message">Mensaje a mostrar</param>
        /// <param name="title">Título</param>
        public async Task ShowMessageBox(string message, string title)
        {
            await _dialogPage.DisplayAlert(title, message, "OK");
        }

        /// <summary>
        /// Selección en formato de lista de eleccion.
        /// </summary>
        /// <param name="title">Título.</param>
        /// <param name="cancel">Cancelar.</param>
        /// <param name="destruction">Destrucción.</param>
        /// <param name="buttons">Buttons.</param>
        public async Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            // Returns the tapped button's text, or the cancel or destruction text; callers compare
            // against the strings they passed in.
            return await _dialogPage.DisplayActionSheet(title, cancel, destruction, buttons);
        }
    }
}
