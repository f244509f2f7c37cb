/*
 * Lists the current user's notifications, newest first, and routes a chosen notification to the
 * screen for its type. LoadData wraps LoadNotifications with the IsBusy flag and an error dialog;
 * it runs when the page is navigated to and again when it is left. NavigateToType fetches one
 * notification. It sends System or untyped notifications through
 * NavigateToNotificationDetailCommand to the detail page, and Publication notifications to the
 * publication detail, then marks the notification read. MarkAllAsReadCommand asks for
 * confirmation, marks everything read for the current user and reloads the list.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Dialog;
using FenroRio.Services.Notification;
using FenroRio.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenroRio.ViewModels.Base;
using Acr.UserDialogs;
using Naylah.Xamarin.Services.NavigationService;

namespace FenroRio.ViewModels
{
    public class NotificationsViewModel : FenroRioViewModelBase
    {
        #region Properties
        /// <summary>
        /// Null until the first navigation. OnNavigatingToAsync replaces it with an empty list, so
        /// bindings see an empty list while the load runs.
        /// </summary>
        private List<ApplicationUserNotification> _notificationsList = null;
        public List<ApplicationUserNotification> NotificationsList
        {
            get => _notificationsList; set
            {
                Set(ref _notificationsList, value);
            }
        }


        private NotificationService NotificationService { get; set; }
        #endregion
        public NotificationsViewModel(NotificationService _notificationService)
        {
            NotificationService = _notificationService;
        }

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            await this.LoadData();

        }
        public override async Task OnNavigatingToAsync(object parameter, NavigationMode mode)
        {
            this.ResetProps();
        }
        public override async Task OnNavigatedFromAsync()
        {
            // The list is loaded again when leaving the page, with the same busy flag and error
            // handling as on arrival.
            await LoadData();
        }
        private async Task LoadData()
        {
            try
            {
                IsBusy = true;

                await this.LoadNotifications();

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
        public async Task LoadNotifications()
        {
            // Uses the current account's user id with the fixed arguments null, 0 and 10. Ordering
            // is done locally by CreatedAt, descending.
            var notifications = await NotificationService
            .GetUserNotificationsByUserId(this.AccountService.CurrentAccount.User.Id, null, 0, 10);

            // A null result leaves the previous NotificationsList in place rather than clearing
            // it.
            if (notifications != null)
            {
                this.NotificationsList = notifications
                    .OrderByDescending(x => x.CreatedAt).ToList();
            }
        }

        private async Task GoToNotificationDetail(string notificationId)
        {
            try
            {
                // With no id, the list is reloaded and the first entry, the newest by CreatedAt,
                // is opened. If the list is empty the id stays null and the detail page is still
                // opened with null.
                if (string.IsNullOrEmpty(notificationId))
                {
                    await LoadNotifications();
                    notificationId = this.NotificationsList?.FirstOrDefault()?.Id;
                }

                await this.NavigationService.NavigateAsync(new NotificationDetailPage(), notificationId); ;
            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
        }

        public async Task NavigateToType(string notificationId)
        {
            try
            {
                // The loading dialog is hidden in finally, which also covers the early return
                // after the detail navigation.
                this.UserDialogService.ShowLoading("Aguarde...");

                var notification =
                    await NotificationService.GetUserNotificationById(notificationId);

                // A null notification throws a NullReferenceException here, which is shown through
                // DialogExceptionService. Null or System types return early, so the mark-as-read
                // call below is skipped on that path; the detail page's own load marks the
                // notification read instead.
                if (notification.Notification.Type == null
                    || notification.Notification.Type == ApplicationNotificationType.System)
                {
                    // Execute starts the async lambda and returns without waiting for the
                    // navigation to finish.
                    NavigateToNotificationDetailCommand.Execute((notification)?.Id);
                    return;
                }

                // Reached only for non-null, non-System types. Publication opens the item named by
                // ParameterId. Any other type navigates nowhere but is still marked read below.
                switch (notification.Notification.Type)
                {
                    case ApplicationNotificationType.System:
                        NavigateToNotificationDetailCommand.Execute((notification)?.Id);
                        break;

                    case ApplicationNotificationType.Publication:
                        NavigateToPublicationDetailsCommand.Execute(notification?.Notification?.ParameterId);
                        break;

                    default:
                        break;
                }

                await this.NotificationService.MarkUserNotificationAsRead(notificationId);
            }
            catch (Exception e)
            {

                await DialogExceptionService.Show(e);
            }
            finally
            {
                this.UserDialogService.HideLoading();
            }
        }

        #region Commands

        /// <summary>
        /// Each read of the property builds a new RelayCommand around LoadData.
        /// </summary>
        public RelayCommand RefreshNotificationsCommand
        {
            get
            {
                return new RelayCommand(async () => await LoadData());

            }
        }
        public RelayCommand MarkAllAsReadCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    var confirmed = await this.UserDialogService
                    .ConfirmAsync("Marcar todas as notificações como lidas?",
                                    "Marcar como lido", "Sim", "Não");

                    // Answering no returns before the loading dialog is shown, so there is nothing
                    // to hide.
                    if (!confirmed)
                        return;
                    try
                    {
                        this.UserDialogService.ShowLoading("Aguarde...");

                        if (confirmed)
                        {
                            // After the server call, LoadData refreshes the list and sets IsBusy
                            // on its own, separately from the loading dialog that is still
                            // showing.
                            await this.NotificationService.MarkAllUserNotificationAsRead(
                                this.AccountService.CurrentAccount.User.Id);

                            await LoadData();
                        }
                    }
                    catch (Exception e)
                    {
                        await DialogExceptionService.Show(e);
                    }
                    finally
                    {
                        this.UserDialogService.HideLoading();
                    }

                });

            }
        }

        public RelayCommand<string> NavigateToNotificationDetailCommand
        {
            get
            {

                return new RelayCommand<string>(async (string s) =>
                {
                    await GoToNotificationDetail(s);
                });
            }

        }
        public RelayCommand<string> NavigateToPublicationDetailsCommand
        {
            get
            {
                return new RelayCommand<string>(async (string publicationId) =>
                {
                    // Null or empty publication ids are ignored without any message.
                    if (string.IsNullOrEmpty(publicationId))
                    {
                        return;
                    }
                    await PublicationDetailViewModel.OpenPublicationById(this, publicationId, null);
                });
            }

        }
        #endregion

        private void ResetProps()
        {
            this.NotificationsList = new List<ApplicationUserNotification>();
        }

    }
}
