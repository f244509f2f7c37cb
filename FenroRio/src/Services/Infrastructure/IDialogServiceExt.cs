/*
 * Extends MvvmLight's dialog service with a host-page setup call, needed before any dialog, and
 * action sheets.
 */
using GalaSoft.MvvmLight.Views;
using System.Threading.Tasks;

namespace FenroRio.Services.Infrastructure
{
    public interface IDialogServiceExt: IDialogService
    {
        void Initialize(Xamarin.Forms.Page dialogPage);
        Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons);
    }
}
