using System.Windows.Forms;

namespace Draritix.Producer.Composition.Editors {
    partial class ModelParameterEdit {
        //
        // Component manager contains all components which need disposal upon exit.
        //
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        //
        // Designer generated code.
        //
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.modelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.prr_code_TextBox = new System.Windows.Forms.TextBox();
            this.prr_description_TextBox = new System.Windows.Forms.TextBox();
            this.prr_value_TextBox = new System.Windows.Forms.TextBox();
            this.prr_description_info_button = new Draritix.Producer.Windows.Forms.InformationButton();
            this.prr_display_value_info_button = new Draritix.Producer.Windows.Forms.InformationButton();
            this.prr_code_info_button = new Draritix.Producer.Windows.Forms.InformationButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.prr_list_source_TextBox = new System.Windows.Forms.TextBox();
            this.prr_list_code_field_TextBox = new System.Windows.Forms.TextBox();
            this.prr_list_value_field_TextBox = new System.Windows.Forms.TextBox();
            this.prr_list_sort_expression_TextBox = new System.Windows.Forms.TextBox();
            this.prr_list_sort_expression_info_button = new Draritix.Producer.Windows.Forms.InformationButton();
            this.prr_list_value_field_info_button = new Draritix.Producer.Windows.Forms.InformationButton();
            this.prr_list_code_field_info_button = new Draritix.Producer.Windows.Forms.InformationButton();
            this.prr_list_source_info_button = new Draritix.Producer.Windows.Forms.InformationButton();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.prr_display_value_checkBox = new System.Windows.Forms.CheckBox();
            this.prr_value_info_button = new Draritix.Producer.Windows.Forms.InformationButton();
            var valueLabel = new Draritix.Windows.Forms.AdvancedLabel();
            var codeLabel = new Draritix.Windows.Forms.AdvancedLabel();
            var listSourceLabel = new Draritix.Windows.Forms.AdvancedLabel();
            var listCodeFieldLabel = new Draritix.Windows.Forms.AdvancedLabel();
            var listValueFieldLabel = new Draritix.Windows.Forms.AdvancedLabel();
            var listSortExpressionLabel = new Draritix.Windows.Forms.AdvancedLabel();
            var displayValueLabel = new Draritix.Windows.Forms.AdvancedLabel();
            var descriptionLabel = new Draritix.Windows.Forms.AdvancedLabel();
            ((System.ComponentModel.ISupportInitialize) (this.modelBindingSource)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox8)).BeginInit();
            this.SuspendLayout();
            // 
            // valueLabel
            // 
            valueLabel.AutoSize = true;
            valueLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            valueLabel.Location = new System.Drawing.Point(3, 84);
            valueLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            valueLabel.Name = "valueLabel";
            valueLabel.Size = new System.Drawing.Size(34, 13);
            valueLabel.TabIndex = 18;
            valueLabel.Text = "Value";
            // 
            // codeLabel
            // 
            codeLabel.AutoSize = true;
            codeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            codeLabel.Location = new System.Drawing.Point(3, 25);
            codeLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            codeLabel.Name = "codeLabel";
            codeLabel.Size = new System.Drawing.Size(34, 13);
            codeLabel.TabIndex = 7;
            codeLabel.Text = "Code";
            // 
            // listSourceLabel
            // 
            listSourceLabel.AutoSize = true;
            listSourceLabel.Location = new System.Drawing.Point(3, 335);
            listSourceLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            listSourceLabel.Name = "listSourceLabel";
            listSourceLabel.Size = new System.Drawing.Size(61, 13);
            listSourceLabel.TabIndex = 29;
            listSourceLabel.Text = "List Source";
            // 
            // listCodeFieldLabel
            // 
            listCodeFieldLabel.AutoSize = true;
            listCodeFieldLabel.Location = new System.Drawing.Point(3, 384);
            listCodeFieldLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            listCodeFieldLabel.Name = "listCodeFieldLabel";
            listCodeFieldLabel.Size = new System.Drawing.Size(67, 13);
            listCodeFieldLabel.TabIndex = 32;
            listCodeFieldLabel.Text = "List Code Field";
            // 
            // listValueFieldLabel
            // 
            listValueFieldLabel.AutoSize = true;
            listValueFieldLabel.Location = new System.Drawing.Point(3, 433);
            listValueFieldLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            listValueFieldLabel.Name = "listValueFieldLabel";
            listValueFieldLabel.Size = new System.Drawing.Size(72, 13);
            listValueFieldLabel.TabIndex = 35;
            listValueFieldLabel.Text = "List Value Field";
            // 
            // listSortExpressionLabel
            // 
            listSortExpressionLabel.AutoSize = true;
            listSortExpressionLabel.Location = new System.Drawing.Point(3, 482);
            listSortExpressionLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            listSortExpressionLabel.Name = "listSortExpressionLabel";
            listSortExpressionLabel.Size = new System.Drawing.Size(95, 13);
            listSortExpressionLabel.TabIndex = 38;
            listSortExpressionLabel.Text = "List Sort Expression";
            // 
            // displayValueLabel
            // 
            displayValueLabel.AutoSize = true;
            displayValueLabel.Location = new System.Drawing.Point(3, 286);
            displayValueLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            displayValueLabel.Name = "displayValueLabel";
            displayValueLabel.Size = new System.Drawing.Size(33, 13);
            displayValueLabel.TabIndex = 26;
            displayValueLabel.Text = "Visible";
            // 
            // descriptionLabel
            // 
            descriptionLabel.AutoSize = true;
            descriptionLabel.Location = new System.Drawing.Point(3, 139);
            descriptionLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            descriptionLabel.Name = "descriptionLabel";
            descriptionLabel.Size = new System.Drawing.Size(63, 13);
            descriptionLabel.TabIndex = 13;
            descriptionLabel.Text = "Description";
            // 
            // modelBindingSource
            // 
            this.modelBindingSource.DataSource = typeof(Draritix.Producer.Composition.icn_parameters_v);
            // 
            // prr_code_TextBox
            // 
            this.prr_code_TextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.modelBindingSource, "prr_code", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.prr_code_TextBox.Location = new System.Drawing.Point(140, 22);
            this.prr_code_TextBox.Name = "prr_code_TextBox";
            this.prr_code_TextBox.Size = new System.Drawing.Size(366, 20);
            this.prr_code_TextBox.TabIndex = 10;
            // 
            // prr_description_TextBox
            // 
            this.prr_description_TextBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.prr_description_TextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.modelBindingSource, "prr_description", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.prr_description_TextBox.Location = new System.Drawing.Point(140, 133);
            this.prr_description_TextBox.Multiline = true;
            this.prr_description_TextBox.Name = "prr_description_TextBox";
            this.prr_description_TextBox.Size = new System.Drawing.Size(366, 44);
            this.prr_description_TextBox.TabIndex = 16;
            // 
            // prr_value_TextBox
            // 
            this.prr_value_TextBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.prr_value_TextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.modelBindingSource, "prr_value", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.prr_value_TextBox.Location = new System.Drawing.Point(140, 81);
            this.prr_value_TextBox.Multiline = true;
            this.prr_value_TextBox.Name = "prr_value_TextBox";
            this.prr_value_TextBox.Size = new System.Drawing.Size(366, 20);
            this.prr_value_TextBox.TabIndex = 19;
            // 
            // prr_description_info_button
            // 
            this.prr_description_info_button.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.prr_description_info_button.InfoText = "Any additional description to give clarity on the use or design of this parameter" +
                                                  ".";
            this.prr_description_info_button.Location = new System.Drawing.Point(518, 136);
            this.prr_description_info_button.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.prr_description_info_button.Name = "prr_description_info_button";
            this.prr_description_info_button.Size = new System.Drawing.Size(16, 16);
            this.prr_description_info_button.TabIndex = 17;
            this.prr_description_info_button.TabStop = false;
            // 
            // prr_display_value_info_button
            // 
            this.prr_display_value_info_button.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.prr_display_value_info_button.InfoText = "In case the value might contain the important part of the code, create a seperate" +
                                                      " display value. \r\n\r\nE.g.: Email address for passwords.";
            this.prr_display_value_info_button.Location = new System.Drawing.Point(518, 286);
            this.prr_display_value_info_button.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.prr_display_value_info_button.Name = "prr_display_value_info_button";
            this.prr_display_value_info_button.Size = new System.Drawing.Size(16, 16);
            this.prr_display_value_info_button.TabIndex = 28;
            this.prr_display_value_info_button.TabStop = false;
            // 
            // prr_code_info_button
            // 
            this.prr_code_info_button.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.prr_code_info_button.InfoText = "Use technical descriptions, no special characters, no spaces, underscores allowed" +
                                              ".";
            this.prr_code_info_button.Location = new System.Drawing.Point(518, 25);
            this.prr_code_info_button.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.prr_code_info_button.Name = "prr_code_info_button";
            this.prr_code_info_button.Size = new System.Drawing.Size(16, 16);
            this.prr_code_info_button.TabIndex = 9;
            this.prr_code_info_button.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 115F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.Controls.Add(valueLabel, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.prr_display_value_info_button, 3, 3);
            this.tableLayoutPanel1.Controls.Add(this.prr_code_TextBox, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.prr_description_info_button, 3, 1);
            this.tableLayoutPanel1.Controls.Add(codeLabel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.prr_description_TextBox, 2, 1);
            this.tableLayoutPanel1.Controls.Add(listCodeFieldLabel, 1, 5);
            this.tableLayoutPanel1.Controls.Add(listValueFieldLabel, 1, 6);
            this.tableLayoutPanel1.Controls.Add(listSortExpressionLabel, 1, 7);
            this.tableLayoutPanel1.Controls.Add(displayValueLabel, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.prr_list_source_TextBox, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.prr_list_code_field_TextBox, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.prr_list_value_field_TextBox, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.prr_list_sort_expression_TextBox, 2, 7);
            this.tableLayoutPanel1.Controls.Add(this.prr_list_sort_expression_info_button, 3, 7);
            this.tableLayoutPanel1.Controls.Add(this.prr_list_value_field_info_button, 3, 6);
            this.tableLayoutPanel1.Controls.Add(this.prr_list_code_field_info_button, 3, 5);
            this.tableLayoutPanel1.Controls.Add(this.prr_list_source_info_button, 3, 4);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox5, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox1, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox2, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox6, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox4, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.prr_code_info_button, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.prr_value_TextBox, 2, 2);
            this.tableLayoutPanel1.Controls.Add(listSourceLabel, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox7, 0, 2);
            this.tableLayoutPanel1.Controls.Add(descriptionLabel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox8, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.prr_display_value_checkBox, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.prr_value_info_button, 3, 2);
            this.tableLayoutPanel1.Dock = ((System.Windows.Forms.DockStyle) (System.Windows.Forms.DockStyle.Fill));
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 21);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 8;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(561, 660);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // prr_list_source_TextBox
            // 
            this.prr_list_source_TextBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.prr_list_source_TextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.modelBindingSource, "prr_list_source", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.prr_list_source_TextBox.Location = new System.Drawing.Point(140, 332);
            this.prr_list_source_TextBox.Name = "prr_list_source_TextBox";
            this.prr_list_source_TextBox.Size = new System.Drawing.Size(366, 44);
            this.prr_list_source_TextBox.TabIndex = 30;
            // 
            // prr_list_code_field_TextBox
            // 
            this.prr_list_code_field_TextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.modelBindingSource, "prr_list_code_field", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.prr_list_code_field_TextBox.Location = new System.Drawing.Point(140, 381);
            this.prr_list_code_field_TextBox.Name = "prr_list_code_field_TextBox";
            this.prr_list_code_field_TextBox.Size = new System.Drawing.Size(366, 44);
            this.prr_list_code_field_TextBox.TabIndex = 33;
            // 
            // prr_list_value_field_TextBox
            // 
            this.prr_list_value_field_TextBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.prr_list_value_field_TextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.modelBindingSource, "prr_list_value_field", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.prr_list_value_field_TextBox.Location = new System.Drawing.Point(140, 430);
            this.prr_list_value_field_TextBox.Name = "prr_list_value_field_TextBox";
            this.prr_list_value_field_TextBox.Size = new System.Drawing.Size(366, 44);
            this.prr_list_value_field_TextBox.TabIndex = 36;
            // 
            // prr_list_sort_expression_TextBox
            // 
            this.prr_list_sort_expression_TextBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.prr_list_sort_expression_TextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.modelBindingSource, "prr_list_sort_expression", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.prr_list_sort_expression_TextBox.Location = new System.Drawing.Point(140, 479);
            this.prr_list_sort_expression_TextBox.Multiline = true;
            this.prr_list_sort_expression_TextBox.Name = "prr_list_sort_expression_TextBox";
            this.prr_list_sort_expression_TextBox.Size = new System.Drawing.Size(366, 44);
            this.prr_list_sort_expression_TextBox.TabIndex = 52;
            // 
            // prr_list_sort_expression_info_button
            // 
            this.prr_list_sort_expression_info_button.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.prr_list_sort_expression_info_button.InfoText = "Enter the expression used to sort the OPTIONS LISTBOX instead of the code field o" +
                                                              "f the list.";
            this.prr_list_sort_expression_info_button.Location = new System.Drawing.Point(518, 482);
            this.prr_list_sort_expression_info_button.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.prr_list_sort_expression_info_button.Name = "prr_list_sort_expression_info_button";
            this.prr_list_sort_expression_info_button.Size = new System.Drawing.Size(16, 16);
            this.prr_list_sort_expression_info_button.TabIndex = 39;
            this.prr_list_sort_expression_info_button.TabStop = false;
            // 
            // prr_list_value_field_info_button
            // 
            this.prr_list_value_field_info_button.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.prr_list_value_field_info_button.InfoText = "The value of the code of the selected option.";
            this.prr_list_value_field_info_button.Location = new System.Drawing.Point(518, 433);
            this.prr_list_value_field_info_button.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.prr_list_value_field_info_button.Name = "prr_list_value_field_info_button";
            this.prr_list_value_field_info_button.Size = new System.Drawing.Size(16, 16);
            this.prr_list_value_field_info_button.TabIndex = 37;
            this.prr_list_value_field_info_button.TabStop = false;
            // 
            // prr_list_code_field_info_button
            // 
            this.prr_list_code_field_info_button.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.prr_list_code_field_info_button.InfoText = "The code or key of the selected option.";
            this.prr_list_code_field_info_button.Location = new System.Drawing.Point(518, 384);
            this.prr_list_code_field_info_button.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.prr_list_code_field_info_button.Name = "prr_list_code_field_info_button";
            this.prr_list_code_field_info_button.Size = new System.Drawing.Size(16, 16);
            this.prr_list_code_field_info_button.TabIndex = 34;
            this.prr_list_code_field_info_button.TabStop = false;
            // 
            // prr_list_source_info_button
            // 
            this.prr_list_source_info_button.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.prr_list_source_info_button.InfoText = "The SQL table or view containing the code (key) and value of the OPTIONS LISTBOX." +
                                                  "";
            this.prr_list_source_info_button.Location = new System.Drawing.Point(518, 335);
            this.prr_list_source_info_button.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.prr_list_source_info_button.Name = "prr_list_source_info_button";
            this.prr_list_source_info_button.Size = new System.Drawing.Size(16, 16);
            this.prr_list_source_info_button.TabIndex = 31;
            this.prr_list_source_info_button.TabStop = false;
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = global::Draritix.Producer.Composition.Properties.Resources.lock_16;
            this.pictureBox5.Location = new System.Drawing.Point(3, 28);
            this.pictureBox5.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.pictureBox5.MaximumSize = new System.Drawing.Size(16, 16);
            this.pictureBox5.MinimumSize = new System.Drawing.Size(16, 16);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(16, 16);
            this.pictureBox5.TabIndex = 45;
            this.pictureBox5.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::Draritix.Producer.Composition.Properties.Resources.lock_16;
            this.pictureBox3.Location = new System.Drawing.Point(3, 90);
            this.pictureBox3.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.pictureBox3.MaximumSize = new System.Drawing.Size(16, 16);
            this.pictureBox3.MinimumSize = new System.Drawing.Size(16, 16);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(16, 16);
            this.pictureBox3.TabIndex = 46;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Draritix.Producer.Composition.Properties.Resources.lock_16;
            this.pictureBox1.Location = new System.Drawing.Point(3, 341);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.pictureBox1.MaximumSize = new System.Drawing.Size(16, 16);
            this.pictureBox1.MinimumSize = new System.Drawing.Size(16, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 40;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::Draritix.Producer.Composition.Properties.Resources.lock_16;
            this.pictureBox2.Location = new System.Drawing.Point(3, 390);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.pictureBox2.MaximumSize = new System.Drawing.Size(16, 16);
            this.pictureBox2.MinimumSize = new System.Drawing.Size(16, 16);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.TabIndex = 41;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = global::Draritix.Producer.Composition.Properties.Resources.lock_16;
            this.pictureBox6.Location = new System.Drawing.Point(3, 439);
            this.pictureBox6.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.pictureBox6.MaximumSize = new System.Drawing.Size(16, 16);
            this.pictureBox6.MinimumSize = new System.Drawing.Size(16, 16);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(16, 16);
            this.pictureBox6.TabIndex = 42;
            this.pictureBox6.TabStop = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = global::Draritix.Producer.Composition.Properties.Resources.lock_16;
            this.pictureBox4.Location = new System.Drawing.Point(3, 488);
            this.pictureBox4.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.pictureBox4.MaximumSize = new System.Drawing.Size(16, 16);
            this.pictureBox4.MinimumSize = new System.Drawing.Size(16, 16);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(16, 16);
            this.pictureBox4.TabIndex = 43;
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox7
            // 
            this.pictureBox7.Image = global::Draritix.Producer.Composition.Properties.Resources.lock_16;
            this.pictureBox7.Location = new System.Drawing.Point(3, 489);
            this.pictureBox7.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.pictureBox7.MaximumSize = new System.Drawing.Size(16, 16);
            this.pictureBox7.MinimumSize = new System.Drawing.Size(16, 16);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(16, 16);
            this.pictureBox7.TabIndex = 49;
            this.pictureBox7.TabStop = false;
            // 
            // pictureBox8
            // 
            this.pictureBox8.Image = global::Draritix.Producer.Composition.Properties.Resources.lock_16;
            this.pictureBox8.Location = new System.Drawing.Point(3, 493);
            this.pictureBox8.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.pictureBox8.MaximumSize = new System.Drawing.Size(16, 16);
            this.pictureBox8.MinimumSize = new System.Drawing.Size(16, 16);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(16, 16);
            this.pictureBox8.TabIndex = 50;
            this.pictureBox8.TabStop = false;
            // 
            // prr_display_value_checkBox
            // 
            this.prr_display_value_checkBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.prr_display_value_checkBox.AutoSize = true;
            this.prr_display_value_checkBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.modelBindingSource, "prr_list_display_flag", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.prr_display_value_checkBox.Location = new System.Drawing.Point(140, 251);
            this.prr_display_value_checkBox.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.prr_display_value_checkBox.Name = "prr_display_value_checkBox";
            this.prr_display_value_checkBox.Size = new System.Drawing.Size(141, 17);
            this.prr_display_value_checkBox.TabIndex = 51;
            this.prr_display_value_checkBox.UseVisualStyleBackColor = true;
            // 
            // prr_value_info_button
            // 
            this.prr_value_info_button.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.prr_value_info_button.InfoText = "The value as used in the application code.";
            this.prr_value_info_button.Location = new System.Drawing.Point(518, 84);
            this.prr_value_info_button.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.prr_value_info_button.Name = "prr_value_info_button";
            this.prr_value_info_button.Size = new System.Drawing.Size(16, 16);
            this.prr_value_info_button.TabIndex = 20;
            this.prr_value_info_button.TabStop = false;
            // 
            // ModelParameterEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = ((System.Windows.Forms.AutoScaleMode) (System.Windows.Forms.AutoScaleMode.Font));
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(0, 621);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimumSize = new System.Drawing.Size(430, 592);
            this.Name = "ModelParameterEdit";
            this.Size = new System.Drawing.Size(561, 681);
            ((System.ComponentModel.ISupportInitialize) (this.modelBindingSource)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox8)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Private members

        private System.Collections.Generic.List<Locker>           _lockers;
        private System.ComponentModel.IContainer                   components = null;
        private Draritix.Producer.Windows.Forms.InformationButton prr_display_value_info_button;
        private Draritix.Producer.Windows.Forms.InformationButton prr_description_info_button;
        private Draritix.Producer.Windows.Forms.InformationButton prr_code_info_button;
        private System.Windows.Forms.TextBox                       prr_description_TextBox;
        private System.Windows.Forms.TextBox                       prr_code_TextBox;
        private System.Windows.Forms.BindingSource                 modelBindingSource;
        private Draritix.Producer.Windows.Forms.InformationButton prr_value_info_button;
        private System.Windows.Forms.TextBox                       prr_value_TextBox;
        private System.Windows.Forms.TableLayoutPanel              tableLayoutPanel1;
        private System.Windows.Forms.TextBox prr_list_value_field_TextBox;
        private System.Windows.Forms.TextBox prr_list_code_field_TextBox;
        private System.Windows.Forms.TextBox prr_list_source_TextBox;
        private System.Windows.Forms.TextBox prr_list_sort_expression_TextBox;
        private Draritix.Producer.Windows.Forms.InformationButton prr_list_sort_expression_info_button;
        private Draritix.Producer.Windows.Forms.InformationButton prr_list_value_field_info_button;
        private Draritix.Producer.Windows.Forms.InformationButton prr_list_code_field_info_button;
        private Draritix.Producer.Windows.Forms.InformationButton prr_list_source_info_button;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.PictureBox pictureBox8;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.CheckBox prr_display_value_checkBox;

        #endregion
    }
}
