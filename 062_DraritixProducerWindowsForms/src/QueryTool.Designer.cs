namespace Draritix.Producer.Windows.Forms
{
    public partial class QueryTool
    {
        /// <summary> 
        /// Vereist door de Windows Form-ontwerper.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        ///<summary>Stelt de door de ontwerper vereiste methode in - wijzig de inhoud niet met de code-editor.</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ultraDataSource1 = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.resultsToolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.dbmsOutputToolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.explainPlanToolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.traceActionToolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.sqlHistoryToolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.rowsAffectedToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.executionTimeToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.sqlEditor = new Draritix.Producer.Windows.Forms.SqlEditor();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.resultsTabPage = new System.Windows.Forms.TabPage();
            this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToolStripContextMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.dbmsOutputTabPage = new System.Windows.Forms.TabPage();
            this.dbms_outputRichTextBox = new AdvancedRichTextBox();
            this.explainPlanTabPage = new System.Windows.Forms.TabPage();
            this.traceTabPage = new System.Windows.Forms.TabPage();
            this.historyTabPage = new System.Windows.Forms.TabPage();
            this.sqlHistoryList1 = new Draritix.Producer.Windows.Forms.SqlHistoryList();
            this.traceActionList1 = new Draritix.Producer.Windows.Forms.TraceActionList();
            this.explainPlan = new Draritix.Producer.Windows.Forms.ExplainPlan();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.executeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recallNamedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.explainPlanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sqlAreaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sessionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dbSessionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spaceUsageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.samplesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.developersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.studioToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.traceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpContentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openWebSiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.diagnosticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.feedBackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.licenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resultsToolStrip1 = new System.Windows.Forms.ToolStrip();
            this.dbmsOutputToolStrip1 = new System.Windows.Forms.ToolStrip();
            this.dbmsEnableToggleButton = new System.Windows.Forms.ToolStripButton();
            this.explainPlanToolStrip1 = new System.Windows.Forms.ToolStrip();
            this.traceActionToolStrip1 = new System.Windows.Forms.ToolStrip();
            this.sqlHistoryToolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.executeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.explainPlanButton = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).BeginInit();
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.resultsToolStripContainer.ContentPanel.SuspendLayout();
            this.resultsToolStripContainer.TopToolStripPanel.SuspendLayout();
            this.resultsToolStripContainer.SuspendLayout();
            this.dbmsOutputToolStripContainer.ContentPanel.SuspendLayout();
            this.dbmsOutputToolStripContainer.TopToolStripPanel.SuspendLayout();
            this.dbmsOutputToolStripContainer.SuspendLayout();
            this.explainPlanToolStripContainer.ContentPanel.SuspendLayout();
            this.explainPlanToolStripContainer.TopToolStripPanel.SuspendLayout();
            this.explainPlanToolStripContainer.SuspendLayout();
            this.traceActionToolStripContainer.ContentPanel.SuspendLayout();
            this.traceActionToolStripContainer.TopToolStripPanel.SuspendLayout();
            this.traceActionToolStripContainer.SuspendLayout();
            this.sqlHistoryToolStripContainer.ContentPanel.SuspendLayout();
            this.sqlHistoryToolStripContainer.TopToolStripPanel.SuspendLayout();
            this.sqlHistoryToolStripContainer.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.resultsTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.dbmsOutputTabPage.SuspendLayout();
            this.explainPlanTabPage.SuspendLayout();
            this.traceTabPage.SuspendLayout();
            this.historyTabPage.SuspendLayout();
            this.resultsToolStrip1.SuspendLayout();
            this.dbmsOutputToolStrip1.SuspendLayout();
            this.explainPlanToolStrip1.SuspendLayout();
            this.traceActionToolStrip1.SuspendLayout();
            this.sqlHistoryToolStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraDataSource1
            // 
            this.ultraDataSource1.AllowAdd = false;
            this.ultraDataSource1.AllowDelete = false;
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.AutoScroll = false;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1674, 1138);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(1674, 1188);
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip1);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rowsAffectedToolStripStatusLabel,
            this.executionTimeToolStripStatusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 0);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1674, 24);
            // 
            // rowsAffectedToolStripStatusLabel
            // 
            this.rowsAffectedToolStripStatusLabel.AutoSize = true;
            this.rowsAffectedToolStripStatusLabel.Name = "rowsAffectedToolStripStatusLabel";
            this.rowsAffectedToolStripStatusLabel.Size = new System.Drawing.Size(16, 19);
            this.rowsAffectedToolStripStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // executionTimeToolStripStatusLabel
            // 
            this.executionTimeToolStripStatusLabel.AutoSize = true;
            this.executionTimeToolStripStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.executionTimeToolStripStatusLabel.Name = "executionTimeToolStripStatusLabel";
            this.executionTimeToolStripStatusLabel.Size = new System.Drawing.Size(16, 19);
            this.executionTimeToolStripStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.sqlEditor);
            this.splitContainer1.Panel1.Margin = new System.Windows.Forms.Padding(10, 10, 10, 10);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabControl2);
            this.splitContainer1.Panel2.Margin = new System.Windows.Forms.Padding(10, 10, 10, 10);
            this.splitContainer1.Panel2.Padding = new System.Windows.Forms.Padding(10, 10, 10, 10);
            this.splitContainer1.Size = new System.Drawing.Size(1674, 1138);
            this.splitContainer1.SplitterDistance = 275;
            this.splitContainer1.SplitterWidth = 6;
            // 
            // sqlEditor
            // 
            this.sqlEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sqlEditor.Location = new System.Drawing.Point(0, 0);
            this.sqlEditor.Name = "sqlEditor";
            this.sqlEditor.Size = new System.Drawing.Size(1672, 273);
            this.sqlEditor.TabIndex = 4;
            // 
            // tabControl2
            // 
            this.tabControl2.Controls.Add(this.resultsTabPage);
            this.tabControl2.Controls.Add(this.historyTabPage);
            this.tabControl2.Controls.Add(this.dbmsOutputTabPage);
            this.tabControl2.Controls.Add(this.explainPlanTabPage);
            this.tabControl2.Controls.Add(this.traceTabPage);
            this.tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl2.Location = new System.Drawing.Point(10, 10);
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new System.Drawing.Size(1650, 835);
            // 
            // resultsTabPage
            // 
            this.resultsTabPage.Controls.Add(this.resultsToolStripContainer);
            this.resultsTabPage.Location = new System.Drawing.Point(4, 29);
            this.resultsTabPage.Name = "resultsTabPage";
            this.resultsTabPage.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.resultsTabPage.Size = new System.Drawing.Size(1642, 802);
            this.resultsTabPage.TabIndex = 0;
            this.resultsTabPage.Text = "Results";
            this.resultsTabPage.UseVisualStyleBackColor = true;
            // 
            // resultsToolStripContainer
            // 
            // 
            // resultsToolStripContainer.ContentPanel
            // 
            this.resultsToolStripContainer.ContentPanel.AutoScroll = true;
            this.resultsToolStripContainer.ContentPanel.Controls.Add(this.ultraGrid1);
            this.resultsToolStripContainer.ContentPanel.Size = new System.Drawing.Size(1636, 769);
            this.resultsToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resultsToolStripContainer.Location = new System.Drawing.Point(3, 3);
            this.resultsToolStripContainer.Name = "resultsToolStripContainer";
            this.resultsToolStripContainer.Size = new System.Drawing.Size(1642, 796);
            this.resultsToolStripContainer.Text = "resultsToolStripContainer";
            // 
            // resultsToolStripContainer.TopToolStripPanel
            // 
            this.resultsToolStripContainer.TopToolStripPanel.Controls.Add(this.resultsToolStrip1);
            // 
            // ultraGrid1
            // 
            this.ultraGrid1.ContextMenuStrip = this.contextMenuStrip1;
            this.ultraGrid1.DataMember = "Table";
            this.ultraGrid1.DataSource = this.ultraDataSource1;
            this.ultraGrid1.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid1.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ultraGrid1.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
            this.ultraGrid1.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid1.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid1.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
            this.ultraGrid1.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid1.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ultraGrid1.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
            this.ultraGrid1.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.ExtendedAutoDrag;
            this.ultraGrid1.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.ExtendedAutoDrag;
            this.ultraGrid1.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.ExtendedAutoDrag;
            this.ultraGrid1.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.ultraGrid1.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ultraGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGrid1.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid1.Name = "ultraGrid1";
            this.ultraGrid1.Size = new System.Drawing.Size(1636, 769);
            this.ultraGrid1.Text = "ultraGrid1";
            this.ultraGrid1.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ultraGrid1_InitializeLayout);
            this.ultraGrid1.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.ultraGrid1_AfterSelectChange);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripContextMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(189, 28);
            //
            // copyToolStripContextMenuItem1
            //
            this.copyToolStripContextMenuItem1.Name = "copyToolStripContextMenuItem1";
            this.copyToolStripContextMenuItem1.Size = new System.Drawing.Size(188, 24);
            this.copyToolStripContextMenuItem1.Text = "Copy selected rows";
            this.copyToolStripContextMenuItem1.Click += new System.EventHandler(this.copyToolStripContextMenuItem1_Click);
            // 
            // dbmsOutputTabPage
            // 
            this.dbmsOutputTabPage.Controls.Add(this.dbmsOutputToolStripContainer);
            this.dbmsOutputTabPage.Location = new System.Drawing.Point(4, 29);
            this.dbmsOutputTabPage.Name = "dbmsOutputTabPage";
            this.dbmsOutputTabPage.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.dbmsOutputTabPage.Size = new System.Drawing.Size(1642, 802);
            this.dbmsOutputTabPage.TabIndex = 1;
            this.dbmsOutputTabPage.Text = "DBMS Output";
            this.dbmsOutputTabPage.UseVisualStyleBackColor = true;
            // 
            // dbmsOutputToolStripContainer
            // 
            // 
            // dbmsOutputToolStripContainer.ContentPanel
            // 
            this.dbmsOutputToolStripContainer.ContentPanel.AutoScroll = true;
            this.dbmsOutputToolStripContainer.ContentPanel.Controls.Add(this.dbms_outputRichTextBox);
            this.dbmsOutputToolStripContainer.ContentPanel.Size = new System.Drawing.Size(1636, 769);
            this.dbmsOutputToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dbmsOutputToolStripContainer.Location = new System.Drawing.Point(3, 3);
            this.dbmsOutputToolStripContainer.Name = "dbmsOutputToolStripContainer";
            this.dbmsOutputToolStripContainer.Size = new System.Drawing.Size(1636, 796);
            this.dbmsOutputToolStripContainer.Text = "dbmsOutputToolStripContainer";
            // 
            // dbmsOutputToolStripContainer.TopToolStripPanel
            // 
            this.dbmsOutputToolStripContainer.TopToolStripPanel.Controls.Add(this.dbmsOutputToolStrip1);
            // 
            // dbms_outputRichTextBox
            // 
            this.dbms_outputRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dbms_outputRichTextBox.BackColor = System.Drawing.Color.White;
            this.dbms_outputRichTextBox.Location = new System.Drawing.Point(0, 0);
            this.dbms_outputRichTextBox.Name = "dbms_outputRichTextBox";
            this.dbms_outputRichTextBox.ReadOnly = true;
            this.dbms_outputRichTextBox.Size = new System.Drawing.Size(1636, 769);
            this.dbms_outputRichTextBox.Text = "";
            // 
            // explainPlanTabPage
            // 
            this.explainPlan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.explainPlanTabPage.Controls.Add(this.explainPlanToolStripContainer);
            this.explainPlanTabPage.Location = new System.Drawing.Point(4, 29);
            this.explainPlanTabPage.Name = "explainPlanTabPage";
            this.explainPlanTabPage.Size = new System.Drawing.Size(1642, 802);
            this.explainPlanTabPage.TabIndex = 3;
            this.explainPlanTabPage.Text = "Explain Plan";
            this.explainPlanTabPage.UseVisualStyleBackColor = true;
            // 
            // explainPlanToolStripContainer
            // 
            // 
            // explainPlanToolStripContainer.ContentPanel
            // 
            this.explainPlanToolStripContainer.ContentPanel.AutoScroll = true;
            this.explainPlanToolStripContainer.ContentPanel.Controls.Add(this.explainPlan);
            this.explainPlanToolStripContainer.ContentPanel.Size = new System.Drawing.Size(1636, 769);
            this.explainPlanToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.explainPlanToolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.explainPlanToolStripContainer.Name = "explainPlanToolStripContainer";
            this.explainPlanToolStripContainer.Size = new System.Drawing.Size(1642, 802);
            this.explainPlanToolStripContainer.Text = "explainPlanToolStripContainer";
            // 
            // explainPlanToolStripContainer.TopToolStripPanel
            // 
            this.explainPlanToolStripContainer.TopToolStripPanel.Controls.Add(this.explainPlanToolStrip1);
            // 
            // traceTabPage
            // 
            this.traceTabPage.Controls.Add(this.traceActionToolStripContainer);
            this.traceTabPage.Location = new System.Drawing.Point(4, 29);
            this.traceTabPage.Name = "traceTabPage";
            this.traceTabPage.Size = new System.Drawing.Size(1642, 802);
            this.traceTabPage.TabIndex = 4;
            this.traceTabPage.Text = "Trace";
            this.traceTabPage.UseVisualStyleBackColor = true;
            // 
            // traceActionToolStripContainer
            // 
            // 
            // traceActionToolStripContainer.ContentPanel
            // 
            this.traceActionToolStripContainer.ContentPanel.AutoScroll = true;
            this.traceActionToolStripContainer.ContentPanel.Controls.Add(this.traceActionList1);
            this.traceActionToolStripContainer.ContentPanel.Size = new System.Drawing.Size(1636, 769);
            this.traceActionToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.traceActionToolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.traceActionToolStripContainer.Name = "traceActionToolStripContainer";
            this.traceActionToolStripContainer.Size = new System.Drawing.Size(1642, 802);
            this.traceActionToolStripContainer.Text = "traceActionToolStripContainer";
            // 
            // traceActionList1
            // 
            this.traceActionList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.traceActionList1.Location = new System.Drawing.Point(0, 0);
            this.traceActionList1.Name = "traceActionList1";
            this.traceActionList1.Size = new System.Drawing.Size(1636, 769);
            // 
            // historyTabPage
            // 
            this.historyTabPage.Controls.Add(this.sqlHistoryToolStripContainer);
            this.historyTabPage.Location = new System.Drawing.Point(4, 29);
            this.historyTabPage.Name = "historyTabPage";
            this.historyTabPage.Size = new System.Drawing.Size(1642, 802);
            this.historyTabPage.Text = "History";
            this.historyTabPage.UseVisualStyleBackColor = true;
            this.historyTabPage.Click += new System.EventHandler(this.historyTabPage_Click);
            // 
            // sqlHistoryToolStripContainer
            // 
            // 
            // sqlHistoryToolStripContainer.ContentPanel
            // 
            this.sqlHistoryToolStripContainer.ContentPanel.AutoScroll = true;
            this.sqlHistoryToolStripContainer.ContentPanel.Controls.Add(this.sqlHistoryList1);
            this.sqlHistoryToolStripContainer.ContentPanel.Size = new System.Drawing.Size(1636, 769);
            this.sqlHistoryToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sqlHistoryToolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.sqlHistoryToolStripContainer.Name = "sqlHistoryToolStripContainer";
            this.sqlHistoryToolStripContainer.Size = new System.Drawing.Size(1642, 802);
            this.sqlHistoryToolStripContainer.Text = "sqlHistoryToolStripContainer";
            // 
            // sqlHistoryList1
            // 
            this.sqlHistoryList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sqlHistoryList1.Location = new System.Drawing.Point(0, 0);
            this.sqlHistoryList1.Name = "sqlHistoryList1";
            this.sqlHistoryList1.Size = new System.Drawing.Size(1636, 769);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1674, 33);
            this.menuStrip1.Text = "menuStrip1";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F7;
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(188, 26);
            this.exitToolStripMenuItem.Text = "Close all tabs and exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // executeToolStripMenuItem
            // 
            this.executeToolStripMenuItem.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.execute_16;
            this.executeToolStripMenuItem.Name = "executeToolStripMenuItem";
            this.executeToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.executeToolStripMenuItem.Size = new System.Drawing.Size(126, 26);
            this.executeToolStripMenuItem.Text = "Execute";
            this.executeToolStripMenuItem.Click += new System.EventHandler(this.executeToolStripMenuItem_Click);
            // 
            // recallNamedToolStripMenuItem
            // 
            this.recallNamedToolStripMenuItem.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.recall_named_16;
            this.recallNamedToolStripMenuItem.Name = "recallNamedToolStripMenuItem";
            this.recallNamedToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F6;
            this.recallNamedToolStripMenuItem.Size = new System.Drawing.Size(148, 26);
            this.recallNamedToolStripMenuItem.Text = "Recall named";
            this.recallNamedToolStripMenuItem.Click += new System.EventHandler(this.recallNamedToolStripMenuItem_Click);
            // 
            // explainPlanToolStripMenuItem
            // 
            this.explainPlanToolStripMenuItem.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.explain_plan_16;
            this.explainPlanToolStripMenuItem.Name = "explainPlanToolStripMenuItem";
            this.explainPlanToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F8;
            this.explainPlanToolStripMenuItem.Size = new System.Drawing.Size(150, 26);
            this.explainPlanToolStripMenuItem.Text = "Explain Plan";
            this.explainPlanToolStripMenuItem.Click += new System.EventHandler(this.explainPlanToolStripMenuItem_Click);
            // 
            // connectToolStripMenuItem
            // 
            this.connectToolStripMenuItem.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.connect_32;
            this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
            this.connectToolStripMenuItem.Size = new System.Drawing.Size(136, 26);
            this.connectToolStripMenuItem.Text = "Connect";
            this.connectToolStripMenuItem.Click += new System.EventHandler(this.connectToolStripMenuItem_Click);
            // 
            // configurationToolStripMenuItem
            // 
            this.configurationToolStripMenuItem.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.settings_32;
            this.configurationToolStripMenuItem.Name = "configurationToolStripMenuItem";
            this.configurationToolStripMenuItem.Size = new System.Drawing.Size(142, 26);
            this.configurationToolStripMenuItem.Text = "Configuration";
            this.configurationToolStripMenuItem.Click += new System.EventHandler(this.configurationToolStripMenuItem_Click);
            // 
            // preferencesToolStripMenuItem
            // 
            this.preferencesToolStripMenuItem.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.preferences_32;
            this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
            this.preferencesToolStripMenuItem.Size = new System.Drawing.Size(138, 26);
            this.preferencesToolStripMenuItem.Text = "Preferences";
            this.preferencesToolStripMenuItem.Click += new System.EventHandler(this.preferencesToolStripMenuItem_Click);
            // 
            // connectionToolStripMenuItem
            // 
            this.connectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectToolStripMenuItem,
            this.configurationToolStripMenuItem,
            this.preferencesToolStripMenuItem});
            this.connectionToolStripMenuItem.Name = "connectionToolStripMenuItem";
            this.connectionToolStripMenuItem.Size = new System.Drawing.Size(112, 29);
            this.connectionToolStripMenuItem.Text = "Connection";
            // 
            // samplesToolStripMenuItem
            // 
            this.samplesToolStripMenuItem.Name = "samplesToolStripMenuItem";
            this.samplesToolStripMenuItem.Size = new System.Drawing.Size(101, 29);
            this.samplesToolStripMenuItem.Text = "Samples";
            // 
            // databaseToolStripMenuItem
            // 
            this.databaseToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sqlAreaToolStripMenuItem,
            this.sessionsToolStripMenuItem,
            this.dbSessionsToolStripMenuItem,
            this.viewsToolStripMenuItem,
            this.spaceUsageToolStripMenuItem});
            this.databaseToolStripMenuItem.Name = "databaseToolStripMenuItem";
            this.databaseToolStripMenuItem.Size = new System.Drawing.Size(100, 29);
            this.databaseToolStripMenuItem.Text = "Database";
            // 
            // sqlAreaToolStripMenuItem
            // 
            this.sqlAreaToolStripMenuItem.Name = "sqlAreaToolStripMenuItem";
            this.sqlAreaToolStripMenuItem.Size = new System.Drawing.Size(191, 26);
            this.sqlAreaToolStripMenuItem.Text = "SQL Area";
            this.sqlAreaToolStripMenuItem.Click += new System.EventHandler(this.sqlAreaToolStripMenuItem_Click);
            // 
            // sessionsToolStripMenuItem
            // 
            this.sessionsToolStripMenuItem.Name = "sessionsToolStripMenuItem";
            this.sessionsToolStripMenuItem.Size = new System.Drawing.Size(191, 26);
            this.sessionsToolStripMenuItem.Text = "Activity";
            this.sessionsToolStripMenuItem.Click += new System.EventHandler(this.sessionsToolStripMenuItem_Click);
            // 
            // dbSessionsToolStripMenuItem
            // 
            this.dbSessionsToolStripMenuItem.Name = "dbSessionsToolStripMenuItem";
            this.dbSessionsToolStripMenuItem.Size = new System.Drawing.Size(191, 26);
            this.dbSessionsToolStripMenuItem.Text = "Locks and Trans.";
            this.dbSessionsToolStripMenuItem.Click += new System.EventHandler(this.dbSessionsToolStripMenuItem_Click);
            // 
            // viewsToolStripMenuItem
            // 
            this.viewsToolStripMenuItem.Name = "viewsToolStripMenuItem";
            this.viewsToolStripMenuItem.Size = new System.Drawing.Size(191, 26);
            this.viewsToolStripMenuItem.Text = "Views";
            this.viewsToolStripMenuItem.Click += new System.EventHandler(this.viewsToolStripMenuItem_Click);
            // 
            // spaceUsageToolStripMenuItem
            // 
            this.spaceUsageToolStripMenuItem.Name = "spaceUsageToolStripMenuItem";
            this.spaceUsageToolStripMenuItem.Size = new System.Drawing.Size(191, 26);
            this.spaceUsageToolStripMenuItem.Text = "Space Usage";
            this.spaceUsageToolStripMenuItem.Click += new System.EventHandler(this.spaceUsageToolStripMenuItem_Click);
            // 
            // developersToolStripMenuItem
            // 
            this.developersToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.studioToolStripMenuItem,
            this.traceToolStripMenuItem});
            this.developersToolStripMenuItem.Name = "developersToolStripMenuItem";
            this.developersToolStripMenuItem.Size = new System.Drawing.Size(107, 29);
            this.developersToolStripMenuItem.Text = "Developers";
            // 
            // studioToolStripMenuItem
            // 
            this.studioToolStripMenuItem.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.studio_32;
            this.studioToolStripMenuItem.Name = "studioToolStripMenuItem";
            this.studioToolStripMenuItem.Size = new System.Drawing.Size(152, 26);
            this.studioToolStripMenuItem.Text = "Studio";
            this.studioToolStripMenuItem.Click += new System.EventHandler(this.studioToolStripMenuItem_Click);
            // 
            // traceToolStripMenuItem
            // 
            this.traceToolStripMenuItem.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.debug;
            this.traceToolStripMenuItem.Name = "traceToolStripMenuItem";
            this.traceToolStripMenuItem.Size = new System.Drawing.Size(152, 26);
            this.traceToolStripMenuItem.Text = "Trace";
            this.traceToolStripMenuItem.Click += new System.EventHandler(this.traceToolStripMenuItem_Click);
            // 
            // windowToolStripMenuItem
            // 
            this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            this.windowToolStripMenuItem.Size = new System.Drawing.Size(101, 29);
            this.windowToolStripMenuItem.Text = "Window";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpContentToolStripMenuItem,
            this.openWebSiteToolStripMenuItem,
            this.diagnosticsToolStripMenuItem,
            this.feedBackToolStripMenuItem,
            this.licenseToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(59, 29);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // helpContentToolStripMenuItem
            // 
            this.helpContentToolStripMenuItem.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.help_32;
            this.helpContentToolStripMenuItem.Name = "helpContentToolStripMenuItem";
            this.helpContentToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H)));
            this.helpContentToolStripMenuItem.Size = new System.Drawing.Size(186, 26);
            this.helpContentToolStripMenuItem.Text = "Help contents";
            this.helpContentToolStripMenuItem.Click += new System.EventHandler(this.helpContentToolStripMenuItem_Click);
            this.helpContentToolStripMenuItem.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.url;
            // 
            // openWebSiteToolStripMenuItem
            // 
            this.openWebSiteToolStripMenuItem.Name = "openWebSiteToolStripMenuItem";
            this.openWebSiteToolStripMenuItem.Size = new System.Drawing.Size(186, 26);
            this.openWebSiteToolStripMenuItem.Text = "Product web site";
            this.openWebSiteToolStripMenuItem.Click += new System.EventHandler(this.openWebToolStripMenuItem_Click);
            // 
            // diagnosticsToolStripMenuItem
            // 
            this.diagnosticsToolStripMenuItem.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.diagnostics_16;
            this.diagnosticsToolStripMenuItem.Name = "diagnosticsToolStripMenuItem";
            this.diagnosticsToolStripMenuItem.Size = new System.Drawing.Size(186, 26);
            this.diagnosticsToolStripMenuItem.Text = "Diagnostics";
            this.diagnosticsToolStripMenuItem.Click += new System.EventHandler(this.diagnosticsToolStripMenuItem_Click);
            // 
            // feedBackToolStripMenuItem
            // 
            this.feedBackToolStripMenuItem.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.feedback_16;
            this.feedBackToolStripMenuItem.Name = "feedBackToolStripMenuItem";
            this.feedBackToolStripMenuItem.Size = new System.Drawing.Size(186, 26);
            this.feedBackToolStripMenuItem.Text = "Feedback";
            this.feedBackToolStripMenuItem.Click += new System.EventHandler(this.feedBackToolStripMenuItem_Click);
            // 
            // licenseToolStripMenuItem
            // 
            this.licenseToolStripMenuItem.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.wireframe;
            this.licenseToolStripMenuItem.Name = "licenseToolStripMenuItem";
            this.licenseToolStripMenuItem.Size = new System.Drawing.Size(186, 26);
            this.licenseToolStripMenuItem.Text = "License";
            this.licenseToolStripMenuItem.Click += new System.EventHandler(this.licenseToolStripMenuItem_Click);
            //
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.query_tool_32;
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(186, 26);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // resultsToolStrip1
            // 
            this.resultsToolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.resultsToolStrip1.Location = new System.Drawing.Point(0, 0);
            this.resultsToolStrip1.Name = "resultsToolStrip1";
            this.resultsToolStrip1.Size = new System.Drawing.Size(1642, 0);
            // 
            // dbmsOutputToolStrip1
            // 
            this.dbmsOutputToolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.dbmsOutputToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dbmsEnableToggleButton});
            this.dbmsOutputToolStrip1.Location = new System.Drawing.Point(0, 0);
            this.dbmsOutputToolStrip1.Name = "dbmsOutputToolStrip1";
            this.dbmsOutputToolStrip1.Size = new System.Drawing.Size(1636, 27);
            // 
            // dbmsEnableToggleButton
            // 
            this.dbmsEnableToggleButton.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.red_16;
            this.dbmsEnableToggleButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.dbmsEnableToggleButton.Name = "dbmsEnableToggleButton";
            this.dbmsEnableToggleButton.Size = new System.Drawing.Size(110, 24);
            this.dbmsEnableToggleButton.Text = "DBMS Output";
            this.dbmsEnableToggleButton.Click += new System.EventHandler(this.toggleDbmsOutput_Click);
            // 
            // explainPlanToolStrip1
            // 
            this.explainPlanToolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.explainPlanToolStrip1.Location = new System.Drawing.Point(0, 0);
            this.explainPlanToolStrip1.Name = "explainPlanToolStrip1";
            this.explainPlanToolStrip1.Size = new System.Drawing.Size(1642, 0);
            // 
            // traceActionToolStrip1
            // 
            this.traceActionToolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.traceActionToolStrip1.Location = new System.Drawing.Point(0, 0);
            this.traceActionToolStrip1.Name = "traceActionToolStrip1";
            this.traceActionToolStrip1.Size = new System.Drawing.Size(1642, 0);
            // 
            // sqlHistoryToolStrip1
            // 
            this.sqlHistoryToolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.sqlHistoryToolStrip1.Location = new System.Drawing.Point(0, 0);
            this.sqlHistoryToolStrip1.Name = "sqlHistoryToolStrip1";
            this.sqlHistoryToolStrip1.Size = new System.Drawing.Size(1642, 0);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.executeToolStripButton,
            this.explainPlanButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 33);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1674, 39);
            // 
            // executeToolStripButton
            // 
            this.executeToolStripButton.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.execute_16;
            this.executeToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.executeToolStripButton.Name = "executeToolStripButton";
            this.executeToolStripButton.Size = new System.Drawing.Size(126, 36);
            this.executeToolStripButton.Text = "Execute";
            this.executeToolStripButton.Click += new System.EventHandler(this.executeToolStripButton_Click);
            // 
            // explainPlanButton
            // 
            this.explainPlanButton.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.explain_plan_16;
            this.explainPlanButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.explainPlanButton.Name = "explainPlanButton";
            this.explainPlanButton.Size = new System.Drawing.Size(150, 36);
            this.explainPlanButton.Text = "Explain Plan";
            this.explainPlanButton.Click += new System.EventHandler(this.explainPlanToolStripButton_Click);
            // 
            // QueryTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.toolStripContainer1);
            this.ImeMode = System.Windows.Forms.ImeMode.On;
            this.Name = "QueryTool";
            this.Size = new System.Drawing.Size(1674, 1188);
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).EndInit();
            this.resultsToolStripContainer.ContentPanel.ResumeLayout(false);
            this.resultsToolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.resultsToolStripContainer.TopToolStripPanel.PerformLayout();
            this.resultsToolStripContainer.ResumeLayout(false);
            this.resultsToolStripContainer.PerformLayout();
            this.dbmsOutputToolStripContainer.ContentPanel.ResumeLayout(false);
            this.dbmsOutputToolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.dbmsOutputToolStripContainer.TopToolStripPanel.PerformLayout();
            this.dbmsOutputToolStripContainer.ResumeLayout(false);
            this.dbmsOutputToolStripContainer.PerformLayout();
            this.explainPlanToolStripContainer.ContentPanel.ResumeLayout(false);
            this.explainPlanToolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.explainPlanToolStripContainer.TopToolStripPanel.PerformLayout();
            this.explainPlanToolStripContainer.ResumeLayout(false);
            this.explainPlanToolStripContainer.PerformLayout();
            this.traceActionToolStripContainer.ContentPanel.ResumeLayout(false);
            this.traceActionToolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.traceActionToolStripContainer.TopToolStripPanel.PerformLayout();
            this.traceActionToolStripContainer.ResumeLayout(false);
            this.traceActionToolStripContainer.PerformLayout();
            this.sqlHistoryToolStripContainer.ContentPanel.ResumeLayout(false);
            this.sqlHistoryToolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.sqlHistoryToolStripContainer.TopToolStripPanel.PerformLayout();
            this.sqlHistoryToolStripContainer.ResumeLayout(false);
            this.sqlHistoryToolStripContainer.PerformLayout();
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabControl2.ResumeLayout(false);
            this.resultsTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.resultsToolStrip1.ResumeLayout(false);
            this.resultsToolStrip1.PerformLayout();
            this.dbmsOutputToolStrip1.ResumeLayout(false);
            this.dbmsOutputToolStrip1.PerformLayout();
            this.explainPlanToolStrip1.ResumeLayout(false);
            this.explainPlanToolStrip1.PerformLayout();
            this.traceActionToolStrip1.ResumeLayout(false);
            this.traceActionToolStrip1.PerformLayout();
            this.sqlHistoryToolStrip1.ResumeLayout(false);
            this.sqlHistoryToolStrip1.PerformLayout();
            this.dbmsOutputTabPage.ResumeLayout(false);
            this.dbmsOutputTabPage.PerformLayout();
            this.explainPlanTabPage.ResumeLayout(false);
            this.explainPlanTabPage.PerformLayout();
            this.traceTabPage.ResumeLayout(false);
            this.traceTabPage.PerformLayout();
            this.historyTabPage.ResumeLayout(false);
            this.historyTabPage.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
