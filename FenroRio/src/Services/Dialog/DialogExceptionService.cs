using System;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace FenroRio.Services.Dialog
{
    public static class DialogExceptionService
    {
        /// <summary>
        /// Shows the error's message in an alert on the main thread. Never throws.
        /// </summary>
        public static async Task Show(Exception ex)
        {
            try
            {
                Console.Error.WriteLine(ex);
                var message = ex?.GetBaseException().Message;
                await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() => UserDialogs.Instance.AlertAsync(string.IsNullOrWhiteSpace(message) ? "Ocorreu um erro inesperado." : message, "Ops!"));
            }
            catch (Exception)
            {
            }
        }
    }
}
