/*
 * Holds one SQLite async connection shared by every database helper. On first use it creates the
 * cache tables before handing the connection out. Subclasses reach the connection only through
 * GetDatabaseConnection.
 */
using System;
using System.Threading.Tasks;
using FenroRio.Services.Dialog;
using FenroRio.Services.Infrastructure;
using SQLite;
using Xamarin.Forms;

namespace FenroRio.Database
{
    public abstract class BaseDatabase
    {
        /// <summary>
        /// Fetched once, on first use of the class, from the container. The platform ISQLite
        /// must already be registered. All subclasses share this connection.
        /// </summary>
        private static readonly SQLiteAsyncConnection _databaseConnection = App.Resolve<ISQLite>().GetConnection();

        /// <summary>
        /// Becomes true only after both tables are created. After a failure it stays false, so the
        /// next call tries again.
        /// </summary>
        private static bool _isInitialized;

        protected async static Task<SQLiteAsyncConnection> GetDatabaseConnection()
        {
            // No lock guards this check, so concurrent first calls can each run Initialize.
            if (!_isInitialized)
                await Initialize().ConfigureAwait(continueOnCapturedContext: false);
            return _databaseConnection;
        }

        static async Task Initialize()
        {
            try
            {
                await _databaseConnection.CreateTableAsync<Models.FinancialRequestItemCached>().ConfigureAwait(continueOnCapturedContext: false);
                await _databaseConnection.CreateTableAsync<SubscriptionSolutionCached>().ConfigureAwait(continueOnCapturedContext: false);
                _isInitialized = true;
            }
            catch (Exception ex)
            {
                // The error is shown to the user and not rethrown. The caller still gets the
                // connection, even though the tables may be missing.
                await DialogExceptionService.Show(ex);
            }
        }
    }
}
