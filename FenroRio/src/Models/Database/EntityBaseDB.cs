/*
 * Overrides Id only to mark it as the SQLite primary key and not null.
 */
using FenroRio.Core.Data.DataModels;
using SQLite;

namespace FenroRio.Models.Database
{
    public class EntityBaseDB : EntityBaseExtended
    {

        [PrimaryKey, NotNull]
        public override string Id { get => base.Id; set => base.Id = value; }

    }
}
