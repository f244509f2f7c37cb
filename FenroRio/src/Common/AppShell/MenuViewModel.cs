/*
 * Exposes MenuListData's static TopItems to the menu page and raises the change notifications the
 * view needs. Because the property only forwards to static state, a list rebuilt elsewhere appears
 * on screen after UpdateMenu is called. UpdateNotificationSubTitle writes a count into the
 * notification entry and refreshes its row. NavigateToConfigPageCommand sends a logged-in user to
 * the user page and otherwise starts the prelaunch setup.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Command;
using FenroRio.ViewModels.Base;
using FenroRio.Views;

namespace FenroRio.Common.AppShell
{
    public class MenuViewModel : FenroRioViewModelBase
    {
        public void UpdateNotificationSubTitle(int notificationsCount)
        {
            var notificationItem = MenuListData.TopItems.Where(x => x.Tag == NavMenuTag.notification).FirstOrDefault();
            if (notificationItem != null)
            {
                // Example: 3 gives "(3)", and 0 clears the subtitle.
                notificationItem.SubTitle = notificationsCount == 0 ? string.Empty : "(" + notificationsCount + ")";
                // SubTitle raises no change of its own, so removing and reinserting the item at
                // the same index makes the list redraw that row.
                var index = TopItems.IndexOf(notificationItem);
                TopItems.Remove(notificationItem);
                TopItems.Insert(index, notificationItem);
                RaisePropertyChanged(() => TopItems);
            }
        }

        public void UpdateMenu()
        {
            RaisePropertyChanged(() => TopItems);
        }

        /// <summary>
        /// Each read builds a new RelayCommand.
        /// </summary>
        public RelayCommand NavigateToConfigPageCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Both branches go through RequireAuthentication with true.
                    if(CurrentApplicationUser != null)
                    {
                        RequireAuthentication(async () => 
                            await NavigationService.NavigateAsync(
                                        new ApplicationUserPage(),
                                        withoutNavigation: true
                                        ), 
                                        true);
                    }
                    else
                    {
                        RequireAuthentication(async () => await App.Current.ConfigurePrelaunchPhase(), true);
                    }
                },
                false);
            }
        }

        public ObservableCollection<NavMenuItem> TopItems
        { 
            get
            {
                return MenuListData.TopItems;
            }
            set
            {
                MenuListData.TopItems = value;
            }
        }

        public MenuViewModel()
        {
        }
    }
}
