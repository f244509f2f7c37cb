using SQLite;

namespace FenroRio.Services.Infrastructure
{
    //Interface para retorno da conexão 
    public interface ISQLite
    {
        /// <summary>
        /// Returns the shared async database connection.
        /// </summary>
        SQLiteAsyncConnection GetConnection();
    }
}
