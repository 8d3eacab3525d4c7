/*
 * Shows a SQL history list that fills a tool strip container. Initialize activates the list and
 * then loads it through RefreshContent, which hands any exception to the application error handler
 * instead of throwing.
 */
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  public class QueryToolHistory : AdvancedControl, DrabeDexHistoryHelper
  {
    private System.Windows.Forms.ToolStripContainer sqlHistoryToolStripContainer;
    private System.Windows.Forms.ToolStrip sqlHistoryToolStrip1;
    private SqlHistoryList sqlHistoryList1;

    public QueryToolHistory()
    {
      this.InitializeComponent();
    }

    public void Initialize(GlobalState owner, ExecutionOptions executionOptions)
    {
      this.sqlHistoryList1.Initialize(null);
      this.sqlHistoryList1.Activate();
      this.RefreshContent(owner, executionOptions);
    }

    public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions)
    {
      try
      {
        this.sqlHistoryList1.RefreshContent(owner, executionOptions);
      }
      catch (System.Exception x)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x, false, null, true, null);
      }
    }

    /// <summary>
    /// Layout is suspended while the children are added and sized, then resumed, so the container
    /// lays out once.
    /// </summary>
    void InitializeComponent()
    {
      this.sqlHistoryToolStripContainer = new System.Windows.Forms.ToolStripContainer();
      this.sqlHistoryList1 = new SqlHistoryList();
      this.sqlHistoryToolStrip1 = new System.Windows.Forms.ToolStrip();
      this.sqlHistoryToolStripContainer.ContentPanel.SuspendLayout();
      this.sqlHistoryToolStripContainer.SuspendLayout();
      // sqlHistoryToolStripContainer
      // sqlHistoryToolStripContainer.ContentPanel
      this.sqlHistoryToolStripContainer.ContentPanel.AutoScroll = true;
      this.sqlHistoryToolStripContainer.ContentPanel.Controls.Add(this.sqlHistoryList1);
      this.sqlHistoryToolStripContainer.ContentPanel.Size = new System.Drawing.Size(1066, 266);
      this.sqlHistoryToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.sqlHistoryToolStripContainer.Location = new System.Drawing.Point(0, 0);
      this.sqlHistoryToolStripContainer.Name = "sqlHistoryToolStripContainer";
      this.sqlHistoryToolStripContainer.Size = new System.Drawing.Size(1066, 291);
      this.sqlHistoryToolStripContainer.TabIndex = 0;
      this.sqlHistoryToolStripContainer.Text = "sqlHistoryToolStripContainer";
      // sqlHistoryList1
      this.sqlHistoryList1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.sqlHistoryList1.Location = new System.Drawing.Point(0, 0);
      this.sqlHistoryList1.Name = "sqlHistoryList1";
      this.sqlHistoryList1.Size = new System.Drawing.Size(1066, 266);
      this.sqlHistoryList1.TabIndex = 0;
      // sqlHistoryToolStrip1
      this.sqlHistoryToolStrip1.Dock = System.Windows.Forms.DockStyle.None;
      this.sqlHistoryToolStrip1.Location = new System.Drawing.Point(3, 24);
      this.sqlHistoryToolStrip1.Name = "sqlHistoryToolStrip1";
      this.sqlHistoryToolStrip1.Size = new System.Drawing.Size(135, 25);
      this.sqlHistoryToolStrip1.TabIndex = 0;
      // QueryToolHistory
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.sqlHistoryToolStripContainer);
      this.sqlHistoryToolStripContainer.ContentPanel.ResumeLayout(false);
      this.sqlHistoryToolStripContainer.ResumeLayout(false);
      this.sqlHistoryToolStripContainer.PerformLayout();
    }
  }
}
