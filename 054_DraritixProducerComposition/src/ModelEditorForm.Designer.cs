namespace Draritix.Producer.Composition
{
    partial class ModelEditorForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStripContainer ToolStripContainer;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.MenuStrip MenuStrip;
        private System.Windows.Forms.ToolStrip Toolbar;
        private System.Windows.Forms.SplitContainer SplitContainer;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.TreeView tvModel;
        private System.Windows.Forms.ToolStripButton saveToolStripButton;
        private System.Windows.Forms.ContextMenuStrip cmModel;
        private System.Windows.Forms.ToolStripMenuItem cmAddNode;
        private System.Windows.Forms.ToolStripMenuItem cmDelNode;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tbAddNode;
        private System.Windows.Forms.ToolStripButton tbDelNode;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ImageList ilModel;
        private System.Windows.Forms.ToolStripButton tbPublishToNewModel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    }
}
