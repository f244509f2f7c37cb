/*
 * Static persistence helpers for shopping-cart entries kept in the local SQLite database through
 * sqlite-net's async API, with a connection fetched from the base class on every call. Each write
 * reports success as whether at least one row was affected, so a call that changes nothing returns
 * false. GetAll can narrow the read to entries that are not yet finalized.
 */
using FenroRio.Models;
using SQLite;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenroRio.Database
{
    public abstract class ShoppingCartFinancialRequestItemService : BaseDatabase
    {
        /// <summary>
        /// Guarda una asociacion de datos dada.
        /// </summary>
        /// <param name="item">Componente a guardar.</param>
        public static async Task<bool> Save(ShoppingCartFinancialRequestItemBase item)
        {
            var db = await GetDatabaseConnection().ConfigureAwait(false);
            // InsertOrReplace overwrites any existing row with the same primary key instead of
            // adding a second one.
            var rows = await db.InsertOrReplaceAsync(item).ConfigureAwait(false);
            return rows > 0;
        }

        /// <summary>
        /// Guarda una lista de asociaicones de datos dada.
        /// </summary>
        /// <param name="items">componentes a guardar.</param>
        public static async Task<bool> Save(IList<ShoppingCartFinancialRequestItemBase> items)
        {
            var db = await GetDatabaseConnection().ConfigureAwait(false);
            // Unlike the single-item overload, this is a plain insert that does not replace
            // existing rows; an empty list changes no rows and yields false.
            var rows = await db.InsertAllAsync(items).ConfigureAwait(false);
            return rows > 0;
        }

        public static async Task<bool> Update(List<ShoppingCartFinancialRequestItemBase> itemList)
        {
            var db = await GetDatabaseConnection().ConfigureAwait(false);
            var rows = await db.UpdateAllAsync(itemList).ConfigureAwait(false);
            return rows > 0;
        }

        public static async Task<int> GetCount()
        {
            var db = await GetDatabaseConnection().ConfigureAwait(false);
            var rows = await db.Table<ShoppingCartFinancialRequestItemBase>().CountAsync().ConfigureAwait(false);
            return rows;
        }

        /// <summary>
        /// Obtiene todas las asociaciones de datos existentes
        /// </summary>
        /// <returns>The all.</returns>
        public static async Task<List<ShoppingCartFinancialRequestItemBase>> GetAll(bool anyNotFinalized = false)
        {
            SQLiteAsyncConnection conn = await GetDatabaseConnection().ConfigureAwait(false);

            if (!anyNotFinalized)
            {
                return await conn.Table<ShoppingCartFinancialRequestItemBase>().ToListAsync().ConfigureAwait(false);
            }

            // The predicate is translated to SQL, so only rows stored with IsFinalized false are
            // read back.
            return await conn.Table<ShoppingCartFinancialRequestItemBase>().Where(x=> x.IsFinalized == false).ToListAsync().ConfigureAwait(false);

        }

        /// <summary>
        /// Remueve la aasociacion de datos dada.
        /// </summary>
        /// <returns>The remove.</returns>
        /// <param name="item">Componente a remover.</param>
        public static async Task<bool> Remove(ShoppingCartFinancialRequestItemBase item)
        {
            var conn = await GetDatabaseConnection();

            // DeleteAsync locates the row by the item's primary key, so its other field values
            // play no part in the match.
            var result = await conn.DeleteAsync(item).ConfigureAwait(false);

            return result > 0;
        }
    }
}
