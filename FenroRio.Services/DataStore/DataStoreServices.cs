/*
 * Four services: users linked to data items, interactions, data-store financial parameters, and
 * vaccination cards. Each forwards to the shared entity-service helpers. The data-item-user
 * queries build their scope from id pairs, adding a RelationType pair only when a relation type is
 * given.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;

namespace FenroRio.Services.DataStore
{
    using FenroRio.Core.Data.Commands;
    using FenroRio.Core.Data.Commands.DataItem;
    using FenroRio.Core.Data.DataModels;

    public class DataItemUserService : EntityService<DataItemUser>
    {
        /// <summary>
        /// Only this service passes a third base argument, here "DataItem,ApplicationUser".
        /// </summary>
        public DataItemUserService(FenroRioServiceClient client) : base(client, "DataItemUsers", "DataItem,ApplicationUser")
        {
        }

        public Task<DataItemUser> Create(DataItemUserCreateCommand cmd) => Post(cmd);

        /// <summary>
        /// An overload of Create chosen by argument type, so a list goes to CreateMany as one
        /// batch.
        /// </summary>
        public Task<List<DataItemUser>> Create(List<DataItemUserCreateCommand> commands) => CreateMany(commands);

        public Task<bool> Delete(string id) => Remove(id);

        /// <summary>
        /// Ordering is always ascending. Paging defaults to skip 0 and take 10.
        /// </summary>
        public Task<List<DataItemUser>> GetAllByApplicationUserId(string userId, Expression<Func<DataItemUser, bool>> filter = null, Expression<Func<DataItemUser, object>> orderBy = null, int skip = 0, int take = 10)
            => Query(filter, orderBy, false, skip, take, scope: ("ApplicationUserId", userId));

        /// <summary>
        /// With userId "u1", dataItemId "d1" and no relation type, the scope is two pairs. When a
        /// relation type is given, a RelationType pair is added as a third.
        /// </summary>
        public Task<List<DataItemUser>> GetAllByApplicationUserIdAndDataItemId(string userId, string dataItemId, DataItemUser.DataItemUserType? relationType = null)
            => Query(scope: Scope(("ApplicationUserId", userId), ("DataItemId", dataItemId), relationType));

        public Task<List<DataItemUser>> GetAllByDataItemId(string dataItemId, DataItemUser.DataItemUserType? relationType = null)
            => Query(scope: Scope(("DataItemId", dataItemId), relationType));

        /// <summary>
        /// Returns one or two pairs, boxing the enum value so that it fits the object slot.
        /// </summary>
        static (string, object)[] Scope((string, object) first, DataItemUser.DataItemUserType? relationType)
            => relationType.HasValue ? new[] { first, ("RelationType", (object)relationType.Value) } : new[] { first };

        /// <summary>
        /// The same rule with two leading pairs, giving two or three.
        /// </summary>
        static (string, object)[] Scope((string, object) first, (string, object) second, DataItemUser.DataItemUserType? relationType)
            => relationType.HasValue ? new[] { first, second, ("RelationType", (object)relationType.Value) } : new[] { first, second };
    }

    public class DataItemInteractionsService : EntityService<DataItemInteractions>
    {
        public DataItemInteractionsService(FenroRioServiceClient client) : base(client, "DataItemInteractions")
        {
        }

        /// <summary>
        /// The scope key is slash-separated, naming the Id under DataItemInteracted. The next
        /// method does the same under PublicationInteracted.
        /// </summary>
        public Task<List<DataItemInteractions>> GetAllByDataItemId(string id) => Query(scope: ("DataItemInteracted/Id", id));

        public Task<List<DataItemInteractions>> GetAllByPublicationId(string id) => Query(scope: ("PublicationInteracted/Id", id));

        /// <summary>
        /// The created entity is dropped by the plain Task return.
        /// </summary>
        public Task RegisterInteraction(DataItemInteractions entity) => Post(entity);

        public Task UpdateInteraction(DataItemInteractions entity) => Update(entity.Id, entity);
    }

    /// <summary>
    /// Typed on financial parameters while bound to the DataStores resource.
    /// </summary>
    public class DataStoreService : EntityService<DataStoreFinancialParameters>
    {
        public DataStoreService(FenroRioServiceClient client) : base(client, "DataStores")
        {
        }

        /// <summary>
        /// A null store id gives the path "/FinancialParameters", and the result is wrapped by
        /// NullIfNotFound.
        /// </summary>
        public Task<DataStoreFinancialParameters> GetFinancialParametersByDataStoreId(string dataStoreId)
            => NullIfNotFound(Invoke<DataStoreFinancialParameters>(HttpMethod.Get, Uri.EscapeDataString(dataStoreId ?? "") + "/FinancialParameters"));
    }

    public class VaccinationCardService : EntityService<VaccinationCard>
    {
        public VaccinationCardService(FenroRioServiceClient client) : base(client, "VaccinationCards")
        {
        }

        public Task<List<VaccinationCard>> GetAllByDataItemId(string dataItemId) => Query(scope: ("DataItemId", dataItemId));

        public Task<VaccinationCard> Create(CreateVaccinationCardCommand cmd) => Post(cmd);

        /// <summary>
        /// The command's own Id is the key for the update.
        /// </summary>
        public Task<VaccinationCard> Update(UpdateVaccinationCardCommand cmd) => Update(cmd.Id, cmd);

        public Task<bool> Delete(string id) => Remove(id);
    }
}
