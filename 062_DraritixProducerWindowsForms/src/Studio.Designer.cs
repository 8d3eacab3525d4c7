using System;
using System.Windows.Forms;
using Draritix.Windows.Forms;
namespace Draritix.Producer.Windows.Forms
{
    public partial class Studio
        : Control, IDocumentManager
    {
        public ToolStripPanel DefaultToolStripPanel
        {
            get { return toolStripContainerSCP.BottomToolStripPanel; }
        }

        public ToolStripPanel LeftToolStripPanel
        {
            get { return null; }
        }

        public void RefreshContent(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => RefreshContent(); // the form that IDocumentManager calls

        public void RefreshContent()
        {
        }

        public ToolStripPanel RightToolStripPanel
        {
            get { return null; }
        }

        public ToolStripContentPanel ToolStripContentPanel
        { 
            get { return null; }
        }
        /// <summary>
        /// Gets the top <see cref="ToolStripPanel"/> for this docking manager.        
        /// </summary>
        public ToolStripPanel TopToolStripPanel
        {
            get { return null; }
        }


        /// <summary>
        /// Closes this studio.
        /// </summary>
        public bool Close()
        {
            var toReturn = true;

            try
            {
                // Handle unsaved files
                toReturn = HandledUnsavedChanges();
                if (toReturn)
                {
                    Dispose(true);
                }
            }
            catch (Exception e)
            {
                UtilityBase.Current.HandleUnexpectedException(e, true);
            }

            return toReturn;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
