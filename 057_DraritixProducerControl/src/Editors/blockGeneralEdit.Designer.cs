using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control.Editors
{
  partial class BlockGeneralEdit
  {
    /// <summary>
    /// Initialize component.
    /// </summary>
    private void InitializeComponent()
    {
      this.blk_codeLabel = new AdvancedLabel();
      this.blk_active_flagLabel = new AdvancedLabel();
      this.blk_named_range_dataLabel = new AdvancedLabel();
      this.blk_named_range_borderLabel = new AdvancedLabel();
      this.blk_commentLabel = new AdvancedLabel();
      this.blk_label_singularLabel = new AdvancedLabel();
      this.blk_label_pluralLabel = new AdvancedLabel();
      this.tableLayoutPanel1 = new TableLayoutPanel();
      this.orientationAndSizeControl = new OrientationAndSizeControl();
      this.blk_codeTextBox = new AdvancedTextBox();
      this.blockObjectBindingSource = new BindingSource(this.components);
      this.orientationAndSizeLabel = new AdvancedLabel();
      this.blk_commentInformationButton = new InformationButton();
      this.blk_codeInformationButton = new InformationButton();
      this.blk_commentTextBox = new RichTextBox();
      this.blk_named_range_borderInformationButton = new InformationButton();
      this.accessControlLabel = new AdvancedLabel();
      this.blk_allow_delete_flagCheckBox = new CheckBox();
      this.blk_allow_delete_informationbutton = new InformationButton();
      this.blk_named_rangeInformationButton = new InformationButton();
      this.blk_allow_update_informationbutton = new InformationButton();
      this.blk_allow_update_flagCheckBox = new CheckBox();
      this.blk_active_flagCheckBox = new CheckBox();
      this.blk_allow_insert_flagCheckBox = new CheckBox();
      this.blk_allow_insert_informationbutton = new InformationButton();
      this.blk_named_range_dataTextBox = new AdvancedTextBox();
      this.blk_named_range_borderTextBox = new AdvancedTextBox();
      this.blk_label_pluralInformationButton = new InformationButton();
      this.blk_label_singularTextBox = new AdvancedTextBox();
      this.blk_label_singularInformationButton = new InformationButton();
      this.blk_label_pluralTextBox = new AdvancedTextBox();
      this.tableLayoutPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.blockObjectBindingSource)).BeginInit();
      this.SuspendLayout();
      // 
      // blk_codeLabel
      // 
      this.blk_codeLabel.AutoSize = true;
      this.blk_codeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.blk_codeLabel.Location = new System.Drawing.Point(8, 5);
      this.blk_codeLabel.Name = "blk_codeLabel";
      this.blk_codeLabel.Padding = new Padding(0, 4, 0, 0);
      this.blk_codeLabel.Size = new System.Drawing.Size(101, 17);
      this.blk_codeLabel.TabIndex = 0;
      this.blk_codeLabel.Text = "{res:fenladex_code}";
      // 
      // blk_active_flagLabel
      // 
      this.blk_active_flagLabel.AutoSize = true;
      this.blk_active_flagLabel.Location = new System.Drawing.Point(8, 87);
      this.blk_active_flagLabel.Name = "blk_active_flagLabel";
      this.blk_active_flagLabel.Padding = new Padding(0, 4, 0, 0);
      this.blk_active_flagLabel.Size = new System.Drawing.Size(90, 17);
      this.blk_active_flagLabel.TabIndex = 9;
      this.blk_active_flagLabel.Text = "{res:fenladex_active}";
      // 
      // blk_named_range_dataLabel
      // 
      this.blk_named_range_dataLabel.AutoSize = true;
      this.blk_named_range_dataLabel.Location = new System.Drawing.Point(8, 107);
      this.blk_named_range_dataLabel.Name = "blk_named_range_dataLabel";
      this.blk_named_range_dataLabel.Padding = new Padding(0, 4, 0, 0);
      this.blk_named_range_dataLabel.Size = new System.Drawing.Size(143, 30);
      this.blk_named_range_dataLabel.TabIndex = 11;
      this.blk_named_range_dataLabel.Text = "{res:fenladex_named_range_data}";
      // 
      // blk_named_range_borderLabel
      // 
      this.blk_named_range_borderLabel.AutoSize = true;
      this.blk_named_range_borderLabel.Location = new System.Drawing.Point(8, 137);
      this.blk_named_range_borderLabel.Name = "blk_named_range_borderLabel";
      this.blk_named_range_borderLabel.Padding = new Padding(0, 4, 0, 0);
      this.blk_named_range_borderLabel.Size = new System.Drawing.Size(143, 30);
      this.blk_named_range_borderLabel.TabIndex = 14;
      this.blk_named_range_borderLabel.Text = "{res:fenladex_named_range_border}";
      // 
      // blk_commentLabel
      // 
      this.blk_commentLabel.AutoSize = true;
      this.blk_commentLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.blk_commentLabel.Location = new System.Drawing.Point(8, 248);
      this.blk_commentLabel.Name = "blk_commentLabel";
      this.blk_commentLabel.Padding = new Padding(0, 4, 0, 0);
      this.blk_commentLabel.Size = new System.Drawing.Size(123, 17);
      this.blk_commentLabel.TabIndex = 21;
      this.blk_commentLabel.Text = "{res:fenladex_comment}";
      // 
      // blk_label_singularLabel
      // 
      this.blk_label_singularLabel.AutoSize = true;
      this.blk_label_singularLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.blk_label_singularLabel.Location = new System.Drawing.Point(8, 31);
      this.blk_label_singularLabel.Name = "blk_label_singularLabel";
      this.blk_label_singularLabel.Padding = new Padding(0, 4, 0, 0);
      this.blk_label_singularLabel.Size = new System.Drawing.Size(142, 30);
      this.blk_label_singularLabel.TabIndex = 3;
      this.blk_label_singularLabel.Text = "{res:fenladex_label_singular}";
      // 
      // blk_label_pluralLabel
      // 
      this.blk_label_pluralLabel.AutoSize = true;
      this.blk_label_pluralLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.blk_label_pluralLabel.Location = new System.Drawing.Point(8, 61);
      this.blk_label_pluralLabel.Name = "blk_label_pluralLabel";
      this.blk_label_pluralLabel.Padding = new Padding(0, 4, 0, 0);
      this.blk_label_pluralLabel.Size = new System.Drawing.Size(138, 17);
      this.blk_label_pluralLabel.TabIndex = 6;
      this.blk_label_pluralLabel.Text = "{res:fenladex_label_plural}";
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.AutoScroll = true;
      this.tableLayoutPanel1.ColumnCount = 3;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 22F));
      this.tableLayoutPanel1.Controls.Add(this.blk_codeLabel, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.orientationAndSizeControl, 1, 10);
      this.tableLayoutPanel1.Controls.Add(this.blk_codeTextBox, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.orientationAndSizeLabel, 0, 10);
      this.tableLayoutPanel1.Controls.Add(this.blk_commentInformationButton, 2, 9);
      this.tableLayoutPanel1.Controls.Add(this.blk_codeInformationButton, 2, 0);
      this.tableLayoutPanel1.Controls.Add(this.blk_commentTextBox, 1, 9);
      this.tableLayoutPanel1.Controls.Add(this.blk_named_range_borderInformationButton, 2, 5);
      this.tableLayoutPanel1.Controls.Add(this.blk_active_flagLabel, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.blk_commentLabel, 0, 9);
      this.tableLayoutPanel1.Controls.Add(this.accessControlLabel, 0, 6);
      this.tableLayoutPanel1.Controls.Add(this.blk_allow_delete_flagCheckBox, 1, 8);
      this.tableLayoutPanel1.Controls.Add(this.blk_allow_delete_informationbutton, 2, 8);
      this.tableLayoutPanel1.Controls.Add(this.blk_named_rangeInformationButton, 2, 4);
      this.tableLayoutPanel1.Controls.Add(this.blk_allow_update_flagCheckBox, 1, 7);
      this.tableLayoutPanel1.Controls.Add(this.blk_allow_update_informationbutton, 2, 7);
      this.tableLayoutPanel1.Controls.Add(this.blk_active_flagCheckBox, 1, 3);
      this.tableLayoutPanel1.Controls.Add(this.blk_allow_insert_flagCheckBox, 1, 6);
      this.tableLayoutPanel1.Controls.Add(this.blk_allow_insert_informationbutton, 2, 6);
      this.tableLayoutPanel1.Controls.Add(this.blk_named_range_dataLabel, 0, 4);
      this.tableLayoutPanel1.Controls.Add(this.blk_named_range_dataTextBox, 1, 4);
      this.tableLayoutPanel1.Controls.Add(this.blk_named_range_borderLabel, 0, 5);
      this.tableLayoutPanel1.Controls.Add(this.blk_named_range_borderTextBox, 1, 5);
      this.tableLayoutPanel1.Controls.Add(this.blk_label_pluralInformationButton, 2, 2);
      this.tableLayoutPanel1.Controls.Add(this.blk_label_singularTextBox, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.blk_label_singularInformationButton, 2, 1);
      this.tableLayoutPanel1.Controls.Add(this.blk_label_pluralTextBox, 1, 2);
      this.tableLayoutPanel1.Controls.Add(this.blk_label_singularLabel, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.blk_label_pluralLabel, 0, 2);
      this.tableLayoutPanel1.Dock = DockStyle.Fill;
      this.tableLayoutPanel1.Location = new Point(0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.Padding = new Padding(5, 5, 5, 5);
      this.tableLayoutPanel1.RowCount = 11;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.Size = new Size(655, 723);
      this.tableLayoutPanel1.TabIndex = 0;
      // 
      // orientationAndSizeControl
      // 
      this.orientationAndSizeControl.BorderStyle = BorderStyle.FixedSingle;
      this.orientationAndSizeControl.Dock = DockStyle.Fill;
      this.orientationAndSizeControl.Location = new Point(159, 408);
      this.orientationAndSizeControl.Margin = new Padding(4);
      this.orientationAndSizeControl.Name = "orientationAndSizeControl";
      this.orientationAndSizeControl.Size = new Size(465, 294);
      this.orientationAndSizeControl.TabIndex = 25;
      // 
      // blk_codeTextBox
      // 
      this.blk_codeTextBox.DataBindings.Add(new Binding("Text", this.blockObjectBindingSource, "blk_code", true, DataSourceUpdateMode.OnPropertyChanged));
      this.blk_codeTextBox.Dock = DockStyle.Fill;
      this.blk_codeTextBox.Location = new Point(158, 8);
      this.blk_codeTextBox.Name = "blk_codeTextBox";
      this.blk_codeTextBox.Size = new Size(467, 20);
      this.blk_codeTextBox.TabIndex = 1;
      // 
      // blockObjectBindingSource
      // 
      this.blockObjectBindingSource.DataSource = typeof(iea_blocks_v);
      // 
      // orientationAndSizeLabel
      // 
      this.orientationAndSizeLabel.AutoSize = true;
      this.orientationAndSizeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.orientationAndSizeLabel.Location = new Point(8, 404);
      this.orientationAndSizeLabel.Name = "orientationAndSizeLabel";
      this.orientationAndSizeLabel.Padding = new Padding(0, 4, 0, 0);
      this.orientationAndSizeLabel.Size = new Size(142, 30);
      this.orientationAndSizeLabel.TabIndex = 24;
      this.orientationAndSizeLabel.Text = "{res:fenladex_orientation_and_size}";
      // 
      // blk_commentInformationButton
      // 
      this.blk_commentInformationButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.blk_commentInformationButton.DeviatingImage = null;
      this.blk_commentInformationButton.InfoText = "{res:fenladex_blk_comment_tip}";
      this.blk_commentInformationButton.Location = new Point(632, 252);
      this.blk_commentInformationButton.Margin = new Padding(4);
      this.blk_commentInformationButton.MaximumSize = new System.Drawing.Size(15, 16);
      this.blk_commentInformationButton.MinimumSize = new System.Drawing.Size(15, 16);
      this.blk_commentInformationButton.Name = "blk_commentInformationButton";
      this.blk_commentInformationButton.Size = new Size(15, 16);
      this.blk_commentInformationButton.TabIndex = 23;
      this.blk_commentInformationButton.TabStop = false;
      // 
      // blk_codeInformationButton
      // 
      this.blk_codeInformationButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.blk_codeInformationButton.DeviatingImage = null;
      this.blk_codeInformationButton.InfoText = "{res:fenladex_blk_code_tip}";
      this.blk_codeInformationButton.Location = new Point(632, 9);
      this.blk_codeInformationButton.Margin = new Padding(4);
      this.blk_codeInformationButton.MaximumSize = new System.Drawing.Size(15, 16);
      this.blk_codeInformationButton.MinimumSize = new System.Drawing.Size(15, 16);
      this.blk_codeInformationButton.Name = "blk_codeInformationButton";
      this.blk_codeInformationButton.Size = new Size(15, 16);
      this.blk_codeInformationButton.TabIndex = 2;
      this.blk_codeInformationButton.TabStop = false;
      // 
      // blk_commentTextBox
      // 
      this.blk_commentTextBox.AutoWordSelection = true;
      this.blk_commentTextBox.DataBindings.Add(new Binding("Text", this.blockObjectBindingSource, "blk_comment", true, DataSourceUpdateMode.OnPropertyChanged));
      this.blk_commentTextBox.Dock = DockStyle.Fill;
      this.blk_commentTextBox.Location = new Point(158, 251);
      this.blk_commentTextBox.Name = "blk_commentTextBox";
      this.blk_commentTextBox.Size = new Size(467, 150);
      this.blk_commentTextBox.TabIndex = 22;
      this.blk_commentTextBox.Text = "";
      // 
      // blk_named_range_borderInformationButton
      // 
      this.blk_named_range_borderInformationButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.blk_named_range_borderInformationButton.DeviatingImage = null;
      this.blk_named_range_borderInformationButton.InfoText = "{res:fenladex_blk_named_range_border_tip}";
      this.blk_named_range_borderInformationButton.Location = new Point(632, 141);
      this.blk_named_range_borderInformationButton.Margin = new Padding(4);
      this.blk_named_range_borderInformationButton.MaximumSize = new System.Drawing.Size(15, 16);
      this.blk_named_range_borderInformationButton.MinimumSize = new System.Drawing.Size(15, 16);
      this.blk_named_range_borderInformationButton.Name = "blk_named_range_borderInformationButton";
      this.blk_named_range_borderInformationButton.Size = new Size(15, 16);
      this.blk_named_range_borderInformationButton.TabIndex = 16;
      this.blk_named_range_borderInformationButton.TabStop = false;
      // 
      // accessControlLabel
      // 
      this.accessControlLabel.AutoSize = true;
      this.accessControlLabel.Location = new Point(8, 167);
      this.accessControlLabel.Name = "accessControlLabel";
      this.accessControlLabel.Padding = new Padding(0, 4, 0, 0);
      this.accessControlLabel.Size = new Size(133, 17);
      this.accessControlLabel.TabIndex = 17;
      this.accessControlLabel.Text = "{res:fenladex_access_control}";
      // 
      // blk_allow_delete_flagCheckBox
      // 
      this.blk_allow_delete_flagCheckBox.AutoSize = true;
      this.blk_allow_delete_flagCheckBox.DataBindings.Add(new Binding("CheckState", this.blockObjectBindingSource, "blk_allow_delete_flag", true, DataSourceUpdateMode.OnPropertyChanged));
      this.blk_allow_delete_flagCheckBox.Location = new Point(158, 224);
      this.blk_allow_delete_flagCheckBox.Name = "blk_allow_delete_flagCheckBox";
      this.blk_allow_delete_flagCheckBox.Padding = new Padding(0, 4, 0, 0);
      this.blk_allow_delete_flagCheckBox.Size = new Size(109, 21);
      this.blk_allow_delete_flagCheckBox.TabIndex = 20;
      this.blk_allow_delete_flagCheckBox.Text = "{res:fenladex_delete}";
      this.blk_allow_delete_flagCheckBox.UseVisualStyleBackColor = true;
      // 
      // blk_allow_delete_informationbutton
      // 
      this.blk_allow_delete_informationbutton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.blk_allow_delete_informationbutton.DeviatingImage = null;
      this.blk_allow_delete_informationbutton.InfoText = "{res:fenladex_blk_allow_delete_tip}";
      this.blk_allow_delete_informationbutton.Location = new Point(632, 225);
      this.blk_allow_delete_informationbutton.Margin = new Padding(4);
      this.blk_allow_delete_informationbutton.MaximumSize = new System.Drawing.Size(15, 16);
      this.blk_allow_delete_informationbutton.MinimumSize = new System.Drawing.Size(15, 16);
      this.blk_allow_delete_informationbutton.Name = "blk_allow_delete_informationbutton";
      this.blk_allow_delete_informationbutton.Size = new Size(15, 16);
      this.blk_allow_delete_informationbutton.TabIndex = 13;
      this.blk_allow_delete_informationbutton.TabStop = false;
      // 
      // blk_named_rangeInformationButton
      // 
      this.blk_named_rangeInformationButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.blk_named_rangeInformationButton.DeviatingImage = null;
      this.blk_named_rangeInformationButton.InfoText = "{res:fenladex_blk_named_range_data_tip}";
      this.blk_named_rangeInformationButton.Location = new Point(632, 111);
      this.blk_named_rangeInformationButton.Margin = new Padding(4);
      this.blk_named_rangeInformationButton.MaximumSize = new System.Drawing.Size(15, 16);
      this.blk_named_rangeInformationButton.MinimumSize = new System.Drawing.Size(15, 16);
      this.blk_named_rangeInformationButton.Name = "blk_named_rangeInformationButton";
      this.blk_named_rangeInformationButton.Size = new Size(15, 16);
      this.blk_named_rangeInformationButton.TabIndex = 13;
      this.blk_named_rangeInformationButton.TabStop = false;
      // 
      // blk_allow_update_informationbutton
      // 
      this.blk_allow_update_informationbutton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.blk_allow_update_informationbutton.DeviatingImage = null;
      this.blk_allow_update_informationbutton.InfoText = "{res:fenladex_blk_allow_update_tip}";
      this.blk_allow_update_informationbutton.Location = new Point(632, 198);
      this.blk_allow_update_informationbutton.Margin = new Padding(4);
      this.blk_allow_update_informationbutton.MaximumSize = new System.Drawing.Size(15, 16);
      this.blk_allow_update_informationbutton.MinimumSize = new System.Drawing.Size(15, 16);
      this.blk_allow_update_informationbutton.Name = "blk_allow_update_informationbutton";
      this.blk_allow_update_informationbutton.Size = new Size(15, 16);
      this.blk_allow_update_informationbutton.TabIndex = 13;
      this.blk_allow_update_informationbutton.TabStop = false;
      // 
      // blk_allow_update_flagCheckBox
      // 
      this.blk_allow_update_flagCheckBox.AutoSize = true;
      this.blk_allow_update_flagCheckBox.DataBindings.Add(new Binding("CheckState", this.blockObjectBindingSource, "blk_allow_update_flag", true, DataSourceUpdateMode.OnPropertyChanged));
      this.blk_allow_update_flagCheckBox.Location = new Point(158, 197);
      this.blk_allow_update_flagCheckBox.Name = "blk_allow_update_flagCheckBox";
      this.blk_allow_update_flagCheckBox.Padding = new Padding(0, 4, 0, 0);
      this.blk_allow_update_flagCheckBox.Size = new Size(113, 21);
      this.blk_allow_update_flagCheckBox.TabIndex = 19;
      this.blk_allow_update_flagCheckBox.Text = "{res:fenladex_update}";
      this.blk_allow_update_flagCheckBox.UseVisualStyleBackColor = true;
      // 
      // blk_active_flagCheckBox
      // 
      this.blk_active_flagCheckBox.AutoSize = true;
      this.blk_active_flagCheckBox.DataBindings.Add(new Binding("CheckState", this.blockObjectBindingSource, "blk_active_flag", true, DataSourceUpdateMode.OnPropertyChanged));
      this.blk_active_flagCheckBox.Location = new Point(158, 90);
      this.blk_active_flagCheckBox.Name = "blk_active_flagCheckBox";
      this.blk_active_flagCheckBox.Size = new Size(15, 14);
      this.blk_active_flagCheckBox.TabIndex = 10;
      this.blk_active_flagCheckBox.UseVisualStyleBackColor = true;
      // 
      // blk_allow_insert_flagCheckBox
      // 
      this.blk_allow_insert_flagCheckBox.AutoSize = true;
      this.blk_allow_insert_flagCheckBox.DataBindings.Add(new Binding("CheckState", this.blockObjectBindingSource, "blk_allow_insert_flag", true, DataSourceUpdateMode.OnPropertyChanged));
      this.blk_allow_insert_flagCheckBox.Location = new Point(158, 170);
      this.blk_allow_insert_flagCheckBox.Name = "blk_allow_insert_flagCheckBox";
      this.blk_allow_insert_flagCheckBox.Padding = new Padding(0, 4, 0, 0);
      this.blk_allow_insert_flagCheckBox.Size = new Size(105, 21);
      this.blk_allow_insert_flagCheckBox.TabIndex = 18;
      this.blk_allow_insert_flagCheckBox.Text = "{res:fenladex_insert}";
      this.blk_allow_insert_flagCheckBox.UseVisualStyleBackColor = true;
      // 
      // blk_allow_insert_informationbutton
      // 
      this.blk_allow_insert_informationbutton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.blk_allow_insert_informationbutton.DeviatingImage = null;
      this.blk_allow_insert_informationbutton.InfoText = "{res:fenladex_blk_allow_insert_tip}";
      this.blk_allow_insert_informationbutton.Location = new Point(632, 171);
      this.blk_allow_insert_informationbutton.Margin = new Padding(4);
      this.blk_allow_insert_informationbutton.MaximumSize = new System.Drawing.Size(15, 16);
      this.blk_allow_insert_informationbutton.MinimumSize = new System.Drawing.Size(15, 16);
      this.blk_allow_insert_informationbutton.Name = "blk_allow_insert_informationbutton";
      this.blk_allow_insert_informationbutton.Size = new Size(15, 16);
      this.blk_allow_insert_informationbutton.TabIndex = 13;
      this.blk_allow_insert_informationbutton.TabStop = false;
      // 
      // blk_named_range_dataTextBox
      // 
      this.blk_named_range_dataTextBox.DataBindings.Add(new Binding("Text", this.blockObjectBindingSource, "blk_named_range_data", true, DataSourceUpdateMode.OnPropertyChanged));
      this.blk_named_range_dataTextBox.Dock = DockStyle.Fill;
      this.blk_named_range_dataTextBox.Location = new Point(158, 110);
      this.blk_named_range_dataTextBox.Name = "blk_named_range_dataTextBox";
      this.blk_named_range_dataTextBox.Size = new Size(467, 20);
      this.blk_named_range_dataTextBox.TabIndex = 12;
      // 
      // blk_named_range_borderTextBox
      // 
      this.blk_named_range_borderTextBox.DataBindings.Add(new Binding("Text", this.blockObjectBindingSource, "blk_named_range_border", true, DataSourceUpdateMode.OnPropertyChanged));
      this.blk_named_range_borderTextBox.Dock = DockStyle.Fill;
      this.blk_named_range_borderTextBox.Location = new Point(158, 140);
      this.blk_named_range_borderTextBox.Name = "blk_named_range_borderTextBox";
      this.blk_named_range_borderTextBox.Size = new Size(467, 20);
      this.blk_named_range_borderTextBox.TabIndex = 15;
      // 
      // blk_label_pluralInformationButton
      // 
      this.blk_label_pluralInformationButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.blk_label_pluralInformationButton.DeviatingImage = null;
      this.blk_label_pluralInformationButton.InfoText = "{res:fenladex_blk_label_plural_tip}";
      this.blk_label_pluralInformationButton.Location = new Point(632, 65);
      this.blk_label_pluralInformationButton.Margin = new Padding(4);
      this.blk_label_pluralInformationButton.MaximumSize = new System.Drawing.Size(16, 16);
      this.blk_label_pluralInformationButton.MinimumSize = new System.Drawing.Size(16, 16);
      this.blk_label_pluralInformationButton.Name = "blk_label_pluralInformationButton";
      this.blk_label_pluralInformationButton.Size = new Size(16, 16);
      this.blk_label_pluralInformationButton.TabIndex = 8;
      this.blk_label_pluralInformationButton.TabStop = false;
      // 
      // blk_label_singularTextBox
      // 
      this.blk_label_singularTextBox.DataBindings.Add(new Binding("Text", this.blockObjectBindingSource, "blk_label_singular", true, DataSourceUpdateMode.OnPropertyChanged));
      this.blk_label_singularTextBox.Dock = DockStyle.Fill;
      this.blk_label_singularTextBox.Location = new Point(158, 34);
      this.blk_label_singularTextBox.Name = "blk_label_singularTextBox";
      this.blk_label_singularTextBox.Size = new Size(467, 20);
      this.blk_label_singularTextBox.TabIndex = 4;
      // 
      // blk_label_singularInformationButton
      // 
      this.blk_label_singularInformationButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.blk_label_singularInformationButton.DeviatingImage = null;
      this.blk_label_singularInformationButton.InfoText = "{res:fenladex_blk_label_singular_tip}";
      this.blk_label_singularInformationButton.Location = new Point(632, 35);
      this.blk_label_singularInformationButton.Margin = new Padding(4);
      this.blk_label_singularInformationButton.MaximumSize = new System.Drawing.Size(16, 16);
      this.blk_label_singularInformationButton.MinimumSize = new System.Drawing.Size(16, 16);
      this.blk_label_singularInformationButton.Name = "blk_label_singularInformationButton";
      this.blk_label_singularInformationButton.Size = new Size(16, 16);
      this.blk_label_singularInformationButton.TabIndex = 5;
      this.blk_label_singularInformationButton.TabStop = false;
      // 
      // blk_label_pluralTextBox
      // 
      this.blk_label_pluralTextBox.DataBindings.Add(new Binding("Text", this.blockObjectBindingSource, "blk_label_plural", true, DataSourceUpdateMode.OnPropertyChanged));
      this.blk_label_pluralTextBox.Dock = DockStyle.Fill;
      this.blk_label_pluralTextBox.Location = new Point(158, 64);
      this.blk_label_pluralTextBox.Name = "blk_label_pluralTextBox";
      this.blk_label_pluralTextBox.Size = new Size(467, 20);
      this.blk_label_pluralTextBox.TabIndex = 7;
      // 
      // BlockGeneralEdit
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.AutoScrollMinSize = new Size(700, 600);
      this.Controls.Add(this.tableLayoutPanel1);
      this.Name = "BlockGeneralEdit";
      this.Size = new Size(655, 723);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.blockObjectBindingSource)).EndInit();
      this.ResumeLayout(false);

    }
  }
}
