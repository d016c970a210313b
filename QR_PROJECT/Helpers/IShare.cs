/*
 * Contract for an awaitable share action taking a title, message and file path.
 */
using System.Threading.Tasks;

namespace QR_PROJECT.Helpers
{
    public interface IShare
    {
        Task Show(string title, string message, string filePath);
    }
}
