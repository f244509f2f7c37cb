/*
 * Opens the cache.db3 SQLite file in the app data directory on first use and keeps that connection
 * for later calls. Put serializes with Json.NET and replaces any row with the same key, Get turns
 * the stored JSON back into the requested type, and Reset deletes every row.
 */
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Essentials;

namespace FenroRio.Services.Infrastructure
{
    /// <summary>
    /// Keeps each value as JSON in one SQLite table, keyed by name.
    /// </summary>
    public class SqliteCacheService : ICacheService
    {
        private SQLiteAsyncConnection connection;

        private async Task<SQLiteAsyncConnection> GetConnection()
        {
            if (connection == null)
            {
                var db = new SQLiteAsyncConnection(Path.Combine(FileSystem.AppDataDirectory, "cache.db3"));
                await db.CreateTableAsync<CacheItem>();
                // Assigned only after CreateTableAsync completes, so a connection returned here
                // always has the CacheItem table.
                connection = db;
            }
            return connection;
        }

        public async Task<T> Get<T>(string key)
        {
            var item = await (await GetConnection()).FindAsync<CacheItem>(key);
            // A missing key gives default(T), the same result as a stored null.
            return item == null ? default(T) : JsonConvert.DeserializeObject<T>(item.Value);
        }

        public async Task Put<T>(string key, T value)
        {
            await (await GetConnection()).InsertOrReplaceAsync(new CacheItem { Key = key, Value = JsonConvert.SerializeObject(value) });
        }

        public async Task Reset()
        {
            await (await GetConnection()).DeleteAllAsync<CacheItem>();
        }

        public class CacheItem
        {
            [PrimaryKey]
            public string Key { get; set; }

            public string Value { get; set; }
        }
    }
}
