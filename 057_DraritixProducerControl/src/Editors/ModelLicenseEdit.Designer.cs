namespace Draritix.Producer.Control.Editors
{
    public class ModelLicenseEdit : EditorBase
    {
        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public ModelLicenseEdit()
        {
            try
            {
                InitializeComponent();
            }
            catch (System.Exception uncoveredException)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass,  default, uncoveredException);
            }
        }

        /// <summary>
        /// Sets the editor instance with its required parameters.
        /// </summary>
        /// <param name="owner">Owner of helper objects.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="settings">Settings for the current database.</param>
        /// <param name="model">Model to be edited.</param>
        public void SetDataSource(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, iea_database_v settings, iea_models_v model)
        {
            try
            {
                this.iea_database_v_data_model = settings;
                this.iea_models_v_data_model = model;
            
                SetDataSourceInternal(owner, executionOptions);
            }
            catch (System.Exception uncoveredException)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions,  default, uncoveredException);
            }
        }

        private void SetDataSourceInternal(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            try
            {
                iea_models_v_bindingSource.DataSource = iea_models_v_data_model;
            }
            catch (System.Exception uncoveredException)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions,  default, uncoveredException);
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Draritix.Producer.Windows.Forms.AdvancedLabel mdl_license_start_dateLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel mdl_license_end_dateLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel mdl_license_providerLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel mdl_license_license_codesLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel mdl_license_pattern_appl_usersLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel mdl_license_pattern_machine_nameLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel mdl_license_pattern_draretroLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel mdl_license_pattern_appl_versionLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel mdl_license_pattern_appl_labelLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel mdl_license_build_start_dateLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel mdl_license_build_end_dateLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel mdl_license_notificationLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.iea_models_v_bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.mdl_license_notificationTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            this.mdl_license_build_end_dateDateTimePicker = new Draritix.Windows.Forms.NullableDateTimePicker();
            this.mdl_license_build_start_dateDateTimePicker = new Draritix.Windows.Forms.NullableDateTimePicker();
            this.mdl_license_pattern_appl_labelTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            this.mdl_license_pattern_appl_versionTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            this.mdl_license_pattern_draretroTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            this.mdl_license_pattern_machine_nameTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            this.mdl_license_pattern_appl_usersTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            this.mdl_license_license_codesTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            this.mdl_license_providerTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            this.mdl_license_end_dateDateTimePicker = new Draritix.Windows.Forms.NullableDateTimePicker();
            this.mdl_license_start_dateDateTimePicker = new Draritix.Windows.Forms.NullableDateTimePicker();
            this.mdl_license_start_dateInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.mdl_license_end_dateLabelInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.mdl_license_providerInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.mdl_license_license_codesInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.mdl_license_pattern_appl_usersInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.mdl_license_pattern_machine_nameInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.mdl_license_pattern_draretroInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.mdl_license_pattern_appl_versionInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.mdl_license_pattern_appl_labelInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.mdl_license_build_start_dateInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.mdl_license_build_end_dateInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.mdl_license_notificationInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            ((System.ComponentModel.ISupportInitialize)(this.iea_models_v_bindingSource)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mdl_license_start_dateLabel
            // 
            mdl_license_start_dateLabel.AutoSize = true;
            mdl_license_start_dateLabel.Location = new System.Drawing.Point(3, 4);
            mdl_license_start_dateLabel.Name = "mdl_license_start_dateLabel";
            mdl_license_start_dateLabel.Size = new System.Drawing.Size(144, 26);
            mdl_license_start_dateLabel.TabIndex = 0;
            mdl_license_start_dateLabel.Text = "{res:fenladex_mdl_license_start_date}";
            // 
            // mdl_license_end_dateLabel
            // 
            mdl_license_end_dateLabel.AutoSize = true;
            mdl_license_end_dateLabel.Location = new System.Drawing.Point(3, 30);
            mdl_license_end_dateLabel.Name = "mdl_license_end_dateLabel";
            mdl_license_end_dateLabel.Size = new System.Drawing.Size(142, 26);
            mdl_license_end_dateLabel.TabIndex = 3;
            mdl_license_end_dateLabel.Text = "{res:fenladex_mdl_license_end_date}";
            // 
            // mdl_license_providerLabel
            // 
            mdl_license_providerLabel.AutoSize = true;
            mdl_license_providerLabel.Location = new System.Drawing.Point(3, 56);
            mdl_license_providerLabel.Name = "mdl_license_providerLabel";
            mdl_license_providerLabel.Size = new System.Drawing.Size(141, 26);
            mdl_license_providerLabel.TabIndex = 6;
            mdl_license_providerLabel.Text = "{res:fenladex_mdl_license_provider}";
            // 
            // mdl_license_license_codesLabel
            // 
            mdl_license_license_codesLabel.AutoSize = true;
            mdl_license_license_codesLabel.Location = new System.Drawing.Point(3, 82);
            mdl_license_license_codesLabel.Name = "mdl_license_license_codesLabel";
            mdl_license_license_codesLabel.Size = new System.Drawing.Size(140, 26);
            mdl_license_license_codesLabel.TabIndex = 9;
            mdl_license_license_codesLabel.Text = "{res:fenladex_mdl_license_license_codes}";
            // 
            // mdl_license_pattern_appl_usersLabel
            // 
            mdl_license_pattern_appl_usersLabel.AutoSize = true;
            mdl_license_pattern_appl_usersLabel.Location = new System.Drawing.Point(3, 155);
            mdl_license_pattern_appl_usersLabel.Name = "mdl_license_pattern_appl_usersLabel";
            mdl_license_pattern_appl_usersLabel.Size = new System.Drawing.Size(142, 26);
            mdl_license_pattern_appl_usersLabel.TabIndex = 12;
            mdl_license_pattern_appl_usersLabel.Text = "{res:fenladex_mdl_license_pattern_appl_users}";
            // 
            // mdl_license_pattern_machine_nameLabel
            // 
            mdl_license_pattern_machine_nameLabel.AutoSize = true;
            mdl_license_pattern_machine_nameLabel.Location = new System.Drawing.Point(3, 228);
            mdl_license_pattern_machine_nameLabel.Name = "mdl_license_pattern_machine_nameLabel";
            mdl_license_pattern_machine_nameLabel.Size = new System.Drawing.Size(142, 26);
            mdl_license_pattern_machine_nameLabel.TabIndex = 15;
            mdl_license_pattern_machine_nameLabel.Text = "{res:fenladex_mdl_license_pattern_machine_name}";
            // 
            // mdl_license_pattern_draretroLabel
            // 
            mdl_license_pattern_draretroLabel.AutoSize = true;
            mdl_license_pattern_draretroLabel.Location = new System.Drawing.Point(3, 301);
            mdl_license_pattern_draretroLabel.Name = "mdl_license_pattern_draretroLabel";
            mdl_license_pattern_draretroLabel.Size = new System.Drawing.Size(142, 26);
            mdl_license_pattern_draretroLabel.TabIndex = 18;
            mdl_license_pattern_draretroLabel.Text = "{res:fenladex_mdl_license_pattern_draretro}";
            // 
            // mdl_license_pattern_appl_versionLabel
            // 
            mdl_license_pattern_appl_versionLabel.AutoSize = true;
            mdl_license_pattern_appl_versionLabel.Location = new System.Drawing.Point(3, 374);
            mdl_license_pattern_appl_versionLabel.Name = "mdl_license_pattern_appl_versionLabel";
            mdl_license_pattern_appl_versionLabel.Size = new System.Drawing.Size(142, 26);
            mdl_license_pattern_appl_versionLabel.TabIndex = 21;
            mdl_license_pattern_appl_versionLabel.Text = "{res:fenladex_mdl_license_pattern_appl_version}";
            // 
            // mdl_license_pattern_appl_labelLabel
            // 
            mdl_license_pattern_appl_labelLabel.AutoSize = true;
            mdl_license_pattern_appl_labelLabel.Location = new System.Drawing.Point(3, 447);
            mdl_license_pattern_appl_labelLabel.Name = "mdl_license_pattern_appl_labelLabel";
            mdl_license_pattern_appl_labelLabel.Size = new System.Drawing.Size(142, 26);
            mdl_license_pattern_appl_labelLabel.TabIndex = 24;
            mdl_license_pattern_appl_labelLabel.Text = "{res:fenladex_mdl_license_pattern_appl_label}";
            // 
            // mdl_license_build_start_dateLabel
            // 
            mdl_license_build_start_dateLabel.AutoSize = true;
            mdl_license_build_start_dateLabel.Location = new System.Drawing.Point(3, 520);
            mdl_license_build_start_dateLabel.Name = "mdl_license_build_start_dateLabel";
            mdl_license_build_start_dateLabel.Size = new System.Drawing.Size(140, 26);
            mdl_license_build_start_dateLabel.TabIndex = 27;
            mdl_license_build_start_dateLabel.Text = "{res:fenladex_mdl_license_build_start_date}";
            // 
            // mdl_license_build_end_dateLabel
            // 
            mdl_license_build_end_dateLabel.AutoSize = true;
            mdl_license_build_end_dateLabel.Location = new System.Drawing.Point(3, 546);
            mdl_license_build_end_dateLabel.Name = "mdl_license_build_end_dateLabel";
            mdl_license_build_end_dateLabel.Size = new System.Drawing.Size(140, 26);
            mdl_license_build_end_dateLabel.TabIndex = 30;
            mdl_license_build_end_dateLabel.Text = "{res:fenladex_mdl_license_build_end_date}";
            // 
            // mdl_license_notificationLabel
            // 
            mdl_license_notificationLabel.AutoSize = true;
            mdl_license_notificationLabel.Location = new System.Drawing.Point(3, 572);
            mdl_license_notificationLabel.Name = "mdl_license_notificationLabel";
            mdl_license_notificationLabel.Size = new System.Drawing.Size(140, 26);
            mdl_license_notificationLabel.TabIndex = 33;
            mdl_license_notificationLabel.Text = "{res:fenladex_mdl_license_notification}";
            // 
            // iea_models_v_bindingSource
            // 
            this.iea_models_v_bindingSource.DataSource = typeof(iea_models_v);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanel1.Controls.Add(mdl_license_notificationLabel, 0, 11);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_notificationTextBox, 1, 11);
            this.tableLayoutPanel1.Controls.Add(mdl_license_build_end_dateLabel, 0, 10);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_build_end_dateDateTimePicker, 1, 10);
            this.tableLayoutPanel1.Controls.Add(mdl_license_build_start_dateLabel, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_build_start_dateDateTimePicker, 1, 9);
            this.tableLayoutPanel1.Controls.Add(mdl_license_pattern_appl_labelLabel, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_pattern_appl_labelTextBox, 1, 8);
            this.tableLayoutPanel1.Controls.Add(mdl_license_pattern_appl_versionLabel, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_pattern_appl_versionTextBox, 1, 7);
            this.tableLayoutPanel1.Controls.Add(mdl_license_pattern_draretroLabel, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_pattern_draretroTextBox, 1, 6);
            this.tableLayoutPanel1.Controls.Add(mdl_license_pattern_machine_nameLabel, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_pattern_machine_nameTextBox, 1, 5);
            this.tableLayoutPanel1.Controls.Add(mdl_license_pattern_appl_usersLabel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_pattern_appl_usersTextBox, 1, 4);
            this.tableLayoutPanel1.Controls.Add(mdl_license_license_codesLabel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_license_codesTextBox, 1, 3);
            this.tableLayoutPanel1.Controls.Add(mdl_license_providerLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_providerTextBox, 1, 2);
            this.tableLayoutPanel1.Controls.Add(mdl_license_end_dateLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_end_dateDateTimePicker, 1, 1);
            this.tableLayoutPanel1.Controls.Add(mdl_license_start_dateLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_start_dateDateTimePicker, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_start_dateInformationButton, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_end_dateLabelInformationButton, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_providerInformationButton, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_license_codesInformationButton, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_pattern_appl_usersInformationButton, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_pattern_machine_nameInformationButton, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_pattern_draretroInformationButton, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_pattern_appl_versionInformationButton, 2, 7);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_pattern_appl_labelInformationButton, 2, 8);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_build_start_dateInformationButton, 2, 9);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_build_end_dateInformationButton, 2, 10);
            this.tableLayoutPanel1.Controls.Add(this.mdl_license_notificationInformationButton, 2, 11);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.tableLayoutPanel1.RowCount = 13;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(400, 650);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // mdl_license_notificationTextBox
            // 
            this.mdl_license_notificationTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_models_v_bindingSource, "mdl_license_notification", true));
            this.mdl_license_notificationTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_license_notificationTextBox.Location = new System.Drawing.Point(153, 575);
            this.mdl_license_notificationTextBox.Multiline = true;
            this.mdl_license_notificationTextBox.Name = "mdl_license_notificationTextBox";
            this.mdl_license_notificationTextBox.Size = new System.Drawing.Size(222, 67);
            this.mdl_license_notificationTextBox.TabIndex = 34;
            // 
            // mdl_license_build_end_dateDateTimePicker
            // 
            this.mdl_license_build_end_dateDateTimePicker.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iea_models_v_bindingSource, "mdl_license_build_end_date", true));
            this.mdl_license_build_end_dateDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.mdl_license_build_end_dateDateTimePicker.Location = new System.Drawing.Point(153, 549);
            this.mdl_license_build_end_dateDateTimePicker.Name = "mdl_license_build_end_dateDateTimePicker";
            this.mdl_license_build_end_dateDateTimePicker.ShowCheckBox = true;
            this.mdl_license_build_end_dateDateTimePicker.Size = new System.Drawing.Size(100, 20);
            this.mdl_license_build_end_dateDateTimePicker.TabIndex = 31;
            this.mdl_license_build_end_dateDateTimePicker.Value = new System.DateTime(2016, 12, 30, 0, 0, 0, 0);
            // 
            // mdl_license_build_start_dateDateTimePicker
            // 
            this.mdl_license_build_start_dateDateTimePicker.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iea_models_v_bindingSource, "mdl_license_build_start_date", true));
            this.mdl_license_build_start_dateDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.mdl_license_build_start_dateDateTimePicker.Location = new System.Drawing.Point(153, 523);
            this.mdl_license_build_start_dateDateTimePicker.Name = "mdl_license_build_start_dateDateTimePicker";
            this.mdl_license_build_start_dateDateTimePicker.ShowCheckBox = true;
            this.mdl_license_build_start_dateDateTimePicker.Size = new System.Drawing.Size(100, 20);
            this.mdl_license_build_start_dateDateTimePicker.TabIndex = 28;
            this.mdl_license_build_start_dateDateTimePicker.Value = new System.DateTime(2016, 12, 30, 0, 0, 0, 0);
            // 
            // mdl_license_pattern_appl_labelTextBox
            // 
            this.mdl_license_pattern_appl_labelTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_models_v_bindingSource, "mdl_license_pattern_appl_label", true));
            this.mdl_license_pattern_appl_labelTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_license_pattern_appl_labelTextBox.Location = new System.Drawing.Point(153, 450);
            this.mdl_license_pattern_appl_labelTextBox.Multiline = true;
            this.mdl_license_pattern_appl_labelTextBox.Name = "mdl_license_pattern_appl_labelTextBox";
            this.mdl_license_pattern_appl_labelTextBox.Size = new System.Drawing.Size(222, 67);
            this.mdl_license_pattern_appl_labelTextBox.TabIndex = 25;
            // 
            // mdl_license_pattern_appl_versionTextBox
            // 
            this.mdl_license_pattern_appl_versionTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_models_v_bindingSource, "mdl_license_pattern_appl_version", true));
            this.mdl_license_pattern_appl_versionTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_license_pattern_appl_versionTextBox.Location = new System.Drawing.Point(153, 377);
            this.mdl_license_pattern_appl_versionTextBox.Multiline = true;
            this.mdl_license_pattern_appl_versionTextBox.Name = "mdl_license_pattern_appl_versionTextBox";
            this.mdl_license_pattern_appl_versionTextBox.Size = new System.Drawing.Size(222, 67);
            this.mdl_license_pattern_appl_versionTextBox.TabIndex = 22;
            // 
            // mdl_license_pattern_draretroTextBox
            // 
            this.mdl_license_pattern_draretroTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_models_v_bindingSource, "mdl_license_pattern_draretro", true));
            this.mdl_license_pattern_draretroTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_license_pattern_draretroTextBox.Location = new System.Drawing.Point(153, 304);
            this.mdl_license_pattern_draretroTextBox.Multiline = true;
            this.mdl_license_pattern_draretroTextBox.Name = "mdl_license_pattern_draretroTextBox";
            this.mdl_license_pattern_draretroTextBox.Size = new System.Drawing.Size(222, 67);
            this.mdl_license_pattern_draretroTextBox.TabIndex = 19;
            // 
            // mdl_license_pattern_machine_nameTextBox
            // 
            this.mdl_license_pattern_machine_nameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_models_v_bindingSource, "mdl_license_pattern_machine_name", true));
            this.mdl_license_pattern_machine_nameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_license_pattern_machine_nameTextBox.Location = new System.Drawing.Point(153, 231);
            this.mdl_license_pattern_machine_nameTextBox.Multiline = true;
            this.mdl_license_pattern_machine_nameTextBox.Name = "mdl_license_pattern_machine_nameTextBox";
            this.mdl_license_pattern_machine_nameTextBox.Size = new System.Drawing.Size(222, 67);
            this.mdl_license_pattern_machine_nameTextBox.TabIndex = 16;
            // 
            // mdl_license_pattern_appl_usersTextBox
            // 
            this.mdl_license_pattern_appl_usersTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_models_v_bindingSource, "mdl_license_pattern_appl_users", true));
            this.mdl_license_pattern_appl_usersTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_license_pattern_appl_usersTextBox.Location = new System.Drawing.Point(153, 158);
            this.mdl_license_pattern_appl_usersTextBox.Multiline = true;
            this.mdl_license_pattern_appl_usersTextBox.Name = "mdl_license_pattern_appl_usersTextBox";
            this.mdl_license_pattern_appl_usersTextBox.Size = new System.Drawing.Size(222, 67);
            this.mdl_license_pattern_appl_usersTextBox.TabIndex = 13;
            // 
            // mdl_license_license_codesTextBox
            // 
            this.mdl_license_license_codesTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_models_v_bindingSource, "mdl_license_license_codes", true));
            this.mdl_license_license_codesTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_license_license_codesTextBox.Location = new System.Drawing.Point(153, 85);
            this.mdl_license_license_codesTextBox.Multiline = true;
            this.mdl_license_license_codesTextBox.Name = "mdl_license_license_codesTextBox";
            this.mdl_license_license_codesTextBox.Size = new System.Drawing.Size(222, 67);
            this.mdl_license_license_codesTextBox.TabIndex = 10;
            // 
            // mdl_license_providerTextBox
            // 
            this.mdl_license_providerTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_models_v_bindingSource, "mdl_license_provider", true));
            this.mdl_license_providerTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_license_providerTextBox.Location = new System.Drawing.Point(153, 59);
            this.mdl_license_providerTextBox.Name = "mdl_license_providerTextBox";
            this.mdl_license_providerTextBox.Size = new System.Drawing.Size(222, 20);
            this.mdl_license_providerTextBox.TabIndex = 7;
            // 
            // mdl_license_end_dateDateTimePicker
            // 
            this.mdl_license_end_dateDateTimePicker.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iea_models_v_bindingSource, "mdl_license_end_date", true));
            this.mdl_license_end_dateDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.mdl_license_end_dateDateTimePicker.Location = new System.Drawing.Point(153, 33);
            this.mdl_license_end_dateDateTimePicker.Name = "mdl_license_end_dateDateTimePicker";
            this.mdl_license_end_dateDateTimePicker.ShowCheckBox = true;
            this.mdl_license_end_dateDateTimePicker.Size = new System.Drawing.Size(100, 20);
            this.mdl_license_end_dateDateTimePicker.TabIndex = 4;
            this.mdl_license_end_dateDateTimePicker.Value = new System.DateTime(2016, 12, 30, 0, 0, 0, 0);
            // 
            // mdl_license_start_dateDateTimePicker
            // 
            this.mdl_license_start_dateDateTimePicker.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iea_models_v_bindingSource, "mdl_license_start_date", true));
            this.mdl_license_start_dateDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.mdl_license_start_dateDateTimePicker.Location = new System.Drawing.Point(153, 7);
            this.mdl_license_start_dateDateTimePicker.Name = "mdl_license_start_dateDateTimePicker";
            this.mdl_license_start_dateDateTimePicker.ShowCheckBox = true;
            this.mdl_license_start_dateDateTimePicker.Size = new System.Drawing.Size(100, 20);
            this.mdl_license_start_dateDateTimePicker.TabIndex = 1;
            this.mdl_license_start_dateDateTimePicker.Value = new System.DateTime(2016, 12, 30, 0, 0, 0, 0);
            // 
            // mdl_license_start_dateInformationButton
            // 
            this.mdl_license_start_dateInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mdl_license_start_dateInformationButton.InfoText = "{res:fenladex_mdl_license_start_date_tip}";
            this.mdl_license_start_dateInformationButton.Location = new System.Drawing.Point(381, 7);
            this.mdl_license_start_dateInformationButton.Name = "mdl_license_start_dateInformationButton";
            this.mdl_license_start_dateInformationButton.Size = new System.Drawing.Size(20, 20);
            this.mdl_license_start_dateInformationButton.TabIndex = 2;
            this.mdl_license_start_dateInformationButton.TabStop = false;
            // 
            // mdl_license_end_dateLabelInformationButton
            // 
            this.mdl_license_end_dateLabelInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mdl_license_end_dateLabelInformationButton.InfoText = "{res:fenladex_mdl_license_end_date_tip}";
            this.mdl_license_end_dateLabelInformationButton.Location = new System.Drawing.Point(381, 33);
            this.mdl_license_end_dateLabelInformationButton.Name = "mdl_license_end_dateLabelInformationButton";
            this.mdl_license_end_dateLabelInformationButton.Size = new System.Drawing.Size(20, 20);
            this.mdl_license_end_dateLabelInformationButton.TabIndex = 5;
            this.mdl_license_end_dateLabelInformationButton.TabStop = false;
            // 
            // mdl_license_providerInformationButton
            // 
            this.mdl_license_providerInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mdl_license_providerInformationButton.InfoText = "{res:fenladex_mdl_license_provider_tip}";
            this.mdl_license_providerInformationButton.Location = new System.Drawing.Point(381, 59);
            this.mdl_license_providerInformationButton.Name = "mdl_license_providerInformationButton";
            this.mdl_license_providerInformationButton.Size = new System.Drawing.Size(20, 20);
            this.mdl_license_providerInformationButton.TabIndex = 8;
            this.mdl_license_providerInformationButton.TabStop = false;
            // 
            // mdl_license_license_codesInformationButton
            // 
            this.mdl_license_license_codesInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mdl_license_license_codesInformationButton.InfoText = "{res:fenladex_mdl_license_license_codes_tip}";
            this.mdl_license_license_codesInformationButton.Location = new System.Drawing.Point(381, 85);
            this.mdl_license_license_codesInformationButton.Name = "mdl_license_license_codesInformationButton";
            this.mdl_license_license_codesInformationButton.Size = new System.Drawing.Size(20, 20);
            this.mdl_license_license_codesInformationButton.TabIndex = 11;
            this.mdl_license_license_codesInformationButton.TabStop = false;
            // 
            // mdl_license_pattern_appl_usersInformationButton
            // 
            this.mdl_license_pattern_appl_usersInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mdl_license_pattern_appl_usersInformationButton.InfoText = "{res:fenladex_mdl_license_pattern_appl_users_tip}";
            this.mdl_license_pattern_appl_usersInformationButton.Location = new System.Drawing.Point(381, 158);
            this.mdl_license_pattern_appl_usersInformationButton.Name = "mdl_license_pattern_appl_usersInformationButton";
            this.mdl_license_pattern_appl_usersInformationButton.Size = new System.Drawing.Size(20, 20);
            this.mdl_license_pattern_appl_usersInformationButton.TabIndex = 14;
            this.mdl_license_pattern_appl_usersInformationButton.TabStop = false;
            // 
            // mdl_license_pattern_machine_nameInformationButton
            // 
            this.mdl_license_pattern_machine_nameInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mdl_license_pattern_machine_nameInformationButton.InfoText = "{res:fenladex_mdl_license_pattern_machine_name_tip}";
            this.mdl_license_pattern_machine_nameInformationButton.Location = new System.Drawing.Point(381, 231);
            this.mdl_license_pattern_machine_nameInformationButton.Name = "mdl_license_pattern_machine_nameInformationButton";
            this.mdl_license_pattern_machine_nameInformationButton.Size = new System.Drawing.Size(20, 20);
            this.mdl_license_pattern_machine_nameInformationButton.TabIndex = 17;
            this.mdl_license_pattern_machine_nameInformationButton.TabStop = false;
            // 
            // mdl_license_pattern_draretroInformationButton
            // 
            this.mdl_license_pattern_draretroInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mdl_license_pattern_draretroInformationButton.InfoText = "{res:fenladex_mdl_license_pattern_draretro_tip}";
            this.mdl_license_pattern_draretroInformationButton.Location = new System.Drawing.Point(381, 304);
            this.mdl_license_pattern_draretroInformationButton.Name = "mdl_license_pattern_draretroInformationButton";
            this.mdl_license_pattern_draretroInformationButton.Size = new System.Drawing.Size(20, 20);
            this.mdl_license_pattern_draretroInformationButton.TabIndex = 20;
            this.mdl_license_pattern_draretroInformationButton.TabStop = false;
            // 
            // mdl_license_pattern_appl_versionInformationButton
            // 
            this.mdl_license_pattern_appl_versionInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mdl_license_pattern_appl_versionInformationButton.InfoText = "{res:fenladex_mdl_license_pattern_appl_version_tip}";
            this.mdl_license_pattern_appl_versionInformationButton.Location = new System.Drawing.Point(381, 377);
            this.mdl_license_pattern_appl_versionInformationButton.Name = "mdl_license_pattern_appl_versionInformationButton";
            this.mdl_license_pattern_appl_versionInformationButton.Size = new System.Drawing.Size(20, 20);
            this.mdl_license_pattern_appl_versionInformationButton.TabIndex = 23;
            this.mdl_license_pattern_appl_versionInformationButton.TabStop = false;
            // 
            // mdl_license_pattern_appl_labelInformationButton
            // 
            this.mdl_license_pattern_appl_labelInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mdl_license_pattern_appl_labelInformationButton.InfoText = "{res:fenladex_mdl_license_pattern_appl_label_tip}";
            this.mdl_license_pattern_appl_labelInformationButton.Location = new System.Drawing.Point(381, 450);
            this.mdl_license_pattern_appl_labelInformationButton.Name = "mdl_license_pattern_appl_labelInformationButton";
            this.mdl_license_pattern_appl_labelInformationButton.Size = new System.Drawing.Size(20, 20);
            this.mdl_license_pattern_appl_labelInformationButton.TabIndex = 26;
            this.mdl_license_pattern_appl_labelInformationButton.TabStop = false;
            // 
            // mdl_license_build_start_dateInformationButton
            // 
            this.mdl_license_build_start_dateInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mdl_license_build_start_dateInformationButton.InfoText = "{res:fenladex_mdl_license_build_start_date_tip}";
            this.mdl_license_build_start_dateInformationButton.Location = new System.Drawing.Point(381, 523);
            this.mdl_license_build_start_dateInformationButton.Name = "mdl_license_build_start_dateInformationButton";
            this.mdl_license_build_start_dateInformationButton.Size = new System.Drawing.Size(20, 20);
            this.mdl_license_build_start_dateInformationButton.TabIndex = 29;
            this.mdl_license_build_start_dateInformationButton.TabStop = false;
            // 
            // mdl_license_build_end_dateInformationButton
            // 
            this.mdl_license_build_end_dateInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mdl_license_build_end_dateInformationButton.InfoText = "{res:fenladex_mdl_license_build_end_date_tip}";
            this.mdl_license_build_end_dateInformationButton.Location = new System.Drawing.Point(381, 549);
            this.mdl_license_build_end_dateInformationButton.Name = "mdl_license_build_end_dateInformationButton";
            this.mdl_license_build_end_dateInformationButton.Size = new System.Drawing.Size(20, 20);
            this.mdl_license_build_end_dateInformationButton.TabIndex = 32;
            this.mdl_license_build_end_dateInformationButton.TabStop = false;
            // 
            // mdl_license_notificationInformationButton
            // 
            this.mdl_license_notificationInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mdl_license_notificationInformationButton.InfoText = "{res:fenladex_mdl_license_notification_tip}";
            this.mdl_license_notificationInformationButton.Location = new System.Drawing.Point(381, 575);
            this.mdl_license_notificationInformationButton.Name = "mdl_license_notificationInformationButton";
            this.mdl_license_notificationInformationButton.Size = new System.Drawing.Size(20, 20);
            this.mdl_license_notificationInformationButton.TabIndex = 32;
            this.mdl_license_notificationInformationButton.TabStop = false;
            // 
            // ModelLicenseEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ModelLicenseEdit";
            this.Size = new System.Drawing.Size(400, 650);
            ((System.ComponentModel.ISupportInitialize)(this.iea_models_v_bindingSource)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private iea_database_v iea_database_v_data_model;
        private iea_models_v iea_models_v_data_model;
        private System.Windows.Forms.BindingSource iea_models_v_bindingSource;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_license_license_codesTextBox;
        private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_license_pattern_appl_usersTextBox;
        private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_license_pattern_machine_nameTextBox;
        private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_license_pattern_draretroTextBox;
        private Draritix.Windows.Forms.NullableDateTimePicker mdl_license_build_end_dateDateTimePicker;
        private Draritix.Windows.Forms.NullableDateTimePicker mdl_license_build_start_dateDateTimePicker;
        private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_license_pattern_appl_labelTextBox;
        private Draritix.Windows.Forms.NullableDateTimePicker mdl_license_end_dateDateTimePicker;
        private Draritix.Windows.Forms.NullableDateTimePicker mdl_license_start_dateDateTimePicker;
        private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_license_pattern_appl_versionTextBox;
        private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_license_notificationTextBox;
        private Draritix.Producer.Windows.Forms.InformationButton mdl_license_start_dateInformationButton;
        private Draritix.Producer.Windows.Forms.InformationButton mdl_license_end_dateLabelInformationButton;
        private Draritix.Producer.Windows.Forms.InformationButton mdl_license_providerInformationButton;
        private Draritix.Producer.Windows.Forms.InformationButton mdl_license_license_codesInformationButton;
        private Draritix.Producer.Windows.Forms.InformationButton mdl_license_pattern_appl_usersInformationButton;
        private Draritix.Producer.Windows.Forms.InformationButton mdl_license_pattern_machine_nameInformationButton;
        private Draritix.Producer.Windows.Forms.InformationButton mdl_license_pattern_draretroInformationButton;
        private Draritix.Producer.Windows.Forms.InformationButton mdl_license_pattern_appl_versionInformationButton;
        private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_license_providerTextBox;
        private Draritix.Producer.Windows.Forms.InformationButton mdl_license_pattern_appl_labelInformationButton;
        private Draritix.Producer.Windows.Forms.InformationButton mdl_license_build_start_dateInformationButton;
        private Draritix.Producer.Windows.Forms.InformationButton mdl_license_build_end_dateInformationButton;
        private Draritix.Producer.Windows.Forms.InformationButton mdl_license_notificationInformationButton;
    }
}
