/*
 * Static create, read, update and delete helpers for cached financial request items, over the
 * shared connection from BaseDatabase. Each method awaits GetDatabaseConnection first, so the
 * tables exist before any query runs. Methods returning bool report whether the affected row count
 * was above zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenroRio.Models;

namespace FenroRio.Database
{
    public abstract class FinancialRequestItemCachedService : BaseDatabase
    {
        public async static Task<bool> Save(FinancialRequestItemCached item)
        {
            // Insert or replace: a row with the same primary key is overwritten, not duplicated.
            return await(await GetDatabaseConnection().ConfigureAwait(false)).InsertOrReplaceAsync(item).ConfigureAwait(continueOnCapturedContext: false) > 0;

        }

        public async static Task<bool> Save(IList<FinancialRequestItemCached> items)
        {
            // An empty list affects no rows, so it returns false.
            return await(await GetDatabaseConnection().ConfigureAwait(false)).InsertAllAsync(items).ConfigureAwait(false) > 0;
        }

        public async static Task<bool> Update(List<FinancialRequestItemCached> itemList)
        {
            return await (await GetDatabaseConnection().ConfigureAwait(false)).UpdateAllAsync(itemList).ConfigureAwait(false) > 0;
        }

        public async static Task<int> GetCount()
        {
            return await (await GetDatabaseConnection().ConfigureAwait(false)).Table<FinancialRequestItemCached>().CountAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// With the default false it returns every row. With true it returns only rows whose
        /// IsFinalized is false.
        /// </summary>
        public async static Task<List<FinancialRequestItemCached>> GetAll(bool anyNotFinalized = false)
        {
            var databaseConnection = await GetDatabaseConnection().ConfigureAwait(false);
            return !anyNotFinalized ? await databaseConnection.Table<FinancialRequestItemCached>().ToListAsync().ConfigureAwait(continueOnCapturedContext: false)
                                    : await databaseConnection.Table<FinancialRequestItemCached>().Where(x => x.IsFinalized == false).ToListAsync().ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Deletes by primary key; returns false when no row matched.
        /// </summary>
        public async static Task<bool> Remove(FinancialRequestItemCached item) => await (await GetDatabaseConnection()).DeleteAsync(item).ConfigureAwait(continueOnCapturedContext: false) > 0;

        /// <summary>
        /// Matches when any of VariationId, DataItemId or BookingId equals the id, and returns null
        /// when none does. No ordering is applied, so which row comes back among several matches is
        /// not fixed.
        /// </summary>
        public async static Task<FinancialRequestItemCached> GetByFromItemId(string fromItemId) => await(await GetDatabaseConnection()).Table<FinancialRequestItemCached>().Where(x => x.VariationId == fromItemId || x.DataItemId == fromItemId || x.BookingId == fromItemId).FirstOrDefaultAsync().ConfigureAwait(continueOnCapturedContext: false); 
    }
}
