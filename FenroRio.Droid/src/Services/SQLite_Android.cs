/*
 * Creates a new async SQLite connection on each call, to a file named from the app name plus
 * "FenroRio.db3" in the Personal folder; e.g. app name "Shop" gives "ShopFenroRio.db3". The file
 * is created if missing and opened read-write with a shared cache. On failure, an error dialog is
 * shown and null is returned, so callers must check for null.
 */
using FenroRio.Services.Dialog;
using FenroRio.Services.Infrastructure;
using SQLite;
using System;
using System.IO;

namespace FenroRio.Droid.Services
{
    public class SQLite_Android : ISQLite
    {
        public SQLiteAsyncConnection GetConnection()
        {
            try
            {
                var fileName = App.AppInfo.Info.AppName + "FenroRio.db3";
                var documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                var path = Path.Combine(documentsPath, fileName);
                return new SQLiteAsyncConnection(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.SharedCache, storeDateTimeAsTicks: true);
            }
            catch (Exception ex)
            {
                DialogExceptionService.Show(ex);
                return null;
            }
        }
    }
}
