/*
 * Manages a user's notifications under ApplicationUserNotifications, expanding each one's
 * Notification. The listing pages 10 at a time scoped to the user, and single reads return null on
 * a 404.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;

namespace FenroRio.Services.Notification
{
    using FenroRio.Core.Data.Commands;
    using FenroRio.Core.Data.DataModels;

    public class NotificationService : EntityService<ApplicationUserNotification>
    {
        public NotificationService(FenroRioServiceClient client) : base(client, "ApplicationUserNotifications", "Notification")
        {
        }

        public Task<List<ApplicationUserNotification>> GetUserNotificationsByUserId(string userId, Expression<Func<ApplicationUserNotification, bool>> filter = null, int skip = 0, int take = 10)
            => Query(filter, skip: skip, take: take, scope: ("ApplicationUserId", userId));

        public Task<ApplicationUserNotification> GetUserNotificationById(string id) => Get(id);

        /// <summary>
        /// Posts with no body to the item's MarkAsRead action.
        /// </summary>
        public Task MarkUserNotificationAsRead(string id) => Invoke<object>(HttpMethod.Post, Uri.EscapeDataString(id ?? "") + "/MarkAsRead");

        /// <summary>
        /// Posts the user id as the body of the set-wide MarkAllAsRead action.
        /// </summary>
        public Task MarkAllUserNotificationAsRead(string userId) => Invoke<object>(HttpMethod.Post, "MarkAllAsRead", new { UserId = userId });

        /// <summary>
        /// Goes around the entity set and posts straight to the Notifications/Send route.
        /// </summary>
        public Task Create(FenroRioCreateNotificationCommand cmd) => Client.Send<object>(HttpMethod.Post, "Notifications/Send", cmd);
    }
}
