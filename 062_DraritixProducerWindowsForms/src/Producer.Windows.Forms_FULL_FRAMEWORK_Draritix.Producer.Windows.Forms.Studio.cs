/*
 * Builds the Studio control's nested split layout: a tree view on the left, primary and secondary
 * content panels on the right, and a full-width status strip along the bottom.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
  {
  public partial class Studio : Control, Draritix.Windows.Forms.IDocumentManager
    {
    /// <summary>
    /// Containers are suspended before their properties are set and resumed at the end, so layout
    /// is not recalculated after each individual change.
    /// </summary>
    private void InitializeComponent()
      {
      components = new System.ComponentModel.Container();
      splitContainer0 = new System.Windows.Forms.SplitContainer();
      splitContainer1 = new System.Windows.Forms.SplitContainer();
      toolStripContainerTVW = new System.Windows.Forms.ToolStripContainer();
      statusStripTVW = new System.Windows.Forms.StatusStrip();
      toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
      toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
      treeView1 = new System.Windows.Forms.TreeView();
      splitContainer2 = new System.Windows.Forms.SplitContainer();
      toolStripContainerCP = new System.Windows.Forms.ToolStripContainer();
      statusStripCP = new System.Windows.Forms.StatusStrip();
      contentPanel = new System.Windows.Forms.Panel();
      toolStripContainerSCP = new System.Windows.Forms.ToolStripContainer();
      statusStripSCP = new System.Windows.Forms.StatusStrip();
      toolStripStatusLabelSCP1 = new System.Windows.Forms.ToolStripStatusLabel();
      toolStripStatusLabelSCP2 = new System.Windows.Forms.ToolStripStatusLabel();
      secundaryContentPanel = new System.Windows.Forms.Panel();
      statusStrip1 = new System.Windows.Forms.StatusStrip();
      imageList1 = new System.Windows.Forms.ImageList(components);
      ((System.ComponentModel.ISupportInitialize)(splitContainer0)).BeginInit();
      splitContainer0.Panel1.SuspendLayout();
      splitContainer0.Panel2.SuspendLayout();
      splitContainer0.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(splitContainer1)).BeginInit();
      splitContainer1.Panel1.SuspendLayout();
      splitContainer1.Panel2.SuspendLayout();
      splitContainer1.SuspendLayout();
      toolStripContainerTVW.BottomToolStripPanel.SuspendLayout();
      toolStripContainerTVW.ContentPanel.SuspendLayout();
      toolStripContainerTVW.SuspendLayout();
      statusStripTVW.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(splitContainer2)).BeginInit();
      splitContainer2.Panel1.SuspendLayout();
      splitContainer2.Panel2.SuspendLayout();
      splitContainer2.SuspendLayout();
      toolStripContainerCP.BottomToolStripPanel.SuspendLayout();
      toolStripContainerCP.ContentPanel.SuspendLayout();
      toolStripContainerCP.SuspendLayout();
      toolStripContainerSCP.BottomToolStripPanel.SuspendLayout();
      toolStripContainerSCP.ContentPanel.SuspendLayout();
      toolStripContainerSCP.SuspendLayout();
      statusStripSCP.SuspendLayout();
      SuspendLayout();
      // splitContainer0
      splitContainer0.Dock = System.Windows.Forms.DockStyle.Fill;
      splitContainer0.Location = new System.Drawing.Point(0, 0);
      splitContainer0.Name = "splitContainer0";
      splitContainer0.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // splitContainer0.Panel1
      splitContainer0.Panel1.Controls.Add(splitContainer1);
      // splitContainer0.Panel2
      splitContainer0.Panel2.Controls.Add(statusStrip1);
      splitContainer0.Size = new System.Drawing.Size(1323, 794);
      splitContainer0.SplitterDistance = 749;
      splitContainer0.TabIndex = 0;
      // splitContainer1
      splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      splitContainer1.Location = new System.Drawing.Point(0, 0);
      splitContainer1.Name = "splitContainer1";
      // splitContainer1.Panel1
      splitContainer1.Panel1.Controls.Add(toolStripContainerTVW);
      // splitContainer1.Panel2
      splitContainer1.Panel2.Controls.Add(splitContainer2);
      splitContainer1.Size = new System.Drawing.Size(1323, 749);
      splitContainer1.SplitterDistance = 314;
      splitContainer1.TabIndex = 0;
      // toolStripContainerTVW
      // toolStripContainerTVW.BottomToolStripPanel
      toolStripContainerTVW.BottomToolStripPanel.Controls.Add(statusStripTVW);
      // toolStripContainerTVW.ContentPanel
      toolStripContainerTVW.ContentPanel.Controls.Add(treeView1);
      toolStripContainerTVW.ContentPanel.Size = new System.Drawing.Size(314, 724);
      toolStripContainerTVW.Dock = System.Windows.Forms.DockStyle.Fill;
      toolStripContainerTVW.Location = new System.Drawing.Point(0, 0);
      toolStripContainerTVW.Name = "toolStripContainerTVW";
      toolStripContainerTVW.Size = new System.Drawing.Size(314, 749);
      toolStripContainerTVW.TabIndex = 0;
      toolStripContainerTVW.Text = "toolStripContainerTVW";
      // statusStripTVW
      statusStripTVW.Anchor = System.Windows.Forms.AnchorStyles.Left;
      statusStripTVW.AutoSize = false;
      statusStripTVW.Dock = System.Windows.Forms.DockStyle.None;
      statusStripTVW.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripStatusLabel1, toolStripProgressBar1 });
      statusStripTVW.Location = new System.Drawing.Point(0, 0);
      statusStripTVW.Name = "statusStripTVW";
      statusStripTVW.Size = new System.Drawing.Size(236, 22);
      statusStripTVW.SizingGrip = false;
      statusStripTVW.TabIndex = 0;
      // toolStripStatusLabel1
      toolStripStatusLabel1.Name = "toolStripStatusLabel1";
      toolStripStatusLabel1.Size = new System.Drawing.Size(10, 17);
      toolStripStatusLabel1.Text = " ";
      // toolStripProgressBar1
      toolStripProgressBar1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      toolStripProgressBar1.Name = "toolStripProgressBar1";
      toolStripProgressBar1.Size = new System.Drawing.Size(100, 16);
      toolStripProgressBar1.Visible = false;
      // treeView1
      treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
      treeView1.Location = new System.Drawing.Point(0, 0);
      treeView1.Name = "treeView1";
      treeView1.Size = new System.Drawing.Size(314, 701);
      treeView1.TabIndex = 0;
      treeView1.HideSelection = false;
      this.treeView1.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCheck);
      this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
      this.treeView1.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeSelect);
      this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
      this.treeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
      this.treeView1.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterExpand);

      // splitContainer2
      splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
      splitContainer2.Location = new System.Drawing.Point(0, 0);
      splitContainer2.Name = "splitContainer2";
      // splitContainer2.Panel1
      splitContainer2.Panel1.Controls.Add(toolStripContainerCP);
      // splitContainer2.Panel2
      splitContainer2.Panel2.Controls.Add(toolStripContainerSCP);
      splitContainer2.Size = new System.Drawing.Size(1005, 749);
      splitContainer2.SplitterDistance = 718;
      splitContainer2.TabIndex = 5;
      // toolStripContainerCP
      // toolStripContainerCP.BottomToolStripPanel
      toolStripContainerCP.BottomToolStripPanel.Controls.Add(statusStripCP);
      // toolStripContainerCP.ContentPanel
      toolStripContainerCP.ContentPanel.Controls.Add(contentPanel);
      toolStripContainerCP.ContentPanel.Size = new System.Drawing.Size(718, 724);
      toolStripContainerCP.Dock = System.Windows.Forms.DockStyle.Fill;
      toolStripContainerCP.Location = new System.Drawing.Point(0, 0);
      toolStripContainerCP.Name = "toolStripContainerCP";
      toolStripContainerCP.Size = new System.Drawing.Size(718, 749);
      toolStripContainerCP.TabIndex = 8;
      toolStripContainerCP.Text = "toolStripContainerCP";
      // statusStripCP
      statusStripCP.Anchor = System.Windows.Forms.AnchorStyles.Left;
      statusStripCP.AutoSize = false;
      statusStripCP.Dock = System.Windows.Forms.DockStyle.None;
      statusStripCP.Location = new System.Drawing.Point(0, 0);
      statusStripCP.Name = "statusStripCP";
      statusStripCP.Size = new System.Drawing.Size(443, 22);
      statusStripCP.SizingGrip = false;
      statusStripCP.TabIndex = 0;
      // contentPanel
      contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      contentPanel.Location = new System.Drawing.Point(0, 0);
      contentPanel.Name = "contentPanel";
      contentPanel.Size = new System.Drawing.Size(718, 724);
      contentPanel.TabIndex = 0;
      // toolStripContainerSCP
      // toolStripContainerSCP.BottomToolStripPanel
      toolStripContainerSCP.BottomToolStripPanel.Controls.Add(statusStripSCP);
      // toolStripContainerSCP.ContentPanel
      toolStripContainerSCP.ContentPanel.Controls.Add(secundaryContentPanel);
      toolStripContainerSCP.ContentPanel.Size = new System.Drawing.Size(283, 724);
      toolStripContainerSCP.Dock = System.Windows.Forms.DockStyle.Fill;
      toolStripContainerSCP.Location = new System.Drawing.Point(0, 0);
      toolStripContainerSCP.Name = "toolStripContainerSCP";
      toolStripContainerSCP.Size = new System.Drawing.Size(283, 749);
      toolStripContainerSCP.TabIndex = 8;
      toolStripContainerSCP.Text = "toolStripContainerSCP";
      // statusStripSCP
      statusStripSCP.Anchor = System.Windows.Forms.AnchorStyles.Left;
      statusStripSCP.AutoSize = false;
      statusStripSCP.Dock = System.Windows.Forms.DockStyle.None;
      statusStripSCP.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripStatusLabelSCP1, toolStripStatusLabelSCP2 });
      statusStripSCP.Location = new System.Drawing.Point(0, 0);
      statusStripSCP.Name = "statusStripSCP";
      statusStripSCP.Size = new System.Drawing.Size(217, 22);
      statusStripSCP.SizingGrip = false;
      statusStripSCP.TabIndex = 0;
      // toolStripStatusLabelSCP1
      toolStripStatusLabelSCP1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      toolStripStatusLabelSCP1.Name = "toolStripStatusLabelSCP1";
      toolStripStatusLabelSCP1.Size = new System.Drawing.Size(87, 17);
      toolStripStatusLabelSCP1.Text = "toolStripStatusLabelSCP1";
      toolStripStatusLabelSCP1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // toolStripStatusLabelSCP2
      toolStripStatusLabelSCP2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      toolStripStatusLabelSCP2.Name = "toolStripStatusLabelSCP2";
      toolStripStatusLabelSCP2.Size = new System.Drawing.Size(125, 17);
      toolStripStatusLabelSCP2.Spring = true;
      toolStripStatusLabelSCP2.Text = "toolStripStatusLabelSCP2";
      toolStripStatusLabelSCP2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // secundaryContentPanel
      secundaryContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      secundaryContentPanel.Location = new System.Drawing.Point(0, 0);
      secundaryContentPanel.Name = "secundaryContentPanel";
      secundaryContentPanel.Size = new System.Drawing.Size(283, 724);
      secundaryContentPanel.TabIndex = 0;
      // statusStrip1
      statusStrip1.Location = new System.Drawing.Point(0, 0);
      statusStrip1.Name = "statusStrip1";
      statusStrip1.Size = new System.Drawing.Size(1323, 22);
      statusStrip1.TabIndex = 0;
      statusStrip1.Text = "statusStrip1";
      // imageList1
      imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      imageList1.ImageSize = new Size(16, 16);
      imageList1.TransparentColor = Color.Transparent;
      // Studio
      ClientSize = new System.Drawing.Size(1323, 794);
      Controls.Add(splitContainer0);
      Name = "Studio";
      Text = "Studio";
      HandleCreated += new EventHandler(Studio_HandleCreated);
      splitContainer0.Panel1.ResumeLayout(false);
      splitContainer0.Panel2.ResumeLayout(false);
      splitContainer0.Panel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(splitContainer0)).EndInit();
      splitContainer0.ResumeLayout(false);
      splitContainer1.Panel1.ResumeLayout(false);
      splitContainer1.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(splitContainer1)).EndInit();
      splitContainer1.ResumeLayout(false);
      toolStripContainerTVW.BottomToolStripPanel.ResumeLayout(false);
      toolStripContainerTVW.ContentPanel.ResumeLayout(false);
      toolStripContainerTVW.ResumeLayout(false);
      toolStripContainerTVW.PerformLayout();
      statusStripTVW.ResumeLayout(false);
      statusStripTVW.PerformLayout();
      splitContainer2.Panel1.ResumeLayout(false);
      splitContainer2.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(splitContainer2)).EndInit();
      splitContainer2.ResumeLayout(false);
      toolStripContainerCP.BottomToolStripPanel.ResumeLayout(false);
      toolStripContainerCP.ContentPanel.ResumeLayout(false);
      toolStripContainerCP.ResumeLayout(false);
      toolStripContainerCP.PerformLayout();
      toolStripContainerSCP.BottomToolStripPanel.ResumeLayout(false);
      toolStripContainerSCP.ContentPanel.ResumeLayout(false);
      toolStripContainerSCP.ResumeLayout(false);
      toolStripContainerSCP.PerformLayout();
      statusStripSCP.ResumeLayout(false);
      statusStripSCP.PerformLayout();
      ResumeLayout(false);
      }
    }
  }
