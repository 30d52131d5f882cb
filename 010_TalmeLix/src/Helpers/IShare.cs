using System.Threading.Tasks;

namespace TalmeLix.Helpers
{
    /// <summary>
    /// Handle operations with native share plugin.
    /// </summary>
    public interface IShare
    {
        /// <summary>
        /// Opens native share menu.
        /// </summary>
        /// <param name="title">Title of the share dialog.</param>
        /// <param name="message">Message to display.</param>
        /// <returns>An awaitable task.</returns>
        Task Show(string title, string message, string filePath);
    }
}
