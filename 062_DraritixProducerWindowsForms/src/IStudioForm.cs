using System.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Interface IStudioForm
    /// </summary>
    public interface IStudioForm
    {
        /// <summary>
        /// Shows the form.
        /// </summary>
        void Show();
        /// <summary>
        /// SQLs the loader execute.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="p_export_type">The export type.</param>
        void SqlLoaderExecute(FenladexApplicationsVEntity application, RepositoryExportType p_export_type);

        /// <summary>
        /// Sets the root node.
        /// </summary>
        /// <param name="rootNode">The root node.</param>
        /// <param name="rootNodes">The root nodes.</param>
        void SetRootNode(TreeNode rootNode = null, System.Collections.Generic.Dictionary<string, string> rootNodes = null);
    }
}
