using System.Drawing;
using System.Windows.Forms;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control.Editors
{
  partial class ModelParameterEdit
  {
    private void InitializeComponent()
    {
      this.iea_parameters_vBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.prr_descriptionTextBox = new AdvancedTextBox();
      this.prr_valueTextBox = new AdvancedTextBox();
      this.prr_descriptionInformationButton = new InformationButton();
      this.prr_valueInformationButton = new InformationButton();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.prr_codeTextBox = new AdvancedTextBox();
      this.prr_codeInformationButton = new InformationButton();
      this.prr_list_sourceComboBox = new System.Windows.Forms.ComboBox();
      this.prr_list_code_fieldTextBox = new AdvancedTextBox();
      this.prr_list_value_fieldTextBox = new AdvancedTextBox();
      this.prr_list_sort_expressionTextBox = new AdvancedTextBox();
      this.prr_list_sourceInformationButton = new InformationButton();
      this.prr_list_code_fieldInformationButton = new InformationButton();
      this.prr_list_value_fieldInformationButton = new InformationButton();
      this.prr_list_sort_expressionInformationButton = new InformationButton();
      this.prr_display_flagCheckBox = new System.Windows.Forms.CheckBox();
      this.prr_display_flagInformationButton = new InformationButton();
      this.prr_sorting_orderNumericUpDown = new NullableNumericUpDown();
      this.prr_sorting_orderInformationButton = new InformationButton();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.showFactsButton = new System.Windows.Forms.Button();
      this.copyQueryButton = new System.Windows.Forms.Button();
      this.prr_list_where_clauseTextBox = new AdvancedTextBox();
      this.prr_list_where_clauseInformationButton = new InformationButton();
      AdvancedLabel prr_descriptionLabel = new AdvancedLabel();
      AdvancedLabel prr_valueLabel = new AdvancedLabel();
      AdvancedLabel prr_list_sourceLabel = new AdvancedLabel();
      AdvancedLabel prr_list_code_fieldLabel = new AdvancedLabel();
      AdvancedLabel prr_list_value_fieldLabel = new AdvancedLabel();
      AdvancedLabel prr_list_sort_expressionLabel = new AdvancedLabel();
      AdvancedLabel prr_display_flagLabel = new AdvancedLabel();
      AdvancedLabel prr_codeLabel = new AdvancedLabel();
      AdvancedLabel prr_sorting_orderLabel = new AdvancedLabel();
      AdvancedLabel prr_list_where_clauseLabel = new AdvancedLabel();
      ((System.ComponentModel.ISupportInitialize)(this.iea_parameters_vBindingSource)).BeginInit();
      this.tableLayoutPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.prr_sorting_orderNumericUpDown)).BeginInit();
      this.flowLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // prr_descriptionLabel
      // 
      prr_descriptionLabel.AutoSize = true;
      prr_descriptionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      prr_descriptionLabel.Location = new System.Drawing.Point(2, 28);
      prr_descriptionLabel.Margin = new System.Windows.Forms.Padding(2, 4, 2, 0);
      prr_descriptionLabel.Name = "prr_descriptionLabel";
      prr_descriptionLabel.Size = new System.Drawing.Size(135, 13);
      prr_descriptionLabel.TabIndex = 3;
      prr_descriptionLabel.Text = "{res:fenladex_description}";
      // 
      // prr_valueLabel
      // 
      prr_valueLabel.AutoSize = true;
      prr_valueLabel.Location = new System.Drawing.Point(2, 345);
      prr_valueLabel.Margin = new System.Windows.Forms.Padding(2, 4, 2, 0);
      prr_valueLabel.Name = "prr_valueLabel";
      prr_valueLabel.Size = new System.Drawing.Size(125, 13);
      prr_valueLabel.TabIndex = 12;
      prr_valueLabel.Text = "{res:fenladex_default_value}";
      // 
      // prr_list_sourceLabel
      // 
      prr_list_sourceLabel.AutoSize = true;
      prr_list_sourceLabel.Location = new System.Drawing.Point(2, 412);
      prr_list_sourceLabel.Margin = new System.Windows.Forms.Padding(2, 4, 2, 0);
      prr_list_sourceLabel.Name = "prr_list_sourceLabel";
      prr_list_sourceLabel.Size = new System.Drawing.Size(111, 13);
      prr_list_sourceLabel.TabIndex = 15;
      prr_list_sourceLabel.Text = "{res:fenladex_list_source}";
      // 
      // prr_list_code_fieldLabel
      // 
      prr_list_code_fieldLabel.AutoSize = true;
      prr_list_code_fieldLabel.Location = new System.Drawing.Point(2, 436);
      prr_list_code_fieldLabel.Margin = new System.Windows.Forms.Padding(2, 4, 2, 0);
      prr_list_code_fieldLabel.Name = "prr_list_code_fieldLabel";
      prr_list_code_fieldLabel.Size = new System.Drawing.Size(128, 13);
      prr_list_code_fieldLabel.TabIndex = 18;
      prr_list_code_fieldLabel.Text = "{res:fenladex_list_code_field}";
      // 
      // prr_list_value_fieldLabel
      // 
      prr_list_value_fieldLabel.AutoSize = true;
      prr_list_value_fieldLabel.Location = new System.Drawing.Point(2, 460);
      prr_list_value_fieldLabel.Margin = new System.Windows.Forms.Padding(2, 4, 2, 0);
      prr_list_value_fieldLabel.Name = "prr_list_value_fieldLabel";
      prr_list_value_fieldLabel.Size = new System.Drawing.Size(130, 13);
      prr_list_value_fieldLabel.TabIndex = 21;
      prr_list_value_fieldLabel.Text = "{res:fenladex_list_value_field}";
      // 
      // prr_list_sort_expressionLabel
      // 
      prr_list_sort_expressionLabel.AutoSize = true;
      prr_list_sort_expressionLabel.Location = new System.Drawing.Point(2, 551);
      prr_list_sort_expressionLabel.Margin = new System.Windows.Forms.Padding(2, 4, 2, 0);
      prr_list_sort_expressionLabel.Name = "prr_list_sort_expressionLabel";
      prr_list_sort_expressionLabel.Size = new System.Drawing.Size(142, 26);
      prr_list_sort_expressionLabel.TabIndex = 27;
      prr_list_sort_expressionLabel.Text = "{res:fenladex_list_sort_expression}";
      // 
      // prr_display_flagLabel
      // 
      prr_display_flagLabel.AutoSize = true;
      prr_display_flagLabel.Location = new System.Drawing.Point(2, 297);
      prr_display_flagLabel.Margin = new System.Windows.Forms.Padding(2, 4, 2, 0);
      prr_display_flagLabel.Name = "prr_display_flagLabel";
      prr_display_flagLabel.Size = new System.Drawing.Size(116, 13);
      prr_display_flagLabel.TabIndex = 6;
      prr_display_flagLabel.Text = "{res:fenladex_display_flag}";
      // 
      // prr_codeLabel
      // 
      prr_codeLabel.AutoSize = true;
      prr_codeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      prr_codeLabel.Location = new System.Drawing.Point(2, 4);
      prr_codeLabel.Margin = new System.Windows.Forms.Padding(2, 4, 2, 0);
      prr_codeLabel.Name = "prr_codeLabel";
      prr_codeLabel.Size = new System.Drawing.Size(101, 13);
      prr_codeLabel.TabIndex = 0;
      prr_codeLabel.Text = "{res:fenladex_code}";
      // 
      // prr_sorting_orderLabel
      // 
      prr_sorting_orderLabel.AutoSize = true;
      prr_sorting_orderLabel.Location = new System.Drawing.Point(2, 321);
      prr_sorting_orderLabel.Margin = new System.Windows.Forms.Padding(2, 4, 2, 0);
      prr_sorting_orderLabel.Name = "prr_sorting_orderLabel";
      prr_sorting_orderLabel.Size = new System.Drawing.Size(122, 13);
      prr_sorting_orderLabel.TabIndex = 9;
      prr_sorting_orderLabel.Text = "{res:fenladex_sorting_order}";
      // 
      // iea_parameters_vBindingSource
      // 
      this.iea_parameters_vBindingSource.DataSource = typeof(iea_parameters_v);
      // 
      // prr_descriptionTextBox
      // 
      this.prr_descriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.prr_descriptionTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_parameters_vBindingSource, "prr_description", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.prr_descriptionTextBox.Location = new System.Drawing.Point(153, 27);
      this.prr_descriptionTextBox.Multiline = true;
      this.prr_descriptionTextBox.Name = "prr_descriptionTextBox";
      this.prr_descriptionTextBox.Size = new System.Drawing.Size(554, 263);
      this.prr_descriptionTextBox.TabIndex = 4;
      // 
      // prr_valueTextBox
      // 
      this.prr_valueTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.prr_valueTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_parameters_vBindingSource, "prr_default_value", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.prr_valueTextBox.Location = new System.Drawing.Point(153, 344);
      this.prr_valueTextBox.Multiline = true;
      this.prr_valueTextBox.Name = "prr_valueTextBox";
      this.prr_valueTextBox.Size = new System.Drawing.Size(554, 61);
      this.prr_valueTextBox.TabIndex = 13;
      // 
      // prr_descriptionInformationButton
      // 
      this.prr_descriptionInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.prr_descriptionInformationButton.InfoText = "{res:fenladex_control_prr_description_tip}";
      this.prr_descriptionInformationButton.Location = new System.Drawing.Point(714, 28);
      this.prr_descriptionInformationButton.Margin = new System.Windows.Forms.Padding(4);
      this.prr_descriptionInformationButton.Name = "prr_descriptionInformationButton";
      this.prr_descriptionInformationButton.Size = new System.Drawing.Size(20, 20);
      this.prr_descriptionInformationButton.TabIndex = 5;
      this.prr_descriptionInformationButton.TabStop = false;
      // 
      // prr_valueInformationButton
      // 
      this.prr_valueInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.prr_valueInformationButton.InfoText = "{res:fenladex_control_prr_value_tip}";
      this.prr_valueInformationButton.Location = new System.Drawing.Point(714, 345);
      this.prr_valueInformationButton.Margin = new System.Windows.Forms.Padding(4);
      this.prr_valueInformationButton.Name = "prr_valueInformationButton";
      this.prr_valueInformationButton.Size = new System.Drawing.Size(20, 20);
      this.prr_valueInformationButton.TabIndex = 14;
      this.prr_valueInformationButton.TabStop = false;
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.AutoScroll = true;
      this.tableLayoutPanel1.ColumnCount = 3;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 22F));
      this.tableLayoutPanel1.Controls.Add(prr_codeLabel, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.prr_descriptionInformationButton, 2, 1);
      this.tableLayoutPanel1.Controls.Add(this.prr_codeTextBox, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.prr_codeInformationButton, 2, 0);
      this.tableLayoutPanel1.Controls.Add(prr_descriptionLabel, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.prr_descriptionTextBox, 1, 1);
      this.tableLayoutPanel1.Controls.Add(prr_list_sourceLabel, 0, 5);
      this.tableLayoutPanel1.Controls.Add(prr_list_code_fieldLabel, 0, 6);
      this.tableLayoutPanel1.Controls.Add(prr_list_value_fieldLabel, 0, 7);
      this.tableLayoutPanel1.Controls.Add(this.prr_list_sourceComboBox, 1, 5);
      this.tableLayoutPanel1.Controls.Add(this.prr_list_code_fieldTextBox, 1, 6);
      this.tableLayoutPanel1.Controls.Add(this.prr_list_value_fieldTextBox, 1, 7);
      this.tableLayoutPanel1.Controls.Add(this.prr_list_sourceInformationButton, 2, 5);
      this.tableLayoutPanel1.Controls.Add(this.prr_list_code_fieldInformationButton, 2, 6);
      this.tableLayoutPanel1.Controls.Add(this.prr_list_value_fieldInformationButton, 2, 7);
      this.tableLayoutPanel1.Controls.Add(this.prr_valueInformationButton, 2, 4);
      this.tableLayoutPanel1.Controls.Add(this.prr_valueTextBox, 1, 4);
      this.tableLayoutPanel1.Controls.Add(prr_valueLabel, 0, 4);
      this.tableLayoutPanel1.Controls.Add(prr_display_flagLabel, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.prr_display_flagCheckBox, 1, 2);
      this.tableLayoutPanel1.Controls.Add(this.prr_display_flagInformationButton, 2, 2);
      this.tableLayoutPanel1.Controls.Add(prr_sorting_orderLabel, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.prr_sorting_orderNumericUpDown, 1, 3);
      this.tableLayoutPanel1.Controls.Add(this.prr_sorting_orderInformationButton, 2, 3);
      this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 10);
      this.tableLayoutPanel1.Controls.Add(prr_list_where_clauseLabel, 0, 8);
      this.tableLayoutPanel1.Controls.Add(this.prr_list_where_clauseTextBox, 1, 8);
      this.tableLayoutPanel1.Controls.Add(this.prr_list_where_clauseInformationButton, 2, 8);
      this.tableLayoutPanel1.Controls.Add(prr_list_sort_expressionLabel, 0, 9);
      this.tableLayoutPanel1.Controls.Add(this.prr_list_sort_expressionTextBox, 1, 9);
      this.tableLayoutPanel1.Controls.Add(this.prr_list_sort_expressionInformationButton, 2, 9);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 11;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 57.14286F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(732, 650);
      this.tableLayoutPanel1.TabIndex = 0;
      // 
      // prr_codeTextBox
      // 
      this.prr_codeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_parameters_vBindingSource, "prr_code", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.prr_codeTextBox.Location = new System.Drawing.Point(153, 3);
      this.prr_codeTextBox.Name = "prr_codeTextBox";
      this.prr_codeTextBox.Size = new System.Drawing.Size(277, 20);
      this.prr_codeTextBox.TabIndex = 1;
      // 
      // prr_codeInformationButton
      // 
      this.prr_codeInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.prr_codeInformationButton.InfoText = "{res:fenladex_control_prr_code_tip}";
      this.prr_codeInformationButton.Location = new System.Drawing.Point(714, 4);
      this.prr_codeInformationButton.Margin = new System.Windows.Forms.Padding(4);
      this.prr_codeInformationButton.Name = "prr_codeInformationButton";
      this.prr_codeInformationButton.Size = new System.Drawing.Size(20, 20);
      this.prr_codeInformationButton.TabIndex = 2;
      this.prr_codeInformationButton.TabStop = false;
      // 
      // prr_list_sourceComboBox
      // 
      this.prr_list_sourceComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.prr_list_sourceComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      this.prr_list_sourceComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.prr_list_sourceComboBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_parameters_vBindingSource, "prr_list_source", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.prr_list_sourceComboBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.prr_list_sourceComboBox.Location = new System.Drawing.Point(153, 411);
      this.prr_list_sourceComboBox.Name = "prr_list_sourceComboBox";
      this.prr_list_sourceComboBox.Size = new System.Drawing.Size(554, 22);
      this.prr_list_sourceComboBox.Sorted = true;
      this.prr_list_sourceComboBox.TabIndex = 16;
      // 
      // prr_list_code_fieldTextBox
      // 
      this.prr_list_code_fieldTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_parameters_vBindingSource, "prr_list_code_field", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.prr_list_code_fieldTextBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.prr_list_code_fieldTextBox.Location = new System.Drawing.Point(153, 435);
      this.prr_list_code_fieldTextBox.Name = "prr_list_code_fieldTextBox";
      this.prr_list_code_fieldTextBox.Size = new System.Drawing.Size(529, 20);
      this.prr_list_code_fieldTextBox.TabIndex = 19;
      // 
      // prr_list_value_fieldTextBox
      // 
      this.prr_list_value_fieldTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.prr_list_value_fieldTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_parameters_vBindingSource, "prr_list_value_field", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.prr_list_value_fieldTextBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.prr_list_value_fieldTextBox.Location = new System.Drawing.Point(153, 459);
      this.prr_list_value_fieldTextBox.Name = "prr_list_value_fieldTextBox";
      this.prr_list_value_fieldTextBox.Size = new System.Drawing.Size(554, 20);
      this.prr_list_value_fieldTextBox.TabIndex = 22;
      // 
      // prr_list_sort_expressionTextBox
      // 
      this.prr_list_sort_expressionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.prr_list_sort_expressionTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_parameters_vBindingSource, "prr_list_sort_expression", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.prr_list_sort_expressionTextBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.prr_list_sort_expressionTextBox.Location = new System.Drawing.Point(153, 550);
      this.prr_list_sort_expressionTextBox.Multiline = true;
      this.prr_list_sort_expressionTextBox.Name = "prr_list_sort_expressionTextBox";
      this.prr_list_sort_expressionTextBox.Size = new System.Drawing.Size(554, 61);
      this.prr_list_sort_expressionTextBox.TabIndex = 28;
      // 
      // prr_list_sourceInformationButton
      // 
      this.prr_list_sourceInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.prr_list_sourceInformationButton.InfoText = "{res:fenladex_control_prr_list_source_tip}";
      this.prr_list_sourceInformationButton.Location = new System.Drawing.Point(714, 412);
      this.prr_list_sourceInformationButton.Margin = new System.Windows.Forms.Padding(4);
      this.prr_list_sourceInformationButton.Name = "prr_list_sourceInformationButton";
      this.prr_list_sourceInformationButton.Size = new System.Drawing.Size(20, 20);
      this.prr_list_sourceInformationButton.TabIndex = 17;
      this.prr_list_sourceInformationButton.TabStop = false;
      // 
      // prr_list_code_fieldInformationButton
      // 
      this.prr_list_code_fieldInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.prr_list_code_fieldInformationButton.InfoText = "{res:fenladex_control_prr_list_code_field_tip}";
      this.prr_list_code_fieldInformationButton.Location = new System.Drawing.Point(714, 436);
      this.prr_list_code_fieldInformationButton.Margin = new System.Windows.Forms.Padding(4);
      this.prr_list_code_fieldInformationButton.Name = "prr_list_code_fieldInformationButton";
      this.prr_list_code_fieldInformationButton.Size = new System.Drawing.Size(20, 20);
      this.prr_list_code_fieldInformationButton.TabIndex = 20;
      this.prr_list_code_fieldInformationButton.TabStop = false;
      // 
      // prr_list_value_fieldInformationButton
      // 
      this.prr_list_value_fieldInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.prr_list_value_fieldInformationButton.InfoText = "{res:fenladex_control_prr_list_value_field_tip}";
      this.prr_list_value_fieldInformationButton.Location = new System.Drawing.Point(714, 460);
      this.prr_list_value_fieldInformationButton.Margin = new System.Windows.Forms.Padding(4);
      this.prr_list_value_fieldInformationButton.Name = "prr_list_value_fieldInformationButton";
      this.prr_list_value_fieldInformationButton.Size = new System.Drawing.Size(20, 20);
      this.prr_list_value_fieldInformationButton.TabIndex = 23;
      this.prr_list_value_fieldInformationButton.TabStop = false;
      // 
      // prr_list_sort_expressionInformationButton
      // 
      this.prr_list_sort_expressionInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.prr_list_sort_expressionInformationButton.InfoText = "{res:fenladex_control_prr_list_sort_expression_tip}";
      this.prr_list_sort_expressionInformationButton.Location = new System.Drawing.Point(714, 551);
      this.prr_list_sort_expressionInformationButton.Margin = new System.Windows.Forms.Padding(4);
      this.prr_list_sort_expressionInformationButton.Name = "prr_list_sort_expressionInformationButton";
      this.prr_list_sort_expressionInformationButton.Size = new System.Drawing.Size(20, 20);
      this.prr_list_sort_expressionInformationButton.TabIndex = 29;
      this.prr_list_sort_expressionInformationButton.TabStop = false;
      // 
      // prr_display_flagCheckBox
      // 
      this.prr_display_flagCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.prr_display_flagCheckBox.AutoSize = true;
      this.prr_display_flagCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.iea_parameters_vBindingSource, "prr_display_flag", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.prr_display_flagCheckBox.Location = new System.Drawing.Point(152, 298);
      this.prr_display_flagCheckBox.Margin = new System.Windows.Forms.Padding(2);
      this.prr_display_flagCheckBox.Name = "prr_display_flagCheckBox";
      this.prr_display_flagCheckBox.Size = new System.Drawing.Size(15, 14);
      this.prr_display_flagCheckBox.TabIndex = 7;
      this.prr_display_flagCheckBox.UseVisualStyleBackColor = true;
      // 
      // prr_display_flagInformationButton
      // 
      this.prr_display_flagInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.prr_display_flagInformationButton.InfoText = "{res:fenladex_control_prr_display_flag_tip}";
      this.prr_display_flagInformationButton.Location = new System.Drawing.Point(714, 297);
      this.prr_display_flagInformationButton.Margin = new System.Windows.Forms.Padding(4);
      this.prr_display_flagInformationButton.Name = "prr_display_flagInformationButton";
      this.prr_display_flagInformationButton.Size = new System.Drawing.Size(20, 20);
      this.prr_display_flagInformationButton.TabIndex = 8;
      this.prr_display_flagInformationButton.TabStop = false;
      // 
      // prr_sorting_orderNumericUpDown
      // 
      this.prr_sorting_orderNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.iea_parameters_vBindingSource, "prr_sorting_order", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.prr_sorting_orderNumericUpDown.DecimalPlaces = 0M;
      this.prr_sorting_orderNumericUpDown.Location = new System.Drawing.Point(152, 319);
      this.prr_sorting_orderNumericUpDown.Margin = new System.Windows.Forms.Padding(2);
      this.prr_sorting_orderNumericUpDown.Maximum = 1000000M;
      this.prr_sorting_orderNumericUpDown.Minimum = 0M;
      this.prr_sorting_orderNumericUpDown.Name = "prr_sorting_orderNumericUpDown";
      this.prr_sorting_orderNumericUpDown.Size = new System.Drawing.Size(90, 20);
      this.prr_sorting_orderNumericUpDown.TabIndex = 10;
      this.prr_sorting_orderNumericUpDown.ToolTipText = "";
      // 
      // prr_sorting_orderInformationButton
      // 
      this.prr_sorting_orderInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.prr_sorting_orderInformationButton.InfoText = "{res:fenladex_control_prr_sorting_order_tip}";
      this.prr_sorting_orderInformationButton.Location = new System.Drawing.Point(714, 321);
      this.prr_sorting_orderInformationButton.Margin = new System.Windows.Forms.Padding(4);
      this.prr_sorting_orderInformationButton.Name = "prr_sorting_orderInformationButton";
      this.prr_sorting_orderInformationButton.Size = new System.Drawing.Size(20, 20);
      this.prr_sorting_orderInformationButton.TabIndex = 11;
      this.prr_sorting_orderInformationButton.TabStop = false;
      // 
      // flowLayoutPanel1
      // 
      this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel1, 3);
      this.flowLayoutPanel1.Controls.Add(this.showFactsButton);
      this.flowLayoutPanel1.Controls.Add(this.copyQueryButton);
      this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
      this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 617);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      this.flowLayoutPanel1.Size = new System.Drawing.Size(726, 30);
      this.flowLayoutPanel1.TabIndex = 30;
      // 
      // showFactsButton
      // 
      this.showFactsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.showFactsButton.AutoSize = true;
      this.showFactsButton.Location = new System.Drawing.Point(598, 3);
      this.showFactsButton.Name = "showFactsButton";
      this.showFactsButton.Size = new System.Drawing.Size(125, 23);
      this.showFactsButton.TabIndex = 1;
      this.showFactsButton.Text = "{res:fenladex_show_facts}";
      this.showFactsButton.UseVisualStyleBackColor = true;
      this.showFactsButton.Click += new System.EventHandler(this.showFactsButton_Click);
      // 
      // copyQueryButton
      // 
      this.copyQueryButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.copyQueryButton.AutoSize = true;
      this.copyQueryButton.Location = new System.Drawing.Point(466, 3);
      this.copyQueryButton.Name = "copyQueryButton";
      this.copyQueryButton.Size = new System.Drawing.Size(126, 23);
      this.copyQueryButton.TabIndex = 0;
      this.copyQueryButton.Text = "{res:fenladex_copy_query}";
      this.copyQueryButton.UseVisualStyleBackColor = true;
      this.copyQueryButton.Click += new System.EventHandler(this.DoCopyQuery);
      // 
      // prr_list_where_clauseLabel
      // 
      prr_list_where_clauseLabel.AutoSize = true;
      prr_list_where_clauseLabel.Location = new System.Drawing.Point(2, 484);
      prr_list_where_clauseLabel.Margin = new System.Windows.Forms.Padding(2, 4, 2, 0);
      prr_list_where_clauseLabel.Name = "prr_list_where_clauseLabel";
      prr_list_where_clauseLabel.Size = new System.Drawing.Size(146, 26);
      prr_list_where_clauseLabel.TabIndex = 24;
      prr_list_where_clauseLabel.Text = "{res:fenladex_list_where_expression}";
      // 
      // prr_list_where_clauseTextBox
      // 
      this.prr_list_where_clauseTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.prr_list_where_clauseTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iea_parameters_vBindingSource, "prr_list_where_clause", true));
      this.prr_list_where_clauseTextBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.prr_list_where_clauseTextBox.Location = new System.Drawing.Point(153, 483);
      this.prr_list_where_clauseTextBox.Multiline = true;
      this.prr_list_where_clauseTextBox.Name = "prr_list_where_clauseTextBox";
      this.prr_list_where_clauseTextBox.Size = new System.Drawing.Size(554, 61);
      this.prr_list_where_clauseTextBox.TabIndex = 25;
      // 
      // prr_list_where_clauseInformationButton
      // 
      this.prr_list_where_clauseInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.prr_list_where_clauseInformationButton.InfoText = "{res:fenladex_control_prr_list_where_clause_tip}";
      this.prr_list_where_clauseInformationButton.Location = new System.Drawing.Point(714, 484);
      this.prr_list_where_clauseInformationButton.Margin = new System.Windows.Forms.Padding(4);
      this.prr_list_where_clauseInformationButton.Name = "prr_list_where_clauseInformationButton";
      this.prr_list_where_clauseInformationButton.Size = new System.Drawing.Size(20, 20);
      this.prr_list_where_clauseInformationButton.TabIndex = 26;
      this.prr_list_where_clauseInformationButton.TabStop = false;
      // 
      // ModelParameterEdit
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Name = "ModelParameterEdit";
      this.Size = new System.Drawing.Size(732, 650);
      ((System.ComponentModel.ISupportInitialize)(this.iea_parameters_vBindingSource)).EndInit();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.prr_sorting_orderNumericUpDown)).EndInit();
      this.flowLayoutPanel1.ResumeLayout(false);
      this.flowLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.BindingSource iea_parameters_vBindingSource;
    private AdvancedTextBox prr_descriptionTextBox;
    private AdvancedTextBox prr_valueTextBox;
    private InformationButton prr_descriptionInformationButton;
    private InformationButton prr_valueInformationButton;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.ComboBox prr_list_sourceComboBox;
    private AdvancedTextBox prr_list_code_fieldTextBox;
    private AdvancedTextBox prr_list_value_fieldTextBox;
    private AdvancedTextBox prr_list_sort_expressionTextBox;
    private InformationButton prr_list_sourceInformationButton;
    private InformationButton prr_list_code_fieldInformationButton;
    private InformationButton prr_list_value_fieldInformationButton;
    private InformationButton prr_list_sort_expressionInformationButton;
    private System.Windows.Forms.CheckBox prr_display_flagCheckBox;
    private InformationButton prr_display_flagInformationButton;
    private AdvancedTextBox prr_codeTextBox;
    private InformationButton prr_codeInformationButton;
    private NullableNumericUpDown prr_sorting_orderNumericUpDown;
    private InformationButton prr_sorting_orderInformationButton;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.Button showFactsButton;
    private System.Windows.Forms.Button copyQueryButton;
    private AdvancedTextBox prr_list_where_clauseTextBox;
    private InformationButton prr_list_where_clauseInformationButton;
  }
}
