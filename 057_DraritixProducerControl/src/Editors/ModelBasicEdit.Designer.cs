namespace Draritix.Producer.Control.Editors
{
  partial class ModelBasicEdit
  {
    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.mdl_author_contact_dataLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
      this.iea_models_vBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.mdl_nameTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
      this.mdl_versionTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
      this.mdl_authorTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
      this.mdl_author_contact_dataTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
      this.mdl_companyTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
      this.mdl_password_accessTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
      this.mdl_password_edit_modelTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
      this.mdl_allow_changes_outside_blocks_flagCheckBox = new System.Windows.Forms.CheckBox();
      this.mdl_descriptionTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
      this.mdl_copyrightTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
      this.mdl_commentTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
      this.accessControlLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
      this.mdl_nameInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
      this.mdl_versionInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
      this.mdl_authorInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
      this.mdl_author_contact_dataInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
      this.mdl_cyteMexrmationButton = new Draritix.Producer.Windows.Forms.InformationButton();
      this.mdl_password_accessInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
      this.mdl_password_edit_modelInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
      this.mdl_descriptionInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
      this.mdl_copyrightInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
      this.mdl_commentInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
      this.mdl_codeTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
      this.mdl_codeInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.mdl_revision_modeComboBox = new System.Windows.Forms.ComboBox();
      this.mdl_allow_changes_outside_blocksInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
      this.mdl_revision_modeInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
      Draritix.Producer.Windows.Forms.AdvancedLabel mdl_nameLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
      Draritix.Producer.Windows.Forms.AdvancedLabel mdl_versionLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
      Draritix.Producer.Windows.Forms.AdvancedLabel mdl_authorLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
      Draritix.Producer.Windows.Forms.AdvancedLabel mdl_companyLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
      Draritix.Producer.Windows.Forms.AdvancedLabel mdl_password_accessLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
      Draritix.Producer.Windows.Forms.AdvancedLabel mdl_password_edit_modelLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
      Draritix.Producer.Windows.Forms.AdvancedLabel mdl_descriptionLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
      Draritix.Producer.Windows.Forms.AdvancedLabel mdl_copyrightLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
      Draritix.Producer.Windows.Forms.AdvancedLabel mdl_commentLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
      Draritix.Producer.Windows.Forms.AdvancedLabel mdl_codeLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
      Draritix.Producer.Windows.Forms.AdvancedLabel mdl_revision_modeLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
      ((System.ComponentModel.ISupportInitialize)(this.iea_models_vBindingSource)).BeginInit();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      //
      // mdl_nameLabel
      //
      mdl_nameLabel.AutoSize = true;
      mdl_nameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
      mdl_nameLabel.Location = new System.Drawing.Point(8, 72);
      mdl_nameLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
      mdl_nameLabel.Name = "mdl_nameLabel";
      mdl_nameLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      mdl_nameLabel.Size = new System.Drawing.Size(245, 42);
      mdl_nameLabel.TabIndex = 3;
      mdl_nameLabel.Text = "{res:fenladex_name}";
      //
      // mdl_versionLabel
      //
      mdl_versionLabel.AutoSize = true;
      mdl_versionLabel.Location = new System.Drawing.Point(8, 134);
      mdl_versionLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
      mdl_versionLabel.Name = "mdl_versionLabel";
      mdl_versionLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      mdl_versionLabel.Size = new System.Drawing.Size(250, 42);
      mdl_versionLabel.TabIndex = 6;
      mdl_versionLabel.Text = "{res:fenladex_version}";
      //
      // mdl_authorLabel
      //
      mdl_authorLabel.AutoSize = true;
      mdl_authorLabel.Location = new System.Drawing.Point(8, 196);
      mdl_authorLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
      mdl_authorLabel.Name = "mdl_authorLabel";
      mdl_authorLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      mdl_authorLabel.Size = new System.Drawing.Size(239, 42);
      mdl_authorLabel.TabIndex = 9;
      mdl_authorLabel.Text = "{res:fenladex_author}";
      //
      // mdl_companyLabel
      //
      mdl_companyLabel.AutoSize = true;
      mdl_companyLabel.Location = new System.Drawing.Point(8, 396);
      mdl_companyLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
      mdl_companyLabel.Name = "mdl_companyLabel";
      mdl_companyLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      mdl_companyLabel.Size = new System.Drawing.Size(273, 42);
      mdl_companyLabel.TabIndex = 12;
      mdl_companyLabel.Text = "{res:fenladex_company}";
      //
      // mdl_password_accessLabel
      //
      mdl_password_accessLabel.AutoSize = true;
      mdl_password_accessLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
      mdl_password_accessLabel.Location = new System.Drawing.Point(8, 500);
      mdl_password_accessLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
      mdl_password_accessLabel.Name = "mdl_password_accessLabel";
      mdl_password_accessLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      mdl_password_accessLabel.Size = new System.Drawing.Size(384, 74);
      mdl_password_accessLabel.TabIndex = 16;
      mdl_password_accessLabel.Text = "{res:fenladex_password_access}";
      //
      // mdl_password_edit_modelLabel
      //
      mdl_password_edit_modelLabel.AutoSize = true;
      mdl_password_edit_modelLabel.Location = new System.Drawing.Point(8, 574);
      mdl_password_edit_modelLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
      mdl_password_edit_modelLabel.Name = "mdl_password_edit_modelLabel";
      mdl_password_edit_modelLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      mdl_password_edit_modelLabel.Size = new System.Drawing.Size(341, 42);
      mdl_password_edit_modelLabel.TabIndex = 19;
      mdl_password_edit_modelLabel.Text = "{res:fenladex_password_edit}";
      //
      // mdl_descriptionLabel
      //
      mdl_descriptionLabel.AutoSize = true;
      mdl_descriptionLabel.Location = new System.Drawing.Point(8, 784);
      mdl_descriptionLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
      mdl_descriptionLabel.Name = "mdl_descriptionLabel";
      mdl_descriptionLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      mdl_descriptionLabel.Size = new System.Drawing.Size(297, 42);
      mdl_descriptionLabel.TabIndex = 27;
      mdl_descriptionLabel.Text = "{res:fenladex_description}";
      //
      // mdl_copyrightLabel
      //
      mdl_copyrightLabel.AutoSize = true;
      mdl_copyrightLabel.Location = new System.Drawing.Point(8, 922);
      mdl_copyrightLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
      mdl_copyrightLabel.Name = "mdl_copyrightLabel";
      mdl_copyrightLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      mdl_copyrightLabel.Size = new System.Drawing.Size(274, 42);
      mdl_copyrightLabel.TabIndex = 30;
      mdl_copyrightLabel.Text = "{res:fenladex_copyright}";
      //
      // mdl_commentLabel
      //
      mdl_commentLabel.AutoSize = true;
      mdl_commentLabel.Location = new System.Drawing.Point(8, 1060);
      mdl_commentLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
      mdl_commentLabel.Name = "mdl_commentLabel";
      mdl_commentLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      mdl_commentLabel.Size = new System.Drawing.Size(274, 42);
      mdl_commentLabel.TabIndex = 33;
      mdl_commentLabel.Text = "{res:fenladex_comment}";
      //
      // mdl_codeLabel
      //
      mdl_codeLabel.AutoSize = true;
      mdl_codeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
      mdl_codeLabel.Location = new System.Drawing.Point(8, 10);
      mdl_codeLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
      mdl_codeLabel.Name = "mdl_codeLabel";
      mdl_codeLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      mdl_codeLabel.Size = new System.Drawing.Size(236, 42);
      mdl_codeLabel.TabIndex = 0;
      mdl_codeLabel.Text = "{res:fenladex_code}";
      //
      // mdl_revision_modeLabel
      //
      mdl_revision_modeLabel.AutoSize = true;
      mdl_revision_modeLabel.Location = new System.Drawing.Point(8, 636);
      mdl_revision_modeLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
      mdl_revision_modeLabel.Name = "mdl_revision_modeLabel";
      mdl_revision_modeLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      mdl_revision_modeLabel.Size = new System.Drawing.Size(343, 42);
      mdl_revision_modeLabel.TabIndex = 22;
      mdl_revision_modeLabel.Text = "{res:fenladex_revision_mode}";
      //
      // mdl_author_contact_dataLabel
      //
      this.mdl_author_contact_dataLabel.AutoSize = true;
      this.mdl_author_contact_dataLabel.Location = new System.Drawing.Point(8, 258);
      this.mdl_author_contact_dataLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
      this.mdl_author_contact_dataLabel.Name = "mdl_author_contact_dataLabel";
      this.mdl_author_contact_dataLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      this.mdl_author_contact_dataLabel.Size = new System.Drawing.Size(321, 42);
      this.mdl_author_contact_dataLabel.TabIndex = 9;
      this.mdl_author_contact_dataLabel.Text = "{res:fenladex_contact_data}";
      //
      // iea_models_vBindingSource
      //
      this.iea_models_vBindingSource.DataSource = typeof(iea_models_v);
      //
      // mdl_nameTextBox
      //
      this.mdl_nameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_models_vBindingSource, "mdl_name", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.mdl_nameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mdl_nameTextBox.Location = new System.Drawing.Point(408, 79);
      this.mdl_nameTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_nameTextBox.Name = "mdl_nameTextBox";
      this.mdl_nameTextBox.Size = new System.Drawing.Size(525, 38);
      this.mdl_nameTextBox.TabIndex = 4;
      //
      // mdl_versionTextBox
      //
      this.mdl_versionTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_models_vBindingSource, "mdl_version", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.mdl_versionTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mdl_versionTextBox.Location = new System.Drawing.Point(408, 141);
      this.mdl_versionTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_versionTextBox.Name = "mdl_versionTextBox";
      this.mdl_versionTextBox.Size = new System.Drawing.Size(525, 38);
      this.mdl_versionTextBox.TabIndex = 7;
      //
      // mdl_authorTextBox
      //
      this.mdl_authorTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_models_vBindingSource, "mdl_author", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.mdl_authorTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mdl_authorTextBox.Location = new System.Drawing.Point(408, 203);
      this.mdl_authorTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_authorTextBox.Name = "mdl_authorTextBox";
      this.mdl_authorTextBox.Size = new System.Drawing.Size(525, 38);
      this.mdl_authorTextBox.TabIndex = 10;
      //
      // mdl_author_contact_dataTextBox
      //
      this.mdl_author_contact_dataTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_models_vBindingSource, "mdl_author_contact_data", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.mdl_author_contact_dataTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mdl_author_contact_dataTextBox.Location = new System.Drawing.Point(408, 265);
      this.mdl_author_contact_dataTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_author_contact_dataTextBox.Multiline = true;
      this.mdl_author_contact_dataTextBox.Name = "mdl_author_contact_dataTextBox";
      this.mdl_author_contact_dataTextBox.Size = new System.Drawing.Size(525, 124);
      this.mdl_author_contact_dataTextBox.TabIndex = 10;
      //
      // mdl_companyTextBox
      //
      this.mdl_companyTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_models_vBindingSource, "mdl_company", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.mdl_companyTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mdl_companyTextBox.Location = new System.Drawing.Point(408, 403);
      this.mdl_companyTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_companyTextBox.Name = "mdl_companyTextBox";
      this.mdl_companyTextBox.Size = new System.Drawing.Size(525, 38);
      this.mdl_companyTextBox.TabIndex = 13;
      //
      // mdl_password_accessTextBox
      //
      this.mdl_password_accessTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mdl_password_accessTextBox.Location = new System.Drawing.Point(408, 507);
      this.mdl_password_accessTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_password_accessTextBox.Name = "mdl_password_accessTextBox";
      this.mdl_password_accessTextBox.Size = new System.Drawing.Size(525, 38);
      this.mdl_password_accessTextBox.TabIndex = 17;
      this.mdl_password_accessTextBox.UseSystemPasswordChar = true;
      //
      // mdl_password_edit_modelTextBox
      //
      this.mdl_password_edit_modelTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mdl_password_edit_modelTextBox.Location = new System.Drawing.Point(408, 581);
      this.mdl_password_edit_modelTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_password_edit_modelTextBox.Name = "mdl_password_edit_modelTextBox";
      this.mdl_password_edit_modelTextBox.Size = new System.Drawing.Size(525, 38);
      this.mdl_password_edit_modelTextBox.TabIndex = 20;
      this.mdl_password_edit_modelTextBox.UseSystemPasswordChar = true;
      //
      // mdl_allow_changes_outside_blocks_flagCheckBox
      //
      this.mdl_allow_changes_outside_blocks_flagCheckBox.AutoSize = true;
      this.tableLayoutPanel1.SetColumnSpan(this.mdl_allow_changes_outside_blocks_flagCheckBox, 2);
      this.mdl_allow_changes_outside_blocks_flagCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", this.iea_models_vBindingSource, "mdl_allow_changes_outside_blocks_flag", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.mdl_allow_changes_outside_blocks_flagCheckBox.Location = new System.Drawing.Point(8, 705);
      this.mdl_allow_changes_outside_blocks_flagCheckBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_allow_changes_outside_blocks_flagCheckBox.Name = "mdl_allow_changes_outside_blocks_flagCheckBox";
      this.mdl_allow_changes_outside_blocks_flagCheckBox.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      this.mdl_allow_changes_outside_blocks_flagCheckBox.Size = new System.Drawing.Size(589, 46);
      this.mdl_allow_changes_outside_blocks_flagCheckBox.TabIndex = 25;
      this.mdl_allow_changes_outside_blocks_flagCheckBox.Text = "{res:fenladex_allow_changes_outside_blocks}";
      this.mdl_allow_changes_outside_blocks_flagCheckBox.UseVisualStyleBackColor = true;
      //
      // mdl_descriptionTextBox
      //
      this.mdl_descriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.mdl_descriptionTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_models_vBindingSource, "mdl_description", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.mdl_descriptionTextBox.Location = new System.Drawing.Point(408, 791);
      this.mdl_descriptionTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_descriptionTextBox.Multiline = true;
      this.mdl_descriptionTextBox.Name = "mdl_descriptionTextBox";
      this.mdl_descriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.mdl_descriptionTextBox.Size = new System.Drawing.Size(525, 124);
      this.mdl_descriptionTextBox.TabIndex = 28;
      //
      // mdl_copyrightTextBox
      //
      this.mdl_copyrightTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_models_vBindingSource, "mdl_copyright", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.mdl_copyrightTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mdl_copyrightTextBox.Location = new System.Drawing.Point(408, 929);
      this.mdl_copyrightTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_copyrightTextBox.Multiline = true;
      this.mdl_copyrightTextBox.Name = "mdl_copyrightTextBox";
      this.mdl_copyrightTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.mdl_copyrightTextBox.Size = new System.Drawing.Size(525, 124);
      this.mdl_copyrightTextBox.TabIndex = 31;
      //
      // mdl_commentTextBox
      //
      this.mdl_commentTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_models_vBindingSource, "mdl_comment", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.mdl_commentTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mdl_commentTextBox.Location = new System.Drawing.Point(408, 1067);
      this.mdl_commentTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_commentTextBox.Multiline = true;
      this.mdl_commentTextBox.Name = "mdl_commentTextBox";
      this.mdl_commentTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.mdl_commentTextBox.Size = new System.Drawing.Size(525, 126);
      this.mdl_commentTextBox.TabIndex = 34;
      //
      // accessControlLabel
      //
      this.accessControlLabel.AutoSize = true;
      this.tableLayoutPanel1.SetColumnSpan(this.accessControlLabel, 3);
      this.accessControlLabel.Location = new System.Drawing.Point(8, 458);
      this.accessControlLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
      this.accessControlLabel.Name = "accessControlLabel";
      this.accessControlLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      this.accessControlLabel.Size = new System.Drawing.Size(347, 42);
      this.accessControlLabel.TabIndex = 15;
      this.accessControlLabel.Text = "{res:fenladex_access_control}";
      //
      // mdl_nameInformationButton
      //
      this.mdl_nameInformationButton.InfoText = "{res:fenladex_mdl_name_tip}";
      this.mdl_nameInformationButton.Location = new System.Drawing.Point(949, 79);
      this.mdl_nameInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_nameInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
      this.mdl_nameInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
      this.mdl_nameInformationButton.Name = "mdl_nameInformationButton";
      this.mdl_nameInformationButton.Size = new System.Drawing.Size(53, 48);
      this.mdl_nameInformationButton.TabIndex = 5;
      this.mdl_nameInformationButton.TabStop = false;
      //
      // mdl_versionInformationButton
      //
      this.mdl_versionInformationButton.InfoText = "{res:fenladex_mdl_version_tip}";
      this.mdl_versionInformationButton.Location = new System.Drawing.Point(949, 141);
      this.mdl_versionInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_versionInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
      this.mdl_versionInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
      this.mdl_versionInformationButton.Name = "mdl_versionInformationButton";
      this.mdl_versionInformationButton.Size = new System.Drawing.Size(53, 48);
      this.mdl_versionInformationButton.TabIndex = 8;
      this.mdl_versionInformationButton.TabStop = false;
      //
      // mdl_authorInformationButton
      //
      this.mdl_authorInformationButton.InfoText = "{res:fenladex_mdl_author_tip}";
      this.mdl_authorInformationButton.Location = new System.Drawing.Point(949, 203);
      this.mdl_authorInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_authorInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
      this.mdl_authorInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
      this.mdl_authorInformationButton.Name = "mdl_authorInformationButton";
      this.mdl_authorInformationButton.Size = new System.Drawing.Size(53, 48);
      this.mdl_authorInformationButton.TabIndex = 11;
      this.mdl_authorInformationButton.TabStop = false;
      //
      // mdl_author_contact_dataInformationButton
      //
      this.mdl_author_contact_dataInformationButton.InfoText = "{res:fenladex_mdl_author_contact_data_tip}";
      this.mdl_author_contact_dataInformationButton.Location = new System.Drawing.Point(949, 265);
      this.mdl_author_contact_dataInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_author_contact_dataInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
      this.mdl_author_contact_dataInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
      this.mdl_author_contact_dataInformationButton.Name = "mdl_author_contact_dataInformationButton";
      this.mdl_author_contact_dataInformationButton.Size = new System.Drawing.Size(53, 48);
      this.mdl_author_contact_dataInformationButton.TabIndex = 11;
      this.mdl_author_contact_dataInformationButton.TabStop = false;
      //
      // mdl_cyteMexrmationButton
      //
      this.mdl_cyteMexrmationButton.InfoText = "{res:fenladex_mdl_company_tip}";
      this.mdl_cyteMexrmationButton.Location = new System.Drawing.Point(949, 403);
      this.mdl_cyteMexrmationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_cyteMexrmationButton.MaximumSize = new System.Drawing.Size(53, 48);
      this.mdl_cyteMexrmationButton.MinimumSize = new System.Drawing.Size(53, 48);
      this.mdl_cyteMexrmationButton.Name = "mdl_cyteMexrmationButton";
      this.mdl_cyteMexrmationButton.Size = new System.Drawing.Size(53, 48);
      this.mdl_cyteMexrmationButton.TabIndex = 14;
      this.mdl_cyteMexrmationButton.TabStop = false;
      //
      // mdl_password_accessInformationButton
      //
      this.mdl_password_accessInformationButton.InfoText = "{res:fenladex_mdl_password_access_tip}";
      this.mdl_password_accessInformationButton.Location = new System.Drawing.Point(949, 507);
      this.mdl_password_accessInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_password_accessInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
      this.mdl_password_accessInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
      this.mdl_password_accessInformationButton.Name = "mdl_password_accessInformationButton";
      this.mdl_password_accessInformationButton.Size = new System.Drawing.Size(53, 48);
      this.mdl_password_accessInformationButton.TabIndex = 18;
      this.mdl_password_accessInformationButton.TabStop = false;
      //
      // mdl_password_edit_modelInformationButton
      //
      this.mdl_password_edit_modelInformationButton.InfoText = "{res:fenladex_mdl_password_edit_tip}";
      this.mdl_password_edit_modelInformationButton.Location = new System.Drawing.Point(949, 581);
      this.mdl_password_edit_modelInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_password_edit_modelInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
      this.mdl_password_edit_modelInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
      this.mdl_password_edit_modelInformationButton.Name = "mdl_password_edit_modelInformationButton";
      this.mdl_password_edit_modelInformationButton.Size = new System.Drawing.Size(53, 48);
      this.mdl_password_edit_modelInformationButton.TabIndex = 21;
      this.mdl_password_edit_modelInformationButton.TabStop = false;
      //
      // mdl_descriptionInformationButton
      //
      this.mdl_descriptionInformationButton.InfoText = "{res:fenladex_mdl_description_tip}";
      this.mdl_descriptionInformationButton.Location = new System.Drawing.Point(949, 791);
      this.mdl_descriptionInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_descriptionInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
      this.mdl_descriptionInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
      this.mdl_descriptionInformationButton.Name = "mdl_descriptionInformationButton";
      this.mdl_descriptionInformationButton.Size = new System.Drawing.Size(53, 48);
      this.mdl_descriptionInformationButton.TabIndex = 29;
      this.mdl_descriptionInformationButton.TabStop = false;
      //
      // mdl_copyrightInformationButton
      //
      this.mdl_copyrightInformationButton.InfoText = "{res:fenladex_mdl_copyright_tip}";
      this.mdl_copyrightInformationButton.Location = new System.Drawing.Point(949, 929);
      this.mdl_copyrightInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_copyrightInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
      this.mdl_copyrightInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
      this.mdl_copyrightInformationButton.Name = "mdl_copyrightInformationButton";
      this.mdl_copyrightInformationButton.Size = new System.Drawing.Size(53, 48);
      this.mdl_copyrightInformationButton.TabIndex = 32;
      this.mdl_copyrightInformationButton.TabStop = false;
      //
      // mdl_commentInformationButton
      //
      this.mdl_commentInformationButton.InfoText = "{res:fenladex_mdl_comment_tip}";
      this.mdl_commentInformationButton.Location = new System.Drawing.Point(949, 1067);
      this.mdl_commentInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_commentInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
      this.mdl_commentInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
      this.mdl_commentInformationButton.Name = "mdl_commentInformationButton";
      this.mdl_commentInformationButton.Size = new System.Drawing.Size(53, 48);
      this.mdl_commentInformationButton.TabIndex = 35;
      this.mdl_commentInformationButton.TabStop = false;
      //
      // mdl_codeTextBox
      //
      this.mdl_codeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_models_vBindingSource, "mdl_code", true));
      this.mdl_codeTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mdl_codeTextBox.Location = new System.Drawing.Point(408, 17);
      this.mdl_codeTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_codeTextBox.Name = "mdl_codeTextBox";
      this.mdl_codeTextBox.Size = new System.Drawing.Size(525, 38);
      this.mdl_codeTextBox.TabIndex = 1;
      //
      // mdl_codeInformationButton
      //
      this.mdl_codeInformationButton.InfoText = "{res:fenladex_mdl_code_tip}";
      this.mdl_codeInformationButton.Location = new System.Drawing.Point(949, 17);
      this.mdl_codeInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_codeInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
      this.mdl_codeInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
      this.mdl_codeInformationButton.Name = "mdl_codeInformationButton";
      this.mdl_codeInformationButton.Size = new System.Drawing.Size(53, 48);
      this.mdl_codeInformationButton.TabIndex = 2;
      this.mdl_codeInformationButton.TabStop = false;
      //
      // tableLayoutPanel1
      //
      this.tableLayoutPanel1.AutoScroll = true;
      this.tableLayoutPanel1.ColumnCount = 3;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 400F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 59F));
      this.tableLayoutPanel1.Controls.Add(mdl_revision_modeLabel, 0, 9);
      this.tableLayoutPanel1.Controls.Add(this.mdl_revision_modeComboBox, 1, 9);
      this.tableLayoutPanel1.Controls.Add(mdl_codeLabel, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.mdl_codeTextBox, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.mdl_codeInformationButton, 2, 0);
      this.tableLayoutPanel1.Controls.Add(mdl_nameLabel, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.mdl_nameTextBox, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.mdl_nameInformationButton, 2, 1);
      this.tableLayoutPanel1.Controls.Add(mdl_versionLabel, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.mdl_versionTextBox, 1, 2);
      this.tableLayoutPanel1.Controls.Add(this.mdl_versionInformationButton, 2, 2);
      this.tableLayoutPanel1.Controls.Add(mdl_authorLabel, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.mdl_authorTextBox, 1, 3);
      this.tableLayoutPanel1.Controls.Add(this.mdl_authorInformationButton, 2, 3);
      this.tableLayoutPanel1.Controls.Add(this.mdl_author_contact_dataLabel, 0, 4);
      this.tableLayoutPanel1.Controls.Add(this.mdl_author_contact_dataTextBox, 1, 4);
      this.tableLayoutPanel1.Controls.Add(this.mdl_author_contact_dataInformationButton, 2, 4);
      this.tableLayoutPanel1.Controls.Add(mdl_companyLabel, 0, 5);
      this.tableLayoutPanel1.Controls.Add(this.mdl_companyTextBox, 1, 5);
      this.tableLayoutPanel1.Controls.Add(this.mdl_cyteMexrmationButton, 2, 5);
      this.tableLayoutPanel1.Controls.Add(this.accessControlLabel, 0, 6);
      this.tableLayoutPanel1.Controls.Add(mdl_password_accessLabel, 0, 7);
      this.tableLayoutPanel1.Controls.Add(this.mdl_password_accessTextBox, 1, 7);
      this.tableLayoutPanel1.Controls.Add(this.mdl_password_accessInformationButton, 2, 7);
      this.tableLayoutPanel1.Controls.Add(mdl_password_edit_modelLabel, 0, 8);
      this.tableLayoutPanel1.Controls.Add(this.mdl_password_edit_modelTextBox, 1, 8);
      this.tableLayoutPanel1.Controls.Add(this.mdl_password_edit_modelInformationButton, 2, 8);
      this.tableLayoutPanel1.Controls.Add(this.mdl_allow_changes_outside_blocks_flagCheckBox, 0, 10);
      this.tableLayoutPanel1.Controls.Add(this.mdl_allow_changes_outside_blocksInformationButton, 2, 10);
      this.tableLayoutPanel1.Controls.Add(mdl_descriptionLabel, 0, 12);
      this.tableLayoutPanel1.Controls.Add(this.mdl_descriptionTextBox, 1, 12);
      this.tableLayoutPanel1.Controls.Add(this.mdl_descriptionInformationButton, 2, 12);
      this.tableLayoutPanel1.Controls.Add(mdl_copyrightLabel, 0, 13);
      this.tableLayoutPanel1.Controls.Add(this.mdl_copyrightTextBox, 1, 13);
      this.tableLayoutPanel1.Controls.Add(this.mdl_copyrightInformationButton, 2, 13);
      this.tableLayoutPanel1.Controls.Add(mdl_commentLabel, 0, 14);
      this.tableLayoutPanel1.Controls.Add(this.mdl_commentTextBox, 1, 14);
      this.tableLayoutPanel1.Controls.Add(this.mdl_commentInformationButton, 2, 14);
      this.tableLayoutPanel1.Controls.Add(this.mdl_revision_modeInformationButton, 2, 9);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      this.tableLayoutPanel1.RowCount = 15;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(1000, 1200);
      this.tableLayoutPanel1.TabIndex = 0;
      //
      // mdl_revision_modeComboBox
      //
      this.mdl_revision_modeComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this.iea_models_vBindingSource, "mdl_revision_mode", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.mdl_revision_modeComboBox.DisplayMember = "Value";
      this.mdl_revision_modeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.mdl_revision_modeComboBox.FormattingEnabled = true;
      this.mdl_revision_modeComboBox.Location = new System.Drawing.Point(408, 643);
      this.mdl_revision_modeComboBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_revision_modeComboBox.Name = "mdl_revision_modeComboBox";
      this.mdl_revision_modeComboBox.Size = new System.Drawing.Size(525, 39);
      this.mdl_revision_modeComboBox.TabIndex = 23;
      this.mdl_revision_modeComboBox.ValueMember = "Key";
      //
      // mdl_allow_changes_outside_blocksInformationButton
      //
      this.mdl_allow_changes_outside_blocksInformationButton.InfoText = "{res:fenladex_mdl_allow_changes_outside_blocks_tip}";
      this.mdl_allow_changes_outside_blocksInformationButton.Location = new System.Drawing.Point(949, 705);
      this.mdl_allow_changes_outside_blocksInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_allow_changes_outside_blocksInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
      this.mdl_allow_changes_outside_blocksInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
      this.mdl_allow_changes_outside_blocksInformationButton.Name = "mdl_allow_changes_outside_blocksInformationButton";
      this.mdl_allow_changes_outside_blocksInformationButton.Size = new System.Drawing.Size(53, 48);
      this.mdl_allow_changes_outside_blocksInformationButton.TabIndex = 26;
      this.mdl_allow_changes_outside_blocksInformationButton.TabStop = false;
      //
      // mdl_revision_modeInformationButton
      //
      this.mdl_revision_modeInformationButton.InfoText = "{res:fenladex_control_mdl_revision_mode_tip}";
      this.mdl_revision_modeInformationButton.Location = new System.Drawing.Point(949, 643);
      this.mdl_revision_modeInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.mdl_revision_modeInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
      this.mdl_revision_modeInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
      this.mdl_revision_modeInformationButton.Name = "mdl_revision_modeInformationButton";
      this.mdl_revision_modeInformationButton.Size = new System.Drawing.Size(53, 48);
      this.mdl_revision_modeInformationButton.TabIndex = 24;
      this.mdl_revision_modeInformationButton.TabStop = false;
      //
      // ModelBasicEdit
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.AutoScrollMinSize = new System.Drawing.Size(700, 600);
      this.Controls.Add(this.tableLayoutPanel1);
      this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.Name = "ModelBasicEdit";
      this.Size = new System.Drawing.Size(1000, 1200);
      ((System.ComponentModel.ISupportInitialize)(this.iea_models_vBindingSource)).EndInit();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.BindingSource iea_models_vBindingSource;
    private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_nameTextBox;
    private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_versionTextBox;
    private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_authorTextBox;
    private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_author_contact_dataTextBox;
    private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_companyTextBox;
    private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_password_accessTextBox;
    private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_password_edit_modelTextBox;
    private System.Windows.Forms.CheckBox mdl_allow_changes_outside_blocks_flagCheckBox;
    private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_descriptionTextBox;
    private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_copyrightTextBox;
    private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_commentTextBox;
    private Draritix.Producer.Windows.Forms.AdvancedLabel accessControlLabel;
    private Draritix.Producer.Windows.Forms.InformationButton mdl_nameInformationButton;
    private Draritix.Producer.Windows.Forms.InformationButton mdl_versionInformationButton;
    private Draritix.Producer.Windows.Forms.InformationButton mdl_authorInformationButton;
    private Draritix.Producer.Windows.Forms.InformationButton mdl_author_contact_dataInformationButton;
    private Draritix.Producer.Windows.Forms.InformationButton mdl_cyteMexrmationButton;
    private Draritix.Producer.Windows.Forms.InformationButton mdl_password_accessInformationButton;
    private Draritix.Producer.Windows.Forms.InformationButton mdl_password_edit_modelInformationButton;
    private Draritix.Producer.Windows.Forms.InformationButton mdl_descriptionInformationButton;
    private Draritix.Producer.Windows.Forms.InformationButton mdl_copyrightInformationButton;
    private Draritix.Producer.Windows.Forms.InformationButton mdl_commentInformationButton;
    private Draritix.Producer.Windows.Forms.AdvancedTextBox mdl_codeTextBox;
    private Draritix.Producer.Windows.Forms.InformationButton mdl_codeInformationButton;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private Draritix.Producer.Windows.Forms.InformationButton mdl_allow_changes_outside_blocksInformationButton;
    private Draritix.Producer.Windows.Forms.AdvancedLabel mdl_author_contact_dataLabel;
    private System.Windows.Forms.ComboBox mdl_revision_modeComboBox;
    private Draritix.Producer.Windows.Forms.InformationButton mdl_revision_modeInformationButton;
  }
}
