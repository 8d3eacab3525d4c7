namespace Draritix.Producer.Control.Editors
{
    partial class ModelTriggersEdit
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tableLayoutPanel       = new System.Windows.Forms.TableLayoutPanel();
            this.mdl_on_after_partition_changeTextBox               = new CodeEditorWithBuildingBlocks();
            this.modelViewBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.mdl_on_before_syncTextBox               = new CodeEditorWithBuildingBlocks();
            this.mdl_on_after_syncTextBox               = new CodeEditorWithBuildingBlocks();
            this.mdl_on_before_downloadTextBox               = new CodeEditorWithBuildingBlocks();
            this.mdl_on_after_downloadTextBox               = new CodeEditorWithBuildingBlocks();
            this.mdl_on_before_uploadTextBox          = new CodeEditorWithBuildingBlocks();
            this.mdl_on_after_uploadTextBox          = new CodeEditorWithBuildingBlocks();
            this.mdl_on_before_syncInformationButton = new Windows.Forms.InformationButton();
            this.mdl_on_after_syncInformationButton   = new Windows.Forms.InformationButton();
            this.mdl_on_before_downloadInformationButton = new Windows.Forms.InformationButton();
            this.mdl_on_after_downloadInformationButton   = new Windows.Forms.InformationButton();
            this.mdl_on_before_uploadInformationButton    = new Windows.Forms.InformationButton();
            this.mdl_on_after_uploadInformationButton    = new Windows.Forms.InformationButton();
            this.mdl_on_before_syncLabel             = new Windows.Forms.AdvancedLabel();
            this.mdl_on_after_syncLabel               = new Windows.Forms.AdvancedLabel();
            this.mdl_on_before_downloadLabel         = new Windows.Forms.AdvancedLabel();
            this.mdl_on_after_downloadLabel         = new Windows.Forms.AdvancedLabel();
            this.mdl_on_before_uploadLabel         = new Windows.Forms.AdvancedLabel();
            this.mdl_on_after_uploadLabel         = new Windows.Forms.AdvancedLabel();
            this.mdl_on_after_open_workbookTextBox       = new CodeEditorWithBuildingBlocks();
            this.mdl_on_after_connect_databaseTextBox       = new CodeEditorWithBuildingBlocks();
            this.mdl_on_before_close_workbookTextBox       = new CodeEditorWithBuildingBlocks();
            Windows.Forms.AdvancedLabel mdl_on_before_close_workbookLabel            = new Windows.Forms.AdvancedLabel();
            Windows.Forms.AdvancedLabel mdl_on_after_connect_databaseLabel            = new Windows.Forms.AdvancedLabel();
            Windows.Forms.AdvancedLabel mdl_on_after_open_workbookLabel            = new Windows.Forms.AdvancedLabel();
            Windows.Forms.AdvancedLabel mdl_on_after_partition_changeLabel            = new Windows.Forms.AdvancedLabel();
            this.mdl_on_after_open_workbookInformationButton    = new Windows.Forms.InformationButton();
            this.mdl_on_before_close_workbookInformationButton    = new Windows.Forms.InformationButton();
            this.mdl_on_after_connect_databaseInformationButton    = new Windows.Forms.InformationButton();
            this.mdl_on_after_partition_changeInformationButton    = new Windows.Forms.InformationButton();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.modelViewBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // mdl_on_before_close_workbookLabel
            // 
            mdl_on_before_close_workbookLabel.AutoSize = true;
            mdl_on_before_close_workbookLabel.Location = new System.Drawing.Point(8, 1099);
            mdl_on_before_close_workbookLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            mdl_on_before_close_workbookLabel.Name = "mdl_on_before_close_workbookLabel";
            mdl_on_before_close_workbookLabel.Size = new System.Drawing.Size(374, 64);
            mdl_on_before_close_workbookLabel.TabIndex = 21;
            mdl_on_before_close_workbookLabel.Text = "{res:fenladex_on_before_close_workbook}";
            // 
            // mdl_on_after_connect_databaseLabel
            // 
            mdl_on_after_connect_databaseLabel.AutoSize = true;
            mdl_on_after_connect_databaseLabel.Location = new System.Drawing.Point(8, 1256);
            mdl_on_after_connect_databaseLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            mdl_on_after_connect_databaseLabel.Name = "mdl_on_after_connect_databaseLabel";
            mdl_on_after_connect_databaseLabel.Size = new System.Drawing.Size(383, 64);
            mdl_on_after_connect_databaseLabel.TabIndex = 24;
            mdl_on_after_connect_databaseLabel.Text = "{res:fenladex_on_after_connect_database}";
            // 
            // mdl_on_after_open_workbookLabel
            // 
            mdl_on_after_open_workbookLabel.AutoSize = true;
            mdl_on_after_open_workbookLabel.Location = new System.Drawing.Point(8, 942);
            mdl_on_after_open_workbookLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            mdl_on_after_open_workbookLabel.Name = "mdl_on_after_open_workbookLabel";
            mdl_on_after_open_workbookLabel.Size = new System.Drawing.Size(383, 64);
            mdl_on_after_open_workbookLabel.TabIndex = 18;
            mdl_on_after_open_workbookLabel.Text = "{res:fenladex_on_after_open_workbook}";
            // 
            // mdl_on_after_partition_changeLabel
            // 
            mdl_on_after_partition_changeLabel.AutoSize = true;
            mdl_on_after_partition_changeLabel.Location = new System.Drawing.Point(8, 1413);
            mdl_on_after_partition_changeLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            mdl_on_after_partition_changeLabel.Name = "mdl_on_after_partition_changeLabel";
            mdl_on_after_partition_changeLabel.Size = new System.Drawing.Size(371, 64);
            mdl_on_after_partition_changeLabel.TabIndex = 27;
            mdl_on_after_partition_changeLabel.Text = "{res:fenladex_on_after_partition_change}";
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.AutoScroll = true;
            this.tableLayoutPanel.ColumnCount = 3;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 400F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 59F));
            this.tableLayoutPanel.Controls.Add(mdl_on_after_partition_changeLabel, 0, 9);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_after_partition_changeTextBox, 1, 9);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_before_syncTextBox, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_after_syncTextBox, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_before_downloadTextBox, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_after_downloadTextBox, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_before_uploadTextBox, 1, 4);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_after_uploadTextBox, 1, 5);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_before_syncInformationButton, 2, 0);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_after_syncInformationButton, 2, 1);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_before_downloadInformationButton, 2, 2);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_after_downloadInformationButton, 2, 3);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_before_uploadInformationButton, 2, 4);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_after_uploadInformationButton, 2, 5);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_before_syncLabel, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_after_syncLabel, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_before_downloadLabel, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_after_downloadLabel, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_before_uploadLabel, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_after_uploadLabel, 0, 5);
            this.tableLayoutPanel.Controls.Add(mdl_on_after_open_workbookLabel, 0, 6);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_after_open_workbookTextBox, 1, 6);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_after_connect_databaseTextBox, 1, 8);
            this.tableLayoutPanel.Controls.Add(mdl_on_before_close_workbookLabel, 0, 7);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_before_close_workbookTextBox, 1, 7);
            this.tableLayoutPanel.Controls.Add(mdl_on_after_connect_databaseLabel, 0, 8);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_after_open_workbookInformationButton, 2, 6);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_before_close_workbookInformationButton, 2, 7);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_after_connect_databaseInformationButton, 2, 8);
            this.tableLayoutPanel.Controls.Add(this.mdl_on_after_partition_changeInformationButton, 2, 9);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tableLayoutPanel.Name = "tableLayoutPanel1";
            this.tableLayoutPanel.RowCount = 10;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(1500, 800);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // mdl_on_after_partition_changeTextBox
            // 
            this.mdl_on_after_partition_changeTextBox.AutoSize = true;
            this.mdl_on_after_partition_changeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("EditorText", this.modelViewBindingSource, "mdl_on_after_partition_change", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mdl_on_after_partition_changeTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_on_after_partition_changeTextBox.EditorText = "";
            this.mdl_on_after_partition_changeTextBox.Location = new System.Drawing.Point(408, 1420);
            this.mdl_on_after_partition_changeTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_after_partition_changeTextBox.MinimumSize = new System.Drawing.Size(0, 250);
            this.mdl_on_after_partition_changeTextBox.Name = "mdl_on_after_partition_changeTextBox";
            this.mdl_on_after_partition_changeTextBox.Size = new System.Drawing.Size(1025, 143);
            this.mdl_on_after_partition_changeTextBox.TabIndex = 28;
            // 
            // modelViewBindingSource
            // 
            this.modelViewBindingSource.DataSource = typeof(iea_models_v);
            // 
            // mdl_on_before_syncTextBox
            // 
            this.mdl_on_before_syncTextBox.AutoSize = true;
            this.mdl_on_before_syncTextBox.DataBindings.Add(new System.Windows.Forms.Binding("EditorText", this.modelViewBindingSource, "mdl_on_before_sync", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mdl_on_before_syncTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_on_before_syncTextBox.EditorText = "";
            this.mdl_on_before_syncTextBox.Location = new System.Drawing.Point(408, 7);
            this.mdl_on_before_syncTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_before_syncTextBox.MinimumSize = new System.Drawing.Size(0, 250);
            this.mdl_on_before_syncTextBox.Name = "mdl_on_before_syncTextBox";
            this.mdl_on_before_syncTextBox.Size = new System.Drawing.Size(1025, 143);
            this.mdl_on_before_syncTextBox.TabIndex = 1;
            // 
            // mdl_on_after_syncTextBox
            // 
            this.mdl_on_after_syncTextBox.AutoSize = true;
            this.mdl_on_after_syncTextBox.DataBindings.Add(new System.Windows.Forms.Binding("EditorText", this.modelViewBindingSource, "mdl_on_after_sync", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mdl_on_after_syncTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_on_after_syncTextBox.EditorText = "";
            this.mdl_on_after_syncTextBox.Location = new System.Drawing.Point(408, 164);
            this.mdl_on_after_syncTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_after_syncTextBox.MinimumSize = new System.Drawing.Size(0, 250);
            this.mdl_on_after_syncTextBox.Name = "mdl_on_after_syncTextBox";
            this.mdl_on_after_syncTextBox.Size = new System.Drawing.Size(1025, 143);
            this.mdl_on_after_syncTextBox.TabIndex = 4;
            // 
            // mdl_on_before_downloadTextBox
            // 
            this.mdl_on_before_downloadTextBox.AutoSize = true;
            this.mdl_on_before_downloadTextBox.DataBindings.Add(new System.Windows.Forms.Binding("EditorText", this.modelViewBindingSource, "mdl_on_before_download", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mdl_on_before_downloadTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_on_before_downloadTextBox.EditorText = "";
            this.mdl_on_before_downloadTextBox.Location = new System.Drawing.Point(408, 321);
            this.mdl_on_before_downloadTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_before_downloadTextBox.MinimumSize = new System.Drawing.Size(0, 250);
            this.mdl_on_before_downloadTextBox.Name = "mdl_on_before_downloadTextBox";
            this.mdl_on_before_downloadTextBox.Size = new System.Drawing.Size(1025, 143);
            this.mdl_on_before_downloadTextBox.TabIndex = 7;
            // 
            // mdl_on_after_downloadTextBox
            // 
            this.mdl_on_after_downloadTextBox.AutoSize = true;
            this.mdl_on_after_downloadTextBox.DataBindings.Add(new System.Windows.Forms.Binding("EditorText", this.modelViewBindingSource, "mdl_on_after_download", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mdl_on_after_downloadTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_on_after_downloadTextBox.EditorText = "";
            this.mdl_on_after_downloadTextBox.Location = new System.Drawing.Point(408, 478);
            this.mdl_on_after_downloadTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_after_downloadTextBox.MinimumSize = new System.Drawing.Size(0, 250);
            this.mdl_on_after_downloadTextBox.Name = "mdl_on_after_downloadTextBox";
            this.mdl_on_after_downloadTextBox.Size = new System.Drawing.Size(1025, 143);
            this.mdl_on_after_downloadTextBox.TabIndex = 10;
            // 
            // mdl_on_before_uploadTextBox
            // 
            this.mdl_on_before_uploadTextBox.AutoSize = true;
            this.mdl_on_before_uploadTextBox.DataBindings.Add(new System.Windows.Forms.Binding("EditorText", this.modelViewBindingSource, "mdl_on_before_upload", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mdl_on_before_uploadTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_on_before_uploadTextBox.EditorText = "";
            this.mdl_on_before_uploadTextBox.Location = new System.Drawing.Point(408, 635);
            this.mdl_on_before_uploadTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_before_uploadTextBox.MinimumSize = new System.Drawing.Size(0, 250);
            this.mdl_on_before_uploadTextBox.Name = "mdl_on_before_uploadTextBox";
            this.mdl_on_before_uploadTextBox.Size = new System.Drawing.Size(1025, 143);
            this.mdl_on_before_uploadTextBox.TabIndex = 13;
            // 
            // mdl_on_after_uploadTextBox
            // 
            this.mdl_on_after_uploadTextBox.AutoSize = true;
            this.mdl_on_after_uploadTextBox.DataBindings.Add(new System.Windows.Forms.Binding("EditorText", this.modelViewBindingSource, "mdl_on_after_upload", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mdl_on_after_uploadTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_on_after_uploadTextBox.EditorText = "";
            this.mdl_on_after_uploadTextBox.Location = new System.Drawing.Point(408, 792);
            this.mdl_on_after_uploadTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_after_uploadTextBox.MinimumSize = new System.Drawing.Size(0, 250);
            this.mdl_on_after_uploadTextBox.Name = "mdl_on_after_uploadTextBox";
            this.mdl_on_after_uploadTextBox.Size = new System.Drawing.Size(1025, 143);
            this.mdl_on_after_uploadTextBox.TabIndex = 16;
            // 
            // mdl_on_before_syncInformationButton
            // 
            this.mdl_on_before_syncInformationButton.InfoText = "{res:fenladex_mdl_on_before_sync_tip}";
            this.mdl_on_before_syncInformationButton.Location = new System.Drawing.Point(1449, 7);
            this.mdl_on_before_syncInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_before_syncInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_before_syncInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_before_syncInformationButton.Name = "mdl_on_before_syncInformationButton";
            this.mdl_on_before_syncInformationButton.Size = new System.Drawing.Size(53, 48);
            this.mdl_on_before_syncInformationButton.TabIndex = 2;
            this.mdl_on_before_syncInformationButton.TabStop = false;
            // 
            // mdl_on_after_syncInformationButton
            // 
            this.mdl_on_after_syncInformationButton.InfoText = "{res:fenladex_mdl_on_after_sync_tip}";
            this.mdl_on_after_syncInformationButton.Location = new System.Drawing.Point(1449, 164);
            this.mdl_on_after_syncInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_after_syncInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_after_syncInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_after_syncInformationButton.Name = "mdl_on_after_syncInformationButton";
            this.mdl_on_after_syncInformationButton.Size = new System.Drawing.Size(53, 48);
            this.mdl_on_after_syncInformationButton.TabIndex = 5;
            this.mdl_on_after_syncInformationButton.TabStop = false;
            // 
            // mdl_on_before_downloadInformationButton
            // 
            this.mdl_on_before_downloadInformationButton.InfoText = "{res:fenladex_mdl_on_before_download_tip}";
            this.mdl_on_before_downloadInformationButton.Location = new System.Drawing.Point(1449, 321);
            this.mdl_on_before_downloadInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_before_downloadInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_before_downloadInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_before_downloadInformationButton.Name = "mdl_on_before_downloadInformationButton";
            this.mdl_on_before_downloadInformationButton.Size = new System.Drawing.Size(53, 48);
            this.mdl_on_before_downloadInformationButton.TabIndex = 8;
            this.mdl_on_before_downloadInformationButton.TabStop = false;
            // 
            // mdl_on_after_downloadInformationButton
            // 
            this.mdl_on_after_downloadInformationButton.InfoText = "{res:fenladex_mdl_on_after_download_tip}";
            this.mdl_on_after_downloadInformationButton.Location = new System.Drawing.Point(1449, 478);
            this.mdl_on_after_downloadInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_after_downloadInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_after_downloadInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_after_downloadInformationButton.Name = "mdl_on_after_downloadInformationButton";
            this.mdl_on_after_downloadInformationButton.Size = new System.Drawing.Size(53, 48);
            this.mdl_on_after_downloadInformationButton.TabIndex = 11;
            this.mdl_on_after_downloadInformationButton.TabStop = false;
            // 
            // mdl_on_before_uploadInformationButton
            // 
            this.mdl_on_before_uploadInformationButton.InfoText = "{res:fenladex_mdl_on_before_upload_tip}";
            this.mdl_on_before_uploadInformationButton.Location = new System.Drawing.Point(1449, 635);
            this.mdl_on_before_uploadInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_before_uploadInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_before_uploadInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_before_uploadInformationButton.Name = "mdl_on_before_uploadInformationButton";
            this.mdl_on_before_uploadInformationButton.Size = new System.Drawing.Size(53, 48);
            this.mdl_on_before_uploadInformationButton.TabIndex = 14;
            this.mdl_on_before_uploadInformationButton.TabStop = false;
            // 
            // mdl_on_after_uploadInformationButton
            // 
            this.mdl_on_after_uploadInformationButton.InfoText = "{res:fenladex_mdl_on_after_upload_tip}";
            this.mdl_on_after_uploadInformationButton.Location = new System.Drawing.Point(1449, 792);
            this.mdl_on_after_uploadInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_after_uploadInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_after_uploadInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_after_uploadInformationButton.Name = "mdl_on_after_uploadInformationButton";
            this.mdl_on_after_uploadInformationButton.Size = new System.Drawing.Size(53, 48);
            this.mdl_on_after_uploadInformationButton.TabIndex = 17;
            this.mdl_on_after_uploadInformationButton.TabStop = false;
            // 
            // mdl_on_before_syncLabel
            // 
            this.mdl_on_before_syncLabel.AutoSize = true;
            this.mdl_on_before_syncLabel.Location = new System.Drawing.Point(8, 0);
            this.mdl_on_before_syncLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.mdl_on_before_syncLabel.Name = "mdl_on_before_syncLabel";
            this.mdl_on_before_syncLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.mdl_on_before_syncLabel.Size = new System.Drawing.Size(359, 42);
            this.mdl_on_before_syncLabel.TabIndex = 0;
            this.mdl_on_before_syncLabel.Text = "{res:fenladex_on_before_sync}";
            // 
            // mdl_on_after_syncLabel
            // 
            this.mdl_on_after_syncLabel.AutoSize = true;
            this.mdl_on_after_syncLabel.Location = new System.Drawing.Point(8, 157);
            this.mdl_on_after_syncLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.mdl_on_after_syncLabel.Name = "mdl_on_after_syncLabel";
            this.mdl_on_after_syncLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.mdl_on_after_syncLabel.Size = new System.Drawing.Size(335, 42);
            this.mdl_on_after_syncLabel.TabIndex = 3;
            this.mdl_on_after_syncLabel.Text = "{res:fenladex_on_after_sync}";
            // 
            // mdl_on_before_downloadLabel
            // 
            this.mdl_on_before_downloadLabel.AutoSize = true;
            this.mdl_on_before_downloadLabel.Location = new System.Drawing.Point(8, 314);
            this.mdl_on_before_downloadLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.mdl_on_before_downloadLabel.Name = "mdl_on_before_downloadLabel";
            this.mdl_on_before_downloadLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.mdl_on_before_downloadLabel.Size = new System.Drawing.Size(383, 74);
            this.mdl_on_before_downloadLabel.TabIndex = 6;
            this.mdl_on_before_downloadLabel.Text = "{res:fenladex_on_before_download}";
            // 
            // mdl_on_after_downloadLabel
            // 
            this.mdl_on_after_downloadLabel.AutoSize = true;
            this.mdl_on_after_downloadLabel.Location = new System.Drawing.Point(8, 471);
            this.mdl_on_after_downloadLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.mdl_on_after_downloadLabel.Name = "mdl_on_after_downloadLabel";
            this.mdl_on_after_downloadLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.mdl_on_after_downloadLabel.Size = new System.Drawing.Size(375, 74);
            this.mdl_on_after_downloadLabel.TabIndex = 9;
            this.mdl_on_after_downloadLabel.Text = "{res:fenladex_on_after_download}";
            // 
            // mdl_on_before_uploadLabel
            // 
            this.mdl_on_before_uploadLabel.AutoSize = true;
            this.mdl_on_before_uploadLabel.Location = new System.Drawing.Point(8, 628);
            this.mdl_on_before_uploadLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.mdl_on_before_uploadLabel.Name = "mdl_on_before_uploadLabel";
            this.mdl_on_before_uploadLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.mdl_on_before_uploadLabel.Size = new System.Drawing.Size(379, 74);
            this.mdl_on_before_uploadLabel.TabIndex = 12;
            this.mdl_on_before_uploadLabel.Text = "{res:fenladex_on_before_upload}";
            // 
            // mdl_on_after_uploadLabel
            // 
            this.mdl_on_after_uploadLabel.AutoSize = true;
            this.mdl_on_after_uploadLabel.Location = new System.Drawing.Point(8, 785);
            this.mdl_on_after_uploadLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.mdl_on_after_uploadLabel.Name = "mdl_on_after_uploadLabel";
            this.mdl_on_after_uploadLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.mdl_on_after_uploadLabel.Size = new System.Drawing.Size(364, 42);
            this.mdl_on_after_uploadLabel.TabIndex = 15;
            this.mdl_on_after_uploadLabel.Text = "{res:fenladex_on_after_upload}";
            // 
            // mdl_on_after_open_workbookTextBox
            // 
            this.mdl_on_after_open_workbookTextBox.AutoSize = true;
            this.mdl_on_after_open_workbookTextBox.DataBindings.Add(new System.Windows.Forms.Binding("EditorText", this.modelViewBindingSource, "mdl_on_after_open_workbook", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mdl_on_after_open_workbookTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_on_after_open_workbookTextBox.EditorText = "";
            this.mdl_on_after_open_workbookTextBox.Location = new System.Drawing.Point(408, 949);
            this.mdl_on_after_open_workbookTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_after_open_workbookTextBox.MinimumSize = new System.Drawing.Size(0, 250);
            this.mdl_on_after_open_workbookTextBox.Name = "mdl_on_after_open_workbookTextBox";
            this.mdl_on_after_open_workbookTextBox.Size = new System.Drawing.Size(1025, 143);
            this.mdl_on_after_open_workbookTextBox.TabIndex = 19;
            // 
            // mdl_on_after_connect_databaseTextBox
            // 
            this.mdl_on_after_connect_databaseTextBox.AutoSize = true;
            this.mdl_on_after_connect_databaseTextBox.DataBindings.Add(new System.Windows.Forms.Binding("EditorText", this.modelViewBindingSource, "mdl_on_after_connect_database", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mdl_on_after_connect_databaseTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_on_after_connect_databaseTextBox.EditorText = "";
            this.mdl_on_after_connect_databaseTextBox.Location = new System.Drawing.Point(408, 1263);
            this.mdl_on_after_connect_databaseTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_after_connect_databaseTextBox.MinimumSize = new System.Drawing.Size(0, 250);
            this.mdl_on_after_connect_databaseTextBox.Name = "mdl_on_after_connect_databaseTextBox";
            this.mdl_on_after_connect_databaseTextBox.Size = new System.Drawing.Size(1025, 143);
            this.mdl_on_after_connect_databaseTextBox.TabIndex = 25;
            // 
            // mdl_on_before_close_workbookTextBox
            // 
            this.mdl_on_before_close_workbookTextBox.AutoSize = true;
            this.mdl_on_before_close_workbookTextBox.DataBindings.Add(new System.Windows.Forms.Binding("EditorText", this.modelViewBindingSource, "mdl_on_before_close_workbook", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mdl_on_before_close_workbookTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_on_before_close_workbookTextBox.EditorText = "";
            this.mdl_on_before_close_workbookTextBox.Location = new System.Drawing.Point(408, 1106);
            this.mdl_on_before_close_workbookTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_before_close_workbookTextBox.MinimumSize = new System.Drawing.Size(0, 250);
            this.mdl_on_before_close_workbookTextBox.Name = "mdl_on_before_close_workbookTextBox";
            this.mdl_on_before_close_workbookTextBox.Size = new System.Drawing.Size(1025, 143);
            this.mdl_on_before_close_workbookTextBox.TabIndex = 22;
            // 
            // mdl_on_after_open_workbookInformationButton
            // 
            this.mdl_on_after_open_workbookInformationButton.InfoText = "{res:fenladex_mdl_on_after_open_workbook_tip}";
            this.mdl_on_after_open_workbookInformationButton.Location = new System.Drawing.Point(1449, 949);
            this.mdl_on_after_open_workbookInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_after_open_workbookInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_after_open_workbookInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_after_open_workbookInformationButton.Name = "mdl_on_after_open_workbookInformationButton";
            this.mdl_on_after_open_workbookInformationButton.Size = new System.Drawing.Size(53, 48);
            this.mdl_on_after_open_workbookInformationButton.TabIndex = 20;
            this.mdl_on_after_open_workbookInformationButton.TabStop = false;
            // 
            // mdl_on_before_close_workbookInformationButton
            // 
            this.mdl_on_before_close_workbookInformationButton.InfoText = "{res:fenladex_mdl_on_before_close_workbook_tip}";
            this.mdl_on_before_close_workbookInformationButton.Location = new System.Drawing.Point(1449, 1106);
            this.mdl_on_before_close_workbookInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_before_close_workbookInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_before_close_workbookInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_before_close_workbookInformationButton.Name = "mdl_on_before_close_workbookInformationButton";
            this.mdl_on_before_close_workbookInformationButton.Size = new System.Drawing.Size(53, 48);
            this.mdl_on_before_close_workbookInformationButton.TabIndex = 23;
            this.mdl_on_before_close_workbookInformationButton.TabStop = false;
            // 
            // mdl_on_after_connect_databaseInformationButton
            // 
            this.mdl_on_after_connect_databaseInformationButton.InfoText = "{res:fenladex_mdl_on_after_connect_database_tip}";
            this.mdl_on_after_connect_databaseInformationButton.Location = new System.Drawing.Point(1449, 1263);
            this.mdl_on_after_connect_databaseInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_after_connect_databaseInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_after_connect_databaseInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_after_connect_databaseInformationButton.Name = "mdl_on_after_connect_databaseInformationButton";
            this.mdl_on_after_connect_databaseInformationButton.Size = new System.Drawing.Size(53, 48);
            this.mdl_on_after_connect_databaseInformationButton.TabIndex = 26;
            this.mdl_on_after_connect_databaseInformationButton.TabStop = false;
            // 
            // mdl_on_after_partition_changeInformationButton
            // 
            this.mdl_on_after_partition_changeInformationButton.InfoText = "{res:fenladex_mdl_on_after_partition_change_tip}";
            this.mdl_on_after_partition_changeInformationButton.Location = new System.Drawing.Point(1449, 1420);
            this.mdl_on_after_partition_changeInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.mdl_on_after_partition_changeInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_after_partition_changeInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
            this.mdl_on_after_partition_changeInformationButton.Name = "mdl_on_after_partition_changeInformationButton";
            this.mdl_on_after_partition_changeInformationButton.Size = new System.Drawing.Size(53, 48);
            this.mdl_on_after_partition_changeInformationButton.TabIndex = 29;
            this.mdl_on_after_partition_changeInformationButton.TabStop = false;
            // 
            // ModelTriggersEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(700, 1500);
            this.Controls.Add(this.tableLayoutPanel);
            this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.Name = "ModelTriggersEdit";
            this.Size = new System.Drawing.Size(1500, 800);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.modelViewBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.BindingSource      modelViewBindingSource;
        private System.Windows.Forms.TableLayoutPanel   tableLayoutPanel;
        private CodeEditorWithBuildingBlocks            mdl_on_after_partition_changeTextBox;
        private CodeEditorWithBuildingBlocks            mdl_on_before_syncTextBox;
        private CodeEditorWithBuildingBlocks            mdl_on_after_syncTextBox;
        private CodeEditorWithBuildingBlocks            mdl_on_before_downloadTextBox;
        private CodeEditorWithBuildingBlocks            mdl_on_after_downloadTextBox;
        private CodeEditorWithBuildingBlocks            mdl_on_before_uploadTextBox;
        private CodeEditorWithBuildingBlocks            mdl_on_after_uploadTextBox;
        private Windows.Forms.InformationButton         mdl_on_before_syncInformationButton;
        private Windows.Forms.InformationButton         mdl_on_after_syncInformationButton;
        private Windows.Forms.InformationButton         mdl_on_before_downloadInformationButton;
        private Windows.Forms.InformationButton         mdl_on_after_downloadInformationButton;
        private Windows.Forms.InformationButton         mdl_on_before_uploadInformationButton;
        private Windows.Forms.InformationButton         mdl_on_after_uploadInformationButton;
        private Windows.Forms.AdvancedLabel             mdl_on_before_syncLabel;
        private Windows.Forms.AdvancedLabel             mdl_on_after_syncLabel;
        private Windows.Forms.AdvancedLabel             mdl_on_before_downloadLabel;
        private Windows.Forms.AdvancedLabel             mdl_on_after_downloadLabel;
        private Windows.Forms.AdvancedLabel             mdl_on_before_uploadLabel;
        private Windows.Forms.AdvancedLabel             mdl_on_after_uploadLabel;
        private CodeEditorWithBuildingBlocks            mdl_on_after_open_workbookTextBox;
        private CodeEditorWithBuildingBlocks            mdl_on_after_connect_databaseTextBox;
        private CodeEditorWithBuildingBlocks            mdl_on_before_close_workbookTextBox;
        private Windows.Forms.InformationButton         mdl_on_after_open_workbookInformationButton;
        private Windows.Forms.InformationButton         mdl_on_before_close_workbookInformationButton;
        private Windows.Forms.InformationButton         mdl_on_after_connect_databaseInformationButton;
        private Windows.Forms.InformationButton         mdl_on_after_partition_changeInformationButton;
    }
}
