/*
 * Platform sharing of plain text or a URI, each with a title.
 */
using System.Threading.Tasks;

namespace FenroRio.Helpers
{
    public interface IShare
    {
        Task ShareText(string text, string title);

        Task ShareUri(string uri, string title);
    }
}
