namespace Draritix.Producer.Windows.Forms
{
	partial class TranslateJasperReportsForm
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private AdvancedLabel sourceFilesLabel;
		private AdvancedLabel languageLabel;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private AdvancedTextBox sourceDirectoryTextBox;
		private System.Windows.Forms.Button openSourceDirectoryButton;
		private System.Windows.Forms.ComboBox languageComboBox;
		private System.Windows.Forms.BindingSource languageBindingSource;
		private System.Windows.Forms.Button saveButton;
		private JasperReportTranslationsOverview jasperReportTranslationsOverview;
		private AdvancedLabel saveToDirectoryLabel;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
		private AdvancedTextBox saveToDirectoryTextBox;
		private System.Windows.Forms.Button openSaveToDirectoryButton;
		private System.Windows.Forms.Button retrieveJasperReportsAndTranslationsButton;
		private InformationButton sourceDirectoryInformationButton;
		private InformationButton targetDirectoryInformationButton;
		private InformationButton sourceApplicationLanguageInformationButton;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.sourceFilesLabel = new AdvancedLabel();
			this.languageLabel = new AdvancedLabel();
			this.retrieveJasperReportsAndTranslationsButton = new System.Windows.Forms.Button();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.sourceDirectoryTextBox = new AdvancedTextBox();
			this.openSourceDirectoryButton = new System.Windows.Forms.Button();
			this.languageComboBox = new System.Windows.Forms.ComboBox();
			this.languageBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.saveButton = new System.Windows.Forms.Button();
			this.jasperReportTranslationsOverview = new JasperReportTranslationsOverview();
			this.saveToDirectoryLabel = new AdvancedLabel();
			this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
			this.saveToDirectoryTextBox = new AdvancedTextBox();
			this.openSaveToDirectoryButton = new System.Windows.Forms.Button();
			this.sourceDirectoryInformationButton = new InformationButton();
			this.targetDirectoryInformationButton = new InformationButton();
			this.sourceApplicationLanguageInformationButton = new InformationButton();
			this.tableLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.languageBindingSource)).BeginInit();
			this.flowLayoutPanel3.SuspendLayout();
			this.SuspendLayout();
			//
			// tableLayoutPanel1
			//
			this.tableLayoutPanel1.AutoScroll = true;
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 225F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.sourceFilesLabel, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.languageLabel, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.retrieveJasperReportsAndTranslationsButton, 1, 4);
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.languageComboBox, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.saveButton, 1, 6);
			this.tableLayoutPanel1.Controls.Add(this.jasperReportTranslationsOverview, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.saveToDirectoryLabel, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel3, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.sourceDirectoryInformationButton, 2, 1);
			this.tableLayoutPanel1.Controls.Add(this.targetDirectoryInformationButton, 2, 2);
			this.tableLayoutPanel1.Controls.Add(this.sourceApplicationLanguageInformationButton, 2, 3);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 7;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(784, 561);
			this.tableLayoutPanel1.TabIndex = 0;
			//
			// flowLayoutPanel2
			//
			this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			this.flowLayoutPanel2.Size = new System.Drawing.Size(225, 10);
			this.flowLayoutPanel2.TabIndex = 0;
			//
			// sourceFilesLabel
			//
			this.sourceFilesLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.sourceFilesLabel.AutoSize = true;
			this.sourceFilesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.sourceFilesLabel.Location = new System.Drawing.Point(3, 18);
			this.sourceFilesLabel.Name = "sourceFilesLabel";
			this.sourceFilesLabel.Size = new System.Drawing.Size(167, 13);
			this.sourceFilesLabel.TabIndex = 1;
			this.sourceFilesLabel.Text = "{res:fenladex_source_directory}";
			//
			// languageLabel
			//
			this.languageLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.languageLabel.AutoSize = true;
			this.languageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.languageLabel.Location = new System.Drawing.Point(3, 72);
			this.languageLabel.Name = "languageLabel";
			this.languageLabel.Size = new System.Drawing.Size(213, 26);
			this.languageLabel.TabIndex = 3;
			this.languageLabel.Text = "{res:fenladex_source_application_language}";
			//
			// retrieveJasperReportsAndTranslationsButton
			//
			this.retrieveJasperReportsAndTranslationsButton.AutoSize = true;
			this.retrieveJasperReportsAndTranslationsButton.Dock = System.Windows.Forms.DockStyle.Left;
			this.retrieveJasperReportsAndTranslationsButton.Location = new System.Drawing.Point(228, 103);
			this.retrieveJasperReportsAndTranslationsButton.Name = "retrieveJasperReportsAndTranslationsButton";
			this.retrieveJasperReportsAndTranslationsButton.Size = new System.Drawing.Size(123, 24);
			this.retrieveJasperReportsAndTranslationsButton.TabIndex = 5;
			this.retrieveJasperReportsAndTranslationsButton.Text = "{res:fenladex_retrieve}";
			this.retrieveJasperReportsAndTranslationsButton.UseVisualStyleBackColor = true;
			this.retrieveJasperReportsAndTranslationsButton.Click += new System.EventHandler(this.modifiedReportsButton_Click);
			//
			// flowLayoutPanel1
			//
			this.flowLayoutPanel1.Controls.Add(this.sourceDirectoryTextBox);
			this.flowLayoutPanel1.Controls.Add(this.openSourceDirectoryButton);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(225, 10);
			this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(533, 30);
			this.flowLayoutPanel1.TabIndex = 1;
			//
			// sourceDirectoryTextBox
			//
			this.sourceDirectoryTextBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.sourceDirectoryTextBox.Location = new System.Drawing.Point(3, 4);
			this.sourceDirectoryTextBox.MinimumSize = new System.Drawing.Size(400, 4);
			this.sourceDirectoryTextBox.Name = "sourceDirectoryTextBox";
			this.sourceDirectoryTextBox.Size = new System.Drawing.Size(400, 20);
			this.sourceDirectoryTextBox.TabIndex = 0;
			//
			// openSourceDirectoryButton
			//
			this.openSourceDirectoryButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.openSourceDirectoryButton.AutoSize = true;
			this.openSourceDirectoryButton.Location = new System.Drawing.Point(409, 3);
			this.openSourceDirectoryButton.Name = "openSourceDirectoryButton";
			this.openSourceDirectoryButton.Size = new System.Drawing.Size(30, 23);
			this.openSourceDirectoryButton.TabIndex = 1;
			this.openSourceDirectoryButton.Text = "...";
			this.openSourceDirectoryButton.UseVisualStyleBackColor = true;
			this.openSourceDirectoryButton.Click += new System.EventHandler(this.openSourceDirectoryButton_Click);
			//
			// languageComboBox
			//
			this.languageComboBox.DataSource = this.languageBindingSource;
			this.languageComboBox.DisplayMember = "ale_label";
			this.languageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.languageComboBox.FormattingEnabled = true;
			this.languageComboBox.Location = new System.Drawing.Point(228, 73);
			this.languageComboBox.Name = "languageComboBox";
			this.languageComboBox.Size = new System.Drawing.Size(400, 21);
			this.languageComboBox.TabIndex = 4;
			this.languageComboBox.ValueMember = "ale_id";
			this.languageComboBox.SelectedIndexChanged += new System.EventHandler(this.languageComboBox_SelectedIndexChanged);
			//
			// languageBindingSource
			//
			this.languageBindingSource.DataSource = typeof(Draritix.Producer.Data.FenladexAlePicklistREntity);
			//
			// saveButton
			//
			this.saveButton.AutoSize = true;
			this.saveButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.saveButton.Location = new System.Drawing.Point(644, 534);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(111, 24);
			this.saveButton.TabIndex = 7;
			this.saveButton.Text = "{res:fenladex_translate}";
			this.saveButton.UseVisualStyleBackColor = true;
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			//
			// jasperReportTranslationsOverview
			//
			this.tableLayoutPanel1.SetColumnSpan(this.jasperReportTranslationsOverview, 3);
			this.jasperReportTranslationsOverview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.jasperReportTranslationsOverview.Location = new System.Drawing.Point(0, 130);
			this.jasperReportTranslationsOverview.Margin = new System.Windows.Forms.Padding(0);
			this.jasperReportTranslationsOverview.Name = "jasperReportTranslationsOverview";
			this.jasperReportTranslationsOverview.Size = new System.Drawing.Size(784, 401);
			this.jasperReportTranslationsOverview.TabIndex = 6;
			//
			// saveToDirectoryLabel
			//
			this.saveToDirectoryLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.saveToDirectoryLabel.AutoSize = true;
			this.saveToDirectoryLabel.Location = new System.Drawing.Point(3, 48);
			this.saveToDirectoryLabel.Name = "saveToDirectoryLabel";
			this.saveToDirectoryLabel.Size = new System.Drawing.Size(134, 13);
			this.saveToDirectoryLabel.TabIndex = 2;
			this.saveToDirectoryLabel.Text = "{res:fenladex_target_directory}";
			//
			// flowLayoutPanel3
			//
			this.flowLayoutPanel3.Controls.Add(this.saveToDirectoryTextBox);
			this.flowLayoutPanel3.Controls.Add(this.openSaveToDirectoryButton);
			this.flowLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel3.Location = new System.Drawing.Point(225, 40);
			this.flowLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel3.Name = "flowLayoutPanel3";
			this.flowLayoutPanel3.Size = new System.Drawing.Size(533, 30);
			this.flowLayoutPanel3.TabIndex = 2;
			//
			// saveToDirectoryTextBox
			//
			this.saveToDirectoryTextBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.saveToDirectoryTextBox.Location = new System.Drawing.Point(3, 4);
			this.saveToDirectoryTextBox.MinimumSize = new System.Drawing.Size(400, 4);
			this.saveToDirectoryTextBox.Name = "saveToDirectoryTextBox";
			this.saveToDirectoryTextBox.Size = new System.Drawing.Size(400, 20);
			this.saveToDirectoryTextBox.TabIndex = 0;
			//
			// openSaveToDirectoryButton
			//
			this.openSaveToDirectoryButton.AutoSize = true;
			this.openSaveToDirectoryButton.Location = new System.Drawing.Point(409, 3);
			this.openSaveToDirectoryButton.Name = "openSaveToDirectoryButton";
			this.openSaveToDirectoryButton.Size = new System.Drawing.Size(30, 23);
			this.openSaveToDirectoryButton.TabIndex = 1;
			this.openSaveToDirectoryButton.Text = "...";
			this.openSaveToDirectoryButton.UseVisualStyleBackColor = true;
			this.openSaveToDirectoryButton.Click += new System.EventHandler(this.openSaveToDirectoryButton_Click);
			//
			// sourceDirectoryInformationButton
			//
			this.sourceDirectoryInformationButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.sourceDirectoryInformationButton.DeviatingImage = null;
			this.sourceDirectoryInformationButton.InfoText = "{res:fenladex_source_directory_tooltip}";
			this.sourceDirectoryInformationButton.Location = new System.Drawing.Point(761, 15);
			this.sourceDirectoryInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
			this.sourceDirectoryInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
			this.sourceDirectoryInformationButton.Name = "sourceDirectoryInformationButton";
			this.sourceDirectoryInformationButton.Size = new System.Drawing.Size(20, 20);
			this.sourceDirectoryInformationButton.TabIndex = 8;
			this.sourceDirectoryInformationButton.TabStop = false;
			//
			// targetDirectoryInformationButton
			//
			this.targetDirectoryInformationButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.targetDirectoryInformationButton.DeviatingImage = null;
			this.targetDirectoryInformationButton.InfoText = "{res:fenladex_target_directory_tooltip}";
			this.targetDirectoryInformationButton.Location = new System.Drawing.Point(761, 45);
			this.targetDirectoryInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
			this.targetDirectoryInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
			this.targetDirectoryInformationButton.Name = "targetDirectoryInformationButton";
			this.targetDirectoryInformationButton.Size = new System.Drawing.Size(20, 20);
			this.targetDirectoryInformationButton.TabIndex = 9;
			this.targetDirectoryInformationButton.TabStop = false;
			//
			// sourceApplicationLanguageInformationButton
			//
			this.sourceApplicationLanguageInformationButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.sourceApplicationLanguageInformationButton.DeviatingImage = null;
			this.sourceApplicationLanguageInformationButton.InfoText = "{res:fenladex_source_application_language_tooltip}";
			this.sourceApplicationLanguageInformationButton.Location = new System.Drawing.Point(761, 75);
			this.sourceApplicationLanguageInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
			this.sourceApplicationLanguageInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
			this.sourceApplicationLanguageInformationButton.Name = "sourceApplicationLanguageInformationButton";
			this.sourceApplicationLanguageInformationButton.Size = new System.Drawing.Size(20, 20);
			this.sourceApplicationLanguageInformationButton.TabIndex = 10;
			this.sourceApplicationLanguageInformationButton.TabStop = false;
			//
			// TranslateJasperReportsForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 561);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "TranslateJasperReportsForm";
			this.Text = "TranslateJasperReportsForm";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.languageBindingSource)).EndInit();
			this.flowLayoutPanel3.ResumeLayout(false);
			this.flowLayoutPanel3.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
