namespace Draritix.Producer.Control.Editors
{
    using System.CodeDom.Compiler;
    using System.Windows.Forms;
    using Draritix.Producer.Data;
    using Draritix.Producer.Windows.Forms;

    partial class BlockFactsEdit
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            blk_select_business_objectLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            blk_transaction_expressionLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            blk_download_orderLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            blk_upload_orderLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            blk_select_clauseLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            blk_select_filter_clauseLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            blk_select_ordering_clauseLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            blk_primary_keyExpressionLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blkBindingSource = new System.Windows.Forms.BindingSource(this.components);
            tableLayoutPanel12 = new System.Windows.Forms.TableLayoutPanel();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            manualSqlTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            blk_sql_statementEditor = new CodeEditorWithBuildingBlocks();
            advancedLabel2 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            informationButton2 = new Draritix.Producer.Windows.Forms.InformationButton();
            textBox1 = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            advancedLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            informationButton1 = new Draritix.Producer.Windows.Forms.InformationButton();
            automatedSqlTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            blk_select_business_objectComboBox = new System.Windows.Forms.ComboBox();
            blk_select_ordering_clauseInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            blk_select_business_objectInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            blk_select_ordering_clauseEditor = new CodeEditorWithBuildingBlocks();
            blk_select_filter_clauseInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            blk_primary_keyExpressionTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            blk_select_clauseInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            blk_select_filter_clauseEditor = new CodeEditorWithBuildingBlocks();
            blk_upload_orderInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            blk_primary_keyExpressionInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            blk_select_clauseEditor = new CodeEditorWithBuildingBlocks();
            blk_download_orderInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            blk_transaction_expressionInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            blk_transaction_expressionTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            blk_download_orderTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            blk_upload_orderTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            showFactsButton = new System.Windows.Forms.Button();
            copyQueryToClipboardButton = new System.Windows.Forms.Button();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            automatedSqlRadioButton = new System.Windows.Forms.RadioButton();
            manualSqlRadioButton = new System.Windows.Forms.RadioButton();
            refreshFieldsButton = new System.Windows.Forms.Button();
            System.Windows.Forms.Control blk_has_done_layoutLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel label2 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel label3 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel label4 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            ((System.ComponentModel.ISupportInitialize)this.blkBindingSource).BeginInit();
            tableLayoutPanel12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            manualSqlTableLayoutPanel.SuspendLayout();
            automatedSqlTableLayoutPanel.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // blk_has_done_layoutLabel
            // 
            blk_has_done_layoutLabel.AutoSize = true;
            blk_has_done_layoutLabel.Location = new System.Drawing.Point(8, 72);
            blk_has_done_layoutLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            blk_has_done_layoutLabel.Name = "blk_has_done_layoutLabel";
            blk_has_done_layoutLabel.Size = new System.Drawing.Size(374, 64);
            blk_has_done_layoutLabel.TabIndex = 2;
            blk_has_done_layoutLabel.Text = "{res:fenladex_control_layout_done}";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(8, 360);
            label2.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label2.Name = "blk_current_min_xLabel";
            label2.Size = new System.Drawing.Size(339, 32);
            label2.TabIndex = 4;
            label2.Text = "{res:fenladex_control_x_axis}";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(8, 432);
            label3.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(339, 32);
            label3.TabIndex = 4;
            label3.Text = "{res:fenladex_control_y_axis}";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(8, 504);
            label4.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(339, 32);
            label4.TabIndex = 4;
            label4.Text = "{res:fenladex_control_z_axis}";
            // 
            // blk_select_business_objectLabel
            // 
            blk_select_business_objectLabel.AutoSize = true;
            blk_select_business_objectLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            blk_select_business_objectLabel.Location = new System.Drawing.Point(8, 0);
            blk_select_business_objectLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            blk_select_business_objectLabel.Name = "blk_select_business_objectLabel";
            blk_select_business_objectLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            blk_select_business_objectLabel.Size = new System.Drawing.Size(380, 72);
            blk_select_business_objectLabel.TabIndex = 0;
            blk_select_business_objectLabel.Text = "{res:fenladex_business_object}";
            // 
            // blk_primary_keyExpressionLabel
            // 
            blk_primary_keyExpressionLabel.AutoSize = true;
            blk_primary_keyExpressionLabel.Location = new System.Drawing.Point(8, 72);
            blk_primary_keyExpressionLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            blk_primary_keyExpressionLabel.Name = "blk_primary_keyExpressionLabel";
            blk_primary_keyExpressionLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            blk_primary_keyExpressionLabel.Size = new System.Drawing.Size(311, 42);
            blk_primary_keyExpressionLabel.TabIndex = 3;
            blk_primary_keyExpressionLabel.Text = "{res:fenladex_primary_key}";
            // 
            // blk_transaction_expressionLabel
            // 
            blk_transaction_expressionLabel.AutoSize = true;
            blk_transaction_expressionLabel.Location = new System.Drawing.Point(8, 144);
            blk_transaction_expressionLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            blk_transaction_expressionLabel.Name = "blk_transaction_expressionLabel";
            blk_transaction_expressionLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            blk_transaction_expressionLabel.Size = new System.Drawing.Size(380, 72);
            blk_transaction_expressionLabel.TabIndex = 6;
            blk_transaction_expressionLabel.Text = "{res:fenladex_transaction_column}";
            // 
            // blk_download_orderLabel
            // 
            blk_download_orderLabel.AutoSize = true;
            blk_download_orderLabel.Location = new System.Drawing.Point(8, 216);
            blk_download_orderLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            blk_download_orderLabel.Name = "blk_download_orderLabel";
            blk_download_orderLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            blk_download_orderLabel.Size = new System.Drawing.Size(362, 42);
            blk_download_orderLabel.TabIndex = 9;
            blk_download_orderLabel.Text = "{res:fenladex_download_order}";
            // 
            // blk_upload_orderLabel
            // 
            blk_upload_orderLabel.AutoSize = true;
            blk_upload_orderLabel.Location = new System.Drawing.Point(8, 288);
            blk_upload_orderLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            blk_upload_orderLabel.Name = "blk_upload_orderLabel";
            blk_upload_orderLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            blk_upload_orderLabel.Size = new System.Drawing.Size(326, 42);
            blk_upload_orderLabel.TabIndex = 12;
            blk_upload_orderLabel.Text = "{res:fenladex_upload_order}";
            // 
            // blk_select_clauseLabel
            // 
            blk_select_clauseLabel.AutoSize = true;
            automatedSqlTableLayoutPanel.SetColumnSpan(blk_select_clauseLabel, 3);
            blk_select_clauseLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            blk_select_clauseLabel.Location = new System.Drawing.Point(8, 360);
            blk_select_clauseLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            blk_select_clauseLabel.Name = "blk_select_clauseLabel";
            blk_select_clauseLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            blk_select_clauseLabel.Size = new System.Drawing.Size(356, 42);
            blk_select_clauseLabel.TabIndex = 15;
            blk_select_clauseLabel.Text = "{res:fenladex_select_clause}";
            // 
            // blk_select_filter_clauseLabel
            // 
            blk_select_filter_clauseLabel.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            blk_select_filter_clauseLabel.AutoSize = true;
            automatedSqlTableLayoutPanel.SetColumnSpan(blk_select_filter_clauseLabel, 3);
            blk_select_filter_clauseLabel.Location = new System.Drawing.Point(8, 566);
            blk_select_filter_clauseLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            blk_select_filter_clauseLabel.Name = "blk_select_filter_clauseLabel";
            blk_select_filter_clauseLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            blk_select_filter_clauseLabel.Size = new System.Drawing.Size(311, 42);
            blk_select_filter_clauseLabel.TabIndex = 17;
            blk_select_filter_clauseLabel.Text = "{res:fenladex_filter_clause}";
            // 
            // blk_select_ordering_clauseLabel
            // 
            blk_select_ordering_clauseLabel.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            blk_select_ordering_clauseLabel.AutoSize = true;
            automatedSqlTableLayoutPanel.SetColumnSpan(blk_select_ordering_clauseLabel, 3);
            blk_select_ordering_clauseLabel.Location = new System.Drawing.Point(8, 690);
            blk_select_ordering_clauseLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            blk_select_ordering_clauseLabel.Name = "blk_select_ordering_clauseLabel";
            blk_select_ordering_clauseLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            blk_select_ordering_clauseLabel.Size = new System.Drawing.Size(322, 42);
            blk_select_ordering_clauseLabel.TabIndex = 21;
            blk_select_ordering_clauseLabel.Text = "{res:fenladex_order_clause}";
            // 
            // blkBindingSource
            // 
            this.blkBindingSource.DataSource = typeof(iea_blocks_v);
            // 
            // tableLayoutPanel12
            // 
            tableLayoutPanel12.AutoScroll = true;
            tableLayoutPanel12.ColumnCount = 1;
            tableLayoutPanel12.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel12.Controls.Add(flowLayoutPanel1, 0, 0);
            tableLayoutPanel12.Controls.Add(splitContainer1, 0, 1);
            tableLayoutPanel12.Controls.Add(flowLayoutPanel2, 0, 2);
            tableLayoutPanel12.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel12.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel12.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tableLayoutPanel12.Name = "tableLayoutPanel12";
            tableLayoutPanel12.RowCount = 3;
            tableLayoutPanel12.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 72F));
            tableLayoutPanel12.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel12.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel12.Size = new System.Drawing.Size(2149, 1955);
            tableLayoutPanel12.TabIndex = 0;
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer1.Location = new System.Drawing.Point(8, 79);
            splitContainer1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(manualSqlTableLayoutPanel);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(automatedSqlTableLayoutPanel);
            splitContainer1.Size = new System.Drawing.Size(2133, 1770);
            splitContainer1.SplitterDistance = 880;
            splitContainer1.SplitterWidth = 10;
            splitContainer1.TabIndex = 0;
            // 
            // manualSqlTableLayoutPanel
            // 
            manualSqlTableLayoutPanel.ColumnCount = 3;
            manualSqlTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 400F));
            manualSqlTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            manualSqlTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 59F));
            manualSqlTableLayoutPanel.Controls.Add(advancedLabel1, 0, 0);
            manualSqlTableLayoutPanel.Controls.Add(textBox1, 1, 0);
            manualSqlTableLayoutPanel.Controls.Add(informationButton1, 2, 0);
            manualSqlTableLayoutPanel.Controls.Add(advancedLabel2, 0, 1);
            manualSqlTableLayoutPanel.Controls.Add(blk_sql_statementEditor, 0, 2);
            manualSqlTableLayoutPanel.Controls.Add(informationButton2, 2, 2);
            manualSqlTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            manualSqlTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            manualSqlTableLayoutPanel.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            manualSqlTableLayoutPanel.Name = "manualSqlTableLayoutPanel";
            manualSqlTableLayoutPanel.RowCount = 4;
            manualSqlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 72F));
            manualSqlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 72F));
            manualSqlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            manualSqlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 72F));
            manualSqlTableLayoutPanel.Size = new System.Drawing.Size(2133, 880);
            manualSqlTableLayoutPanel.TabIndex = 0;
            // 
            // blk_sql_statementEditor
            // 
            blk_sql_statementEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            blk_sql_statementEditor.AutoSize = true;
            manualSqlTableLayoutPanel.SetColumnSpan(blk_sql_statementEditor, 2);
            blk_sql_statementEditor.DataBindings.Add(new System.Windows.Forms.Binding("EditorText", blkBindingSource, "blk_sql_statement", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            blk_sql_statementEditor.EditorText = "";
            blk_sql_statementEditor.Location = new System.Drawing.Point(8, 79);
            blk_sql_statementEditor.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            blk_sql_statementEditor.MinimumSize = new System.Drawing.Size(0, 143);
            blk_sql_statementEditor.Name = "blk_sql_statementEditor";
            blk_sql_statementEditor.Size = new System.Drawing.Size(2058, 650);
            blk_sql_statementEditor.TabIndex = 1;
            // 
            // advancedLabel2
            // 
            advancedLabel2.AutoSize = true;
            advancedLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            advancedLabel2.Location = new System.Drawing.Point(8, 0);
            advancedLabel2.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            advancedLabel2.Name = "advancedLabel2";
            advancedLabel2.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            advancedLabel2.Size = new System.Drawing.Size(356, 42);
            advancedLabel2.TabIndex = 0;
            advancedLabel2.Text = "{res:fenladex_select_clause}";
            // 
            // informationButton2
            // 
            informationButton2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            informationButton2.DeviatingImage = null;
            informationButton2.InfoText = "{res:fenladex_blk_select_clause_tip}";
            informationButton2.Location = new System.Drawing.Point(2085, 82);
            informationButton2.Margin = new System.Windows.Forms.Padding(11, 10, 11, 10);
            informationButton2.MaximumSize = new System.Drawing.Size(43, 38);
            informationButton2.MinimumSize = new System.Drawing.Size(43, 38);
            informationButton2.Name = "informationButton2";
            informationButton2.Size = new System.Drawing.Size(43, 38);
            informationButton2.TabIndex = 2;
            informationButton2.TabStop = false;
            // 
            // textBox1
            // 
            textBox1.DataBindings.Add(new System.Windows.Forms.Binding("Text", blkBindingSource, "blk_download_order", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            textBox1.Location = new System.Drawing.Point(408, 815);
            textBox1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            textBox1.Name = "textBox1";
            textBox1.Size = new System.Drawing.Size(1658, 38);
            textBox1.TabIndex = 5;
            // 
            // advancedLabel1
            // 
            advancedLabel1.AutoSize = true;
            advancedLabel1.Location = new System.Drawing.Point(8, 808);
            advancedLabel1.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            advancedLabel1.Name = "advancedLabel1";
            advancedLabel1.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            advancedLabel1.Size = new System.Drawing.Size(362, 42);
            advancedLabel1.TabIndex = 4;
            advancedLabel1.Text = "{res:fenladex_download_order}";
            // 
            // informationButton1
            // 
            informationButton1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            informationButton1.DeviatingImage = null;
            informationButton1.InfoText = "{res:fenladex_blk_download_order_tip}";
            informationButton1.Location = new System.Drawing.Point(2085, 818);
            informationButton1.Margin = new System.Windows.Forms.Padding(11, 10, 11, 10);
            informationButton1.MaximumSize = new System.Drawing.Size(43, 38);
            informationButton1.MinimumSize = new System.Drawing.Size(43, 38);
            informationButton1.Name = "informationButton1";
            informationButton1.Size = new System.Drawing.Size(43, 38);
            informationButton1.TabIndex = 6;
            informationButton1.TabStop = false;
            // 
            // automatedSqlTableLayoutPanel
            // 
            automatedSqlTableLayoutPanel.ColumnCount = 3;
            automatedSqlTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 400F));
            automatedSqlTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            automatedSqlTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 59F));
            automatedSqlTableLayoutPanel.Controls.Add(blk_select_business_objectLabel, 0, 0);
            automatedSqlTableLayoutPanel.Controls.Add(blk_select_business_objectComboBox, 1, 0);
            automatedSqlTableLayoutPanel.Controls.Add(blk_select_business_objectInformationButton, 2, 0);
            automatedSqlTableLayoutPanel.Controls.Add(blk_primary_keyExpressionLabel, 0, 1);
            automatedSqlTableLayoutPanel.Controls.Add(blk_primary_keyExpressionTextBox, 1, 1);
            automatedSqlTableLayoutPanel.Controls.Add(blk_primary_keyExpressionInformationButton, 2, 1);
            automatedSqlTableLayoutPanel.Controls.Add(blk_transaction_expressionLabel, 0, 2);
            automatedSqlTableLayoutPanel.Controls.Add(blk_transaction_expressionTextBox, 1, 2);
            automatedSqlTableLayoutPanel.Controls.Add(blk_transaction_expressionInformationButton, 2, 2);
            automatedSqlTableLayoutPanel.Controls.Add(blk_download_orderLabel, 0, 3);
            automatedSqlTableLayoutPanel.Controls.Add(blk_download_orderTextBox, 1, 3);
            automatedSqlTableLayoutPanel.Controls.Add(blk_download_orderInformationButton, 2, 3);
            automatedSqlTableLayoutPanel.Controls.Add(blk_upload_orderLabel, 0, 4);
            automatedSqlTableLayoutPanel.Controls.Add(blk_upload_orderTextBox, 1, 4);
            automatedSqlTableLayoutPanel.Controls.Add(blk_upload_orderInformationButton, 2, 4);
            automatedSqlTableLayoutPanel.Controls.Add(blk_select_clauseLabel, 0, 5);
            automatedSqlTableLayoutPanel.Controls.Add(blk_select_clauseEditor, 0, 6);
            automatedSqlTableLayoutPanel.Controls.Add(blk_select_clauseInformationButton, 2, 6);
            automatedSqlTableLayoutPanel.Controls.Add(blk_select_filter_clauseLabel, 0, 7);
            automatedSqlTableLayoutPanel.Controls.Add(blk_select_filter_clauseEditor, 0, 8);
            automatedSqlTableLayoutPanel.Controls.Add(blk_select_filter_clauseInformationButton, 2, 8);
            automatedSqlTableLayoutPanel.Controls.Add(blk_select_ordering_clauseLabel, 0, 9);
            automatedSqlTableLayoutPanel.Controls.Add(blk_select_ordering_clauseEditor, 0, 10);
            automatedSqlTableLayoutPanel.Controls.Add(blk_select_ordering_clauseInformationButton, 2, 10);
            automatedSqlTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            automatedSqlTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            automatedSqlTableLayoutPanel.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            automatedSqlTableLayoutPanel.Name = "automatedSqlTableLayoutPanel";
            automatedSqlTableLayoutPanel.RowCount = 12;
            automatedSqlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            automatedSqlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            automatedSqlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            automatedSqlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            automatedSqlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            automatedSqlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            automatedSqlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            automatedSqlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            automatedSqlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            automatedSqlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            automatedSqlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            automatedSqlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            automatedSqlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            automatedSqlTableLayoutPanel.Size = new System.Drawing.Size(2133, 880);
            automatedSqlTableLayoutPanel.TabIndex = 0;
            // 
            // blk_select_business_objectComboBox
            // 
            blk_select_business_objectComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            blk_select_business_objectComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            blk_select_business_objectComboBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", blkBindingSource, "blk_select_business_object", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            blk_select_business_objectComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            blk_select_business_objectComboBox.Location = new System.Drawing.Point(408, 7);
            blk_select_business_objectComboBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            blk_select_business_objectComboBox.Name = "blk_select_business_objectComboBox";
            blk_select_business_objectComboBox.Size = new System.Drawing.Size(1658, 39);
            blk_select_business_objectComboBox.Sorted = true;
            blk_select_business_objectComboBox.TabIndex = 1;
            // 
            // blk_select_ordering_clauseInformationButton
            // 
            blk_select_ordering_clauseInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            blk_select_ordering_clauseInformationButton.DeviatingImage = null;
            blk_select_ordering_clauseInformationButton.InfoText = "{res:fenladex_blk_select_ordering_clause_tip}";
            blk_select_ordering_clauseInformationButton.Location = new System.Drawing.Point(2085, 742);
            blk_select_ordering_clauseInformationButton.Margin = new System.Windows.Forms.Padding(11, 10, 11, 10);
            blk_select_ordering_clauseInformationButton.MaximumSize = new System.Drawing.Size(43, 38);
            blk_select_ordering_clauseInformationButton.MinimumSize = new System.Drawing.Size(43, 38);
            blk_select_ordering_clauseInformationButton.Name = "blk_select_ordering_clauseInformationButton";
            blk_select_ordering_clauseInformationButton.Size = new System.Drawing.Size(43, 38);
            blk_select_ordering_clauseInformationButton.TabIndex = 23;
            blk_select_ordering_clauseInformationButton.TabStop = false;
            // 
            // blk_select_business_objectInformationButton
            // 
            blk_select_business_objectInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            blk_select_business_objectInformationButton.DeviatingImage = null;
            blk_select_business_objectInformationButton.InfoText = "{res:fenladex_blk_select_business_object_tip}";
            blk_select_business_objectInformationButton.Location = new System.Drawing.Point(2085, 10);
            blk_select_business_objectInformationButton.Margin = new System.Windows.Forms.Padding(11, 10, 11, 10);
            blk_select_business_objectInformationButton.MaximumSize = new System.Drawing.Size(43, 38);
            blk_select_business_objectInformationButton.MinimumSize = new System.Drawing.Size(43, 38);
            blk_select_business_objectInformationButton.Name = "blk_select_business_objectInformationButton";
            blk_select_business_objectInformationButton.Size = new System.Drawing.Size(43, 38);
            blk_select_business_objectInformationButton.TabIndex = 2;
            blk_select_business_objectInformationButton.TabStop = false;
            // 
            // blk_select_ordering_clauseEditor
            // 
            blk_select_ordering_clauseEditor.AutoSize = true;
            automatedSqlTableLayoutPanel.SetColumnSpan(blk_select_ordering_clauseEditor, 2);
            blk_select_ordering_clauseEditor.DataBindings.Add(new System.Windows.Forms.Binding("EditorText", blkBindingSource, "blk_select_ordering_clause", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            blk_select_ordering_clauseEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            blk_select_ordering_clauseEditor.EditorText = "";
            blk_select_ordering_clauseEditor.Location = new System.Drawing.Point(8, 739);
            blk_select_ordering_clauseEditor.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            blk_select_ordering_clauseEditor.MinimumSize = new System.Drawing.Size(0, 143);
            blk_select_ordering_clauseEditor.Name = "blk_select_ordering_clauseEditor";
            blk_select_ordering_clauseEditor.Size = new System.Drawing.Size(2058, 143);
            blk_select_ordering_clauseEditor.TabIndex = 22;
            // 
            // blk_select_filter_clauseInformationButton
            // 
            blk_select_filter_clauseInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            blk_select_filter_clauseInformationButton.DeviatingImage = null;
            blk_select_filter_clauseInformationButton.InfoText = "{res:fenladex_blk_select_filter_clause_tip}";
            blk_select_filter_clauseInformationButton.Location = new System.Drawing.Point(2085, 618);
            blk_select_filter_clauseInformationButton.Margin = new System.Windows.Forms.Padding(11, 10, 11, 10);
            blk_select_filter_clauseInformationButton.MaximumSize = new System.Drawing.Size(43, 38);
            blk_select_filter_clauseInformationButton.MinimumSize = new System.Drawing.Size(43, 38);
            blk_select_filter_clauseInformationButton.Name = "blk_select_filter_clauseInformationButton";
            blk_select_filter_clauseInformationButton.Size = new System.Drawing.Size(43, 38);
            blk_select_filter_clauseInformationButton.TabIndex = 20;
            blk_select_filter_clauseInformationButton.TabStop = false;
            // 
            // blk_primary_keyExpressionTextBox
            // 
            blk_primary_keyExpressionTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", blkBindingSource, "blk_primary_key_expression", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            blk_primary_keyExpressionTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            blk_primary_keyExpressionTextBox.Location = new System.Drawing.Point(408, 79);
            blk_primary_keyExpressionTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            blk_primary_keyExpressionTextBox.Name = "blk_primary_keyExpressionTextBox";
            blk_primary_keyExpressionTextBox.Size = new System.Drawing.Size(1658, 38);
            blk_primary_keyExpressionTextBox.TabIndex = 4;
            // 
            // blk_select_clauseInformationButton
            // 
            blk_select_clauseInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            blk_select_clauseInformationButton.DeviatingImage = null;
            blk_select_clauseInformationButton.InfoText = "{res:fenladex_blk_select_clause_tip}";
            blk_select_clauseInformationButton.Location = new System.Drawing.Point(2085, 442);
            blk_select_clauseInformationButton.Margin = new System.Windows.Forms.Padding(11, 10, 11, 10);
            blk_select_clauseInformationButton.MaximumSize = new System.Drawing.Size(43, 38);
            blk_select_clauseInformationButton.MinimumSize = new System.Drawing.Size(43, 38);
            blk_select_clauseInformationButton.Name = "blk_select_clauseInformationButton";
            blk_select_clauseInformationButton.Size = new System.Drawing.Size(43, 38);
            blk_select_clauseInformationButton.TabIndex = 18;
            blk_select_clauseInformationButton.TabStop = false;
            // 
            // blk_select_filter_clauseEditor
            // 
            blk_select_filter_clauseEditor.AutoSize = true;
            automatedSqlTableLayoutPanel.SetColumnSpan(blk_select_filter_clauseEditor, 2);
            blk_select_filter_clauseEditor.DataBindings.Add(new System.Windows.Forms.Binding("EditorText", blkBindingSource, "blk_select_filter_clause", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            blk_select_filter_clauseEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            blk_select_filter_clauseEditor.EditorText = "";
            blk_select_filter_clauseEditor.Location = new System.Drawing.Point(8, 615);
            blk_select_filter_clauseEditor.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            blk_select_filter_clauseEditor.MinimumSize = new System.Drawing.Size(0, 143);
            blk_select_filter_clauseEditor.Name = "blk_select_filter_clauseEditor";
            blk_select_filter_clauseEditor.Size = new System.Drawing.Size(2058, 143);
            blk_select_filter_clauseEditor.TabIndex = 19;
            // 
            // blk_upload_orderInformationButton
            // 
            blk_upload_orderInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            blk_upload_orderInformationButton.DeviatingImage = null;
            blk_upload_orderInformationButton.InfoText = "{res:fenladex_blk_upload_order_tip}";
            blk_upload_orderInformationButton.Location = new System.Drawing.Point(2085, 298);
            blk_upload_orderInformationButton.Margin = new System.Windows.Forms.Padding(11, 10, 11, 10);
            blk_upload_orderInformationButton.MaximumSize = new System.Drawing.Size(43, 38);
            blk_upload_orderInformationButton.MinimumSize = new System.Drawing.Size(43, 38);
            blk_upload_orderInformationButton.Name = "blk_upload_orderInformationButton";
            blk_upload_orderInformationButton.Size = new System.Drawing.Size(43, 38);
            blk_upload_orderInformationButton.TabIndex = 14;
            blk_upload_orderInformationButton.TabStop = false;
            // 
            // blk_primary_keyExpressionInformationButton
            // 
            blk_primary_keyExpressionInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            blk_primary_keyExpressionInformationButton.DeviatingImage = null;
            blk_primary_keyExpressionInformationButton.InfoText = "{res:fenladex_blk_primary_key_tip}";
            blk_primary_keyExpressionInformationButton.Location = new System.Drawing.Point(2085, 82);
            blk_primary_keyExpressionInformationButton.Margin = new System.Windows.Forms.Padding(11, 10, 11, 10);
            blk_primary_keyExpressionInformationButton.MaximumSize = new System.Drawing.Size(43, 38);
            blk_primary_keyExpressionInformationButton.MinimumSize = new System.Drawing.Size(43, 38);
            blk_primary_keyExpressionInformationButton.Name = "blk_primary_keyExpressionInformationButton";
            blk_primary_keyExpressionInformationButton.Size = new System.Drawing.Size(43, 38);
            blk_primary_keyExpressionInformationButton.TabIndex = 5;
            blk_primary_keyExpressionInformationButton.TabStop = false;
            // 
            // blk_select_clauseEditor
            // 
            blk_select_clauseEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            blk_select_clauseEditor.AutoSize = true;
            automatedSqlTableLayoutPanel.SetColumnSpan(blk_select_clauseEditor, 2);
            blk_select_clauseEditor.DataBindings.Add(new System.Windows.Forms.Binding("EditorText", blkBindingSource, "blk_select_clause", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            blk_select_clauseEditor.EditorText = "";
            blk_select_clauseEditor.Location = new System.Drawing.Point(8, 439);
            blk_select_clauseEditor.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            blk_select_clauseEditor.MinimumSize = new System.Drawing.Size(0, 143);
            blk_select_clauseEditor.Name = "blk_select_clauseEditor";
            blk_select_clauseEditor.Size = new System.Drawing.Size(2058, 143);
            blk_select_clauseEditor.TabIndex = 16;
            // 
            // blk_download_orderInformationButton
            // 
            blk_download_orderInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            blk_download_orderInformationButton.DeviatingImage = null;
            blk_download_orderInformationButton.InfoText = "{res:fenladex_blk_download_order_tip}";
            blk_download_orderInformationButton.Location = new System.Drawing.Point(2085, 226);
            blk_download_orderInformationButton.Margin = new System.Windows.Forms.Padding(11, 10, 11, 10);
            blk_download_orderInformationButton.MaximumSize = new System.Drawing.Size(43, 38);
            blk_download_orderInformationButton.MinimumSize = new System.Drawing.Size(43, 38);
            blk_download_orderInformationButton.Name = "blk_download_orderInformationButton";
            blk_download_orderInformationButton.Size = new System.Drawing.Size(43, 38);
            blk_download_orderInformationButton.TabIndex = 11;
            blk_download_orderInformationButton.TabStop = false;
            // 
            // blk_transaction_expressionInformationButton
            // 
            blk_transaction_expressionInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            blk_transaction_expressionInformationButton.DeviatingImage = null;
            blk_transaction_expressionInformationButton.InfoText = "{res:fenladex_blk_transaction_column_tip}";
            blk_transaction_expressionInformationButton.Location = new System.Drawing.Point(2085, 154);
            blk_transaction_expressionInformationButton.Margin = new System.Windows.Forms.Padding(11, 10, 11, 10);
            blk_transaction_expressionInformationButton.MaximumSize = new System.Drawing.Size(43, 38);
            blk_transaction_expressionInformationButton.MinimumSize = new System.Drawing.Size(43, 38);
            blk_transaction_expressionInformationButton.Name = "blk_transaction_expressionInformationButton";
            blk_transaction_expressionInformationButton.Size = new System.Drawing.Size(43, 38);
            blk_transaction_expressionInformationButton.TabIndex = 8;
            blk_transaction_expressionInformationButton.TabStop = false;
            // 
            // blk_transaction_expressionTextBox
            // 
            blk_transaction_expressionTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", blkBindingSource, "blk_transaction_expression", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            blk_transaction_expressionTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            blk_transaction_expressionTextBox.Location = new System.Drawing.Point(408, 151);
            blk_transaction_expressionTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            blk_transaction_expressionTextBox.Name = "blk_transaction_expressionTextBox";
            blk_transaction_expressionTextBox.Size = new System.Drawing.Size(1658, 38);
            blk_transaction_expressionTextBox.TabIndex = 7;
            // 
            // blk_download_orderTextBox
            // 
            blk_download_orderTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", blkBindingSource, "blk_download_order", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            blk_download_orderTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            blk_download_orderTextBox.Location = new System.Drawing.Point(408, 223);
            blk_download_orderTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            blk_download_orderTextBox.Name = "blk_download_orderTextBox";
            blk_download_orderTextBox.Size = new System.Drawing.Size(1658, 38);
            blk_download_orderTextBox.TabIndex = 10;
            // 
            // blk_upload_orderTextBox
            // 
            blk_upload_orderTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", blkBindingSource, "blk_upload_order", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            blk_upload_orderTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            blk_upload_orderTextBox.Location = new System.Drawing.Point(408, 295);
            blk_upload_orderTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            blk_upload_orderTextBox.Name = "blk_upload_orderTextBox";
            blk_upload_orderTextBox.Size = new System.Drawing.Size(1658, 38);
            blk_upload_orderTextBox.TabIndex = 13;
            // 
            // flowLayoutPanel2
            // 
            flowLayoutPanel2.Controls.Add(showFactsButton);
            flowLayoutPanel2.Controls.Add(copyQueryToClipboardButton);
            flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            flowLayoutPanel2.Location = new System.Drawing.Point(11, 1866);
            flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(11, 10, 11, 10);
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            flowLayoutPanel2.Size = new System.Drawing.Size(2127, 79);
            flowLayoutPanel2.TabIndex = 1;
            // 
            // showFactsButton
            // 
            showFactsButton.AutoSize = true;
            showFactsButton.Location = new System.Drawing.Point(1524, 10);
            showFactsButton.Margin = new System.Windows.Forms.Padding(11, 10, 11, 10);
            showFactsButton.MinimumSize = new System.Drawing.Size(400, 0);
            showFactsButton.Name = "showFactsButton";
            showFactsButton.TabIndex = 1;
            showFactsButton.Text = "<<show facts>>";
            showFactsButton.UseVisualStyleBackColor = true;
            showFactsButton.Click += Block_BlockFactsClick;
            // 
            // copyQueryToClipboardButton
            // 
            copyQueryToClipboardButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            copyQueryToClipboardButton.AutoSize = true;
            copyQueryToClipboardButton.Location = new System.Drawing.Point(691, 10);
            copyQueryToClipboardButton.Margin = new System.Windows.Forms.Padding(11, 10, 11, 10);
            copyQueryToClipboardButton.MinimumSize = new System.Drawing.Size(400, 0);
            copyQueryToClipboardButton.Name = "copyQueryToClipboardButton";
            copyQueryToClipboardButton.TabIndex = 0;
            copyQueryToClipboardButton.Text = "<<copy to clipboard>>";
            copyQueryToClipboardButton.UseVisualStyleBackColor = true;
            copyQueryToClipboardButton.Click += Block_BlockFactsClickToClipboard;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Controls.Add(automatedSqlRadioButton);
            flowLayoutPanel1.Controls.Add(manualSqlRadioButton);
            flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            flowLayoutPanel1.Location = new System.Drawing.Point(8, 7);
            flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(2133, 58);
            flowLayoutPanel1.TabIndex = 0;
            // 
            // automatedSqlRadioButton
            // 
            automatedSqlRadioButton.AutoSize = true;
            automatedSqlRadioButton.Location = new System.Drawing.Point(8, 7);
            automatedSqlRadioButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            automatedSqlRadioButton.Name = "automatedSqlRadioButton";
            automatedSqlRadioButton.Size = new System.Drawing.Size(190, 36);
            automatedSqlRadioButton.TabIndex = 0;
            automatedSqlRadioButton.TabStop = true;
            automatedSqlRadioButton.Text = "Automated";
            automatedSqlRadioButton.UseVisualStyleBackColor = true;
            automatedSqlRadioButton.CheckedChanged += BlockFactsEdit_IsAutomatedCheckChanged;
            // 
            // manualSqlRadioButton
            // 
            manualSqlRadioButton.AutoSize = true;
            manualSqlRadioButton.Location = new System.Drawing.Point(214, 7);
            manualSqlRadioButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            manualSqlRadioButton.Name = "manualSqlRadioButton";
            manualSqlRadioButton.Size = new System.Drawing.Size(146, 36);
            manualSqlRadioButton.TabIndex = 1;
            manualSqlRadioButton.TabStop = true;
            manualSqlRadioButton.Text = "Manual";
            manualSqlRadioButton.UseVisualStyleBackColor = true;
            manualSqlRadioButton.CheckedChanged += BlockFactsEdit_IsManualCheckChanged;
            // 
            // refreshFieldsButton
            // 
            refreshFieldsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            refreshFieldsButton.Location = new System.Drawing.Point(1838, 1821);
            refreshFieldsButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            refreshFieldsButton.Name = "refreshFieldsButton";
            refreshFieldsButton.Size = new System.Drawing.Size(267, 55);
            refreshFieldsButton.TabIndex = 1;
            refreshFieldsButton.Text = "<<refresh>>";
            refreshFieldsButton.UseVisualStyleBackColor = true;
            refreshFieldsButton.Click += RefreshFieldsButtonClick;
            // 
            // BlockFactsEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tableLayoutPanel12);
            this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.Name = "BlockFactsEdit";
            this.Size = new System.Drawing.Size(2149, 1955);
            ((System.ComponentModel.ISupportInitialize)this.blkBindingSource).EndInit();
            tableLayoutPanel12.ResumeLayout(false);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            manualSqlTableLayoutPanel.ResumeLayout(false);
            manualSqlTableLayoutPanel.PerformLayout();
            automatedSqlTableLayoutPanel.ResumeLayout(false);
            automatedSqlTableLayoutPanel.PerformLayout();
            flowLayoutPanel2.ResumeLayout(false);
            flowLayoutPanel2.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.BindingSource blkBindingSource;
        private Draritix.Producer.Windows.Forms.AdvancedLabel blk_select_business_objectLabel;
        private Draritix.Producer.Windows.Forms.AdvancedLabel blk_primary_keyExpressionLabel;
        private Draritix.Producer.Windows.Forms.AdvancedLabel blk_transaction_expressionLabel;
        private Draritix.Producer.Windows.Forms.AdvancedLabel blk_download_orderLabel;
        private Draritix.Producer.Windows.Forms.AdvancedLabel blk_upload_orderLabel;
        private Draritix.Producer.Windows.Forms.AdvancedLabel blk_select_clauseLabel;
        private Draritix.Producer.Windows.Forms.AdvancedLabel blk_select_filter_clauseLabel;
        private Draritix.Producer.Windows.Forms.AdvancedLabel blk_select_ordering_clauseLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel12;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Button showFactsButton;
        private System.Windows.Forms.Button copyQueryToClipboardButton;
        private System.Windows.Forms.RadioButton automatedSqlRadioButton;
        private System.Windows.Forms.RadioButton manualSqlRadioButton;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel manualSqlTableLayoutPanel;
        private CodeEditorWithBuildingBlocks blk_sql_statementEditor;
        private Draritix.Producer.Windows.Forms.AdvancedLabel advancedLabel2;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton2;
        private Draritix.Producer.Windows.Forms.AdvancedTextBox textBox1;
        private Draritix.Producer.Windows.Forms.AdvancedLabel advancedLabel1;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton1;
        private System.Windows.Forms.TableLayoutPanel automatedSqlTableLayoutPanel;
        private System.Windows.Forms.ComboBox blk_select_business_objectComboBox;
        private Draritix.Producer.Windows.Forms.InformationButton blk_select_ordering_clauseInformationButton;
        private Draritix.Producer.Windows.Forms.InformationButton blk_select_business_objectInformationButton;
        private CodeEditorWithBuildingBlocks blk_select_ordering_clauseEditor;
        private Draritix.Producer.Windows.Forms.InformationButton blk_select_filter_clauseInformationButton;
        private Draritix.Producer.Windows.Forms.AdvancedTextBox blk_primary_keyExpressionTextBox;
        private Draritix.Producer.Windows.Forms.InformationButton blk_select_clauseInformationButton;
        private CodeEditorWithBuildingBlocks blk_select_filter_clauseEditor;
        private Draritix.Producer.Windows.Forms.InformationButton blk_upload_orderInformationButton;
        private Draritix.Producer.Windows.Forms.InformationButton blk_primary_keyExpressionInformationButton;
        private CodeEditorWithBuildingBlocks blk_select_clauseEditor;
        private Draritix.Producer.Windows.Forms.InformationButton blk_download_orderInformationButton;
        private Draritix.Producer.Windows.Forms.InformationButton blk_transaction_expressionInformationButton;
        private Draritix.Producer.Windows.Forms.AdvancedTextBox blk_transaction_expressionTextBox;
        private Draritix.Producer.Windows.Forms.AdvancedTextBox blk_download_orderTextBox;
        private Draritix.Producer.Windows.Forms.AdvancedTextBox blk_upload_orderTextBox;
        private System.Windows.Forms.Button refreshFieldsButton;
    }
}
