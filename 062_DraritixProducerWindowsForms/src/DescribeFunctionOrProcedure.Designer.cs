using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    public partial class DescribeFunctionOrProcedure
    {
        private        AdvancedLabel                     nameLabel;
        private        AdvancedLabel                     callSafeNameLabel;
        private        AdvancedLabel                     descriptionLabel;
        private        AdvancedLabel                     objectTypeLabel;
        private        AdvancedLabel                     documentationLabel;
        private        AdvancedLabel                     fullQualifiedNameLabel;
        private        TableLayoutPanel                  tableLayoutPanel1;
        private        AdvancedTextBoxReadOnly           nameValue;
        private        AdvancedLabel                     shortNameLabel;
        private        AdvancedTextBoxReadOnly           shortNameValue;
        private        AdvancedTextBoxReadOnly           callSafeNameValue;
        private        AdvancedLabel                     objectTypeValue;
        private        AdvancedLabel                     exampleLabel;
        private        AdvancedLabel                     validLabel;
        private        AdvancedTextBoxReadOnly           fullQualifiedNameValue;
        private        AdvancedTextBoxReadOnly           descriptionValue;
        private        AdvancedTextBoxReadOnly           exampleValue;
        private        CheckBox                          validValue;
        private        AdvancedTextBoxReadOnly           documentationValue;

        private void InitializeComponent()
        {
            this.nameLabel                 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.callSafeNameLabel           = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.descriptionLabel          = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.objectTypeLabel           = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.documentationLabel        = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.fullQualifiedNameLabel    = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.tableLayoutPanel1         = new System.Windows.Forms.TableLayoutPanel();
            this.shortNameLabel            = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.exampleLabel              = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.validLabel                = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.nameValue                 = new Draritix.Producer.Windows.Forms.AdvancedTextBoxReadOnly();
            this.shortNameValue            = new Draritix.Producer.Windows.Forms.AdvancedTextBoxReadOnly();
            this.callSafeNameValue           = new Draritix.Producer.Windows.Forms.AdvancedTextBoxReadOnly();
            this.fullQualifiedNameValue    = new Draritix.Producer.Windows.Forms.AdvancedTextBoxReadOnly();
            this.objectTypeValue           = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.descriptionValue          = new Draritix.Producer.Windows.Forms.AdvancedTextBoxReadOnly();
            this.exampleValue              = new Draritix.Producer.Windows.Forms.AdvancedTextBoxReadOnly();
            this.documentationValue        = new Draritix.Producer.Windows.Forms.AdvancedTextBoxReadOnly();
            this.validValue                = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // nameLabel
            //
            this.nameLabel.AutoSize = true;
            this.nameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nameLabel.Location = new System.Drawing.Point(3, 0);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.nameLabel.Size = new System.Drawing.Size(294, 30);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "{res:fenladex_name}";
            //
            // callSafeNameLabel
            //
            this.callSafeNameLabel.AutoSize = true;
            this.callSafeNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.callSafeNameLabel.Location = new System.Drawing.Point(3, 60);
            this.callSafeNameLabel.Name = "callSafeNameLabel";
            this.callSafeNameLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.callSafeNameLabel.Size = new System.Drawing.Size(294, 30);
            this.callSafeNameLabel.TabIndex = 4;
            this.callSafeNameLabel.Text = "{res:fenladex_call_safe_name}";
            //
            // descriptionLabel
            //
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.descriptionLabel.Location = new System.Drawing.Point(3, 143);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.descriptionLabel.Size = new System.Drawing.Size(294, 30);
            this.descriptionLabel.TabIndex = 12;
            this.descriptionLabel.Text = "{res:fenladex_description}";
            //
            // objectTypeLabel
            //
            this.objectTypeLabel.AutoSize = true;
            this.objectTypeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectTypeLabel.Location = new System.Drawing.Point(3, 120);
            this.objectTypeLabel.Name = "objectTypeLabel";
            this.objectTypeLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.objectTypeLabel.Size = new System.Drawing.Size(294, 23);
            this.objectTypeLabel.TabIndex = 8;
            this.objectTypeLabel.Text = "{res:fenladex_object_type}";
            //
            // documentationLabel
            //
            this.documentationLabel.AutoSize = true;
            this.documentationLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.documentationLabel.Location = new System.Drawing.Point(3, 203);
            this.documentationLabel.Name = "documentationLabel";
            this.documentationLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.documentationLabel.Size = new System.Drawing.Size(294, 30);
            this.documentationLabel.TabIndex = 20;
            this.documentationLabel.Text = "{res:fenladex_documentation}";
            //
            // fullQualifiedNameLabel
            //
            this.fullQualifiedNameLabel.AutoSize = true;
            this.fullQualifiedNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fullQualifiedNameLabel.Location = new System.Drawing.Point(3, 90);
            this.fullQualifiedNameLabel.Name = "fullQualifiedNameLabel";
            this.fullQualifiedNameLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.fullQualifiedNameLabel.Size = new System.Drawing.Size(294, 30);
            this.fullQualifiedNameLabel.TabIndex = 6;
            this.fullQualifiedNameLabel.Text = "{res:fenladex_full_qualified_name}";
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.nameLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.shortNameLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.callSafeNameLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.fullQualifiedNameLabel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.objectTypeLabel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.descriptionLabel, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.exampleLabel, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.documentationLabel, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.validLabel, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.nameValue, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.shortNameValue, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.callSafeNameValue, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.fullQualifiedNameValue, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.objectTypeValue, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.descriptionValue, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.exampleValue, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.documentationValue, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.validValue, 1, 8);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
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
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(600, 400);
            this.tableLayoutPanel1.TabIndex = 0;
            //
            // shortNameLabel
            //
            this.shortNameLabel.AutoSize = true;
            this.shortNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.shortNameLabel.Location = new System.Drawing.Point(3, 30);
            this.shortNameLabel.Name = "shortNameLabel";
            this.shortNameLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.shortNameLabel.Size = new System.Drawing.Size(294, 30);
            this.shortNameLabel.TabIndex = 2;
            this.shortNameLabel.Text = "{res:fenladex_short_name}";
            //
            // exampleLabel
            //
            this.exampleLabel.AutoSize = true;
            this.exampleLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.exampleLabel.Location = new System.Drawing.Point(3, 173);
            this.exampleLabel.Name = "exampleLabel";
            this.exampleLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.exampleLabel.Size = new System.Drawing.Size(294, 30);
            this.exampleLabel.TabIndex = 14;
            this.exampleLabel.Text = "{res:fenladex_example}";
            //
            // validLabel
            //
            this.validLabel.AutoSize = true;
            this.validLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.validLabel.Location = new System.Drawing.Point(3, 233);
            this.validLabel.Name = "validLabel";
            this.validLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.validLabel.Size = new System.Drawing.Size(294, 23);
            this.validLabel.TabIndex = 34;
            this.validLabel.Text = "{res:fenladex_valid}";
            //
            // nameValue
            //
            this.nameValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.nameValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nameValue.EmulatesLabel = true;
            this.nameValue.Location = new System.Drawing.Point(302, 3);
            this.nameValue.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.nameValue.Multiline = true;
            this.nameValue.Name = "nameValue";
            this.nameValue.ReadOnly = true;
            this.nameValue.Size = new System.Drawing.Size(394, 24);
            this.nameValue.TabIndex = 1;
            this.nameValue.Text = "-";
            //
            // shortNameValue
            //
            this.shortNameValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.shortNameValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.shortNameValue.EmulatesLabel = true;
            this.shortNameValue.Location = new System.Drawing.Point(302, 33);
            this.shortNameValue.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.shortNameValue.Multiline = true;
            this.shortNameValue.Name = "shortNameValue";
            this.shortNameValue.ReadOnly = true;
            this.shortNameValue.Size = new System.Drawing.Size(394, 24);
            this.shortNameValue.TabIndex = 3;
            this.shortNameValue.Text = "-";
            //
            // callSafeNameValue
            //
            this.callSafeNameValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.callSafeNameValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.callSafeNameValue.EmulatesLabel = true;
            this.callSafeNameValue.Location = new System.Drawing.Point(302, 63);
            this.callSafeNameValue.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.callSafeNameValue.Multiline = true;
            this.callSafeNameValue.Name = "callSafeNameValue";
            this.callSafeNameValue.ReadOnly = true;
            this.callSafeNameValue.Size = new System.Drawing.Size(394, 24);
            this.callSafeNameValue.TabIndex = 5;
            this.callSafeNameValue.Text = "-";
            //
            // fullQualifiedNameValue
            //
            this.fullQualifiedNameValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.fullQualifiedNameValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fullQualifiedNameValue.EmulatesLabel = true;
            this.fullQualifiedNameValue.Location = new System.Drawing.Point(302, 93);
            this.fullQualifiedNameValue.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.fullQualifiedNameValue.Multiline = true;
            this.fullQualifiedNameValue.Name = "fullQualifiedNameValue";
            this.fullQualifiedNameValue.ReadOnly = true;
            this.fullQualifiedNameValue.Size = new System.Drawing.Size(394, 24);
            this.fullQualifiedNameValue.TabIndex = 7;
            this.fullQualifiedNameValue.Text = "-";
            //
            // objectTypeValue
            //
            this.objectTypeValue.AutoSize = true;
            this.objectTypeValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectTypeValue.Location = new System.Drawing.Point(303, 120);
            this.objectTypeValue.Name = "objectTypeValue";
            this.objectTypeValue.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.objectTypeValue.Size = new System.Drawing.Size(392, 23);
            this.objectTypeValue.TabIndex = 9;
            this.objectTypeValue.Text = "-";
            //
            // descriptionValue
            //
            this.descriptionValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.descriptionValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.descriptionValue.EmulatesLabel = true;
            this.descriptionValue.Location = new System.Drawing.Point(302, 146);
            this.descriptionValue.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.descriptionValue.Multiline = true;
            this.descriptionValue.Name = "descriptionValue";
            this.descriptionValue.ReadOnly = true;
            this.descriptionValue.Size = new System.Drawing.Size(394, 24);
            this.descriptionValue.TabIndex = 13;
            this.descriptionValue.Text = "-";
            //
            // exampleValue
            //
            this.exampleValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.exampleValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.exampleValue.EmulatesLabel = true;
            this.exampleValue.Location = new System.Drawing.Point(302, 176);
            this.exampleValue.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.exampleValue.Multiline = true;
            this.exampleValue.Name = "exampleValue";
            this.exampleValue.ReadOnly = true;
            this.exampleValue.Size = new System.Drawing.Size(394, 24);
            this.exampleValue.TabIndex = 15;
            this.exampleValue.Text = "-";
            //
            // documentationValue
            //
            this.documentationValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.documentationValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.documentationValue.EmulatesLabel = true;
            this.documentationValue.Location = new System.Drawing.Point(302, 206);
            this.documentationValue.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.documentationValue.Multiline = true;
            this.documentationValue.Name = "documentationValue";
            this.documentationValue.ReadOnly = true;
            this.documentationValue.Size = new System.Drawing.Size(394, 24);
            this.documentationValue.TabIndex = 21;
            this.documentationValue.Text = "-";
            //
            // validValue
            //
            this.validValue.AutoCheck = false;
            this.validValue.AutoSize = true;
            this.validValue.Location = new System.Drawing.Point(303, 236);
            this.validValue.Name = "validValue";
            this.validValue.Size = new System.Drawing.Size(15, 14);
            this.validValue.TabIndex = 35;
            this.validValue.UseVisualStyleBackColor = true;
            //
            // DescribeFunctionOrProcedure
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "DescribeFunctionOrProcedure";
            this.Size = new System.Drawing.Size(600, 400);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
