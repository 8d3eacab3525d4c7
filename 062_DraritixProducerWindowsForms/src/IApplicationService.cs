using System.Windows.Media;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Interface IApplicationService
    /// </summary>
    public interface IApplicationService
    {
        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        /// <value>The name of the application.</value>
        string ApplicationName { get; }
        /// <summary>
        /// Gets the current version.
        /// </summary>
        /// <value>The current version.</value>
        string CurrentVersion { get; }
        /// <summary>
        /// Gets the application icon source.
        /// </summary>
        /// <value>The application icon source.</value>
        ImageSource ApplicationIconSource { get; }
    }
}
