/*
 * Shows one user notification: it loads the notification by id into SelectedNotification for
 * binding, then marks it as read. A static NotificationData holds the id of a notification waiting
 * to be opened. NavigateToNotificationDetailIfAny consumes that id: it reloads the detail page if
 * that page is already on screen, otherwise it hands the id to
 * NotificationsViewModel.NavigateToType, and it clears the id afterwards. On navigation,
 * OnNavigatingToAsync clears the previous notification before OnNavigatedToAsync loads the one
 * named by the string parameter.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Mvvm;
using FenroRio.Services;
using FenroRio.Services.Dialog;
using FenroRio.Services.Notification;
using FenroRio.Views;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace FenroRio.ViewModels
{
    public class NotificationDetailViewModel : AppViewModelBase
    {
        /// <summary>
        /// Static, so every instance and the static navigation helper share one pending id.
        /// </summary>
        public static FenroRio.Helpers.NotificationData NotificationData { get; set; } = new FenroRio.Helpers.NotificationData();

        private ApplicationUserNotification _selectedNotification;
        public ApplicationUserNotification SelectedNotification
        {
            get => _selectedNotification; set
            {
                Set(ref _selectedNotification, value);
            }
        }


        private FenroRioServiceClient FenroRioServiceClient { get;  set; }
        private NotificationService NotificationService { get; set; }

        public NotificationDetailViewModel(FenroRioServiceClient _dornerexServiceClient, NotificationService _notificationService)
        {
            NotificationService = _notificationService;
        }

        public static async Task NavigateToNotificationDetailIfAny()
        {
            try
            {
                var vm = App.Resolve<NotificationDetailViewModel>();
                var notificationsVm = App.Resolve<NotificationsViewModel>();
                // If the detail page is already current, its view model reloads with the new id
                // instead of pushing a second detail page.
                if (vm.NavigationService.CurrentPage.GetType() == typeof(NotificationDetailPage))
                {
                    await vm.LoadData(NotificationData.Id);
                    return;
                }

                await notificationsVm.NavigateToType(NotificationData.Id);
            }
            catch (Exception)
            {

            }
            finally
            {
                // Runs after success, failure or the early return, so the same pending id is never
                // opened twice.
                NotificationData.Id = null;
            }
        }

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // The parameter must be a string id. A null id still reaches LoadData and the service
            // call.
            await this.LoadData((string)parameter);
        }

        public override async Task OnNavigatingToAsync(object parameter, NavigationMode mode)
        {
            this.ResetProps();
        }
        private async Task LoadData(string notificationId)
        {
            try
            {
                this.SetIsLoading(true, "Carregando conteúdo da notificação");

                this.SelectedNotification =
                    await this.NotificationService.GetUserNotificationById(notificationId);

                // Reached only after the fetch succeeds. If GetUserNotificationById throws, the
                // notification is not marked read and the error dialog is shown.
                await this.NotificationService.MarkUserNotificationAsRead(notificationId);

            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
            finally
            {
                SetIsLoading(false, "");
            }
        }
        private void ResetProps()
        {
            this.SelectedNotification = null;
        }
    }
}
