/*
 * Three services over the application users, user groups and interaction ratings resources. Each
 * method forwards to a base helper, passing a scope pair, a command id or a named action.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace FenroRio.Services.ApplicationUserService
{
    using FenroRio.Core.Data.Commands;
    using FenroRio.Core.Data.DataModels;

    public class ApplicationUserService : EntityService<ApplicationUser>
    {
        public ApplicationUserService(FenroRioServiceClient client) : base(client, "ApplicationUsers")
        {
        }

        /// <summary>
        /// The command's own Id is the key for the update.
        /// </summary>
        public Task<ApplicationUser> Update(UpdateApplicationUserCommand cmd) => Update(cmd.Id, cmd);

        public Task<List<ApplicationUser>> GetAllByApplicationId(string applicationId) => Query(scope: ("ApplicationId", applicationId));
    }

    public class ApplicationUserGroupService : EntityService<ApplicationUserGroup>
    {
        public ApplicationUserGroupService(FenroRioServiceClient client) : base(client, "ApplicationUserGroups")
        {
        }

        public Task<List<ApplicationUserGroup>> GetAllByApplicationId(string applicationId) => Query(scope: ("ApplicationId", applicationId));

        /// <summary>
        /// Only this group call is wrapped by NullIfNotFound. The two actions below pass their raw
        /// result through as an untyped Task.
        /// </summary>
        public Task<ApplicationUserGroup> AddUserToGroup(ApplicationUserGroupManageCommand cmd) => NullIfNotFound(Invoke<ApplicationUserGroup>(HttpMethod.Post, "AddUser", cmd));

        /// <summary>
        /// The result is typed as object and dropped by the Task return, so callers learn only
        /// whether the call completed or threw.
        /// </summary>
        public Task AddUsersInMultipleGroups(ApplicationUserGroupManageCommand cmd) => Invoke<object>(HttpMethod.Post, "AddUsersInGroups", cmd);

        public Task AddDataItemToGroup(ApplicationUserGroupManageCommand cmd) => Invoke<object>(HttpMethod.Post, "AddDataItem", cmd);
    }

    public class ApplicationUserInteractionRatingService : EntityService<ApplicationUserInteractionRating>
    {
        public ApplicationUserInteractionRatingService(FenroRioServiceClient client) : base(client, "ApplicationUserInteractionRatings")
        {
        }

        /// <summary>
        /// The caller's filter is passed together with the DataStoreId scope. Paging defaults to
        /// skip 0 and take 100.
        /// </summary>
        public Task<List<ApplicationUserInteractionRating>> GetAllByDataStoreId(string dataStoreId, Expression<Func<ApplicationUserInteractionRating, bool>> filter = null, int skip = 0, int take = 100)
            => Query(filter, skip: skip, take: take, scope: ("DataStoreId", dataStoreId));

        public Task<ApplicationUserInteractionRating> Create(ApplicationUserInteractionRatingCreateCommand cmd) => Post(cmd);

        public Task<ApplicationUserInteractionRating> Update(ApplicationUserInteractionRatingUpdateCommand cmd) => Update(cmd.Id, cmd);

        /// <summary>
        /// There is no body, and paging goes in as query parameters. A null response becomes an
        /// empty list.
        /// </summary>
        public async Task<List<DataItemRatingPresentation>> GetAllDataItemRatingByDataStoreId(string dataStoreId, int skip, int take)
            => await Invoke<List<DataItemRatingPresentation>>(HttpMethod.Get, "DataItemRatings", null, Param("dataStoreId", dataStoreId), Param("skip", skip), Param("take", take)) ?? new List<DataItemRatingPresentation>();
    }
}
