/*
 * Wraps another IDocumentManager. Queries for the status strip and the tool strip panels are
 * answered from the controls passed to the constructor, and RefreshContent is forwarded to the
 * wrapped manager. A caller can thus hand its own strips to code that expects a document manager,
 * while content refreshes still reach the real one. The proxy only stores references and does not
 * create, add or dispose any of the controls.
 */
using System.Windows.Forms;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Document manager proxy that exposes the given status strip and tool strip panels.
    /// </summary>
    public class DocumentManagerProxy: IDocumentManager
    {
        private IDocumentManager docManager;
        private ToolStripContainer tsContainer;
        private StatusStrip statusStrip;
        private ToolStripPanel defaultToolStripPanel;
        private ToolStripPanel bottomToolStripPanel;
        private ToolStripPanel leftToolStripPanel;
        private ToolStripPanel rightToolStripPanel;
        private ToolStripPanel topToolStripPanel;
        private ToolStripContentPanel toolStripContentPanel;

        /// <summary>
        /// Every argument except tsContainer is positional and required; tsContainer defaults to
        /// null. References are stored as given with no null checks, so a null panel passed in is
        /// returned as null by its property.
        /// </summary>
        public DocumentManagerProxy(IDocumentManager docManager, StatusStrip statusStrip, ToolStripPanel defaultToolStripPanel, ToolStripPanel bottomToolStripPanel, ToolStripPanel leftToolStripPanel, ToolStripPanel rightToolStripPanel, ToolStripPanel topToolStripPanel, ToolStripContentPanel toolStripContentPanel, ToolStripContainer tsContainer = null)
        {
            this.docManager = docManager;
            this.tsContainer = tsContainer;
            this.statusStrip = statusStrip;
            this.defaultToolStripPanel = defaultToolStripPanel;
            this.bottomToolStripPanel = bottomToolStripPanel;
            this.leftToolStripPanel = leftToolStripPanel;
            this.rightToolStripPanel = rightToolStripPanel;
            this.topToolStripPanel = topToolStripPanel;
            this.toolStripContentPanel = toolStripContentPanel;
        }

        public StatusStrip StatusStrip
        {
            get { return statusStrip; }
        }

        public System.Windows.Forms.ToolStripPanel DefaultToolStripPanel
        {
            get { return defaultToolStripPanel; }
        }

        public System.Windows.Forms.ToolStripPanel BottomToolStripPanel
        {
            get { return bottomToolStripPanel; }
        }

        public System.Windows.Forms.ToolStripPanel LeftToolStripPanel
        {
            get { return leftToolStripPanel; }
        }

        public System.Windows.Forms.ToolStripPanel RightToolStripPanel
        {
            get { return rightToolStripPanel; }
        }

        public System.Windows.Forms.ToolStripPanel TopToolStripPanel
        {
            get { return topToolStripPanel; }
        }

        public System.Windows.Forms.ToolStripContentPanel ToolStripContentPanel
        {
            // Returns null whatever toolStripContentPanel was passed to the constructor.
            get { return null; }
        }

        public void RefreshContent()
        {
            // Calls straight through to the wrapped manager, so a null docManager makes this throw
            // NullReferenceException.
            docManager.RefreshContent();
        }
    }
}
