namespace Draritix.Producer.Control
{
    partial class PublishWorkbookForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.publishPictureBox = new System.Windows.Forms.PictureBox();
            this.publishButtonLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.valuesCheckBox = new System.Windows.Forms.CheckBox();
            this.formatsCheckBox = new System.Windows.Forms.CheckBox();
            this.commentsCheckBox = new System.Windows.Forms.CheckBox();
            this.validationCheckBox = new System.Windows.Forms.CheckBox();
            this.docpropsCheckBox = new System.Windows.Forms.CheckBox();
            this.formulasCheckBox = new System.Windows.Forms.CheckBox();
            this.namesCheckBox = new System.Windows.Forms.CheckBox();
            this.publishButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.draritixControlModelCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.publishPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // publishPictureBox
            // 
            this.publishPictureBox.Image = global::Draritix.Producer.Control.Properties.Resources.publish_128;
            this.publishPictureBox.Location = new System.Drawing.Point(16, 16);
            this.publishPictureBox.Margin = new System.Windows.Forms.Padding(4);
            this.publishPictureBox.Name = "publishPictureBox";
            this.publishPictureBox.Size = new System.Drawing.Size(119, 106);
            this.publishPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.publishPictureBox.TabIndex = 0;
            this.publishPictureBox.TabStop = false;
            // 
            // publishButtonLabel
            // 
            this.publishButtonLabel.Location = new System.Drawing.Point(166, 16);
            this.publishButtonLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.publishButtonLabel.Name = "publishButtonLabel";
            this.publishButtonLabel.Size = new System.Drawing.Size(396, 41);
            this.publishButtonLabel.TabIndex = 1;
            this.publishButtonLabel.Text = "Select elements to publish to a new Excel Workbook";
            // 
            // valuesCheckBox
            // 
            this.valuesCheckBox.AutoSize = true;
            this.valuesCheckBox.Location = new System.Drawing.Point(166, 116);
            this.valuesCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.valuesCheckBox.Name = "valuesCheckBox";
            this.valuesCheckBox.Size = new System.Drawing.Size(73, 21);
            this.valuesCheckBox.TabIndex = 3;
            this.valuesCheckBox.Text = "Values";
            this.valuesCheckBox.UseVisualStyleBackColor = true;
            // 
            // formatsCheckBox
            // 
            this.formatsCheckBox.AutoSize = true;
            this.formatsCheckBox.Location = new System.Drawing.Point(166, 146);
            this.formatsCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.formatsCheckBox.Name = "formatsCheckBox";
            this.formatsCheckBox.Size = new System.Drawing.Size(81, 21);
            this.formatsCheckBox.TabIndex = 4;
            this.formatsCheckBox.Text = "Formats";
            this.formatsCheckBox.UseVisualStyleBackColor = true;
            // 
            // commentsCheckBox
            // 
            this.commentsCheckBox.AutoSize = true;
            this.commentsCheckBox.Location = new System.Drawing.Point(166, 175);
            this.commentsCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.commentsCheckBox.Name = "commentsCheckBox";
            this.commentsCheckBox.Size = new System.Drawing.Size(96, 21);
            this.commentsCheckBox.TabIndex = 5;
            this.commentsCheckBox.Text = "Comments";
            this.commentsCheckBox.UseVisualStyleBackColor = true;
            // 
            // validationCheckBox
            // 
            this.validationCheckBox.AutoSize = true;
            this.validationCheckBox.Location = new System.Drawing.Point(166, 204);
            this.validationCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.validationCheckBox.Name = "validationCheckBox";
            this.validationCheckBox.Size = new System.Drawing.Size(92, 21);
            this.validationCheckBox.TabIndex = 6;
            this.validationCheckBox.Text = "Validation";
            this.validationCheckBox.UseVisualStyleBackColor = true;
            // 
            // docpropsCheckBox
            // 
            this.docpropsCheckBox.AutoSize = true;
            this.docpropsCheckBox.Location = new System.Drawing.Point(166, 233);
            this.docpropsCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.docpropsCheckBox.Name = "docpropsCheckBox";
            this.docpropsCheckBox.Size = new System.Drawing.Size(163, 21);
            this.docpropsCheckBox.TabIndex = 7;
            this.docpropsCheckBox.Text = "Document Properties";
            this.docpropsCheckBox.UseVisualStyleBackColor = true;
            // 
            // formulasCheckBox
            // 
            this.formulasCheckBox.AutoSize = true;
            this.formulasCheckBox.Location = new System.Drawing.Point(166, 262);
            this.formulasCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.formulasCheckBox.Name = "formulasCheckBox";
            this.formulasCheckBox.Size = new System.Drawing.Size(88, 21);
            this.formulasCheckBox.TabIndex = 8;
            this.formulasCheckBox.Text = "Formulas";
            this.formulasCheckBox.UseVisualStyleBackColor = true;
            // 
            // namesCheckBox
            // 
            this.namesCheckBox.AutoSize = true;
            this.namesCheckBox.Location = new System.Drawing.Point(166, 291);
            this.namesCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.namesCheckBox.Name = "namesCheckBox";
            this.namesCheckBox.Size = new System.Drawing.Size(74, 21);
            this.namesCheckBox.TabIndex = 9;
            this.namesCheckBox.Text = "Names";
            this.namesCheckBox.UseVisualStyleBackColor = true;
            // 
            // publishButton
            // 
            this.publishButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.publishButton.Location = new System.Drawing.Point(283, 321);
            this.publishButton.Margin = new System.Windows.Forms.Padding(4);
            this.publishButton.Name = "publishButton";
            this.publishButton.Size = new System.Drawing.Size(133, 28);
            this.publishButton.TabIndex = 10;
            this.publishButton.Text = "Publish";
            this.publishButton.UseVisualStyleBackColor = true;
            this.publishButton.Click += new System.EventHandler(this.publishButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(424, 321);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(133, 28);
            this.cancelButton.TabIndex = 11;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // draritixControlModelCheckBox
            // 
            this.draritixControlModelCheckBox.AutoSize = true;
            this.draritixControlModelCheckBox.Location = new System.Drawing.Point(166, 87);
            this.draritixControlModelCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.draritixControlModelCheckBox.Name = "draritixControlModelCheckBox";
            this.draritixControlModelCheckBox.Size = new System.Drawing.Size(177, 21);
            this.draritixControlModelCheckBox.TabIndex = 12;
            this.draritixControlModelCheckBox.Text = "Draritix Control Model";
            this.draritixControlModelCheckBox.UseVisualStyleBackColor = true;
            // 
            // PublishWorkbookForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(573, 364);
            this.Controls.Add(this.draritixControlModelCheckBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.publishButton);
            this.Controls.Add(this.namesCheckBox);
            this.Controls.Add(this.formulasCheckBox);
            this.Controls.Add(this.docpropsCheckBox);
            this.Controls.Add(this.validationCheckBox);
            this.Controls.Add(this.commentsCheckBox);
            this.Controls.Add(this.formatsCheckBox);
            this.Controls.Add(this.valuesCheckBox);
            this.Controls.Add(this.publishButtonLabel);
            this.Controls.Add(this.publishPictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PublishWorkbookForm";
            this.Text = "PublishWorkbook";
            ((System.ComponentModel.ISupportInitialize)(this.publishPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox publishPictureBox;
        private Draritix.Producer.Windows.Forms.AdvancedLabel publishButtonLabel;
        private System.Windows.Forms.CheckBox valuesCheckBox;
        private System.Windows.Forms.CheckBox formatsCheckBox;
        private System.Windows.Forms.CheckBox commentsCheckBox;
        private System.Windows.Forms.CheckBox validationCheckBox;
        private System.Windows.Forms.CheckBox docpropsCheckBox;
        private System.Windows.Forms.CheckBox formulasCheckBox;
        private System.Windows.Forms.CheckBox namesCheckBox;
        private System.Windows.Forms.Button publishButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.CheckBox draritixControlModelCheckBox;
    }
}
