namespace Draritix.Producer.Windows.Forms;

partial class ConfigureBatchScriptForm
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private AdvancedLabel sqlFileLabel;
    private AdvancedLabel logFileLabel;
    private AdvancedLabel databaseLabel;
    private AdvancedLabel logOnCodeLabel;
    private AdvancedLabel passwordLabel;
    private AdvancedLabel executableLabel;
    private AdvancedLabel outputFormatLabel;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.Button saveButton;
    private System.Windows.Forms.Button cancelButton;
    private AdvancedTextBox sqlFileLocationTextBox;
    private System.Windows.Forms.Button sqlFileLocationButton;
    private System.Windows.Forms.Button logFileLocationButton;
    private AdvancedTextBox logFileLocationTextBox;
    private AdvancedTextBox logOnCodeTextBox;
    private AdvancedTextBox passwordTextBox;
    private System.Windows.Forms.Button executableLocationButton;
    private AdvancedTextBox executableLocationTextBox;
    private System.Windows.Forms.CheckBox encryptWithDeviceKeyCheckBox;
    private System.Windows.Forms.CheckBox interactiveCheckBox;
    private System.Windows.Forms.CheckBox logFileOverwriteCheckBox;
    private System.Windows.Forms.ComboBox connectionsComboBox;
    private InformationButton sqlFileInformationButton;
    private InformationButton logFileInformationButton;
    private InformationButton connectionInformationButton;
    private InformationButton logOnCodeInformationButton;
    private InformationButton passwordInformationButton;
    private InformationButton encryptInformationButton;
    private InformationButton interactiveInformationButton;
    private InformationButton executableInformationButton;
    private InformationButton logFileOverwriteInformationButton;
    private System.Windows.Forms.RadioButton commandComRadioButton;
    private System.Windows.Forms.RadioButton kshRadioButton;
    private System.Windows.Forms.TableLayoutPanel radioButtonsTableLayoutPanel;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        this.sqlFileLabel = new AdvancedLabel();
        this.logFileLabel = new AdvancedLabel();
        this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
        this.cancelButton = new System.Windows.Forms.Button();
        this.saveButton = new System.Windows.Forms.Button();
        this.sqlFileLocationTextBox = new AdvancedTextBox();
        this.sqlFileLocationButton = new System.Windows.Forms.Button();
        this.logFileLocationButton = new System.Windows.Forms.Button();
        this.logFileLocationTextBox = new AdvancedTextBox();
        this.databaseLabel = new AdvancedLabel();
        this.logOnCodeLabel = new AdvancedLabel();
        this.passwordLabel = new AdvancedLabel();
        this.executableLabel = new AdvancedLabel();
        this.outputFormatLabel = new AdvancedLabel();
        this.connectionsComboBox = new System.Windows.Forms.ComboBox();
        this.logOnCodeTextBox = new AdvancedTextBox();
        this.passwordTextBox = new AdvancedTextBox();
        this.interactiveCheckBox = new System.Windows.Forms.CheckBox();
        this.logFileOverwriteCheckBox = new System.Windows.Forms.CheckBox();
        this.encryptWithDeviceKeyCheckBox = new System.Windows.Forms.CheckBox();
        this.executableLocationTextBox = new AdvancedTextBox();
        this.executableLocationButton = new System.Windows.Forms.Button();
        this.sqlFileInformationButton = new InformationButton();
        this.logFileInformationButton = new InformationButton();
        this.connectionInformationButton = new InformationButton();
        this.logOnCodeInformationButton = new InformationButton();
        this.passwordInformationButton = new InformationButton();
        this.encryptInformationButton = new InformationButton();
        this.interactiveInformationButton = new InformationButton();
        this.executableInformationButton = new InformationButton();
        this.logFileOverwriteInformationButton = new InformationButton();
        this.commandComRadioButton = new System.Windows.Forms.RadioButton();
        this.kshRadioButton = new System.Windows.Forms.RadioButton();
        this.radioButtonsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        this.radioButtonsTableLayoutPanel.SuspendLayout();
        this.tableLayoutPanel1.SuspendLayout();
        this.flowLayoutPanel1.SuspendLayout();
        this.SuspendLayout();
        //
        // tableLayoutPanel1
        //
        this.tableLayoutPanel1.AutoScroll = true;
        this.tableLayoutPanel1.AutoSize = true;
        this.tableLayoutPanel1.ColumnCount = 4;
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
        this.tableLayoutPanel1.Controls.Add(this.sqlFileLabel, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.logFileLabel, 0, 1);
        this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 10);
        this.tableLayoutPanel1.Controls.Add(this.sqlFileLocationTextBox, 1, 0);
        this.tableLayoutPanel1.Controls.Add(this.sqlFileLocationButton, 2, 0);
        this.tableLayoutPanel1.Controls.Add(this.logFileLocationButton, 2, 1);
        this.tableLayoutPanel1.Controls.Add(this.logFileLocationTextBox, 1, 1);
        this.tableLayoutPanel1.Controls.Add(this.databaseLabel, 0, 2);
        this.tableLayoutPanel1.Controls.Add(this.logOnCodeLabel, 0, 3);
        this.tableLayoutPanel1.Controls.Add(this.passwordLabel, 0, 4);
        this.tableLayoutPanel1.Controls.Add(this.executableLabel, 0, 8);
        this.tableLayoutPanel1.Controls.Add(this.outputFormatLabel, 0, 9);
        this.tableLayoutPanel1.Controls.Add(this.connectionsComboBox, 1, 2);
        this.tableLayoutPanel1.Controls.Add(this.logOnCodeTextBox, 1, 3);
        this.tableLayoutPanel1.Controls.Add(this.passwordTextBox, 1, 4);
        this.tableLayoutPanel1.Controls.Add(this.interactiveCheckBox, 1, 7);
        this.tableLayoutPanel1.Controls.Add(this.logFileOverwriteCheckBox, 1, 6);
        this.tableLayoutPanel1.Controls.Add(this.executableLocationTextBox, 1, 8);
        this.tableLayoutPanel1.Controls.Add(this.radioButtonsTableLayoutPanel, 1, 9);
        this.tableLayoutPanel1.Controls.Add(this.executableLocationButton, 2, 8);
        this.tableLayoutPanel1.Controls.Add(this.sqlFileInformationButton, 3, 0);
        this.tableLayoutPanel1.Controls.Add(this.logFileInformationButton, 3, 1);
        this.tableLayoutPanel1.Controls.Add(this.connectionInformationButton, 3, 2);
        this.tableLayoutPanel1.Controls.Add(this.logOnCodeInformationButton, 3, 3);
        this.tableLayoutPanel1.Controls.Add(this.passwordInformationButton, 3, 4);
        this.tableLayoutPanel1.Controls.Add(this.interactiveInformationButton, 3, 7);
        this.tableLayoutPanel1.Controls.Add(this.executableInformationButton, 3, 8);
        this.tableLayoutPanel1.Controls.Add(this.encryptWithDeviceKeyCheckBox, 1, 5);
        this.tableLayoutPanel1.Controls.Add(this.encryptInformationButton, 3, 5);
        this.tableLayoutPanel1.Controls.Add(this.logFileOverwriteInformationButton, 3, 6);
        this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
        this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.tableLayoutPanel1.RowCount = 10;
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
        this.tableLayoutPanel1.Size = new System.Drawing.Size(634, 286);
        this.tableLayoutPanel1.TabIndex = 0;
        //
        // sqlFileLabel
        //
        this.sqlFileLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.sqlFileLabel.AutoSize = true;
        this.sqlFileLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.sqlFileLabel.Location = new System.Drawing.Point(3, 6);
        this.sqlFileLabel.Name = "sqlFileLabel";
        this.sqlFileLabel.Size = new System.Drawing.Size(113, 13);
        this.sqlFileLabel.TabIndex = 0;
        this.sqlFileLabel.Text = "{res:fenladex_sql_file}";
        //
        // logFileLabel
        //
        this.logFileLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.logFileLabel.AutoSize = true;
        this.logFileLabel.Location = new System.Drawing.Point(3, 32);
        this.logFileLabel.Name = "logFileLabel";
        this.logFileLabel.Size = new System.Drawing.Size(94, 13);
        this.logFileLabel.TabIndex = 0;
        this.logFileLabel.Text = "{res:fenladex_log_file}";
        //
        // flowLayoutPanel1
        //
        this.flowLayoutPanel1.AutoSize = true;
        this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel1, 4);
        this.flowLayoutPanel1.Controls.Add(this.cancelButton);
        this.flowLayoutPanel1.Controls.Add(this.saveButton);
        this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
        this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 238);
        this.flowLayoutPanel1.Name = "flowLayoutPanel1";
        this.flowLayoutPanel1.Size = new System.Drawing.Size(628, 45);
        this.flowLayoutPanel1.TabIndex = 0;
        //
        // cancelButton
        //
        this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
        this.cancelButton.AutoSize = true;
        this.cancelButton.Location = new System.Drawing.Point(522, 3);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Size = new System.Drawing.Size(103, 23);
        this.cancelButton.TabIndex = 1;
        this.cancelButton.Text = "{res:fenladex_cancel}";
        this.cancelButton.UseVisualStyleBackColor = true;
        this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
        //
        // saveButton
        //
        this.saveButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
        this.saveButton.AutoSize = true;
        this.saveButton.Location = new System.Drawing.Point(422, 3);
        this.saveButton.Name = "saveButton";
        this.saveButton.Size = new System.Drawing.Size(94, 23);
        this.saveButton.TabIndex = 0;
        this.saveButton.Text = "{res:fenladex_save}";
        this.saveButton.UseVisualStyleBackColor = true;
        this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
        //
        // sqlFileLocationTextBox
        //
        this.sqlFileLocationTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this.sqlFileLocationTextBox.Location = new System.Drawing.Point(153, 3);
        this.sqlFileLocationTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
        this.sqlFileLocationTextBox.Name = "sqlFileLocationTextBox";
        this.sqlFileLocationTextBox.Size = new System.Drawing.Size(420, 20);
        this.sqlFileLocationTextBox.TabIndex = 1;
        //
        // sqlFileLocationButton
        //
        this.sqlFileLocationButton.Location = new System.Drawing.Point(573, 3);
        this.sqlFileLocationButton.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
        this.sqlFileLocationButton.Name = "sqlFileLocationButton";
        this.sqlFileLocationButton.Size = new System.Drawing.Size(26, 20);
        this.sqlFileLocationButton.TabIndex = 2;
        this.sqlFileLocationButton.Text = "...";
        this.sqlFileLocationButton.UseVisualStyleBackColor = true;
        this.sqlFileLocationButton.Click += new System.EventHandler(this.sqlFileLocationButton_Click);
        //
        // logFileLocationButton
        //
        this.logFileLocationButton.Location = new System.Drawing.Point(573, 29);
        this.logFileLocationButton.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
        this.logFileLocationButton.Name = "logFileLocationButton";
        this.logFileLocationButton.Size = new System.Drawing.Size(26, 20);
        this.logFileLocationButton.TabIndex = 4;
        this.logFileLocationButton.Text = "...";
        this.logFileLocationButton.UseVisualStyleBackColor = true;
        this.logFileLocationButton.Click += new System.EventHandler(this.logFileLocationButton_Click);
        //
        // logFileLocationTextBox
        //
        this.logFileLocationTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this.logFileLocationTextBox.Location = new System.Drawing.Point(153, 29);
        this.logFileLocationTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
        this.logFileLocationTextBox.Name = "logFileLocationTextBox";
        this.logFileLocationTextBox.Size = new System.Drawing.Size(420, 20);
        this.logFileLocationTextBox.TabIndex = 3;
        //
        // databaseLabel
        //
        this.databaseLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.databaseLabel.AutoSize = true;
        this.databaseLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.databaseLabel.Location = new System.Drawing.Point(3, 59);
        this.databaseLabel.Name = "databaseLabel";
        this.databaseLabel.Size = new System.Drawing.Size(136, 13);
        this.databaseLabel.TabIndex = 0;
        this.databaseLabel.Text = "{res:fenladex_connection}";
        //
        // logOnCodeLabel
        //
        this.logOnCodeLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.logOnCodeLabel.AutoSize = true;
        this.logOnCodeLabel.Location = new System.Drawing.Point(3, 85);
        this.logOnCodeLabel.Name = "logOnCodeLabel";
        this.logOnCodeLabel.Size = new System.Drawing.Size(123, 13);
        this.logOnCodeLabel.TabIndex = 0;
        this.logOnCodeLabel.Text = "{res:fenladex_log_on_code}";
        //
        // passwordLabel
        //
        this.passwordLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.passwordLabel.AutoSize = true;
        this.passwordLabel.Location = new System.Drawing.Point(3, 111);
        this.passwordLabel.Name = "passwordLabel";
        this.passwordLabel.Size = new System.Drawing.Size(106, 13);
        this.passwordLabel.TabIndex = 0;
        this.passwordLabel.Text = "{res:fenladex_password}";
        //
        // executableLabel
        //
        this.executableLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.executableLabel.AutoSize = true;
        this.executableLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.executableLabel.Location = new System.Drawing.Point(3, 215);
        this.executableLabel.Name = "executableLabel";
        this.executableLabel.Size = new System.Drawing.Size(135, 13);
        this.executableLabel.TabIndex = 0;
        this.executableLabel.Text = "{res:fenladex_executable}";
        //
        // outputFormatLabel
        //
        this.outputFormatLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.outputFormatLabel.AutoSize = true;
        this.outputFormatLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.outputFormatLabel.Location = new System.Drawing.Point(3, 215);
        this.outputFormatLabel.Name = "outputFormatLabel";
        this.outputFormatLabel.Size = new System.Drawing.Size(135, 13);
        this.outputFormatLabel.TabIndex = 0;
        this.outputFormatLabel.Text = "{res:fenladex_output_format}";
        //
        // connectionsComboBox
        //
        this.tableLayoutPanel1.SetColumnSpan(this.connectionsComboBox, 2);
        this.connectionsComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this.connectionsComboBox.FormattingEnabled = true;
        this.connectionsComboBox.Location = new System.Drawing.Point(153, 55);
        this.connectionsComboBox.Name = "connectionsComboBox";
        this.connectionsComboBox.Size = new System.Drawing.Size(446, 21);
        this.connectionsComboBox.TabIndex = 5;
        //
        // logOnCodeTextBox
        //
        this.tableLayoutPanel1.SetColumnSpan(this.logOnCodeTextBox, 2);
        this.logOnCodeTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this.logOnCodeTextBox.Location = new System.Drawing.Point(153, 82);
        this.logOnCodeTextBox.Name = "logOnCodeTextBox";
        this.logOnCodeTextBox.Size = new System.Drawing.Size(446, 20);
        this.logOnCodeTextBox.TabIndex = 6;
        //
        // passwordTextBox
        //
        this.tableLayoutPanel1.SetColumnSpan(this.passwordTextBox, 2);
        this.passwordTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this.passwordTextBox.Location = new System.Drawing.Point(153, 108);
        this.passwordTextBox.Name = "passwordTextBox";
        this.passwordTextBox.PasswordChar = '*';
        this.passwordTextBox.Size = new System.Drawing.Size(446, 20);
        this.passwordTextBox.TabIndex = 7;
        //
        // interactiveCheckBox
        //
        this.interactiveCheckBox.AutoSize = true;
        this.interactiveCheckBox.Location = new System.Drawing.Point(153, 186);
        this.interactiveCheckBox.Name = "interactiveCheckBox";
        this.interactiveCheckBox.Size = new System.Drawing.Size(150, 17);
        this.interactiveCheckBox.TabIndex = 9;
        this.interactiveCheckBox.Text = "{res:fenladex_run_interactive}";
        this.interactiveCheckBox.UseVisualStyleBackColor = true;
        //
        // logFileOverwriteCheckBox
        //
        this.logFileOverwriteCheckBox.AutoSize = true;
        this.tableLayoutPanel1.SetColumnSpan(this.logFileOverwriteCheckBox, 2);
        this.logFileOverwriteCheckBox.Location = new System.Drawing.Point(153, 160);
        this.logFileOverwriteCheckBox.Name = "logFileOverwriteCheckBox";
        this.logFileOverwriteCheckBox.Size = new System.Drawing.Size(162, 17);
        this.logFileOverwriteCheckBox.TabIndex = 9;
        this.logFileOverwriteCheckBox.Text = "{res:fenladex_overwrite_log_file}";
        this.logFileOverwriteCheckBox.UseVisualStyleBackColor = true;
        //
        // encryptWithDeviceKeyCheckBox
        //
        this.encryptWithDeviceKeyCheckBox.AutoSize = true;
        this.tableLayoutPanel1.SetColumnSpan(this.encryptWithDeviceKeyCheckBox, 2);
        this.encryptWithDeviceKeyCheckBox.Location = new System.Drawing.Point(153, 134);
        this.encryptWithDeviceKeyCheckBox.Name = "encryptWithDeviceKeyCheckBox";
        this.encryptWithDeviceKeyCheckBox.Size = new System.Drawing.Size(201, 17);
        this.encryptWithDeviceKeyCheckBox.TabIndex = 8;
        this.encryptWithDeviceKeyCheckBox.Text = "{res:fenladex_encrypt_with_device_key}";
        this.encryptWithDeviceKeyCheckBox.UseVisualStyleBackColor = true;
        //
        // executableLocationTextBox
        //
        this.executableLocationTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this.executableLocationTextBox.Location = new System.Drawing.Point(153, 212);
        this.executableLocationTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
        this.executableLocationTextBox.Name = "executableLocationTextBox";
        this.executableLocationTextBox.Size = new System.Drawing.Size(420, 20);
        this.executableLocationTextBox.TabIndex = 10;
        //
        // executableLocationButton
        //
        this.executableLocationButton.Location = new System.Drawing.Point(573, 212);
        this.executableLocationButton.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
        this.executableLocationButton.MaximumSize = new System.Drawing.Size(30, 23);
        this.executableLocationButton.Name = "executableLocationButton";
        this.executableLocationButton.Size = new System.Drawing.Size(26, 20);
        this.executableLocationButton.TabIndex = 11;
        this.executableLocationButton.Text = "...";
        this.executableLocationButton.UseVisualStyleBackColor = true;
        this.executableLocationButton.Click += new System.EventHandler(this.executableLocationButton_Click);
        //
        // sqlFileInformationButton
        //
        this.sqlFileInformationButton.DeviatingImage = Draritix.Producer.Windows.Forms.Properties.Resources.help_16;
        this.sqlFileInformationButton.InfoText = null;
        this.sqlFileInformationButton.Location = new System.Drawing.Point(605, 3);
        this.sqlFileInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
        this.sqlFileInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
        this.sqlFileInformationButton.Name = "sqlFileInformationButton";
        this.sqlFileInformationButton.Size = new System.Drawing.Size(20, 20);
        this.sqlFileInformationButton.TabIndex = 11;
        this.sqlFileInformationButton.TabStop = false;
        //
        // logFileInformationButton
        //
        this.logFileInformationButton.DeviatingImage = Draritix.Producer.Windows.Forms.Properties.Resources.help_16;
        this.logFileInformationButton.InfoText = null;
        this.logFileInformationButton.Location = new System.Drawing.Point(605, 29);
        this.logFileInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
        this.logFileInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
        this.logFileInformationButton.Name = "logFileInformationButton";
        this.logFileInformationButton.Size = new System.Drawing.Size(20, 20);
        this.logFileInformationButton.TabIndex = 11;
        this.logFileInformationButton.TabStop = false;
        //
        // connectionInformationButton
        //
        this.connectionInformationButton.DeviatingImage = Draritix.Producer.Windows.Forms.Properties.Resources.help_16;
        this.connectionInformationButton.InfoText = null;
        this.connectionInformationButton.Location = new System.Drawing.Point(605, 55);
        this.connectionInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
        this.connectionInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
        this.connectionInformationButton.Name = "connectionInformationButton";
        this.connectionInformationButton.Size = new System.Drawing.Size(20, 20);
        this.connectionInformationButton.TabIndex = 11;
        this.connectionInformationButton.TabStop = false;
        //
        // logOnCodeInformationButton
        //
        this.logOnCodeInformationButton.DeviatingImage = Draritix.Producer.Windows.Forms.Properties.Resources.help_16;
        this.logOnCodeInformationButton.InfoText = null;
        this.logOnCodeInformationButton.Location = new System.Drawing.Point(605, 82);
        this.logOnCodeInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
        this.logOnCodeInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
        this.logOnCodeInformationButton.Name = "logOnCodeInformationButton";
        this.logOnCodeInformationButton.Size = new System.Drawing.Size(20, 20);
        this.logOnCodeInformationButton.TabIndex = 11;
        this.logOnCodeInformationButton.TabStop = false;
        //
        // passwordInformationButton
        //
        this.passwordInformationButton.DeviatingImage = Draritix.Producer.Windows.Forms.Properties.Resources.help_16;
        this.passwordInformationButton.InfoText = null;
        this.passwordInformationButton.Location = new System.Drawing.Point(605, 108);
        this.passwordInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
        this.passwordInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
        this.passwordInformationButton.Name = "passwordInformationButton";
        this.passwordInformationButton.Size = new System.Drawing.Size(20, 20);
        this.passwordInformationButton.TabIndex = 11;
        this.passwordInformationButton.TabStop = false;
        //
        // encryptInformationButton
        //
        this.encryptInformationButton.DeviatingImage = Draritix.Producer.Windows.Forms.Properties.Resources.help_16;
        this.encryptInformationButton.InfoText = null;
        this.encryptInformationButton.Location = new System.Drawing.Point(605, 134);
        this.encryptInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
        this.encryptInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
        this.encryptInformationButton.Name = "encryptInformationButton";
        this.encryptInformationButton.Size = new System.Drawing.Size(20, 20);
        this.encryptInformationButton.TabIndex = 11;
        this.encryptInformationButton.TabStop = false;
        //
        // interactiveInformationButton
        //
        this.interactiveInformationButton.DeviatingImage = Draritix.Producer.Windows.Forms.Properties.Resources.help_16;
        this.interactiveInformationButton.InfoText = null;
        this.interactiveInformationButton.Location = new System.Drawing.Point(605, 186);
        this.interactiveInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
        this.interactiveInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
        this.interactiveInformationButton.Name = "interactiveInformationButton";
        this.interactiveInformationButton.Size = new System.Drawing.Size(20, 20);
        this.interactiveInformationButton.TabIndex = 11;
        this.interactiveInformationButton.TabStop = false;
        //
        // executableInformationButton
        //
        this.executableInformationButton.DeviatingImage = Draritix.Producer.Windows.Forms.Properties.Resources.help_16;
        this.executableInformationButton.InfoText = null;
        this.executableInformationButton.Location = new System.Drawing.Point(605, 212);
        this.executableInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
        this.executableInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
        this.executableInformationButton.Name = "executableInformationButton";
        this.executableInformationButton.Size = new System.Drawing.Size(20, 20);
        this.executableInformationButton.TabIndex = 11;
        this.executableInformationButton.TabStop = false;
        //
        // logFileOverwriteInformationButton
        //
        this.logFileOverwriteInformationButton.DeviatingImage = Draritix.Producer.Windows.Forms.Properties.Resources.help_16;
        this.logFileOverwriteInformationButton.InfoText = null;
        this.logFileOverwriteInformationButton.Location = new System.Drawing.Point(605, 160);
        this.logFileOverwriteInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
        this.logFileOverwriteInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
        this.logFileOverwriteInformationButton.Name = "logFileOverwriteInformationButton";
        this.logFileOverwriteInformationButton.Size = new System.Drawing.Size(20, 20);
        this.logFileOverwriteInformationButton.TabIndex = 11;
        this.logFileOverwriteInformationButton.TabStop = false;
        //
        // commandComRadioButton
        //
        this.commandComRadioButton.AutoSize = true;
        this.commandComRadioButton.Location = new System.Drawing.Point(3, 3);
        this.commandComRadioButton.Name = "commandComRadioButton";
        this.commandComRadioButton.Size = new System.Drawing.Size(150, 17);
        this.commandComRadioButton.TabIndex = 0;
        this.commandComRadioButton.TabStop = true;
        this.commandComRadioButton.Text = "<<Windows Batch File>>";
        this.commandComRadioButton.UseVisualStyleBackColor = true;
        //
        // kshRadioButton
        //
        this.kshRadioButton.AutoSize = true;
        this.kshRadioButton.Location = new System.Drawing.Point(3, 26);
        this.kshRadioButton.Name = "kshRadioButton";
        this.kshRadioButton.Size = new System.Drawing.Size(150, 17);
        this.kshRadioButton.TabIndex = 1;
        this.kshRadioButton.TabStop = true;
        this.kshRadioButton.Text = "<<KSH>>";
        this.kshRadioButton.UseVisualStyleBackColor = true;
        //
        // radioButtonsTableLayoutPanel
        //
        this.radioButtonsTableLayoutPanel.ColumnCount = 1;
        this.radioButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.radioButtonsTableLayoutPanel.Controls.Add(this.commandComRadioButton, 0, 0);
        this.radioButtonsTableLayoutPanel.Controls.Add(this.kshRadioButton, 0, 1);
        this.radioButtonsTableLayoutPanel.Location = new System.Drawing.Point(401, 109);
        this.radioButtonsTableLayoutPanel.Name = "radioButtonsTableLayoutPanel";
        this.radioButtonsTableLayoutPanel.RowCount = 2;
        this.radioButtonsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.radioButtonsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.radioButtonsTableLayoutPanel.Size = new System.Drawing.Size(200, 48);
        this.radioButtonsTableLayoutPanel.TabIndex = 0;
        //
        // ConfigureBatchScriptForm
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(634, 350);
        this.Controls.Add(this.tableLayoutPanel1);
        this.MinimumSize = new System.Drawing.Size(634, 350);
        this.Name = "ConfigureBatchScriptForm";
        this.Text = "Configure batch script";
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        this.flowLayoutPanel1.ResumeLayout(false);
        this.flowLayoutPanel1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
