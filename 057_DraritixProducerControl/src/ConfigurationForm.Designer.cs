using Draritix.Data;
using Draritix.Producer.Control.Properties;

namespace Draritix.Producer.Control
{
  partial class ConfigurationForm
  {
    private System.ComponentModel.IContainer components = null;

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

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationForm));
      this.ola_numberOfAvailableConnections = new Draritix.Windows.Forms.AdvancedLabel();
      this.ola_retrieveSettingsFromFile = new Draritix.Windows.Forms.AdvancedLabel();
      this.ola_configurationFile = new Draritix.Windows.Forms.AdvancedLabel();
      this.ola_targetFolderInstallation = new Draritix.Windows.Forms.AdvancedLabel();
      this.ola_installLocation = new Draritix.Windows.Forms.AdvancedLabel();
      this.ok = new System.Windows.Forms.Button();
      this.cancel = new System.Windows.Forms.Button();
      this.connectionSetBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.settingsBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.utilityBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.tabControl = new System.Windows.Forms.TabControl();
      this.ola_general = new System.Windows.Forms.TabPage();
      this.oba_calculate = new System.Windows.Forms.Button();
      this.ola_availableBandwidthNumbers = new Draritix.Windows.Forms.AdvancedLabel();
      this.ola_availableBandwidth = new Draritix.Windows.Forms.AdvancedLabel();
      this.selectSourceConfigFileButton = new System.Windows.Forms.Button();
      this.numberOfAvailableConnections = new Draritix.Windows.Forms.AdvancedLabel();
      this.tbb_fileToLoad = new System.Windows.Forms.TextBox();
      this.ola_advanced = new System.Windows.Forms.TabPage();
      this.advancedTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.changeConfigurationFileButton = new System.Windows.Forms.Button();
      this.tbb_debugMode = new System.Windows.Forms.TextBox();
      this.changeApplicationFolderButton = new System.Windows.Forms.Button();
      this.changeInstallFolderButton = new System.Windows.Forms.Button();
      this.cbx_enableDebugFormulas = new System.Windows.Forms.CheckBox();
      this.ola_enableDebugFormulas = new Draritix.Windows.Forms.AdvancedLabel();
      this.ola_enableDebugMode = new Draritix.Windows.Forms.AdvancedLabel();
      this.oba_installFolder = new System.Windows.Forms.TextBox();
      this.oba_configurationFile = new System.Windows.Forms.TextBox();
      this.oba_applicationFolder = new System.Windows.Forms.TextBox();
      this.ola_maximumNumberOfRows = new Draritix.Windows.Forms.AdvancedLabel();
      this.nud_maximumNumberOfRows = new Draritix.Windows.Forms.NullableNumericUpDown();
      this.generalTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      ((System.ComponentModel.ISupportInitialize)(this.connectionSetBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.settingsBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.utilityBindingSource)).BeginInit();
      this.tabControl.SuspendLayout();
      this.ola_general.SuspendLayout();
      this.ola_advanced.SuspendLayout();
      this.advancedTableLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nud_maximumNumberOfRows)).BeginInit();
      this.generalTableLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      //
      // ola_numberOfAvailableConnections
      //
      this.ola_numberOfAvailableConnections.AutoSize = true;
      this.ola_numberOfAvailableConnections.Location = new System.Drawing.Point(3, 29);
      this.ola_numberOfAvailableConnections.Name = "ola_numberOfAvailableConnections";
      this.ola_numberOfAvailableConnections.Size = new System.Drawing.Size(164, 13);
      this.ola_numberOfAvailableConnections.TabIndex = 3;
      this.ola_numberOfAvailableConnections.Text = "Number of available connections";
      //
      // ola_retrieveSettingsFromFile
      //
      this.ola_retrieveSettingsFromFile.AutoSize = true;
      this.ola_retrieveSettingsFromFile.Location = new System.Drawing.Point(3, 0);
      this.ola_retrieveSettingsFromFile.Name = "ola_retrieveSettingsFromFile";
      this.ola_retrieveSettingsFromFile.Size = new System.Drawing.Size(120, 13);
      this.ola_retrieveSettingsFromFile.TabIndex = 0;
      this.ola_retrieveSettingsFromFile.Text = "Retrieve settings from";
      //
      // ola_configurationFile
      //
      this.ola_configurationFile.AutoSize = true;
      this.ola_configurationFile.Location = new System.Drawing.Point(3, 58);
      this.ola_configurationFile.Name = "ola_configurationFile";
      this.ola_configurationFile.Size = new System.Drawing.Size(88, 13);
      this.ola_configurationFile.TabIndex = 6;
      this.ola_configurationFile.Text = "Configuration file";
      //
      // ola_targetFolderInstallation
      //
      this.ola_targetFolderInstallation.AutoSize = true;
      this.ola_targetFolderInstallation.Location = new System.Drawing.Point(3, 29);
      this.ola_targetFolderInstallation.Name = "ola_targetFolderInstallation";
      this.ola_targetFolderInstallation.Size = new System.Drawing.Size(124, 13);
      this.ola_targetFolderInstallation.TabIndex = 3;
      this.ola_targetFolderInstallation.Text = "Target folder installation";
      //
      // ola_installLocation
      //
      this.ola_installLocation.AutoSize = true;
      this.ola_installLocation.Location = new System.Drawing.Point(3, 0);
      this.ola_installLocation.Name = "ola_installLocation";
      this.ola_installLocation.Size = new System.Drawing.Size(78, 13);
      this.ola_installLocation.TabIndex = 0;
      this.ola_installLocation.Text = "Install location";
      //
      // ok
      //
      this.ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.ok.Location = new System.Drawing.Point(392, 265);
      this.ok.Name = "ok";
      this.ok.Size = new System.Drawing.Size(75, 23);
      this.ok.TabIndex = 1;
      this.ok.Text = "OK";
      this.ok.UseVisualStyleBackColor = true;
      this.ok.Click += new System.EventHandler(this.OK_Click);
      //
      // cancel
      //
      this.cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancel.Location = new System.Drawing.Point(473, 265);
      this.cancel.Name = "cancel";
      this.cancel.Size = new System.Drawing.Size(75, 23);
      this.cancel.TabIndex = 2;
      this.cancel.Text = "Cancel";
      this.cancel.UseVisualStyleBackColor = true;
      //
      // connectionSetBindingSource
      //
      this.connectionSetBindingSource.DataSource = typeof(SerializableConnection);
      //
      // settingsBindingSource
      //
      this.settingsBindingSource.DataSource = typeof(Settings);
      //
      // utilityBindingSource
      //
      this.utilityBindingSource.DataSource = typeof(Utility);
      //
      // tabControl
      //
      this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tabControl.Controls.Add(this.ola_general);
      this.tabControl.Controls.Add(this.ola_advanced);
      this.tabControl.Location = new System.Drawing.Point(12, 12);
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedIndex = 0;
      this.tabControl.Size = new System.Drawing.Size(536, 247);
      this.tabControl.TabIndex = 0;
      //
      // ola_general
      //
      this.ola_general.Controls.Add(this.generalTableLayoutPanel);
      this.ola_general.Location = new System.Drawing.Point(4, 22);
      this.ola_general.Name = "ola_general";
      this.ola_general.Padding = new System.Windows.Forms.Padding(3);
      this.ola_general.Size = new System.Drawing.Size(528, 221);
      this.ola_general.TabIndex = 0;
      this.ola_general.Text = "General";
      this.ola_general.UseVisualStyleBackColor = true;
      //
      // oba_calculate
      //
      this.oba_calculate.Location = new System.Drawing.Point(441, 45);
      this.oba_calculate.Name = "oba_calculate";
      this.oba_calculate.Size = new System.Drawing.Size(75, 23);
      this.oba_calculate.TabIndex = 7;
      this.oba_calculate.Text = "Calculate";
      this.oba_calculate.UseVisualStyleBackColor = true;
      this.oba_calculate.Click += new System.EventHandler(this.calculateAvailableBandwidthButton_Click);
      //
      // ola_availableBandwidthNumbers
      //
      this.ola_availableBandwidthNumbers.AutoSize = true;
      this.ola_availableBandwidthNumbers.Location = new System.Drawing.Point(183, 42);
      this.ola_availableBandwidthNumbers.Name = "ola_availableBandwidthNumbers";
      this.ola_availableBandwidthNumbers.Size = new System.Drawing.Size(0, 13);
      this.ola_availableBandwidthNumbers.TabIndex = 6;
      //
      // ola_availableBandwidth
      //
      this.ola_availableBandwidth.AutoSize = true;
      this.ola_availableBandwidth.Location = new System.Drawing.Point(3, 42);
      this.ola_availableBandwidth.Name = "ola_availableBandwidth";
      this.ola_availableBandwidth.Size = new System.Drawing.Size(101, 13);
      this.ola_availableBandwidth.TabIndex = 5;
      this.ola_availableBandwidth.Text = "Available bandwidth";
      //
      // selectSourceConfigFileButton
      //
      this.selectSourceConfigFileButton.Location = new System.Drawing.Point(441, 3);
      this.selectSourceConfigFileButton.Name = "selectSourceConfigFileButton";
      this.selectSourceConfigFileButton.Size = new System.Drawing.Size(34, 23);
      this.selectSourceConfigFileButton.TabIndex = 2;
      this.selectSourceConfigFileButton.Text = "...";
      this.selectSourceConfigFileButton.UseVisualStyleBackColor = true;
      this.selectSourceConfigFileButton.Click += new System.EventHandler(this.selectSourceConfigFileButton_Click);
      //
      // numberOfAvailableConnections
      //
      this.numberOfAvailableConnections.AutoSize = true;
      this.numberOfAvailableConnections.Location = new System.Drawing.Point(183, 29);
      this.numberOfAvailableConnections.Name = "numberOfAvailableConnections";
      this.numberOfAvailableConnections.Size = new System.Drawing.Size(13, 13);
      this.numberOfAvailableConnections.TabIndex = 4;
      this.numberOfAvailableConnections.Text = "0";
      //
      // tbb_fileToLoad
      //
      this.tbb_fileToLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.tbb_fileToLoad.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.utilityBindingSource, "CustomSettingsFile", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.tbb_fileToLoad.Location = new System.Drawing.Point(183, 4);
      this.tbb_fileToLoad.Name = "tbb_fileToLoad";
      this.tbb_fileToLoad.Size = new System.Drawing.Size(252, 20);
      this.tbb_fileToLoad.TabIndex = 1;
      this.tbb_fileToLoad.TextChanged += new System.EventHandler(this.OK_loadFromFile_Click);
      //
      // ola_advanced
      //
      this.ola_advanced.Controls.Add(this.advancedTableLayoutPanel);
      this.ola_advanced.Location = new System.Drawing.Point(4, 22);
      this.ola_advanced.Name = "ola_advanced";
      this.ola_advanced.Padding = new System.Windows.Forms.Padding(3);
      this.ola_advanced.Size = new System.Drawing.Size(528, 221);
      this.ola_advanced.TabIndex = 1;
      this.ola_advanced.Text = "Advanced";
      this.ola_advanced.UseVisualStyleBackColor = true;
      //
      // advancedTableLayoutPanel
      //
      this.advancedTableLayoutPanel.ColumnCount = 3;
      this.advancedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 180F));
      this.advancedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.advancedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
      this.advancedTableLayoutPanel.Controls.Add(this.ola_installLocation, 0, 0);
      this.advancedTableLayoutPanel.Controls.Add(this.changeConfigurationFileButton, 2, 2);
      this.advancedTableLayoutPanel.Controls.Add(this.tbb_debugMode, 1, 4);
      this.advancedTableLayoutPanel.Controls.Add(this.changeApplicationFolderButton, 2, 1);
      this.advancedTableLayoutPanel.Controls.Add(this.ola_targetFolderInstallation, 0, 1);
      this.advancedTableLayoutPanel.Controls.Add(this.changeInstallFolderButton, 2, 0);
      this.advancedTableLayoutPanel.Controls.Add(this.cbx_enableDebugFormulas, 1, 3);
      this.advancedTableLayoutPanel.Controls.Add(this.ola_enableDebugFormulas, 0, 3);
      this.advancedTableLayoutPanel.Controls.Add(this.ola_configurationFile, 0, 2);
      this.advancedTableLayoutPanel.Controls.Add(this.ola_enableDebugMode, 0, 4);
      this.advancedTableLayoutPanel.Controls.Add(this.oba_installFolder, 1, 0);
      this.advancedTableLayoutPanel.Controls.Add(this.oba_configurationFile, 1, 2);
      this.advancedTableLayoutPanel.Controls.Add(this.oba_applicationFolder, 1, 1);
      this.advancedTableLayoutPanel.Controls.Add(this.ola_maximumNumberOfRows, 0, 5);
      this.advancedTableLayoutPanel.Controls.Add(this.nud_maximumNumberOfRows, 1, 5);
      this.advancedTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.advancedTableLayoutPanel.Location = new System.Drawing.Point(3, 3);
      this.advancedTableLayoutPanel.Name = "advancedTableLayoutPanel";
      this.advancedTableLayoutPanel.RowCount = 6;
      this.advancedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
      this.advancedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
      this.advancedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
      this.advancedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
      this.advancedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
      this.advancedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.advancedTableLayoutPanel.Size = new System.Drawing.Size(522, 215);
      this.advancedTableLayoutPanel.TabIndex = 0;
      //
      // changeConfigurationFileButton
      //
      this.changeConfigurationFileButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.changeConfigurationFileButton.Location = new System.Drawing.Point(485, 61);
      this.changeConfigurationFileButton.Name = "changeConfigurationFileButton";
      this.changeConfigurationFileButton.Size = new System.Drawing.Size(34, 23);
      this.changeConfigurationFileButton.TabIndex = 8;
      this.changeConfigurationFileButton.Text = "...";
      this.changeConfigurationFileButton.UseVisualStyleBackColor = true;
      this.changeConfigurationFileButton.Click += new System.EventHandler(this.changeConfigurationFileButton_Click);
      //
      // tbb_debugMode
      //
      this.tbb_debugMode.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.settingsBindingSource, "DebugMode", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.tbb_debugMode.Location = new System.Drawing.Point(183, 113);
      this.tbb_debugMode.Name = "tbb_debugMode";
      this.tbb_debugMode.Size = new System.Drawing.Size(100, 20);
      this.tbb_debugMode.TabIndex = 12;
      //
      // changeApplicationFolderButton
      //
      this.changeApplicationFolderButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.changeApplicationFolderButton.Location = new System.Drawing.Point(485, 32);
      this.changeApplicationFolderButton.Name = "changeApplicationFolderButton";
      this.changeApplicationFolderButton.Size = new System.Drawing.Size(34, 23);
      this.changeApplicationFolderButton.TabIndex = 5;
      this.changeApplicationFolderButton.Text = "...";
      this.changeApplicationFolderButton.UseVisualStyleBackColor = true;
      this.changeApplicationFolderButton.Click += new System.EventHandler(this.changeApplicationFolderButton_Click);
      //
      // changeInstallFolderButton
      //
      this.changeInstallFolderButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.changeInstallFolderButton.Location = new System.Drawing.Point(485, 3);
      this.changeInstallFolderButton.Name = "changeInstallFolderButton";
      this.changeInstallFolderButton.Size = new System.Drawing.Size(34, 23);
      this.changeInstallFolderButton.TabIndex = 2;
      this.changeInstallFolderButton.Text = "...";
      this.changeInstallFolderButton.UseVisualStyleBackColor = true;
      this.changeInstallFolderButton.Click += new System.EventHandler(this.changeInstallFolderButton_Click);
      //
      // cbx_enableDebugFormulas
      //
      this.cbx_enableDebugFormulas.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.settingsBindingSource, "EnableDebugFormulas", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.cbx_enableDebugFormulas.Location = new System.Drawing.Point(183, 90);
      this.cbx_enableDebugFormulas.Name = "cbx_enableDebugFormulas";
      this.cbx_enableDebugFormulas.Size = new System.Drawing.Size(104, 17);
      this.cbx_enableDebugFormulas.TabIndex = 10;
      this.cbx_enableDebugFormulas.UseVisualStyleBackColor = true;
      //
      // ola_enableDebugFormulas
      //
      this.ola_enableDebugFormulas.AutoSize = true;
      this.ola_enableDebugFormulas.Location = new System.Drawing.Point(3, 87);
      this.ola_enableDebugFormulas.Name = "ola_enableDebugFormulas";
      this.ola_enableDebugFormulas.Size = new System.Drawing.Size(116, 13);
      this.ola_enableDebugFormulas.TabIndex = 9;
      this.ola_enableDebugFormulas.Text = "Enable debug formulas";
      //
      // ola_enableDebugMode
      //
      this.ola_enableDebugMode.AutoSize = true;
      this.ola_enableDebugMode.Location = new System.Drawing.Point(3, 110);
      this.ola_enableDebugMode.Name = "ola_enableDebugMode";
      this.ola_enableDebugMode.Size = new System.Drawing.Size(101, 13);
      this.ola_enableDebugMode.TabIndex = 11;
      this.ola_enableDebugMode.Text = "Enable debug mode";
      //
      // oba_installFolder
      //
      this.oba_installFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.oba_installFolder.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.oba_installFolder.Location = new System.Drawing.Point(183, 8);
      this.oba_installFolder.Multiline = true;
      this.oba_installFolder.Name = "oba_installFolder";
      this.oba_installFolder.ReadOnly = true;
      this.oba_installFolder.Size = new System.Drawing.Size(296, 13);
      this.oba_installFolder.TabIndex = 1;
      //
      // oba_configurationFile
      //
      this.oba_configurationFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.oba_configurationFile.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.oba_configurationFile.Location = new System.Drawing.Point(183, 66);
      this.oba_configurationFile.Multiline = true;
      this.oba_configurationFile.Name = "oba_configurationFile";
      this.oba_configurationFile.ReadOnly = true;
      this.oba_configurationFile.Size = new System.Drawing.Size(296, 13);
      this.oba_configurationFile.TabIndex = 7;
      //
      // oba_applicationFolder
      //
      this.oba_applicationFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.oba_applicationFolder.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.oba_applicationFolder.Location = new System.Drawing.Point(183, 37);
      this.oba_applicationFolder.Multiline = true;
      this.oba_applicationFolder.Name = "oba_applicationFolder";
      this.oba_applicationFolder.ReadOnly = true;
      this.oba_applicationFolder.Size = new System.Drawing.Size(296, 13);
      this.oba_applicationFolder.TabIndex = 4;
      //
      // ola_maximumNumberOfRows
      //
      this.ola_maximumNumberOfRows.AutoSize = true;
      this.ola_maximumNumberOfRows.Location = new System.Drawing.Point(3, 136);
      this.ola_maximumNumberOfRows.Name = "ola_maximumNumberOfRows";
      this.ola_maximumNumberOfRows.Size = new System.Drawing.Size(125, 13);
      this.ola_maximumNumberOfRows.TabIndex = 13;
      this.ola_maximumNumberOfRows.Text = "Maximum number of rows";
      //
      // nud_maximumNumberOfRows
      //
      this.nud_maximumNumberOfRows.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.utilityBindingSource, "MaximumNumberOfRows", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.nud_maximumNumberOfRows.DecimalPlaces = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.nud_maximumNumberOfRows.Location = new System.Drawing.Point(183, 139);
      this.nud_maximumNumberOfRows.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
      this.nud_maximumNumberOfRows.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.nud_maximumNumberOfRows.Name = "nud_maximumNumberOfRows";
      this.nud_maximumNumberOfRows.Size = new System.Drawing.Size(100, 20);
      this.nud_maximumNumberOfRows.TabIndex = 14;
      //
      // generalTableLayoutPanel
      //
      this.generalTableLayoutPanel.ColumnCount = 3;
      this.generalTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 180F));
      this.generalTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.generalTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 81F));
      this.generalTableLayoutPanel.Controls.Add(this.ola_retrieveSettingsFromFile, 0, 0);
      this.generalTableLayoutPanel.Controls.Add(this.ola_availableBandwidthNumbers, 1, 2);
      this.generalTableLayoutPanel.Controls.Add(this.ola_availableBandwidth, 0, 2);
      this.generalTableLayoutPanel.Controls.Add(this.tbb_fileToLoad, 1, 0);
      this.generalTableLayoutPanel.Controls.Add(this.selectSourceConfigFileButton, 2, 0);
      this.generalTableLayoutPanel.Controls.Add(this.ola_numberOfAvailableConnections, 0, 1);
      this.generalTableLayoutPanel.Controls.Add(this.numberOfAvailableConnections, 1, 1);
      this.generalTableLayoutPanel.Controls.Add(this.oba_calculate, 2, 2);
      this.generalTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.generalTableLayoutPanel.Location = new System.Drawing.Point(3, 3);
      this.generalTableLayoutPanel.Name = "generalTableLayoutPanel";
      this.generalTableLayoutPanel.RowCount = 4;
      this.generalTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
      this.generalTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
      this.generalTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
      this.generalTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.generalTableLayoutPanel.Size = new System.Drawing.Size(522, 215);
      this.generalTableLayoutPanel.TabIndex = 0;
      //
      // ConfigurationForm
      //
      this.AcceptButton = this.ok;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancel;
      this.ClientSize = new System.Drawing.Size(560, 300);
      this.Controls.Add(this.tabControl);
      this.Controls.Add(this.cancel);
      this.Controls.Add(this.ok);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "ConfigurationForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "ConfigurationForm";
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ConfigurationForm_FormClosed);
      ((System.ComponentModel.ISupportInitialize)(this.connectionSetBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.settingsBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.utilityBindingSource)).EndInit();
      this.tabControl.ResumeLayout(false);
      this.ola_general.ResumeLayout(false);
      this.ola_advanced.ResumeLayout(false);
      this.advancedTableLayoutPanel.ResumeLayout(false);
      this.advancedTableLayoutPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nud_maximumNumberOfRows)).EndInit();
      this.generalTableLayoutPanel.ResumeLayout(false);
      this.generalTableLayoutPanel.PerformLayout();
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.Button ok;
    private System.Windows.Forms.Button cancel;
    private System.Windows.Forms.BindingSource settingsBindingSource;
    private System.Windows.Forms.BindingSource utilityBindingSource;
    private System.Windows.Forms.BindingSource connectionSetBindingSource;
    private System.Windows.Forms.TabControl tabControl;
    private System.Windows.Forms.TabPage ola_general;
    private System.Windows.Forms.TextBox tbb_fileToLoad;
    private System.Windows.Forms.Button selectSourceConfigFileButton;
    private System.Windows.Forms.TabPage ola_advanced;
    private System.Windows.Forms.TextBox oba_applicationFolder;
    private System.Windows.Forms.TextBox oba_installFolder;
    private System.Windows.Forms.TextBox oba_configurationFile;
    private System.Windows.Forms.Button changeInstallFolderButton;
    private System.Windows.Forms.Button changeConfigurationFileButton;
    private System.Windows.Forms.Button changeApplicationFolderButton;
    private Draritix.Windows.Forms.AdvancedLabel numberOfAvailableConnections;
    private Draritix.Windows.Forms.AdvancedLabel ola_enableDebugMode;
    private System.Windows.Forms.CheckBox cbx_enableDebugFormulas;
    private Draritix.Windows.Forms.AdvancedLabel ola_enableDebugFormulas;
    private System.Windows.Forms.TextBox tbb_debugMode;
    private System.Windows.Forms.Button oba_calculate;
    private Draritix.Windows.Forms.AdvancedLabel ola_availableBandwidthNumbers;
    private Draritix.Windows.Forms.AdvancedLabel ola_availableBandwidth;
    private Draritix.Windows.Forms.AdvancedLabel ola_numberOfAvailableConnections;
    private Draritix.Windows.Forms.AdvancedLabel ola_retrieveSettingsFromFile;
    private Draritix.Windows.Forms.AdvancedLabel ola_configurationFile;
    private Draritix.Windows.Forms.AdvancedLabel ola_targetFolderInstallation;
    private Draritix.Windows.Forms.AdvancedLabel ola_installLocation;
    private System.Windows.Forms.TableLayoutPanel advancedTableLayoutPanel;
    private Draritix.Windows.Forms.AdvancedLabel ola_maximumNumberOfRows;
    private Draritix.Windows.Forms.NullableNumericUpDown nud_maximumNumberOfRows;
    private System.Windows.Forms.TableLayoutPanel generalTableLayoutPanel;
  }
}
