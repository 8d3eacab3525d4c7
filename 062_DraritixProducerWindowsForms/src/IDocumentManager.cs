using System.Windows.Forms;
using Draritix.Basics;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Wrapper for the standard document manager, couples the document manager with its main form.
    /// </summary>
    public interface IDocumentManager
    {
        /// <remarks>
        /// The status strip instance.
        /// </remarks>
        StatusStrip StatusStrip { get; }

        /// <remarks>
        /// The tool strip panels.
        /// </remarks>
        ToolStripPanel DefaultToolStripPanel { get; }

        /// <remarks>
        /// The tool strip panels.
        /// </remarks>
        ToolStripPanel TopToolStripPanel { get; }

        /// <remarks>
        /// The tool strip panels.
        /// </remarks>
        ToolStripPanel LeftToolStripPanel { get; }

        /// <remarks>
        /// The tool strip panels.
        /// </remarks>
        ToolStripPanel RightToolStripPanel { get; }

        /// <remarks>
        /// The tool strip panels.
        /// </remarks>
        ToolStripPanel BottomToolStripPanel { get; }

        /// <remarks>
        /// The tool strip content panel.
        /// </remarks>
        ToolStripContentPanel ToolStripContentPanel { get; }

        /// <summary>
        /// Refreshes the content.
        /// </summary>
        void RefreshContent(GlobalState owner, ExecutionOptions executionOptions);
    }
}
