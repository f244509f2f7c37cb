/*
 * Obsolete as an error, so any use fails to compile and points to ISQLite.
 */
using System;
using SQLite;

namespace FenroRio.Services.Cache
{
    [Obsolete("Use ISQLite", true)]
    public interface ISQLiteService
    {
        SQLiteConnection GetConnection();
    }
}
