using System.Threading.Tasks;

namespace FenroRio.Services.Infrastructure
{
    /// <summary>
    /// Local key-value store that survives restarts.
    /// </summary>
    public interface ICacheService
    {
        Task<T> Get<T>(string key);

        Task Put<T>(string key, T value);

        Task Reset();
    }
}
