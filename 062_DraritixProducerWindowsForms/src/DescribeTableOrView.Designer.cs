#pragma warning disable 1591

namespace Draritix.Producer.Windows.Forms
{
  partial class DescribeTableOrView
  {
    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.fullQualifiedNameLabel1 = new AdvancedLabel();
      this.callSafeNameLabel1 = new AdvancedLabel();
      this.descriptionLabel1 = new AdvancedLabel();
      this.labelSingularValue = new AdvancedLabel();
      this.labelPluralValue = new AdvancedLabel();
      this.objectTypeLabel1 = new AdvancedLabel();
      this.documentationValue = new AdvancedLabel();
      this.nameLabel1 = new AdvancedLabel();
      this.canSelectLabel1 = new AdvancedLabel();
      this.canInsertLabel1 = new AdvancedLabel();
      this.canUpdateLabel1 = new AdvancedLabel();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.objectTypeLabel = new AdvancedLabel();
      this.canDeleteLabel1 = new AdvancedLabel();
      this.documentationLabel = new AdvancedTextBoxReadOnly();
      this.fullQualifiedNameLabel = new AdvancedTextBoxReadOnly();
      this.labelPluralLabel = new AdvancedTextBoxReadOnly();
      this.labelSingularLabel = new AdvancedTextBoxReadOnly();
      this.descriptionLabel = new AdvancedTextBoxReadOnly();
      this.callSafeNameLabel = new AdvancedTextBoxReadOnly();
      this.nameLabel = new AdvancedTextBoxReadOnly();
      this.canSelectCheckBox = new System.Windows.Forms.CheckBox();
      this.canInsertCheckBox = new System.Windows.Forms.CheckBox();
      this.canUpdateCheckBox = new System.Windows.Forms.CheckBox();
      this.canDeleteCheckBox = new System.Windows.Forms.CheckBox();
      this.clientSideCacheableLabel1 = new AdvancedLabel();
      this.clientSideCacheableCheckBox = new System.Windows.Forms.CheckBox();
      this.validLabel1 = new AdvancedLabel();
      this.validCheckBox = new System.Windows.Forms.CheckBox();
      this.isPartitionSpecificLabel1 = new AdvancedLabel();
      this.isPartitionSpecificCheckBox = new System.Windows.Forms.CheckBox();
      this.exampleLabel1 = new AdvancedLabel();
      this.exampleLabel = new AdvancedTextBoxReadOnly();
      this.primaryKeyFieldLabel1 = new AdvancedLabel();
      this.primaryKeyFieldLabel = new AdvancedTextBoxReadOnly();
      this.shortNameLabel1 = new AdvancedLabel();
      this.shortNameLabel = new AdvancedTextBoxReadOnly();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // nameLabel1
      // 
      this.nameLabel1.AutoSize = true;
      this.nameLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.nameLabel1.Location = new System.Drawing.Point(3, 0);
      this.nameLabel1.Name = "nameLabel1";
      this.nameLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.nameLabel1.Size = new System.Drawing.Size(194, 23);
      this.nameLabel1.TabIndex = 0;
      this.nameLabel1.Text = "{res:fenladex_name}";
      // 
      // shortNameLabel1
      // 
      this.shortNameLabel1.AutoSize = true;
      this.shortNameLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.shortNameLabel1.Location = new System.Drawing.Point(3, 23);
      this.shortNameLabel1.Name = "shortNameLabel1";
      this.shortNameLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.shortNameLabel1.Size = new System.Drawing.Size(194, 23);
      this.shortNameLabel1.TabIndex = 2;
      this.shortNameLabel1.Text = "{res:fenladex_short_name}";
      // 
      // callSafeNameLabel1
      // 
      this.callSafeNameLabel1.AutoSize = true;
      this.callSafeNameLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.callSafeNameLabel1.Location = new System.Drawing.Point(3, 46);
      this.callSafeNameLabel1.Name = "callSafeNameLabel1";
      this.callSafeNameLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.callSafeNameLabel1.Size = new System.Drawing.Size(194, 23);
      this.callSafeNameLabel1.TabIndex = 4;
      this.callSafeNameLabel1.Text = "{res:fenladex_call_safe_name}";
      // 
      // fullQualifiedNameLabel1
      // 
      this.fullQualifiedNameLabel1.AutoSize = true;
      this.fullQualifiedNameLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.fullQualifiedNameLabel1.Location = new System.Drawing.Point(3, 69);
      this.fullQualifiedNameLabel1.Name = "fullQualifiedNameLabel1";
      this.fullQualifiedNameLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.fullQualifiedNameLabel1.Size = new System.Drawing.Size(194, 23);
      this.fullQualifiedNameLabel1.TabIndex = 6;
      this.fullQualifiedNameLabel1.Text = "{res:fenladex_full_qualified_name}";
      // 
      // objectTypeLabel1
      // 
      this.objectTypeLabel1.AutoSize = true;
      this.objectTypeLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.objectTypeLabel1.Location = new System.Drawing.Point(3, 92);
      this.objectTypeLabel1.Name = "objectTypeLabel1";
      this.objectTypeLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.objectTypeLabel1.Size = new System.Drawing.Size(194, 23);
      this.objectTypeLabel1.TabIndex = 8;
      this.objectTypeLabel1.Text = "{res:fenladex_object_type}";
      // 
      // primaryKeyFieldLabel1
      // 
      this.primaryKeyFieldLabel1.AutoSize = true;
      this.primaryKeyFieldLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.primaryKeyFieldLabel1.Location = new System.Drawing.Point(3, 115);
      this.primaryKeyFieldLabel1.Name = "primaryKeyFieldLabel1";
      this.primaryKeyFieldLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.primaryKeyFieldLabel1.Size = new System.Drawing.Size(194, 23);
      this.primaryKeyFieldLabel1.TabIndex = 10;
      this.primaryKeyFieldLabel1.Text = "{res:fenladex_primary_key_field}";
      // 
      // descriptionLabel1
      // 
      this.descriptionLabel1.AutoSize = true;
      this.descriptionLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.descriptionLabel1.Location = new System.Drawing.Point(3, 138);
      this.descriptionLabel1.Name = "descriptionLabel1";
      this.descriptionLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.descriptionLabel1.Size = new System.Drawing.Size(194, 23);
      this.descriptionLabel1.TabIndex = 12;
      this.descriptionLabel1.Text = "{res:fenladex_description}";
      // 
      // exampleLabel1
      // 
      this.exampleLabel1.AutoSize = true;
      this.exampleLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.exampleLabel1.Location = new System.Drawing.Point(3, 161);
      this.exampleLabel1.Name = "exampleLabel1";
      this.exampleLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.exampleLabel1.Size = new System.Drawing.Size(194, 23);
      this.exampleLabel1.TabIndex = 14;
      this.exampleLabel1.Text = "{res:fenladex_example}";
      // 
      // labelSingularValue
      // 
      this.labelSingularValue.AutoSize = true;
      this.labelSingularValue.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelSingularValue.Location = new System.Drawing.Point(3, 184);
      this.labelSingularValue.Name = "labelSingularValue";
      this.labelSingularValue.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.labelSingularValue.Size = new System.Drawing.Size(194, 23);
      this.labelSingularValue.TabIndex = 16;
      this.labelSingularValue.Text = "{res:fenladex_label_singular}";
      // 
      // labelPluralValue
      // 
      this.labelPluralValue.AutoSize = true;
      this.labelPluralValue.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelPluralValue.Location = new System.Drawing.Point(3, 207);
      this.labelPluralValue.Name = "labelPluralValue";
      this.labelPluralValue.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.labelPluralValue.Size = new System.Drawing.Size(194, 23);
      this.labelPluralValue.TabIndex = 18;
      this.labelPluralValue.Text = "{res:fenladex_label_plural}";
      // 
      // documentationValue
      // 
      this.documentationValue.AutoSize = true;
      this.documentationValue.Dock = System.Windows.Forms.DockStyle.Fill;
      this.documentationValue.Location = new System.Drawing.Point(3, 230);
      this.documentationValue.Name = "documentationValue";
      this.documentationValue.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.documentationValue.Size = new System.Drawing.Size(194, 23);
      this.documentationValue.TabIndex = 20;
      this.documentationValue.Text = "{res:fenladex_documentation}";
      // 
      // isPartitionSpecificLabel1
      // 
      this.isPartitionSpecificLabel1.AutoSize = true;
      this.isPartitionSpecificLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.isPartitionSpecificLabel1.Location = new System.Drawing.Point(3, 253);
      this.isPartitionSpecificLabel1.Name = "isPartitionSpecificLabel1";
      this.isPartitionSpecificLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.isPartitionSpecificLabel1.Size = new System.Drawing.Size(194, 23);
      this.isPartitionSpecificLabel1.TabIndex = 22;
      this.isPartitionSpecificLabel1.Text = "{res:fenladex_partition_specific}";
      // 
      // canSelectLabel1
      // 
      this.canSelectLabel1.AutoSize = true;
      this.canSelectLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.canSelectLabel1.Location = new System.Drawing.Point(3, 276);
      this.canSelectLabel1.Name = "canSelectLabel1";
      this.canSelectLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.canSelectLabel1.Size = new System.Drawing.Size(194, 23);
      this.canSelectLabel1.TabIndex = 24;
      this.canSelectLabel1.Text = "{res:fenladex_can_select}";
      // 
      // canInsertLabel1
      // 
      this.canInsertLabel1.AutoSize = true;
      this.canInsertLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.canInsertLabel1.Location = new System.Drawing.Point(3, 299);
      this.canInsertLabel1.Name = "canInsertLabel1";
      this.canInsertLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.canInsertLabel1.Size = new System.Drawing.Size(194, 23);
      this.canInsertLabel1.TabIndex = 26;
      this.canInsertLabel1.Text = "{res:fenladex_can_insert}";
      // 
      // canUpdateLabel1
      // 
      this.canUpdateLabel1.AutoSize = true;
      this.canUpdateLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.canUpdateLabel1.Location = new System.Drawing.Point(3, 322);
      this.canUpdateLabel1.Name = "canUpdateLabel1";
      this.canUpdateLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.canUpdateLabel1.Size = new System.Drawing.Size(194, 23);
      this.canUpdateLabel1.TabIndex = 28;
      this.canUpdateLabel1.Text = "{res:fenladex_can_update}";
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.AutoScroll = true;
      this.tableLayoutPanel1.ColumnCount = 2;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 300F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel1.Controls.Add(this.nameLabel1, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.shortNameLabel1, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.callSafeNameLabel1, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.fullQualifiedNameLabel1, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.objectTypeLabel1, 0, 4);
      this.tableLayoutPanel1.Controls.Add(this.primaryKeyFieldLabel1, 0, 5);
      this.tableLayoutPanel1.Controls.Add(this.descriptionLabel1, 0, 6);
      this.tableLayoutPanel1.Controls.Add(this.exampleLabel1, 0, 7);
      this.tableLayoutPanel1.Controls.Add(this.labelSingularValue, 0, 8);
      this.tableLayoutPanel1.Controls.Add(this.labelPluralValue, 0, 9);
      this.tableLayoutPanel1.Controls.Add(this.documentationValue, 0, 10);
      this.tableLayoutPanel1.Controls.Add(this.isPartitionSpecificLabel1, 0, 11);
      this.tableLayoutPanel1.Controls.Add(this.canSelectLabel1, 0, 12);
      this.tableLayoutPanel1.Controls.Add(this.canInsertLabel1, 0, 13);
      this.tableLayoutPanel1.Controls.Add(this.canUpdateLabel1, 0, 14);
      this.tableLayoutPanel1.Controls.Add(this.canDeleteLabel1, 0, 15);
      this.tableLayoutPanel1.Controls.Add(this.clientSideCacheableLabel1, 0, 16);
      this.tableLayoutPanel1.Controls.Add(this.validLabel1, 0, 17);
      this.tableLayoutPanel1.Controls.Add(this.nameLabel, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.shortNameLabel, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.callSafeNameLabel, 1, 2);
      this.tableLayoutPanel1.Controls.Add(this.fullQualifiedNameLabel, 1, 3);
      this.tableLayoutPanel1.Controls.Add(this.objectTypeLabel, 1, 4);
      this.tableLayoutPanel1.Controls.Add(this.primaryKeyFieldLabel, 1, 5);
      this.tableLayoutPanel1.Controls.Add(this.descriptionLabel, 1, 6);
      this.tableLayoutPanel1.Controls.Add(this.exampleLabel, 1, 7);
      this.tableLayoutPanel1.Controls.Add(this.labelSingularLabel, 1, 8);
      this.tableLayoutPanel1.Controls.Add(this.labelPluralLabel, 1, 9);
      this.tableLayoutPanel1.Controls.Add(this.documentationLabel, 1, 10);
      this.tableLayoutPanel1.Controls.Add(this.isPartitionSpecificCheckBox, 1, 11);
      this.tableLayoutPanel1.Controls.Add(this.canSelectCheckBox, 1, 12);
      this.tableLayoutPanel1.Controls.Add(this.canInsertCheckBox, 1, 13);
      this.tableLayoutPanel1.Controls.Add(this.canUpdateCheckBox, 1, 14);
      this.tableLayoutPanel1.Controls.Add(this.canDeleteCheckBox, 1, 15);
      this.tableLayoutPanel1.Controls.Add(this.clientSideCacheableCheckBox, 1, 16);
      this.tableLayoutPanel1.Controls.Add(this.validCheckBox, 1, 17);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 19;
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
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(600, 600);
      this.tableLayoutPanel1.TabIndex = 0;
      // 
      // objectTypeLabel
      // 
      this.objectTypeLabel.AutoSize = true;
      this.objectTypeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.objectTypeLabel.Location = new System.Drawing.Point(203, 92);
      this.objectTypeLabel.Name = "objectTypeLabel";
      this.objectTypeLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.objectTypeLabel.Size = new System.Drawing.Size(394, 23);
      this.objectTypeLabel.TabIndex = 9;
      this.objectTypeLabel.Text = "-";
      // 
      // clientSideCacheableLabel1
      // 
      this.clientSideCacheableLabel1.AutoSize = true;
      this.clientSideCacheableLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.clientSideCacheableLabel1.Location = new System.Drawing.Point(3, 368);
      this.clientSideCacheableLabel1.Name = "clientSideCacheableLabel1";
      this.clientSideCacheableLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.clientSideCacheableLabel1.Size = new System.Drawing.Size(194, 23);
      this.clientSideCacheableLabel1.TabIndex = 32;
      this.clientSideCacheableLabel1.Text = "{res:fenladex_client_side_cacheable}";
      // 
      // clientSideCacheableCheckBox
      // 
      this.clientSideCacheableCheckBox.AutoCheck = false;
      this.clientSideCacheableCheckBox.AutoSize = true;
      this.clientSideCacheableCheckBox.Location = new System.Drawing.Point(203, 371);
      this.clientSideCacheableCheckBox.Name = "clientSideCacheableCheckBox";
      this.clientSideCacheableCheckBox.Size = new System.Drawing.Size(15, 14);
      this.clientSideCacheableCheckBox.TabIndex = 33;
      this.clientSideCacheableCheckBox.UseVisualStyleBackColor = true;
      // 
      // validLabel1
      // 
      this.validLabel1.AutoSize = true;
      this.validLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.validLabel1.Location = new System.Drawing.Point(3, 391);
      this.validLabel1.Name = "validLabel1";
      this.validLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.validLabel1.Size = new System.Drawing.Size(194, 23);
      this.validLabel1.TabIndex = 34;
      this.validLabel1.Text = "{res:fenladex_valid}";
      // 
      // validCheckBox
      // 
      this.validCheckBox.AutoCheck = false;
      this.validCheckBox.AutoSize = true;
      this.validCheckBox.Location = new System.Drawing.Point(203, 394);
      this.validCheckBox.Name = "validCheckBox";
      this.validCheckBox.Size = new System.Drawing.Size(15, 14);
      this.validCheckBox.TabIndex = 35;
      this.validCheckBox.UseVisualStyleBackColor = true;
      // 
      // isPartitionSpecificCheckBox
      // 
      this.isPartitionSpecificCheckBox.AutoCheck = false;
      this.isPartitionSpecificCheckBox.AutoSize = true;
      this.isPartitionSpecificCheckBox.Location = new System.Drawing.Point(203, 256);
      this.isPartitionSpecificCheckBox.Name = "isPartitionSpecificCheckBox";
      this.isPartitionSpecificCheckBox.Size = new System.Drawing.Size(15, 14);
      this.isPartitionSpecificCheckBox.TabIndex = 23;
      this.isPartitionSpecificCheckBox.UseVisualStyleBackColor = true;
      // 
      // canSelectCheckBox
      // 
      this.canSelectCheckBox.AutoCheck = false;
      this.canSelectCheckBox.AutoSize = true;
      this.canSelectCheckBox.Location = new System.Drawing.Point(203, 279);
      this.canSelectCheckBox.Name = "canSelectCheckBox";
      this.canSelectCheckBox.Size = new System.Drawing.Size(15, 14);
      this.canSelectCheckBox.TabIndex = 25;
      this.canSelectCheckBox.UseVisualStyleBackColor = true;
      // 
      // canInsertCheckBox
      // 
      this.canInsertCheckBox.AutoCheck = false;
      this.canInsertCheckBox.AutoSize = true;
      this.canInsertCheckBox.Location = new System.Drawing.Point(203, 302);
      this.canInsertCheckBox.Name = "canInsertCheckBox";
      this.canInsertCheckBox.Size = new System.Drawing.Size(15, 14);
      this.canInsertCheckBox.TabIndex = 27;
      this.canInsertCheckBox.UseVisualStyleBackColor = true;
      // 
      // canUpdateCheckBox
      // 
      this.canUpdateCheckBox.AutoCheck = false;
      this.canUpdateCheckBox.AutoSize = true;
      this.canUpdateCheckBox.Location = new System.Drawing.Point(203, 325);
      this.canUpdateCheckBox.Name = "canUpdateCheckBox";
      this.canUpdateCheckBox.Size = new System.Drawing.Size(15, 14);
      this.canUpdateCheckBox.TabIndex = 29;
      this.canUpdateCheckBox.UseVisualStyleBackColor = true;
      // 
      // canDeleteCheckBox
      // 
      this.canDeleteCheckBox.AutoCheck = false;
      this.canDeleteCheckBox.AutoSize = true;
      this.canDeleteCheckBox.Location = new System.Drawing.Point(203, 348);
      this.canDeleteCheckBox.Name = "canDeleteCheckBox";
      this.canDeleteCheckBox.Size = new System.Drawing.Size(15, 14);
      this.canDeleteCheckBox.TabIndex = 31;
      this.canDeleteCheckBox.UseVisualStyleBackColor = true;
      // 
      // canDeleteLabel1
      // 
      this.canDeleteLabel1.AutoSize = true;
      this.canDeleteLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.canDeleteLabel1.Location = new System.Drawing.Point(3, 345);
      this.canDeleteLabel1.Name = "canDeleteLabel1";
      this.canDeleteLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.canDeleteLabel1.Size = new System.Drawing.Size(194, 23);
      this.canDeleteLabel1.TabIndex = 30;
      this.canDeleteLabel1.Text = "{res:fenladex_can_delete}";
      // 
      // descriptionLabel
      // 
      this.descriptionLabel.AutoSize = true;
      this.descriptionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.descriptionLabel.Location = new System.Drawing.Point(203, 138);
      this.descriptionLabel.Name = "descriptionLabel";
      this.descriptionLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.descriptionLabel.Size = new System.Drawing.Size(394, 23);
      this.descriptionLabel.TabIndex = 13;
      this.descriptionLabel.Text = "-";
      // 
      // documentationLabel
      // 
      this.documentationLabel.AutoSize = true;
      this.documentationLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.documentationLabel.Location = new System.Drawing.Point(203, 230);
      this.documentationLabel.Name = "documentationLabel";
      this.documentationLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.documentationLabel.Size = new System.Drawing.Size(394, 23);
      this.documentationLabel.TabIndex = 21;
      this.documentationLabel.Text = "-";
      // 
      // fullQualifiedNameLabel
      // 
      this.fullQualifiedNameLabel.AutoSize = true;
      this.fullQualifiedNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.fullQualifiedNameLabel.Location = new System.Drawing.Point(203, 69);
      this.fullQualifiedNameLabel.Name = "fullQualifiedNameLabel";
      this.fullQualifiedNameLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.fullQualifiedNameLabel.Size = new System.Drawing.Size(394, 23);
      this.fullQualifiedNameLabel.TabIndex = 7;
      this.fullQualifiedNameLabel.Text = "-";
      // 
      // labelPluralLabel
      // 
      this.labelPluralLabel.AutoSize = true;
      this.labelPluralLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelPluralLabel.Location = new System.Drawing.Point(203, 207);
      this.labelPluralLabel.Name = "labelPluralLabel";
      this.labelPluralLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.labelPluralLabel.Size = new System.Drawing.Size(394, 23);
      this.labelPluralLabel.TabIndex = 19;
      this.labelPluralLabel.Text = "-";
      // 
      // labelSingularLabel
      // 
      this.labelSingularLabel.AutoSize = true;
      this.labelSingularLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelSingularLabel.Location = new System.Drawing.Point(203, 184);
      this.labelSingularLabel.Name = "labelSingularLabel";
      this.labelSingularLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.labelSingularLabel.Size = new System.Drawing.Size(394, 23);
      this.labelSingularLabel.TabIndex = 17;
      this.labelSingularLabel.Text = "-";
      // 
      // exampleLabel
      // 
      this.exampleLabel.AutoSize = true;
      this.exampleLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.exampleLabel.Location = new System.Drawing.Point(203, 161);
      this.exampleLabel.Name = "exampleLabel";
      this.exampleLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.exampleLabel.Size = new System.Drawing.Size(394, 23);
      this.exampleLabel.TabIndex = 15;
      this.exampleLabel.Text = "-";
      // 
      // primaryKeyFieldLabel
      // 
      this.primaryKeyFieldLabel.AutoSize = true;
      this.primaryKeyFieldLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.primaryKeyFieldLabel.Location = new System.Drawing.Point(203, 115);
      this.primaryKeyFieldLabel.Name = "primaryKeyFieldLabel";
      this.primaryKeyFieldLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.primaryKeyFieldLabel.Size = new System.Drawing.Size(394, 23);
      this.primaryKeyFieldLabel.TabIndex = 11;
      this.primaryKeyFieldLabel.Text = "-";
      // 
      // callSafeNameLabel
      // 
      this.callSafeNameLabel.AutoSize = true;
      this.callSafeNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.callSafeNameLabel.Location = new System.Drawing.Point(203, 46);
      this.callSafeNameLabel.Name = "callSafeNameLabel";
      this.callSafeNameLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.callSafeNameLabel.Size = new System.Drawing.Size(394, 23);
      this.callSafeNameLabel.TabIndex = 5;
      this.callSafeNameLabel.Text = "-";
      // 
      // shortNameLabel
      // 
      this.shortNameLabel.AutoSize = true;
      this.shortNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.shortNameLabel.Location = new System.Drawing.Point(203, 23);
      this.shortNameLabel.Name = "shortNameLabel";
      this.shortNameLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.shortNameLabel.Size = new System.Drawing.Size(394, 23);
      this.shortNameLabel.TabIndex = 3;
      this.shortNameLabel.Text = "-";
      // 
      // nameLabel
      // 
      this.nameLabel.AutoSize = true;
      this.nameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.nameLabel.Location = new System.Drawing.Point(203, 0);
      this.nameLabel.Name = "nameLabel";
      this.nameLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.nameLabel.Size = new System.Drawing.Size(394, 23);
      this.nameLabel.TabIndex = 1;
      this.nameLabel.Text = "-";
      // 
      // DescribeTableOrView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.AutoScrollMinSize = new System.Drawing.Size(600, 600);
      this.Controls.Add(this.tableLayoutPanel1);
      this.Name = "DescribeTableOrView";
      this.Size = new System.Drawing.Size(600, 600);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private AdvancedTextBoxReadOnly documentationLabel;
    private AdvancedTextBoxReadOnly fullQualifiedNameLabel;
    private AdvancedTextBoxReadOnly labelPluralLabel;
    private AdvancedTextBoxReadOnly labelSingularLabel;
    private AdvancedTextBoxReadOnly descriptionLabel;
    private AdvancedLabel fullQualifiedNameLabel1;
    private AdvancedTextBoxReadOnly callSafeNameLabel;
    private AdvancedLabel callSafeNameLabel1;
    private AdvancedLabel descriptionLabel1;
    private AdvancedLabel labelSingularValue;
    private AdvancedLabel labelPluralValue;
    private AdvancedLabel objectTypeLabel1;
    private AdvancedLabel documentationValue;
    private AdvancedLabel nameLabel1;
    private System.Windows.Forms.CheckBox canSelectCheckBox;
    private AdvancedLabel canSelectLabel1;
    private System.Windows.Forms.CheckBox canInsertCheckBox;
    private AdvancedLabel canInsertLabel1;
    private System.Windows.Forms.CheckBox canUpdateCheckBox;
    private AdvancedLabel canUpdateLabel1;
    private AdvancedLabel objectTypeLabel;
    private AdvancedTextBoxReadOnly exampleLabel;
    private AdvancedLabel exampleLabel1;
    private AdvancedTextBoxReadOnly primaryKeyFieldLabel;
    private AdvancedLabel primaryKeyFieldLabel1;
    private System.Windows.Forms.CheckBox isPartitionSpecificCheckBox;
    private AdvancedLabel isPartitionSpecificLabel1;
    private System.Windows.Forms.CheckBox canDeleteCheckBox;
    private AdvancedLabel canDeleteLabel1;
    private AdvancedTextBoxReadOnly shortNameLabel;
    private AdvancedLabel shortNameLabel1;
    private AdvancedTextBoxReadOnly nameLabel;
    private AdvancedLabel clientSideCacheableLabel1;
    private System.Windows.Forms.CheckBox clientSideCacheableCheckBox;
    private AdvancedLabel validLabel1;
    private System.Windows.Forms.CheckBox validCheckBox;
  }
}
