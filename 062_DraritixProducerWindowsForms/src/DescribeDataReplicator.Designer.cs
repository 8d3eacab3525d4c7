namespace Draritix.Producer.Windows.Forms
{
    partial class DescribeDataReplicator
    {
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new AdvancedTabControl();
            this.configureTabPage = new System.Windows.Forms.TabPage();
            this.tablePartitionVersionsTabPage = new System.Windows.Forms.TabPage();
            this.eventLogTabPage = new System.Windows.Forms.TabPage();
            this.dataReplicatorEventLog = new DataReplicatorEventLog();
            this.dataReplicatorTablePartitionVersions = new DataReplicatorTablePartitionVersions();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.configureTabPage);
            this.tabControl1.Controls.Add(this.tablePartitionVersionsTabPage);
            this.tabControl1.Controls.Add(this.eventLogTabPage);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(596, 306);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.Deselected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Deselected);
            this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected);
            // 
            // configureTabPage
            // 
            this.configureTabPage.Location = new System.Drawing.Point(4, 22);
            this.configureTabPage.Name = "configureTabPage";
            this.configureTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.configureTabPage.Size = new System.Drawing.Size(588, 280);
            this.configureTabPage.TabIndex = 0;
            this.configureTabPage.Text = "Configure";
            this.configureTabPage.UseVisualStyleBackColor = true;
            // 
            // tablePartitionVersionsTabPage
            // 
            this.tablePartitionVersionsTabPage.Controls.Add(this.dataReplicatorTablePartitionVersions);
            this.tablePartitionVersionsTabPage.Location = new System.Drawing.Point(4, 22);
            this.tablePartitionVersionsTabPage.Name = "tablePartitionVersionsTabPage";
            this.tablePartitionVersionsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.tablePartitionVersionsTabPage.Size = new System.Drawing.Size(592, 374);
            this.tablePartitionVersionsTabPage.TabIndex = 1;
            this.tablePartitionVersionsTabPage.Text = "Table partition versions";
            this.tablePartitionVersionsTabPage.UseVisualStyleBackColor = true;
            // 
            // eventLogTabPage
            // 
            this.eventLogTabPage.Controls.Add(this.dataReplicatorEventLog);
            this.eventLogTabPage.Location = new System.Drawing.Point(4, 22);
            this.eventLogTabPage.Name = "eventLogTabPage";
            this.eventLogTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.eventLogTabPage.Size = new System.Drawing.Size(592, 374);
            this.eventLogTabPage.TabIndex = 2;
            this.eventLogTabPage.Text = "Event log";
            this.eventLogTabPage.UseVisualStyleBackColor = true;
            // 
            // dataReplicatorEventLog
            // 
            this.dataReplicatorEventLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataReplicatorEventLog.Location = new System.Drawing.Point(4, 22);
            this.dataReplicatorEventLog.Name = "dataReplicatorEventLog";
            this.dataReplicatorEventLog.Padding = new System.Windows.Forms.Padding(3);
            this.dataReplicatorEventLog.Size = new System.Drawing.Size(592, 574);
            this.dataReplicatorEventLog.TabIndex = 0;
            // 
            // dataReplicatorTablePartitionVersions
            // 
            this.dataReplicatorTablePartitionVersions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataReplicatorTablePartitionVersions.Location = new System.Drawing.Point(4, 22);
            this.dataReplicatorTablePartitionVersions.Name = "dataReplicatorTablePartitionVersions";
            this.dataReplicatorTablePartitionVersions.Padding = new System.Windows.Forms.Padding(3);
            this.dataReplicatorTablePartitionVersions.Size = new System.Drawing.Size(592, 574);
            this.dataReplicatorTablePartitionVersions.TabIndex = 0;
            // 
            // DescribeDataReplicator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.tabControl1);
            this.Name = "DescribeDataReplicator";
            this.Size = new System.Drawing.Size(596, 306);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private AdvancedTabControl tabControl1;
        private System.Windows.Forms.TabPage configureTabPage;
        private System.Windows.Forms.TabPage tablePartitionVersionsTabPage;
        private System.Windows.Forms.TabPage eventLogTabPage;
        private DataReplicatorEventLog dataReplicatorEventLog;
        private DataReplicatorTablePartitionVersions dataReplicatorTablePartitionVersions;
    }
}
