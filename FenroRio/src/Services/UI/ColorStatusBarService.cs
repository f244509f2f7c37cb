/*
 * Asynchronously reports whether the operating system uses a light or dark theme.
 */
using System.Threading.Tasks;

namespace FenroRio.Services.UI
{
    public interface IEnvironment
    {
        Task<Theme> GetOperatingSystemTheme();
    }

    public enum Theme { Light, Dark };
}
