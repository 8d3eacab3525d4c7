namespace Draritix.Producer.Windows.Forms
{
    partial class AuditForm
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.privilegesGroupBox = new Draritix.Windows.Forms.AdvancedGroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.advancedLabel1 = new Draritix.Windows.Forms.AdvancedLabel();
            this.allowDeleteCheckBox = new Draritix.Windows.Forms.AdvancedCheckBox();
            this.allowEditCheckBox = new Draritix.Windows.Forms.AdvancedCheckBox();
            this.allowAddCheckBox = new Draritix.Windows.Forms.AdvancedCheckBox();
            this.enableDeleteCheckBox = new Draritix.Windows.Forms.AdvancedCheckBox();
            this.enableEditCheckBox = new Draritix.Windows.Forms.AdvancedCheckBox();
            this.label1 = new Draritix.Windows.Forms.AdvancedLabel();
            this.label2 = new Draritix.Windows.Forms.AdvancedLabel();
            this.createLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.modifyLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.deleteLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.enableAddCheckBox = new Draritix.Windows.Forms.AdvancedCheckBox();
            this.resultAddCheckBox = new Draritix.Windows.Forms.AdvancedCheckBox();
            this.resultEditCheckBox = new Draritix.Windows.Forms.AdvancedCheckBox();
            this.resultDeleteCheckBox = new Draritix.Windows.Forms.AdvancedCheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.viewLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.enableViewCheckBox = new Draritix.Windows.Forms.AdvancedCheckBox();
            this.allowViewCheckBox = new Draritix.Windows.Forms.AdvancedCheckBox();
            this.resultViewCheckBox = new Draritix.Windows.Forms.AdvancedCheckBox();
            this.freeColumsGroupBox = new Draritix.Windows.Forms.AdvancedGroupBox();
            this.freeColumnsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.auditGroupBox = new Draritix.Windows.Forms.AdvancedGroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.createdByLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.createdInLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.dateCreatedLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.lastUpdatedByLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.lastUpdatedInLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.dateLastUpdatedLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.byLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.moduleLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.dateLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.createdLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.lastChangedLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.aboutGroupBox = new Draritix.Windows.Forms.AdvancedGroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.screenFunctionLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.screenFunctionValueLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.groupLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.origSystemGroupLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.referenceLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.origSystemReferenceLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.viewNameLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.viewNameValueLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.pkLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.pkValueLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.nkLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.nkValueLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.openViewButton = new Draritix.Windows.Forms.AdvancedButton();
            this.freeColumnPrefixValueLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.freeColumnPrefixLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.freeColumnTypeValueLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.freeColumnTypeLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.privilegesGroupBox.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.freeColumsGroupBox.SuspendLayout();
            this.auditGroupBox.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.aboutGroupBox.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.privilegesGroupBox);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.freeColumsGroupBox);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.auditGroupBox);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.aboutGroupBox);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(584, 537);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(584, 583);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip1);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip1.Location = new System.Drawing.Point(0, 0);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(584, 22);
            this.statusStrip1.TabIndex = 0;
            // 
            // privilegesGroupBox
            // 
            this.privilegesGroupBox.Controls.Add(this.tableLayoutPanel3);
            this.privilegesGroupBox.Location = new System.Drawing.Point(0, 257);
            this.privilegesGroupBox.Name = "privilegesGroupBox";
            this.privilegesGroupBox.Size = new System.Drawing.Size(584, 150);
            this.privilegesGroupBox.TabIndex = 2;
            this.privilegesGroupBox.TabStop = false;
            this.privilegesGroupBox.Text = "Privileges";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 5;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel3.Controls.Add(this.advancedLabel1, 0, 4);
            this.tableLayoutPanel3.Controls.Add(this.allowDeleteCheckBox, 4, 2);
            this.tableLayoutPanel3.Controls.Add(this.allowEditCheckBox, 3, 2);
            this.tableLayoutPanel3.Controls.Add(this.allowAddCheckBox, 2, 2);
            this.tableLayoutPanel3.Controls.Add(this.enableDeleteCheckBox, 4, 1);
            this.tableLayoutPanel3.Controls.Add(this.enableEditCheckBox, 3, 1);
            this.tableLayoutPanel3.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.label2, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.createLabel, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.modifyLabel, 3, 0);
            this.tableLayoutPanel3.Controls.Add(this.deleteLabel, 4, 0);
            this.tableLayoutPanel3.Controls.Add(this.enableAddCheckBox, 2, 1);
            this.tableLayoutPanel3.Controls.Add(this.resultAddCheckBox, 2, 4);
            this.tableLayoutPanel3.Controls.Add(this.resultEditCheckBox, 3, 4);
            this.tableLayoutPanel3.Controls.Add(this.resultDeleteCheckBox, 4, 4);
            this.tableLayoutPanel3.Controls.Add(this.pictureBox1, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.viewLabel, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.enableViewCheckBox, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.allowViewCheckBox, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.resultViewCheckBox, 1, 4);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 6;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(578, 131);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // advancedLabel1
            // 
            this.advancedLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.advancedLabel1.Location = new System.Drawing.Point(3, 74);
            this.advancedLabel1.Name = "advancedLabel1";
            this.advancedLabel1.Size = new System.Drawing.Size(114, 22);
            this.advancedLabel1.TabIndex = 15;
            this.advancedLabel1.Text = "Result:";
            this.advancedLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // allowDeleteCheckBox
            // 
            this.allowDeleteCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.allowDeleteCheckBox.AutoCheck = false;
            this.allowDeleteCheckBox.AutoSize = true;
            this.allowDeleteCheckBox.Location = new System.Drawing.Point(513, 48);
            this.allowDeleteCheckBox.Name = "allowDeleteCheckBox";
            this.allowDeleteCheckBox.Size = new System.Drawing.Size(15, 14);
            this.allowDeleteCheckBox.TabIndex = 14;
            this.allowDeleteCheckBox.UseVisualStyleBackColor = true;
            // 
            // allowEditCheckBox
            // 
            this.allowEditCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.allowEditCheckBox.AutoCheck = false;
            this.allowEditCheckBox.AutoSize = true;
            this.allowEditCheckBox.Location = new System.Drawing.Point(399, 48);
            this.allowEditCheckBox.Name = "allowEditCheckBox";
            this.allowEditCheckBox.Size = new System.Drawing.Size(15, 14);
            this.allowEditCheckBox.TabIndex = 13;
            this.allowEditCheckBox.UseVisualStyleBackColor = true;
            // 
            // allowAddCheckBox
            // 
            this.allowAddCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.allowAddCheckBox.AutoCheck = false;
            this.allowAddCheckBox.AutoSize = true;
            this.allowAddCheckBox.Location = new System.Drawing.Point(284, 48);
            this.allowAddCheckBox.Name = "allowAddCheckBox";
            this.allowAddCheckBox.Size = new System.Drawing.Size(15, 14);
            this.allowAddCheckBox.TabIndex = 12;
            this.allowAddCheckBox.UseVisualStyleBackColor = true;
            // 
            // enableDeleteCheckBox
            // 
            this.enableDeleteCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.enableDeleteCheckBox.AutoCheck = false;
            this.enableDeleteCheckBox.AutoSize = true;
            this.enableDeleteCheckBox.Location = new System.Drawing.Point(513, 26);
            this.enableDeleteCheckBox.Name = "enableDeleteCheckBox";
            this.enableDeleteCheckBox.Size = new System.Drawing.Size(15, 14);
            this.enableDeleteCheckBox.TabIndex = 9;
            this.enableDeleteCheckBox.UseVisualStyleBackColor = true;
            // 
            // enableEditCheckBox
            // 
            this.enableEditCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.enableEditCheckBox.AutoCheck = false;
            this.enableEditCheckBox.AutoSize = true;
            this.enableEditCheckBox.Location = new System.Drawing.Point(399, 26);
            this.enableEditCheckBox.Name = "enableEditCheckBox";
            this.enableEditCheckBox.Size = new System.Drawing.Size(15, 14);
            this.enableEditCheckBox.TabIndex = 8;
            this.enableEditCheckBox.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(3, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(114, 22);
            this.label1.TabIndex = 5;
            this.label1.Text = "Enabled:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(3, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(114, 22);
            this.label2.TabIndex = 10;
            this.label2.Text = "Allowed:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // createLabel
            // 
            this.createLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.createLabel.Location = new System.Drawing.Point(237, 0);
            this.createLabel.Name = "createLabel";
            this.createLabel.Size = new System.Drawing.Size(109, 22);
            this.createLabel.TabIndex = 2;
            this.createLabel.Text = "Create";
            this.createLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // modifyLabel
            // 
            this.modifyLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modifyLabel.Location = new System.Drawing.Point(352, 0);
            this.modifyLabel.Name = "modifyLabel";
            this.modifyLabel.Size = new System.Drawing.Size(108, 22);
            this.modifyLabel.TabIndex = 3;
            this.modifyLabel.Text = "Modify";
            this.modifyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // deleteLabel
            // 
            this.deleteLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deleteLabel.Location = new System.Drawing.Point(466, 0);
            this.deleteLabel.Name = "deleteLabel";
            this.deleteLabel.Size = new System.Drawing.Size(109, 22);
            this.deleteLabel.TabIndex = 4;
            this.deleteLabel.Text = "Delete";
            this.deleteLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // enableAddCheckBox
            // 
            this.enableAddCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.enableAddCheckBox.AutoCheck = false;
            this.enableAddCheckBox.AutoSize = true;
            this.enableAddCheckBox.Location = new System.Drawing.Point(284, 26);
            this.enableAddCheckBox.Name = "enableAddCheckBox";
            this.enableAddCheckBox.Size = new System.Drawing.Size(15, 14);
            this.enableAddCheckBox.TabIndex = 7;
            this.enableAddCheckBox.UseVisualStyleBackColor = true;
            // 
            // resultAddCheckBox
            // 
            this.resultAddCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.resultAddCheckBox.AutoCheck = false;
            this.resultAddCheckBox.AutoSize = true;
            this.resultAddCheckBox.Location = new System.Drawing.Point(284, 78);
            this.resultAddCheckBox.Name = "resultAddCheckBox";
            this.resultAddCheckBox.Size = new System.Drawing.Size(15, 14);
            this.resultAddCheckBox.TabIndex = 17;
            this.resultAddCheckBox.UseVisualStyleBackColor = true;
            // 
            // resultEditCheckBox
            // 
            this.resultEditCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.resultEditCheckBox.AutoCheck = false;
            this.resultEditCheckBox.AutoSize = true;
            this.resultEditCheckBox.Location = new System.Drawing.Point(399, 78);
            this.resultEditCheckBox.Name = "resultEditCheckBox";
            this.resultEditCheckBox.Size = new System.Drawing.Size(15, 14);
            this.resultEditCheckBox.TabIndex = 18;
            this.resultEditCheckBox.UseVisualStyleBackColor = true;
            // 
            // resultDeleteCheckBox
            // 
            this.resultDeleteCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.resultDeleteCheckBox.AutoCheck = false;
            this.resultDeleteCheckBox.AutoSize = true;
            this.resultDeleteCheckBox.Location = new System.Drawing.Point(513, 78);
            this.resultDeleteCheckBox.Name = "resultDeleteCheckBox";
            this.resultDeleteCheckBox.Size = new System.Drawing.Size(15, 14);
            this.resultDeleteCheckBox.TabIndex = 19;
            this.resultDeleteCheckBox.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel3.SetColumnSpan(this.pictureBox1, 5);
            this.pictureBox1.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.line;
            this.pictureBox1.Location = new System.Drawing.Point(3, 69);
            this.pictureBox1.MinimumSize = new System.Drawing.Size(0, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(572, 2);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 20;
            this.pictureBox1.TabStop = false;
            // 
            // viewLabel
            // 
            this.viewLabel.AutoSize = true;
            this.viewLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewLabel.Location = new System.Drawing.Point(123, 0);
            this.viewLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.viewLabel.Name = "viewLabel";
            this.viewLabel.Size = new System.Drawing.Size(108, 22);
            this.viewLabel.TabIndex = 1;
            this.viewLabel.Text = "View";
            this.viewLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // enableViewCheckBox
            // 
            this.enableViewCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.enableViewCheckBox.AutoSize = true;
            this.enableViewCheckBox.Location = new System.Drawing.Point(170, 26);
            this.enableViewCheckBox.Margin = new System.Windows.Forms.Padding(0);
            this.enableViewCheckBox.Name = "enableViewCheckBox";
            this.enableViewCheckBox.Size = new System.Drawing.Size(15, 14);
            this.enableViewCheckBox.TabIndex = 6;
            this.enableViewCheckBox.UseVisualStyleBackColor = true;
            // 
            // allowViewCheckBox
            // 
            this.allowViewCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.allowViewCheckBox.AutoSize = true;
            this.allowViewCheckBox.Location = new System.Drawing.Point(170, 48);
            this.allowViewCheckBox.Margin = new System.Windows.Forms.Padding(0);
            this.allowViewCheckBox.Name = "allowViewCheckBox";
            this.allowViewCheckBox.Size = new System.Drawing.Size(15, 14);
            this.allowViewCheckBox.TabIndex = 11;
            this.allowViewCheckBox.UseVisualStyleBackColor = true;
            // 
            // resultViewCheckBox
            // 
            this.resultViewCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.resultViewCheckBox.AutoSize = true;
            this.resultViewCheckBox.Location = new System.Drawing.Point(170, 78);
            this.resultViewCheckBox.Margin = new System.Windows.Forms.Padding(0);
            this.resultViewCheckBox.Name = "resultViewCheckBox";
            this.resultViewCheckBox.Size = new System.Drawing.Size(15, 14);
            this.resultViewCheckBox.TabIndex = 16;
            this.resultViewCheckBox.UseVisualStyleBackColor = true;
            // 
            // freeColumsGroupBox
            // 
            this.freeColumsGroupBox.Controls.Add(this.freeColumnsTableLayoutPanel);
            this.freeColumsGroupBox.Location = new System.Drawing.Point(0, 413);
            this.freeColumsGroupBox.Name = "freeColumsGroupBox";
            this.freeColumsGroupBox.Size = new System.Drawing.Size(584, 120);
            this.freeColumsGroupBox.TabIndex = 3;
            this.freeColumsGroupBox.TabStop = false;
            this.freeColumsGroupBox.Text = "Free columns";
            // 
            // freeColumnsTableLayoutPanel
            // 
            this.freeColumnsTableLayoutPanel.ColumnCount = 4;
            this.freeColumnsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.freeColumnsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.freeColumnsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.freeColumnsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.freeColumnsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.freeColumnsTableLayoutPanel.Location = new System.Drawing.Point(3, 16);
            this.freeColumnsTableLayoutPanel.Name = "freeColumnsTableLayoutPanel";
            this.freeColumnsTableLayoutPanel.RowCount = 1;
            this.freeColumnsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.freeColumnsTableLayoutPanel.Size = new System.Drawing.Size(578, 101);
            this.freeColumnsTableLayoutPanel.TabIndex = 0;
            // 
            // auditGroupBox
            // 
            this.auditGroupBox.Controls.Add(this.tableLayoutPanel2);
            this.auditGroupBox.Location = new System.Drawing.Point(0, 156);
            this.auditGroupBox.Name = "auditGroupBox";
            this.auditGroupBox.Size = new System.Drawing.Size(584, 95);
            this.auditGroupBox.TabIndex = 1;
            this.auditGroupBox.TabStop = false;
            this.auditGroupBox.Text = "Audit";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 4;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.Controls.Add(this.createdByLabel, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.createdInLabel, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.dateCreatedLabel, 3, 1);
            this.tableLayoutPanel2.Controls.Add(this.lastUpdatedByLabel, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.lastUpdatedInLabel, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.dateLastUpdatedLabel, 3, 2);
            this.tableLayoutPanel2.Controls.Add(this.byLabel, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.moduleLabel, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.dateLabel, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.createdLabel, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.lastChangedLabel, 0, 2);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 4;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(578, 76);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // createdByLabel
            // 
            this.createdByLabel.AutoSize = true;
            this.createdByLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.createdByLabel.Location = new System.Drawing.Point(123, 22);
            this.createdByLabel.Name = "createdByLabel";
            this.createdByLabel.Size = new System.Drawing.Size(146, 22);
            this.createdByLabel.TabIndex = 4;
            this.createdByLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // createdInLabel
            // 
            this.createdInLabel.AutoSize = true;
            this.createdInLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.createdInLabel.Location = new System.Drawing.Point(276, 22);
            this.createdInLabel.Name = "createdInLabel";
            this.createdInLabel.Size = new System.Drawing.Size(146, 22);
            this.createdInLabel.TabIndex = 5;
            this.createdInLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dateCreatedLabel
            // 
            this.dateCreatedLabel.AutoSize = true;
            this.dateCreatedLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dateCreatedLabel.Location = new System.Drawing.Point(428, 22);
            this.dateCreatedLabel.Name = "dateCreatedLabel";
            this.dateCreatedLabel.Size = new System.Drawing.Size(147, 22);
            this.dateCreatedLabel.TabIndex = 6;
            this.dateCreatedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lastUpdatedByLabel
            // 
            this.lastUpdatedByLabel.AutoSize = true;
            this.lastUpdatedByLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lastUpdatedByLabel.Location = new System.Drawing.Point(123, 44);
            this.lastUpdatedByLabel.Name = "lastUpdatedByLabel";
            this.lastUpdatedByLabel.Size = new System.Drawing.Size(146, 22);
            this.lastUpdatedByLabel.TabIndex = 8;
            this.lastUpdatedByLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lastUpdatedInLabel
            // 
            this.lastUpdatedInLabel.AutoSize = true;
            this.lastUpdatedInLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lastUpdatedInLabel.Location = new System.Drawing.Point(276, 44);
            this.lastUpdatedInLabel.Name = "lastUpdatedInLabel";
            this.lastUpdatedInLabel.Size = new System.Drawing.Size(146, 22);
            this.lastUpdatedInLabel.TabIndex = 9;
            this.lastUpdatedInLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dateLastUpdatedLabel
            // 
            this.dateLastUpdatedLabel.AutoSize = true;
            this.dateLastUpdatedLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dateLastUpdatedLabel.Location = new System.Drawing.Point(428, 44);
            this.dateLastUpdatedLabel.Name = "dateLastUpdatedLabel";
            this.dateLastUpdatedLabel.Size = new System.Drawing.Size(147, 22);
            this.dateLastUpdatedLabel.TabIndex = 10;
            this.dateLastUpdatedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // byLabel
            // 
            this.byLabel.AutoSize = true;
            this.byLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.byLabel.Location = new System.Drawing.Point(123, 0);
            this.byLabel.Name = "byLabel";
            this.byLabel.Size = new System.Drawing.Size(146, 22);
            this.byLabel.TabIndex = 0;
            this.byLabel.Text = "By";
            this.byLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // moduleLabel
            // 
            this.moduleLabel.AutoSize = true;
            this.moduleLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.moduleLabel.Location = new System.Drawing.Point(276, 0);
            this.moduleLabel.Name = "moduleLabel";
            this.moduleLabel.Size = new System.Drawing.Size(146, 22);
            this.moduleLabel.TabIndex = 1;
            this.moduleLabel.Text = "Module";
            this.moduleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dateLabel
            // 
            this.dateLabel.AutoSize = true;
            this.dateLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dateLabel.Location = new System.Drawing.Point(428, 0);
            this.dateLabel.Name = "dateLabel";
            this.dateLabel.Size = new System.Drawing.Size(147, 22);
            this.dateLabel.TabIndex = 2;
            this.dateLabel.Text = "Date";
            this.dateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // createdLabel
            // 
            this.createdLabel.AutoSize = true;
            this.createdLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.createdLabel.Location = new System.Drawing.Point(3, 22);
            this.createdLabel.Name = "createdLabel";
            this.createdLabel.Size = new System.Drawing.Size(114, 22);
            this.createdLabel.TabIndex = 3;
            this.createdLabel.Text = "Created:";
            this.createdLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lastChangedLabel
            // 
            this.lastChangedLabel.AutoSize = true;
            this.lastChangedLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lastChangedLabel.Location = new System.Drawing.Point(3, 44);
            this.lastChangedLabel.Name = "lastChangedLabel";
            this.lastChangedLabel.Size = new System.Drawing.Size(114, 22);
            this.lastChangedLabel.TabIndex = 7;
            this.lastChangedLabel.Text = "Last changed:";
            this.lastChangedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // aboutGroupBox
            // 
            this.aboutGroupBox.Controls.Add(this.tableLayoutPanel1);
            this.aboutGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.aboutGroupBox.Location = new System.Drawing.Point(0, 0);
            this.aboutGroupBox.Name = "aboutGroupBox";
            this.aboutGroupBox.Size = new System.Drawing.Size(584, 150);
            this.aboutGroupBox.TabIndex = 0;
            this.aboutGroupBox.TabStop = false;
            this.aboutGroupBox.Text = "About";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.screenFunctionLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.screenFunctionValueLabel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.origSystemGroupLabel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.referenceLabel, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.origSystemReferenceLabel, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.viewNameLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.viewNameValueLabel, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.pkLabel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.pkValueLabel, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.nkLabel, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.nkValueLabel, 3, 3);
            this.tableLayoutPanel1.Controls.Add(this.openViewButton, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.freeColumnPrefixValueLabel, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.freeColumnPrefixLabel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.freeColumnTypeValueLabel, 3, 4);
            this.tableLayoutPanel1.Controls.Add(this.freeColumnTypeLabel, 2, 4);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(578, 131);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // screenFunctionLabel
            // 
            this.screenFunctionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.screenFunctionLabel.Location = new System.Drawing.Point(3, 0);
            this.screenFunctionLabel.Name = "screenFunctionLabel";
            this.screenFunctionLabel.Size = new System.Drawing.Size(114, 26);
            this.screenFunctionLabel.TabIndex = 0;
            this.screenFunctionLabel.Text = "Screen function:";
            this.screenFunctionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // screenFunctionValueLabel
            // 
            this.screenFunctionValueLabel.AutoEllipsis = true;
            this.tableLayoutPanel1.SetColumnSpan(this.screenFunctionValueLabel, 3);
            this.screenFunctionValueLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.screenFunctionValueLabel.Location = new System.Drawing.Point(123, 0);
            this.screenFunctionValueLabel.Name = "screenFunctionValueLabel";
            this.screenFunctionValueLabel.Size = new System.Drawing.Size(452, 26);
            this.screenFunctionValueLabel.TabIndex = 1;
            this.screenFunctionValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupLabel
            // 
            this.groupLabel.AutoSize = true;
            this.groupLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupLabel.Location = new System.Drawing.Point(3, 26);
            this.groupLabel.Name = "groupLabel";
            this.groupLabel.Size = new System.Drawing.Size(114, 26);
            this.groupLabel.TabIndex = 2;
            this.groupLabel.Text = "Group:";
            this.groupLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // origSystemGroupLabel
            // 
            this.origSystemGroupLabel.AutoSize = true;
            this.origSystemGroupLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.origSystemGroupLabel.Location = new System.Drawing.Point(123, 26);
            this.origSystemGroupLabel.Name = "origSystemGroupLabel";
            this.origSystemGroupLabel.Size = new System.Drawing.Size(163, 26);
            this.origSystemGroupLabel.TabIndex = 3;
            this.origSystemGroupLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // referenceLabel
            // 
            this.referenceLabel.AutoSize = true;
            this.referenceLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.referenceLabel.Location = new System.Drawing.Point(292, 26);
            this.referenceLabel.Name = "referenceLabel";
            this.referenceLabel.Size = new System.Drawing.Size(114, 26);
            this.referenceLabel.TabIndex = 4;
            this.referenceLabel.Text = "Reference:";
            this.referenceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // origSystemReferenceLabel
            // 
            this.origSystemReferenceLabel.AutoSize = true;
            this.origSystemReferenceLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.origSystemReferenceLabel.Location = new System.Drawing.Point(412, 26);
            this.origSystemReferenceLabel.Name = "origSystemReferenceLabel";
            this.origSystemReferenceLabel.Size = new System.Drawing.Size(163, 26);
            this.origSystemReferenceLabel.TabIndex = 5;
            this.origSystemReferenceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // viewNameLabel
            // 
            this.viewNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewNameLabel.Location = new System.Drawing.Point(3, 52);
            this.viewNameLabel.Name = "viewNameLabel";
            this.viewNameLabel.Size = new System.Drawing.Size(114, 26);
            this.viewNameLabel.TabIndex = 6;
            this.viewNameLabel.Text = "View:";
            this.viewNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // viewNameValueLabel
            // 
            this.viewNameValueLabel.AutoEllipsis = true;
            this.viewNameValueLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewNameValueLabel.Location = new System.Drawing.Point(123, 52);
            this.viewNameValueLabel.Name = "viewNameValueLabel";
            this.viewNameValueLabel.Size = new System.Drawing.Size(163, 26);
            this.viewNameValueLabel.TabIndex = 7;
            this.viewNameValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pkLabel
            // 
            this.pkLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pkLabel.Location = new System.Drawing.Point(3, 78);
            this.pkLabel.Name = "pkLabel";
            this.pkLabel.Size = new System.Drawing.Size(114, 26);
            this.pkLabel.TabIndex = 9;
            this.pkLabel.Text = "Primary key:";
            this.pkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pkValueLabel
            // 
            this.pkValueLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pkValueLabel.Location = new System.Drawing.Point(123, 78);
            this.pkValueLabel.Name = "pkValueLabel";
            this.pkValueLabel.Size = new System.Drawing.Size(163, 26);
            this.pkValueLabel.TabIndex = 10;
            this.pkValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nkLabel
            // 
            this.nkLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nkLabel.Location = new System.Drawing.Point(292, 78);
            this.nkLabel.Name = "nkLabel";
            this.nkLabel.Size = new System.Drawing.Size(114, 26);
            this.nkLabel.TabIndex = 11;
            this.nkLabel.Text = "Natural key:";
            this.nkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nkValueLabel
            // 
            this.nkValueLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nkValueLabel.Location = new System.Drawing.Point(412, 78);
            this.nkValueLabel.Name = "nkValueLabel";
            this.nkValueLabel.Size = new System.Drawing.Size(163, 26);
            this.nkValueLabel.TabIndex = 12;
            this.nkValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // openViewButton
            // 
            this.openViewButton.AutoSize = true;
            this.openViewButton.Location = new System.Drawing.Point(292, 55);
            this.openViewButton.Name = "openViewButton";
            this.openViewButton.Size = new System.Drawing.Size(75, 23);
            this.openViewButton.TabIndex = 8;
            this.openViewButton.Text = "Open";
            this.openViewButton.UseVisualStyleBackColor = true;
            this.openViewButton.Click += new System.EventHandler(this.openViewButton_Click);
            // 
            // freeColumnPrefixValueLabel
            // 
            this.freeColumnPrefixValueLabel.AutoEllipsis = true;
            this.freeColumnPrefixValueLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.freeColumnPrefixValueLabel.Location = new System.Drawing.Point(123, 104);
            this.freeColumnPrefixValueLabel.Name = "freeColumnPrefixValueLabel";
            this.freeColumnPrefixValueLabel.Size = new System.Drawing.Size(163, 26);
            this.freeColumnPrefixValueLabel.TabIndex = 14;
            this.freeColumnPrefixValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // freeColumnPrefixLabel
            // 
            this.freeColumnPrefixLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.freeColumnPrefixLabel.Location = new System.Drawing.Point(3, 104);
            this.freeColumnPrefixLabel.Name = "freeColumnPrefixLabel";
            this.freeColumnPrefixLabel.Size = new System.Drawing.Size(114, 26);
            this.freeColumnPrefixLabel.TabIndex = 13;
            this.freeColumnPrefixLabel.Text = "Free column prefix:";
            this.freeColumnPrefixLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // freeColumnTypeValueLabel
            // 
            this.freeColumnTypeValueLabel.AutoEllipsis = true;
            this.freeColumnTypeValueLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.freeColumnTypeValueLabel.Location = new System.Drawing.Point(412, 104);
            this.freeColumnTypeValueLabel.Name = "freeColumnTypeValueLabel";
            this.freeColumnTypeValueLabel.Size = new System.Drawing.Size(163, 26);
            this.freeColumnTypeValueLabel.TabIndex = 16;
            this.freeColumnTypeValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // freeColumnTypeLabel
            // 
            this.freeColumnTypeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.freeColumnTypeLabel.Location = new System.Drawing.Point(292, 104);
            this.freeColumnTypeLabel.Name = "freeColumnTypeLabel";
            this.freeColumnTypeLabel.Size = new System.Drawing.Size(114, 26);
            this.freeColumnTypeLabel.TabIndex = 15;
            this.freeColumnTypeLabel.Text = "Free column type:";
            this.freeColumnTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(584, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // AuditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 583);
            this.Controls.Add(this.toolStripContainer1);
            this.MainMenuStrip = this.menuStrip1;
            this.MaximumSize = new System.Drawing.Size(600, 621);
            this.MinimumSize = new System.Drawing.Size(600, 621);
            this.Name = "AuditForm";
            this.Text = "AuditForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AuditForm_FormClosing);
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.privilegesGroupBox.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.freeColumsGroupBox.ResumeLayout(false);
            this.auditGroupBox.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.aboutGroupBox.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private Draritix.Windows.Forms.AdvancedLabel createdLabel;
        private Draritix.Windows.Forms.AdvancedLabel lastChangedLabel;
        private Draritix.Windows.Forms.AdvancedLabel dateLabel;
        private Draritix.Windows.Forms.AdvancedLabel byLabel;
        private Draritix.Windows.Forms.AdvancedLabel moduleLabel;
        private Draritix.Windows.Forms.AdvancedLabel createdByLabel;
        private Draritix.Windows.Forms.AdvancedLabel createdInLabel;
        private Draritix.Windows.Forms.AdvancedLabel dateCreatedLabel;
        private Draritix.Windows.Forms.AdvancedLabel lastUpdatedByLabel;
        private Draritix.Windows.Forms.AdvancedLabel lastUpdatedInLabel;
        private Draritix.Windows.Forms.AdvancedLabel dateLastUpdatedLabel;
        private Draritix.Windows.Forms.AdvancedLabel origSystemGroupLabel;
        private Draritix.Windows.Forms.AdvancedLabel origSystemReferenceLabel;
        private Draritix.Windows.Forms.AdvancedLabel groupLabel;
        private Draritix.Windows.Forms.AdvancedLabel referenceLabel;
        private Draritix.Windows.Forms.AdvancedLabel screenFunctionLabel;
        private Draritix.Windows.Forms.AdvancedLabel screenFunctionValueLabel;
        private Draritix.Windows.Forms.AdvancedLabel label1;
        private Draritix.Windows.Forms.AdvancedLabel label2;
        private Draritix.Windows.Forms.AdvancedLabel createLabel;
        private Draritix.Windows.Forms.AdvancedLabel modifyLabel;
        private Draritix.Windows.Forms.AdvancedLabel deleteLabel;
        private Draritix.Windows.Forms.AdvancedGroupBox privilegesGroupBox;
        private Draritix.Windows.Forms.AdvancedGroupBox auditGroupBox;
        private Draritix.Windows.Forms.AdvancedGroupBox aboutGroupBox;
        private Draritix.Windows.Forms.AdvancedCheckBox allowDeleteCheckBox;
        private Draritix.Windows.Forms.AdvancedCheckBox allowEditCheckBox;
        private Draritix.Windows.Forms.AdvancedCheckBox allowAddCheckBox;
        private Draritix.Windows.Forms.AdvancedCheckBox enableDeleteCheckBox;
        private Draritix.Windows.Forms.AdvancedCheckBox enableEditCheckBox;
        private Draritix.Windows.Forms.AdvancedCheckBox enableAddCheckBox;
        private Draritix.Windows.Forms.AdvancedLabel viewNameLabel;
        private Draritix.Windows.Forms.AdvancedLabel viewNameValueLabel;
        private Draritix.Windows.Forms.AdvancedLabel pkLabel;
        private Draritix.Windows.Forms.AdvancedLabel pkValueLabel;
        private Draritix.Windows.Forms.AdvancedLabel nkLabel;
        private Draritix.Windows.Forms.AdvancedLabel nkValueLabel;
        private Draritix.Windows.Forms.AdvancedLabel advancedLabel1;
        private Draritix.Windows.Forms.AdvancedCheckBox resultAddCheckBox;
        private Draritix.Windows.Forms.AdvancedCheckBox resultEditCheckBox;
        private Draritix.Windows.Forms.AdvancedCheckBox resultDeleteCheckBox;
        private System.Windows.Forms.PictureBox pictureBox1;
        private Draritix.Windows.Forms.AdvancedLabel viewLabel;
        private Draritix.Windows.Forms.AdvancedCheckBox enableViewCheckBox;
        private Draritix.Windows.Forms.AdvancedCheckBox allowViewCheckBox;
        private Draritix.Windows.Forms.AdvancedCheckBox resultViewCheckBox;
        private Draritix.Windows.Forms.AdvancedButton openViewButton;
        private Draritix.Windows.Forms.AdvancedGroupBox freeColumsGroupBox;
        private System.Windows.Forms.TableLayoutPanel freeColumnsTableLayoutPanel;
        private Draritix.Windows.Forms.AdvancedLabel freeColumnPrefixValueLabel;
        private Draritix.Windows.Forms.AdvancedLabel freeColumnPrefixLabel;
        private Draritix.Windows.Forms.AdvancedLabel freeColumnTypeValueLabel;
        private Draritix.Windows.Forms.AdvancedLabel freeColumnTypeLabel;
    }
}
