/*
 * Keeps SubscriptionSolutionCached rows in the local database through static async helpers and
 * converts them to and from SubscriptionSolutionApp models. Each helper first awaits
 * GetDatabaseConnection from BaseDatabase and then runs one table operation. The bool results
 * report whether any row was affected or found. RemoveAll builds on GetAll and Remove, deleting
 * one row at a time. The ToBase and ToModel extensions copy the same seven fields in both
 * directions, so a new field is carried across only if it is added to all four mappings.
 */
using FenroRio.Core.Data.DataModels;
using System;
using System.Collections.Generic;
using System.Linq;
using FenroRio.Models.Database;

namespace FenroRio.Database
{

    public abstract class SubscriptionSolutionCachedService : BaseDatabase
    {
        /// <summary>
        /// InsertOrReplace overwrites a row with the same key instead of adding a second one. The
        /// result is true when the affected-row count is positive.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> Save(SubscriptionSolutionCached  item) =>
            (await (await GetDatabaseConnection().ConfigureAwait(false)).InsertOrReplaceAsync(item).ConfigureAwait(false)) > 0;

        /// <summary>
        /// Unlike the single-item overload, this inserts and does not replace. An empty list
        /// affects 0 rows and so returns false.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> Save(IList<SubscriptionSolutionCached> items) =>
            (await (await GetDatabaseConnection().ConfigureAwait(false)).InsertAllAsync(items).ConfigureAwait(false)) > 0;

        public static async System.Threading.Tasks.Task<List<SubscriptionSolutionCached>> GetAll() =>
            await (await GetDatabaseConnection().ConfigureAwait(false)).Table<SubscriptionSolutionCached>().ToListAsync().ConfigureAwait(false);

        /// <summary>
        /// The await applies to FirstOrDefaultAsync before the null comparison. The result is true
        /// when at least one cached row carries this solution id.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> HaveSolutionId(string solutionId) =>
            await (await GetDatabaseConnection().ConfigureAwait(false)).Table<SubscriptionSolutionCached>()?.Where(y => y.SolutionId == solutionId)?.FirstOrDefaultAsync() != null;

        /// <summary>
        /// Returns false when no row was deleted.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> Remove(SubscriptionSolutionCached item) => await (await GetDatabaseConnection()).DeleteAsync(item).ConfigureAwait(false) > 0;

        /// <summary>
        /// Any exception is caught and reported as false, and rows removed before the failure stay
        /// removed. An empty table returns true.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> RemoveAll()
        {
            try
            {
                var itens = await GetAll();

                foreach (var item in itens)
                {
                    // The Remove result is ignored, so a row that deletes nothing does not change
                    // the outcome.
                    await Remove(item);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
    }


    /// <summary>
    /// Name and SolutionId are the only columns declared here. Id, CreatedAt, UpdatedAt, Deleted
    /// and Version come from EntityBaseDB, as the mappings below show.
    /// </summary>
    public class SubscriptionSolutionCached : EntityBaseDB
    {

        public string Name { get; set; }
        public string SolutionId { get; set; }
    }



    public static class SubscriptionSolutionCachedExtention
    {
        /// <summary>
        /// Convert DataModel to BaseDateBase
        /// </summary>
        public static SubscriptionSolutionCached ToBase(this SubscriptionSolutionApp model)
        {
            return new SubscriptionSolutionCached
            {
                CreatedAt = model.CreatedAt,
                Id = model.Id,
                Deleted = model.Deleted,
                Name = model.Name,
                SolutionId = model.SolutionId,
                UpdatedAt = model.UpdatedAt,
                Version = model.Version
            };
        }

        /// <summary>
        /// ConvertDataModelList to Database BaseModel List
        /// </summary>
        public static List<SubscriptionSolutionCached> ToBase(this List<SubscriptionSolutionApp> models)
        {
            // Each element is copied exactly as in the single-item overload. A null list makes
            // Select throw.
            return models.Select(x => new SubscriptionSolutionCached
            {
                CreatedAt = x.CreatedAt,
                Id = x.Id,
                Deleted = x.Deleted,
                Name = x.Name,
                SolutionId = x.SolutionId,
                UpdatedAt = x.UpdatedAt,
                Version = x.Version
            }).ToList();
        }

        /// <summary>
        /// Convert DatabaseBase te Model
        /// </summary>
        public static SubscriptionSolutionApp ToModel(this SubscriptionSolutionCached database)
        {
            return new SubscriptionSolutionApp
            {
                CreatedAt = database.CreatedAt,
                Id = database.Id,
                Deleted = database.Deleted,
                Name = database.Name,
                SolutionId = database.SolutionId,
                UpdatedAt = database.UpdatedAt,
                Version = database.Version
            };
        }

        /// <summary>
        /// ConvertBase to Model
        /// </summary>
        public static List<SubscriptionSolutionApp> ToModel(this List<SubscriptionSolutionCached> databases)
        {
            // This mirrors the list ToBase. Field for field, it matches the single-item ToModel.
            return databases.Select(x => new SubscriptionSolutionApp
            {
                CreatedAt = x.CreatedAt,
                Id = x.Id,
                Deleted = x.Deleted,
                Name = x.Name,
                SolutionId = x.SolutionId,
                UpdatedAt = x.UpdatedAt,
                Version = x.Version
            }).ToList();
        }
    }

}
