using System;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control.Editors {
    public class ModelParameterEdit : EditorBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
       
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);

        }
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModelParameterEdit));
            this.modelParameterBindingSource = new System.Windows.Forms.BindingSource();
            this.textBoxRemarks = new System.Windows.Forms.TextBox();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.descriptionInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.remarksInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxCalculationOnTestPath = new System.Windows.Forms.TextBox();
            this.textBoxOriginalValueFunction = new System.Windows.Forms.TextBox();
            this.textBoxOriginalValueForm = new System.Windows.Forms.TextBox();
            this.textBoxValueFunction = new System.Windows.Forms.TextBox();
            this.calcOnTestpathInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.originalValueFunctionInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.originalValueFormInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.valueFunctionInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.checkBoxResetOnChange = new System.Windows.Forms.CheckBox();
            this.resetInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.textBoxSourceParameter = new System.Windows.Forms.TextBox();
            this.sourceParameterInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.nullableNumericUpDownRowNumber = new Draritix.Windows.Forms.NullableNumericUpDown();
            this.rowNumberInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            Draritix.Windows.Forms.AdvancedLabel advancedLabel1 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel advancedLabel2 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel advancedLabel3 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel advancedLabel4 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel advancedLabel5 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel advancedLabel6 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel advancedLabel7 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel advancedLabel8 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel advancedLabel9 = new Draritix.Windows.Forms.AdvancedLabel();
            ((System.ComponentModel.ISupportInitialize)(this.modelParameterBindingSource)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nullableNumericUpDownRowNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // advancedLabel1
            // 
            advancedLabel1.AutoSize = true;
            advancedLabel1.Font = new System.Drawing.Font("Consolas", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            advancedLabel1.Location = new System.Drawing.Point(228, 155);
            advancedLabel1.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
            advancedLabel1.Name = "advancedLabel1";
            advancedLabel1.Size = new System.Drawing.Size(14, 16);
            advancedLabel1.TabIndex = 30;
            advancedLabel1.Text = resources.GetString("advancedLabel1.Text");
            // 
            // advancedLabel2
            // 
            advancedLabel2.AutoSize = true;
            advancedLabel2.Location = new System.Drawing.Point(228, 3);
            advancedLabel2.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            advancedLabel2.Name = "advancedLabel2";
            advancedLabel2.Size = new System.Drawing.Size(55, 17);
            advancedLabel2.TabIndex = 31;
            advancedLabel2.Text = resources.GetString("advancedLabel2.Text");
            // 
            // advancedLabel3
            // 
            advancedLabel3.AutoSize = true;
            advancedLabel3.Location = new System.Drawing.Point(228, 234);
            advancedLabel3.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            advancedLabel3.Name = "advancedLabel3";
            advancedLabel3.Size = new System.Drawing.Size(55, 17);
            advancedLabel3.TabIndex = 32;
            advancedLabel3.Text = resources.GetString("advancedLabel3.Text");
            // 
            // advancedLabel4
            // 
            advancedLabel4.AutoSize = true;
            advancedLabel4.Location = new System.Drawing.Point(228, 368);
            advancedLabel4.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            advancedLabel4.Name = "advancedLabel4";
            advancedLabel4.Size = new System.Drawing.Size(55, 17);
            advancedLabel4.TabIndex = 33;
            advancedLabel4.Text = resources.GetString("advancedLabel4.Text");
            // 
            // advancedLabel5
            // 
            advancedLabel5.AutoSize = true;
            advancedLabel5.Location = new System.Drawing.Point(228, 301);
            advancedLabel5.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            advancedLabel5.Name = "advancedLabel5";
            advancedLabel5.Size = new System.Drawing.Size(55, 17);
            advancedLabel5.TabIndex = 34;
            advancedLabel5.Text = resources.GetString("advancedLabel5.Text");
            // 
            // advancedLabel6
            // 
            advancedLabel6.AutoSize = true;
            advancedLabel6.Location = new System.Drawing.Point(228, 435);
            advancedLabel6.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            advancedLabel6.Name = "advancedLabel6";
            advancedLabel6.Size = new System.Drawing.Size(55, 17);
            advancedLabel6.TabIndex = 35;
            advancedLabel6.Text = resources.GetString("advancedLabel6.Text");
            // 
            // advancedLabel7
            // 
            advancedLabel7.AutoSize = true;
            advancedLabel7.Location = new System.Drawing.Point(228, 99);
            advancedLabel7.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            advancedLabel7.Name = "advancedLabel7";
            advancedLabel7.Size = new System.Drawing.Size(60, 17);
            advancedLabel7.TabIndex = 36;
            advancedLabel7.Text = resources.GetString("advancedLabel7.Text");
            // 
            // advancedLabel8
            // 
            advancedLabel8.AutoSize = true;
            advancedLabel8.Font = new System.Drawing.Font("Consolas", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            advancedLabel8.Location = new System.Drawing.Point(228, 574);
            advancedLabel8.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
            advancedLabel8.Name = "advancedLabel8";
            advancedLabel8.Size = new System.Drawing.Size(14, 16);
            advancedLabel8.TabIndex = 37;
            advancedLabel8.Text = resources.GetString("advancedLabel8.Text");
            // 
            // advancedLabel9
            // 
            advancedLabel9.AutoSize = true;
            advancedLabel9.Location = new System.Drawing.Point(228, 540);
            advancedLabel9.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            advancedLabel9.Name = "advancedLabel9";
            advancedLabel9.Size = new System.Drawing.Size(38, 17);
            advancedLabel9.TabIndex = 38;
            advancedLabel9.Text = resources.GetString("advancedLabel9.Text");
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 277F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 19F));
            this.tableLayoutPanel1.Controls.Add(advancedLabel8, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.descriptionInformationButton, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxSourceParameter, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.sourceParameterInformationButton, 2, 8);
            this.tableLayoutPanel1.Controls.Add(advancedLabel1, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBoxRemarks, 0, 2);
            this.tableLayoutPanel1.Controls.Add(advancedLabel3, 1, 3);
            this.tableLayoutPanel1.Controls.Add(advancedLabel4, 1, 5);
            this.tableLayoutPanel1.Controls.Add(advancedLabel5, 1, 4);
            this.tableLayoutPanel1.Controls.Add(advancedLabel6, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.textBoxCalculationOnTestPath, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxOriginalValueFunction, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.textBoxOriginalValueForm, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.textBoxValueFunction, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.calcOnTestpathInformationButton, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.originalValueFunctionInformationButton, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.originalValueFormInformationButton, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.valueFunctionInformationButton, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.remarksInformationButton, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBoxDescription, 0, 0);
            this.tableLayoutPanel1.Controls.Add(advancedLabel2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(advancedLabel7, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxResetOnChange, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.resetInformationButton, 2, 1);
            this.tableLayoutPanel1.Controls.Add(advancedLabel9, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.nullableNumericUpDownRowNumber, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.rowNumberInformationButton, 2, 7);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 9;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 75F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 75F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 75F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(390, 577);
            this.tableLayoutPanel1.TabIndex = 43;
            // 
            // modelParameterBindingSource
            // 
            this.modelParameterBindingSource.DataSource = typeof(Draritix.Producer.Data.iea_parameters_v);
            // 
            // textBoxRemarks
            // 
            this.textBoxRemarks.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.textBoxRemarks.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.modelParameterBindingSource, "remarks", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBoxRemarks.Location = new System.Drawing.Point(3, 155);
            this.textBoxRemarks.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.textBoxRemarks.Multiline = true;
            this.textBoxRemarks.Name = "textBoxRemarks";
            this.textBoxRemarks.Size = new System.Drawing.Size(219, 41);
            this.textBoxRemarks.TabIndex = 6;
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.textBoxDescription.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.modelParameterBindingSource, "description", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBoxDescription.Location = new System.Drawing.Point(3, 3);
            this.textBoxDescription.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.textBoxDescription.Multiline = true;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new System.Drawing.Size(364, 23);
            this.textBoxDescription.TabIndex = 0;
            // 
            // descriptionInformationButton
            // 
            this.descriptionInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.descriptionInformationButton.DeviatingImage = Draritix.Producer.Control.Resources.InformationButton_BlueWhite_No_Transparent_19x19;
            this.descriptionInformationButton.InfoText = resources.GetString("descriptionInformationButton.InfoText");
            this.descriptionInformationButton.Location = new System.Drawing.Point(368, 3);
            this.descriptionInformationButton.Margin = new System.Windows.Forms.Padding(3);
            this.descriptionInformationButton.MaximumSize = new System.Drawing.Size(19, 19);
            this.descriptionInformationButton.MinimumSize = new System.Drawing.Size(19, 19);
            this.descriptionInformationButton.Name = "descriptionInformationButton";
            this.descriptionInformationButton.Size = new System.Drawing.Size(19, 19);
            this.descriptionInformationButton.TabIndex = 1;
            this.descriptionInformationButton.TabStop = false;
            // 
            // remarksInformationButton
            // 
            this.remarksInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.remarksInformationButton.DeviatingImage = Draritix.Producer.Control.Resources.InformationButton_BlueWhite_No_Transparent_19x19;
            this.remarksInformationButton.InfoText = resources.GetString("remarksInformationButton.InfoText");
            this.remarksInformationButton.Location = new System.Drawing.Point(368, 155);
            this.remarksInformationButton.Margin = new System.Windows.Forms.Padding(3);
            this.remarksInformationButton.MaximumSize = new System.Drawing.Size(19, 19);
            this.remarksInformationButton.MinimumSize = new System.Drawing.Size(19, 19);
            this.remarksInformationButton.Name = "remarksInformationButton";
            this.remarksInformationButton.Size = new System.Drawing.Size(19, 19);
            this.remarksInformationButton.TabIndex = 7;
            this.remarksInformationButton.TabStop = false;
            // 
            // textBoxCalculationOnTestPath
            // 
            this.textBoxCalculationOnTestPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.textBoxCalculationOnTestPath.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.modelParameterBindingSource, "calculation_on_test_path", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBoxCalculationOnTestPath.Location = new System.Drawing.Point(3, 234);
            this.textBoxCalculationOnTestPath.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.textBoxCalculationOnTestPath.Name = "textBoxCalculationOnTestPath";
            this.textBoxCalculationOnTestPath.Size = new System.Drawing.Size(364, 23);
            this.textBoxCalculationOnTestPath.TabIndex = 11;
            // 
            // textBoxOriginalValueFunction
            // 
            this.textBoxOriginalValueFunction.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.modelParameterBindingSource, "original_value_function", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBoxOriginalValueFunction.Location = new System.Drawing.Point(3, 368);
            this.textBoxOriginalValueFunction.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.textBoxOriginalValueFunction.Name = "textBoxOriginalValueFunction";
            this.textBoxOriginalValueFunction.Size = new System.Drawing.Size(364, 23);
            this.textBoxOriginalValueFunction.TabIndex = 17;
            // 
            // textBoxOriginalValueForm
            // 
            this.textBoxOriginalValueForm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.textBoxOriginalValueForm.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.modelParameterBindingSource, "original_value_form", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBoxOriginalValueForm.Location = new System.Drawing.Point(3, 301);
            this.textBoxOriginalValueForm.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.textBoxOriginalValueForm.Name = "textBoxOriginalValueForm";
            this.textBoxOriginalValueForm.Size = new System.Drawing.Size(364, 23);
            this.textBoxOriginalValueForm.TabIndex = 14;
            // 
            // textBoxValueFunction
            // 
            this.textBoxValueFunction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.textBoxValueFunction.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.modelParameterBindingSource, "value_function", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBoxValueFunction.Location = new System.Drawing.Point(3, 435);
            this.textBoxValueFunction.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.textBoxValueFunction.Multiline = true;
            this.textBoxValueFunction.Name = "textBoxValueFunction";
            this.textBoxValueFunction.Size = new System.Drawing.Size(364, 23);
            this.textBoxValueFunction.TabIndex = 20;
            // 
            // calcOnTestpathInformationButton
            // 
            this.calcOnTestpathInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.calcOnTestpathInformationButton.DeviatingImage = Draritix.Producer.Control.Resources.InformationButton_BlueWhite_No_Transparent_19x19;
            this.calcOnTestpathInformationButton.InfoText = resources.GetString("calcOnTestpathInformationButton.InfoText");
            this.calcOnTestpathInformationButton.Location = new System.Drawing.Point(368, 234);
            this.calcOnTestpathInformationButton.Margin = new System.Windows.Forms.Padding(3);
            this.calcOnTestpathInformationButton.MaximumSize = new System.Drawing.Size(19, 19);
            this.calcOnTestpathInformationButton.MinimumSize = new System.Drawing.Size(19, 19);
            this.calcOnTestpathInformationButton.Name = "calcOnTestpathInformationButton";
            this.calcOnTestpathInformationButton.Size = new System.Drawing.Size(19, 19);
            this.calcOnTestpathInformationButton.TabIndex = 12;
            this.calcOnTestpathInformationButton.TabStop = false;
            // 
            // originalValueFunctionInformationButton
            // 
            this.originalValueFunctionInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.originalValueFunctionInformationButton.DeviatingImage = Draritix.Producer.Control.Resources.InformationButton_BlueWhite_No_Transparent_19x19;
            this.originalValueFunctionInformationButton.InfoText = resources.GetString("originalValueFunctionInformationButton.InfoText");
            this.originalValueFunctionInformationButton.Location = new System.Drawing.Point(368, 368);
            this.originalValueFunctionInformationButton.Margin = new System.Windows.Forms.Padding(3);
            this.originalValueFunctionInformationButton.MaximumSize = new System.Drawing.Size(19, 19);
            this.originalValueFunctionInformationButton.MinimumSize = new System.Drawing.Size(19, 19);
            this.originalValueFunctionInformationButton.Name = "originalValueFunctionInformationButton";
            this.originalValueFunctionInformationButton.Size = new System.Drawing.Size(19, 19);
            this.originalValueFunctionInformationButton.TabIndex = 18;
            this.originalValueFunctionInformationButton.TabStop = false;
            // 
            // originalValueFormInformationButton
            // 
            this.originalValueFormInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.originalValueFormInformationButton.DeviatingImage = Draritix.Producer.Control.Resources.InformationButton_BlueWhite_No_Transparent_19x19;
            this.originalValueFormInformationButton.InfoText = resources.GetString("originalValueFormInformationButton.InfoText");
            this.originalValueFormInformationButton.Location = new System.Drawing.Point(368, 301);
            this.originalValueFormInformationButton.Margin = new System.Windows.Forms.Padding(3);
            this.originalValueFormInformationButton.MaximumSize = new System.Drawing.Size(19, 19);
            this.originalValueFormInformationButton.MinimumSize = new System.Drawing.Size(19, 19);
            this.originalValueFormInformationButton.Name = "originalValueFormInformationButton";
            this.originalValueFormInformationButton.Size = new System.Drawing.Size(19, 19);
            this.originalValueFormInformationButton.TabIndex = 15;
            this.originalValueFormInformationButton.TabStop = false;
            // 
            // valueFunctionInformationButton
            // 
            this.valueFunctionInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.valueFunctionInformationButton.DeviatingImage = Draritix.Producer.Control.Resources.InformationButton_BlueWhite_No_Transparent_19x19;
            this.valueFunctionInformationButton.InfoText = resources.GetString("valueFunctionInformationButton.InfoText");
            this.valueFunctionInformationButton.Location = new System.Drawing.Point(368, 435);
            this.valueFunctionInformationButton.Margin = new System.Windows.Forms.Padding(3);
            this.valueFunctionInformationButton.MaximumSize = new System.Drawing.Size(19, 19);
            this.valueFunctionInformationButton.MinimumSize = new System.Drawing.Size(19, 19);
            this.valueFunctionInformationButton.Name = "valueFunctionInformationButton";
            this.valueFunctionInformationButton.Size = new System.Drawing.Size(19, 19);
            this.valueFunctionInformationButton.TabIndex = 21;
            this.valueFunctionInformationButton.TabStop = false;
            // 
            // checkBoxResetOnChange
            // 
            this.checkBoxResetOnChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxResetOnChange.AutoSize = true;
            this.checkBoxResetOnChange.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.modelParameterBindingSource, "reset", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxResetOnChange.Location = new System.Drawing.Point(228, 99);
            this.checkBoxResetOnChange.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.checkBoxResetOnChange.Name = "checkBoxResetOnChange";
            this.checkBoxResetOnChange.Size = new System.Drawing.Size(134, 23);
            this.checkBoxResetOnChange.TabIndex = 3;
            this.checkBoxResetOnChange.UseVisualStyleBackColor = true;
            // 
            // resetInformationButton
            // 
            this.resetInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.resetInformationButton.DeviatingImage = Draritix.Producer.Control.Resources.InformationButton_BlueWhite_No_Transparent_19x19;
            this.resetInformationButton.InfoText = resources.GetString("resetInformationButton.InfoText");
            this.resetInformationButton.Location = new System.Drawing.Point(368, 99);
            this.resetInformationButton.Margin = new System.Windows.Forms.Padding(3);
            this.resetInformationButton.MaximumSize = new System.Drawing.Size(19, 19);
            this.resetInformationButton.MinimumSize = new System.Drawing.Size(19, 19);
            this.resetInformationButton.Name = "resetInformationButton";
            this.resetInformationButton.Size = new System.Drawing.Size(19, 19);
            this.resetInformationButton.TabIndex = 4;
            this.resetInformationButton.TabStop = false;
            // 
            // textBoxSourceParameter
            // 
            this.textBoxSourceParameter.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.modelParameterBindingSource, "source_parameter", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBoxSourceParameter.Location = new System.Drawing.Point(3, 574);
            this.textBoxSourceParameter.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.textBoxSourceParameter.Name = "textBoxSourceParameter";
            this.textBoxSourceParameter.Size = new System.Drawing.Size(364, 23);
            this.textBoxSourceParameter.TabIndex = 26;
            // 
            // sourceParameterInformationButton
            // 
            this.sourceParameterInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.sourceParameterInformationButton.DeviatingImage = Draritix.Producer.Control.Resources.InformationButton_BlueWhite_No_Transparent_19x19;
            this.sourceParameterInformationButton.InfoText = resources.GetString("sourceParameterInformationButton.InfoText");
            this.sourceParameterInformationButton.Location = new System.Drawing.Point(368, 574);
            this.sourceParameterInformationButton.Margin = new System.Windows.Forms.Padding(3);
            this.sourceParameterInformationButton.MaximumSize = new System.Drawing.Size(19, 19);
            this.sourceParameterInformationButton.MinimumSize = new System.Drawing.Size(19, 19);
            this.sourceParameterInformationButton.Name = "sourceParameterInformationButton";
            this.sourceParameterInformationButton.Size = new System.Drawing.Size(19, 19);
            this.sourceParameterInformationButton.TabIndex = 27;
            this.sourceParameterInformationButton.TabStop = false;
            // 
            // nullableNumericUpDownRowNumber
            // 
            this.nullableNumericUpDownRowNumber.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.modelParameterBindingSource, "row_number", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.nullableNumericUpDownRowNumber.DecimalPlaces = 0;
            this.nullableNumericUpDownRowNumber.Location = new System.Drawing.Point(3, 540);
            this.nullableNumericUpDownRowNumber.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.nullableNumericUpDownRowNumber.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nullableNumericUpDownRowNumber.Name = "nullableNumericUpDownRowNumber";
            this.nullableNumericUpDownRowNumber.Size = new System.Drawing.Size(219, 23);
            this.nullableNumericUpDownRowNumber.TabIndex = 24;
            // 
            // rowNumberInformationButton
            // 
            this.rowNumberInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.rowNumberInformationButton.DeviatingImage = Draritix.Producer.Control.Resources.InformationButton_BlueWhite_No_Transparent_19x19;
            this.rowNumberInformationButton.InfoText = resources.GetString("rowNumberInformationButton.InfoText");
            this.rowNumberInformationButton.Location = new System.Drawing.Point(368, 540);
            this.rowNumberInformationButton.Margin = new System.Windows.Forms.Padding(3);
            this.rowNumberInformationButton.MaximumSize = new System.Drawing.Size(19, 19);
            this.rowNumberInformationButton.MinimumSize = new System.Drawing.Size(19, 19);
            this.rowNumberInformationButton.Name = "rowNumberInformationButton";
            this.rowNumberInformationButton.Size = new System.Drawing.Size(19, 19);
            this.rowNumberInformationButton.TabIndex = 25;
            this.rowNumberInformationButton.TabStop = false;
            // 
            // ModelParameterEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(390, 810);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(3);
            this.MinimumSize = new System.Drawing.Size(390, 810);
            this.Name = "ModelEdit";
            this.Size = new System.Drawing.Size(390, 810);
            ((System.ComponentModel.ISupportInitialize)(this.modelParameterBindingSource)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nullableNumericUpDownRowNumber)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        iea_parameters_v _modelParameter;

        public ModelParameterEdit() {
            try {
            InitializeComponent();

            } catch (Exception ex) {
               Utility.Current.HandleUnexpectedException (ex);
            }
        }

        /// <summary>
        /// Sets the data source for the editor.
        /// </summary>
        /// <param name="modelCache">Model cache.</param>
        /// <param name="model">Model to edit.</param>
        /// <param name="parameter">Parameter to edit.</param>
        public void SetDataSource(
            ModelCache      modelCache,
            iea_models_v    model,
            iea_parameters_v parameter) {
            try {
            _modelParameter = parameter;

            SetDataSource ();

            } catch (Exception ex) {
               Utility.Current.HandleUnexpectedException (ex);
            }
        }

        private void SetDataSource() {
            try {
            modelParameterBindingSource.DataSource = _modelParameter;

            } catch (Exception ex) {
               Utility.Current.HandleUnexpectedException (ex);
            }
        }

        private System.Windows.Forms.BindingSource modelParameterBindingSource;
        private System.Windows.Forms.TextBox textBoxRemarks;
        private System.Windows.Forms.TextBox textBoxDescription;
        private Windows.Forms.InformationButton descriptionInformationButton;
        private Windows.Forms.InformationButton remarksInformationButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox textBoxCalculationOnTestPath;
        private System.Windows.Forms.TextBox textBoxOriginalValueFunction;
        private System.Windows.Forms.TextBox textBoxOriginalValueForm;
        private System.Windows.Forms.TextBox textBoxValueFunction;
        private Windows.Forms.InformationButton calcOnTestpathInformationButton;
        private Windows.Forms.InformationButton originalValueFunctionInformationButton;
        private Windows.Forms.InformationButton originalValueFormInformationButton;
        private Windows.Forms.InformationButton valueFunctionInformationButton;
        private System.Windows.Forms.CheckBox checkBoxResetOnChange;
        private Windows.Forms.InformationButton resetInformationButton;
        private System.Windows.Forms.TextBox textBoxSourceParameter;
        private Windows.Forms.InformationButton sourceParameterInformationButton;
        private Draritix.Windows.Forms.NullableNumericUpDown nullableNumericUpDownRowNumber;
        private Windows.Forms.InformationButton rowNumberInformationButton;
    }
}
