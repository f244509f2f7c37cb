/*
 * Queries and saves data items through the DataItems resource, and lists media attached to a data
 * item. Most reads pass an optional filter, ordering and paging to the base Query. The rest call
 * named actions such as ByTag, Search or TimeBoxes with query parameters. One call goes to
 * Groups/WithDataItems through Client.Send, outside this resource.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;

namespace FenroRio.Services.DataItem
{
    using FenroRio.Core.Data.Commands;
    using FenroRio.Core.Data.Commands.Agenda;
    using FenroRio.Core.Data.Commands.DataItem;
    using FenroRio.Core.Data.DataModels;

    public class DataItemService : EntityService<DataItem>
    {
        public DataItemService(FenroRioServiceClient client) : base(client, "DataItems")
        {
        }

        /// <summary>
        /// The DataStoreId scope is combined with the caller's filter and order. Defaults are skip
        /// 0, take 10 and ascending.
        /// </summary>
        public Task<List<DataItem>> GetAllByDataStoreId(string dataStoreId, Expression<Func<DataItem, bool>> filter = null, Expression<Func<DataItem, object>> orderBy = null, int skip = 0, int take = 10, bool descending = false)
            => Query(filter, orderBy, descending, skip, take, scope: ("DataStoreId", dataStoreId));

        /// <summary>
        /// The tag goes as a query parameter to the ByTag action, not as a scope pair.
        /// </summary>
        public Task<List<DataItem>> GetAllByTagId(string tagId, Expression<Func<DataItem, bool>> filter = null, Expression<Func<DataItem, object>> orderBy = null, int skip = 0, int take = 10, bool descending = false)
            => Query(filter, orderBy, descending, skip, take, action: "ByTag", parameters: new[] { Param("tagId", tagId) });

        /// <summary>
        /// Ordering is always ascending, since descending is fixed to false.
        /// </summary>
        public Task<List<DataItem>> GetAllByCollaboratorEmail(string dataStoreId, string email, Expression<Func<DataItem, bool>> filter = null, Expression<Func<DataItem, object>> orderBy = null, int skip = 0, int take = 10)
            => Query(filter, orderBy, false, skip, take, action: "ByCollaboratorEmail", parameters: new[] { Param("dataStoreId", dataStoreId), Param("email", email) });

        /// <summary>
        /// Same action as the list above, with a $count suffix and an extra dataItemType parameter,
        /// and an int result.
        /// </summary>
        public Task<int> GetAllByCollaboratorEmailCount(string dataStoreId, string email, string dataItemType)
            => Invoke<int>(HttpMethod.Get, "ByCollaboratorEmail/$count", null, Param("dataStoreId", dataStoreId), Param("email", email), Param("dataItemType", dataItemType));

        /// <summary>
        /// Sent through Client.Send with the full Groups path. A null response becomes an empty
        /// list.
        /// </summary>
        public async Task<List<global::FenroRio.Core.Data.DataModels.Group>> GetAllGroupHasDataItemByDataStoreId(string dataStoreId, string dataItemType, int skip, int take)
            => await Client.Send<List<global::FenroRio.Core.Data.DataModels.Group>>(HttpMethod.Get, "Groups/WithDataItems?" + string.Join("&", Param("dataStoreId", dataStoreId), Param("dataItemType", dataItemType), Param("skip", skip), Param("take", take))) ?? new List<global::FenroRio.Core.Data.DataModels.Group>();

        /// <summary>
        /// The search text goes as the q parameter.
        /// </summary>
        public async Task<List<DataItem>> Find(string dataStoreId, string text)
            => await Invoke<List<DataItem>>(HttpMethod.Get, "Search", null, Param("dataStoreId", dataStoreId), Param("q", text)) ?? new List<DataItem>();

        public Task<DataItem> GetDataItemById(string id) => Get(id);

        public Task<DataItem> CreateByCommand(CreateDataItemCommand cmd) => Post(cmd);

        /// <summary>
        /// A null or empty Id makes this a create through Post. Otherwise the item is PUT to its
        /// escaped id, so an item with Id "x y" goes to "x%20y". Update below goes through the base
        /// Update instead.
        /// </summary>
        public Task<DataItem> Save(DataItem item) => string.IsNullOrEmpty(item.Id) ? Post(item) : Invoke<DataItem>(HttpMethod.Put, Uri.EscapeDataString(item.Id), item);

        public Task<DataItem> Update(DataItem item) => Update(item.Id, item);

        /// <summary>
        /// A null DataItemId gives the path "/TimeBoxes". Unlike most list calls here, a null
        /// response is returned as is.
        /// </summary>
        public Task<List<TimeBox>> GetTimeBoxes(TimeBoxCommand cmd)
            => Invoke<List<TimeBox>>(HttpMethod.Get, Uri.EscapeDataString(cmd.DataItemId ?? "") + "/TimeBoxes", null, Param("start", cmd.Start));
    }

    public class DataItemMediaService : EntityService<DataItemMedia>
    {
        public DataItemMediaService(FenroRioServiceClient client) : base(client, "DataItemMedias")
        {
        }

        /// <summary>
        /// Media are scoped by DataItemId, with no paging passed.
        /// </summary>
        public Task<List<DataItemMedia>> GetDataItemMedia(string dataItemId) => Query(scope: ("DataItemId", dataItemId));

        public Task<DataItemMedia> Create(CreateDataItemMediaCommand cmd) => Post(cmd);
    }
}
