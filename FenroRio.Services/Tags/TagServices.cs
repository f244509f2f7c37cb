/*
 * Reads and patches tags, and lists tag relations. Both relation services page by CreatedAt under
 * a TagId scope, expanding DataItem or ChildTag respectively.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace FenroRio.Services.Tags
{
    using FenroRio.Core.Data.Commands;
    using FenroRio.Core.Data.DataModels;

    public class TagService : EntityService<Tag>
    {
        public TagService(FenroRioServiceClient client) : base(client, "Tags")
        {
        }

        public Task<Tag> GetById(string id) => Get(id);

        public Task<List<Tag>> GetAllByDataStoreId(string dataStoreId) => Query(scope: ("DataStoreId", dataStoreId));

        /// <summary>
        /// The updated tag returned by Update is not passed back to the caller.
        /// </summary>
        public Task Update(TagUpdateCommand cmd) => Update(cmd.Id, cmd);
    }

    public class TagDataItemRelationService : EntityService<TagDataItemRelation>
    {
        public TagDataItemRelationService(FenroRioServiceClient client) : base(client, "TagDataItemRelations", "DataItem")
        {
        }

        public Task<List<TagDataItemRelation>> GetAllByTagId(string tagId, Expression<Func<TagDataItemRelation, bool>> filter = null, int skip = 0, int? take = null, PageOrderType order = PageOrderType.Ascending)
            => Query(filter, x => x.CreatedAt, order == PageOrderType.Descending, skip, take, scope: ("TagId", tagId));
    }

    public class TagTagRelationService : EntityService<TagTagRelation>
    {
        public TagTagRelationService(FenroRioServiceClient client) : base(client, "TagTagRelations", "ChildTag")
        {
        }

        public Task<List<TagTagRelation>> GetAllByTagId(string tagId, Expression<Func<TagTagRelation, bool>> filter = null, int skip = 0, int? take = null, PageOrderType order = PageOrderType.Ascending)
            => Query(filter, x => x.CreatedAt, order == PageOrderType.Descending, skip, take, scope: ("TagId", tagId));
    }
}
