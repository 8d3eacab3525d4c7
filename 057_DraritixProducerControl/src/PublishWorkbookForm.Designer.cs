namespace Draritix.Producer.Control {
    partial class PublishWorkbookForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.pbInformation = new System.Windows.Forms.PictureBox();
            this.lbInformation = new System.Windows.Forms.Label();
            this.CbAll = new System.Windows.Forms.CheckBox();
            this.CbValues = new System.Windows.Forms.CheckBox();
            this.CbFormats = new System.Windows.Forms.CheckBox();
            this.CbComments = new System.Windows.Forms.CheckBox();
            this.CbValidations = new System.Windows.Forms.CheckBox();
            this.CbDocumentProperties = new System.Windows.Forms.CheckBox();
            this.CbFormulas = new System.Windows.Forms.CheckBox();
            this.CbNames = new System.Windows.Forms.CheckBox();
            this.BtnPublish = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pbInformation)).BeginInit();
            this.SuspendLayout();
            // 
            // PbInformation
            // 
            this.pbInformation.Image = global::AboutDialogs.Resources2.publish_128;
            this.pbInformation.Location = new System.Drawing.Point(18, 13);
            this.pbInformation.Name = "PbInformation";
            this.pbInformation.Size = new System.Drawing.Size(137, 112);
            this.pbInformation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbInformation.TabIndex = 1;
            this.pbInformation.TabStop = false;
            // 
            // LbInformation
            // 
            this.lbInformation.Location = new System.Drawing.Point(167, 19);
            this.lbInformation.Name = "LbInformation";
            this.lbInformation.Size = new System.Drawing.Size(398, 105);
            this.lbInformation.TabIndex = 2;
            this.lbInformation.Text = "label1";
            // 
            // CbAll
            // 
            this.CbAll.AutoSize = true;
            this.CbAll.Checked = true;
            this.CbAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CbAll.Location = new System.Drawing.Point(33, 134);
            this.CbAll.Name = "CbAll";
            this.CbAll.Size = new System.Drawing.Size(37, 17);
            this.CbAll.TabIndex = 3;
            this.CbAll.Text = "All";
            this.CbAll.UseVisualStyleBackColor = true;
            this.CbAll.CheckedChanged += new System.EventHandler(this.EhFormLoad);
            // 
            // CbValues
            // 
            this.CbValues.AutoSize = true;
            this.CbValues.Location = new System.Drawing.Point(75, 174);
            this.CbValues.Name = "CbValues";
            this.CbValues.Size = new System.Drawing.Size(55, 17);
            this.CbValues.TabIndex = 4;
            this.CbValues.Text = "Values";
            this.CbValues.UseVisualStyleBackColor = true;
            // 
            // CbFormats
            // 
            this.CbFormats.AutoSize = true;
            this.CbFormats.Location = new System.Drawing.Point(75, 203);
            this.CbFormats.Name = "CbFormats";
            this.CbFormats.Size = new System.Drawing.Size(60, 17);
            this.CbFormats.TabIndex = 5;
            this.CbFormats.Text = "Formats";
            this.CbFormats.UseVisualStyleBackColor = true;
            // 
            // CbComments
            // 
            this.CbComments.AutoSize = true;
            this.CbComments.Location = new System.Drawing.Point(75, 232);
            this.CbComments.Name = "CbComments";
            this.CbComments.Size = new System.Drawing.Size(72, 17);
            this.CbComments.TabIndex = 6;
            this.CbComments.Text = "Comments";
            this.CbComments.UseVisualStyleBackColor = true;
            // 
            // CbValidations
            // 
            this.CbValidations.AutoSize = true;
            this.CbValidations.Location = new System.Drawing.Point(75, 261);
            this.CbValidations.Name = "CbValidations";
            this.CbValidations.Size = new System.Drawing.Size(71, 17);
            this.CbValidations.TabIndex = 7;
            this.CbValidations.Text = "Validations";
            this.CbValidations.UseVisualStyleBackColor = true;
            // 
            // CbDocumentProperties
            // 
            this.CbDocumentProperties.AutoSize = true;
            this.CbDocumentProperties.Location = new System.Drawing.Point(75, 290);
            this.CbDocumentProperties.Name = "CbDocumentProperties";
            this.CbDocumentProperties.Size = new System.Drawing.Size(115, 17);
            this.CbDocumentProperties.TabIndex = 8;
            this.CbDocumentProperties.Text = "Document Properties";
            this.CbDocumentProperties.UseVisualStyleBackColor = true;
            // 
            // CbFormulas
            // 
            this.CbFormulas.AutoSize = true;
            this.CbFormulas.Location = new System.Drawing.Point(75, 319);
            this.CbFormulas.Name = "CbFormulas";
            this.CbFormulas.Size = new System.Drawing.Size(63, 17);
            this.CbFormulas.TabIndex = 9;
            this.CbFormulas.Text = "Formulas";
            this.CbFormulas.UseVisualStyleBackColor = true;
            // 
            // CbNames
            // 
            this.CbNames.AutoSize = true;
            this.CbNames.Location = new System.Drawing.Point(75, 348);
            this.CbNames.Name = "CbNames";
            this.CbNames.Size = new System.Drawing.Size(56, 17);
            this.CbNames.TabIndex = 10;
            this.CbNames.Text = "Names";
            this.CbNames.UseVisualStyleBackColor = true;
            // 
            // BtnPublish
            // 
            this.BtnPublish.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnPublish.Location = new System.Drawing.Point(396, 391);
            this.BtnPublish.Name = "BtnPublish";
            this.BtnPublish.Size = new System.Drawing.Size(82, 23);
            this.BtnPublish.TabIndex = 11;
            this.BtnPublish.Text = "&Publish";
            this.BtnPublish.UseVisualStyleBackColor = true;
            this.BtnPublish.Click += new System.EventHandler(this.EhPublishButtonClick);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(486, 391);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(80, 23);
            this.BtnCancel.TabIndex = 12;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.EhCancelButtonClick);
            // 
            // PublishWorkbookForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 426);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnPublish);
            this.Controls.Add(this.CbNames);
            this.Controls.Add(this.CbFormulas);
            this.Controls.Add(this.CbDocumentProperties);
            this.Controls.Add(this.CbValidations);
            this.Controls.Add(this.CbComments);
            this.Controls.Add(this.CbFormats);
            this.Controls.Add(this.CbValues);
            this.Controls.Add(this.CbAll);
            this.Controls.Add(this.lbInformation);
            this.Controls.Add(this.pbInformation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PublishWorkbookForm";
            this.Text = "Publish";
            ((System.ComponentModel.ISupportInitialize)(this.pbInformation)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pbInformation;
        private System.Windows.Forms.Label lbInformation;
        private System.Windows.Forms.CheckBox CbAll;
        private System.Windows.Forms.CheckBox CbValues;
        private System.Windows.Forms.CheckBox CbFormats;
        private System.Windows.Forms.CheckBox CbComments;
        private System.Windows.Forms.CheckBox CbValidations;
        private System.Windows.Forms.CheckBox CbDocumentProperties;
        private System.Windows.Forms.CheckBox CbFormulas;
        private System.Windows.Forms.CheckBox CbNames;
        private System.Windows.Forms.Button BtnPublish;
        private System.Windows.Forms.Button BtnCancel;
    }
}
