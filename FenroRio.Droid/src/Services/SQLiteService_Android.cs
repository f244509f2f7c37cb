/*
 * Opens the fenrorio.db SQLite file in the ApplicationData folder on first use and returns that
 * same connection on later calls, storing DateTime values as ticks. Dispose closes it, so it must
 * follow at least one GetConnection call, because the field stays null until then.
 */
using FenroRio.Services.Cache;
using SQLite;
using System;
using System.IO;

namespace FenroRio.Droid.Services
{
    [Obsolete("Use SQLite_Android")]
    public class SQLiteService_Android : ISQLiteService
    {
        private SQLiteConnection connection;

        public void Dispose()
        {
            connection.Dispose();
        }

        public SQLiteConnection GetConnection()
        {
            try
            {
                if (connection == null)
                {
                    var fileName = "fenrorio" + ".db";
                    var documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    var path = Path.Combine(documentsPath, fileName);
                    connection = new SQLiteConnection(path, storeDateTimeAsTicks: true);
                }

                return connection;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
