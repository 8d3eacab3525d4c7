namespace Draritix.Producer.Windows.Forms {
    partial class AutoComplete {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.CheckBox p_include_cln_flagCheckBox;
        private System.Windows.Forms.CheckBox p_include_rct_flagCheckBox;

        private System.Windows.Forms.CheckBox indexesCheckBox;
        private System.Windows.Forms.CheckBox p_include_idx_pk_flagCheckBox;
        private System.Windows.Forms.CheckBox p_include_idx_fk_flagCheckBox;
        private System.Windows.Forms.CheckBox p_include_idx_orig_flagCheckBox;
        private System.Windows.Forms.CheckBox p_include_refcln_lbl_flagCheckBox;

        private System.Windows.Forms.CheckBox p_include_viw_flagCheckBox;
        private System.Windows.Forms.CheckBox p_include_vet_flagCheckBox;
        private System.Windows.Forms.CheckBox p_include_tbe_lov_flagCheckBox;
        private System.Windows.Forms.CheckBox p_include_viw_lov_flagCheckBox;
        private System.Windows.Forms.CheckBox p_include_viw_lbl_flagCheckBox;

        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.GroupBox datalayerGroupBox;
        private System.Windows.Forms.GroupBox business_layerGroupBox;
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
            this.p_include_cln_flagCheckBox = new System.Windows.Forms.CheckBox();
            this.p_include_rct_flagCheckBox = new System.Windows.Forms.CheckBox();
            this.indexesCheckBox = new System.Windows.Forms.CheckBox();
            this.p_include_idx_pk_flagCheckBox = new System.Windows.Forms.CheckBox();
            this.p_include_idx_fk_flagCheckBox = new System.Windows.Forms.CheckBox();
            this.p_include_idx_orig_flagCheckBox = new System.Windows.Forms.CheckBox();
            this.p_include_refcln_lbl_flagCheckBox = new System.Windows.Forms.CheckBox();
            this.p_include_viw_flagCheckBox = new System.Windows.Forms.CheckBox();
            this.p_include_vet_flagCheckBox = new System.Windows.Forms.CheckBox();
            this.p_include_tbe_lov_flagCheckBox = new System.Windows.Forms.CheckBox();
            this.p_include_viw_lov_flagCheckBox = new System.Windows.Forms.CheckBox();
            this.p_include_viw_lbl_flagCheckBox = new System.Windows.Forms.CheckBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.datalayerGroupBox = new System.Windows.Forms.GroupBox();
            this.business_layerGroupBox = new System.Windows.Forms.GroupBox();
            this.datalayerGroupBox.SuspendLayout();
            this.business_layerGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_include_cln_flagCheckBox
            // 
            this.p_include_cln_flagCheckBox.AutoSize = true;
            this.p_include_cln_flagCheckBox.Location = new System.Drawing.Point(6, 19);
            this.p_include_cln_flagCheckBox.Name = "p_include_cln_flagCheckBox";
            this.p_include_cln_flagCheckBox.Size = new System.Drawing.Size(83, 17);
            this.p_include_cln_flagCheckBox.TabIndex = 5;
            this.p_include_cln_flagCheckBox.Text = "Columns?";
            this.p_include_cln_flagCheckBox.UseVisualStyleBackColor = true;
            // 
            // p_include_rct_flagCheckBox
            // 
            this.p_include_rct_flagCheckBox.AutoSize = true;
            this.p_include_rct_flagCheckBox.Location = new System.Drawing.Point(6, 42);
            this.p_include_rct_flagCheckBox.Name = "p_include_rct_flagCheckBox";
            this.p_include_rct_flagCheckBox.Size = new System.Drawing.Size(70, 17);
            this.p_include_rct_flagCheckBox.TabIndex = 6;
            this.p_include_rct_flagCheckBox.Text = "Tables?";
            this.p_include_rct_flagCheckBox.UseVisualStyleBackColor = true;
            // 
            // indexesCheckBox
            // 
            this.indexesCheckBox.AutoSize = true;
            this.indexesCheckBox.Location = new System.Drawing.Point(6, 65);
            this.indexesCheckBox.Name = "indexesCheckBox";
            this.indexesCheckBox.Size = new System.Drawing.Size(101, 17);
            this.indexesCheckBox.TabIndex = 7;
            this.indexesCheckBox.Text = "Indexes/Keys?";
            this.indexesCheckBox.UseVisualStyleBackColor = true;
            this.indexesCheckBox.CheckedChanged += new System.EventHandler(this.indexesCheckBox_CheckedChanged);
            // 
            // p_include_idx_pk_flagCheckBox
            // 
            this.p_include_idx_pk_flagCheckBox.AutoSize = true;
            this.p_include_idx_pk_flagCheckBox.Location = new System.Drawing.Point(32, 88);
            this.p_include_idx_pk_flagCheckBox.Name = "p_include_idx_pk_flagCheckBox";
            this.p_include_idx_pk_flagCheckBox.Size = new System.Drawing.Size(96, 17);
            this.p_include_idx_pk_flagCheckBox.TabIndex = 8;
            this.p_include_idx_pk_flagCheckBox.Text = "Primary keys?";
            this.p_include_idx_pk_flagCheckBox.UseVisualStyleBackColor = true;
            // 
            // p_include_idx_fk_flagCheckBox
            // 
            this.p_include_idx_fk_flagCheckBox.AutoSize = true;
            this.p_include_idx_fk_flagCheckBox.Location = new System.Drawing.Point(32, 111);
            this.p_include_idx_fk_flagCheckBox.Name = "p_include_idx_fk_flagCheckBox";
            this.p_include_idx_fk_flagCheckBox.Size = new System.Drawing.Size(97, 17);
            this.p_include_idx_fk_flagCheckBox.TabIndex = 9;
            this.p_include_idx_fk_flagCheckBox.Text = "Foreign keys?";
            this.p_include_idx_fk_flagCheckBox.UseVisualStyleBackColor = true;
            // 
            // p_include_idx_orig_flagCheckBox
            // 
            this.p_include_idx_orig_flagCheckBox.AutoSize = true;
            this.p_include_idx_orig_flagCheckBox.Location = new System.Drawing.Point(32, 134);
            this.p_include_idx_orig_flagCheckBox.Name = "p_include_idx_orig_flagCheckBox";
            this.p_include_idx_orig_flagCheckBox.Size = new System.Drawing.Size(109, 17);
            this.p_include_idx_orig_flagCheckBox.TabIndex = 10;
            this.p_include_idx_orig_flagCheckBox.Text = "Original indexes?";
            this.p_include_idx_orig_flagCheckBox.UseVisualStyleBackColor = true;
            // 
            // p_include_refcln_lbl_flagCheckBox
            // 
            this.p_include_refcln_lbl_flagCheckBox.AutoSize = true;
            this.p_include_refcln_lbl_flagCheckBox.Location = new System.Drawing.Point(89, 19);
            this.p_include_refcln_lbl_flagCheckBox.Name = "p_include_refcln_lbl_flagCheckBox";
            this.p_include_refcln_lbl_flagCheckBox.Size = new System.Drawing.Size(81, 17);
            this.p_include_refcln_lbl_flagCheckBox.TabIndex = 11;
            this.p_include_refcln_lbl_flagCheckBox.Text = "Reference?";
            this.p_include_refcln_lbl_flagCheckBox.UseVisualStyleBackColor = true;
            // 
            // p_include_viw_flagCheckBox
            // 
            this.p_include_viw_flagCheckBox.AutoSize = true;
            this.p_include_viw_flagCheckBox.Location = new System.Drawing.Point(6, 19);
            this.p_include_viw_flagCheckBox.Name = "p_include_viw_flagCheckBox";
            this.p_include_viw_flagCheckBox.Size = new System.Drawing.Size(50, 17);
            this.p_include_viw_flagCheckBox.TabIndex = 12;
            this.p_include_viw_flagCheckBox.Text = "Base?";
            this.p_include_viw_flagCheckBox.UseVisualStyleBackColor = true;
            // 
            // p_include_vet_flagCheckBox
            // 
            this.p_include_vet_flagCheckBox.AutoSize = true;
            this.p_include_vet_flagCheckBox.Location = new System.Drawing.Point(6, 42);
            this.p_include_vet_flagCheckBox.Name = "p_include_vet_flagCheckBox";
            this.p_include_vet_flagCheckBox.Size = new System.Drawing.Size(59, 17);
            this.p_include_vet_flagCheckBox.TabIndex = 13;
            this.p_include_vet_flagCheckBox.Text = "Specs?";
            this.p_include_vet_flagCheckBox.UseVisualStyleBackColor = true;
            // 
            // p_include_tbe_lov_flagCheckBox
            // 
            this.p_include_tbe_lov_flagCheckBox.AutoSize = true;
            this.p_include_tbe_lov_flagCheckBox.Location = new System.Drawing.Point(6, 65);
            this.p_include_tbe_lov_flagCheckBox.Name = "p_include_tbe_lov_flagCheckBox";
            this.p_include_tbe_lov_flagCheckBox.Size = new System.Drawing.Size(68, 17);
            this.p_include_tbe_lov_flagCheckBox.TabIndex = 14;
            this.p_include_tbe_lov_flagCheckBox.Text = "Tables?";
            this.p_include_tbe_lov_flagCheckBox.UseVisualStyleBackColor = true;
            // 
            // p_include_viw_lov_flagCheckBox
            // 
            this.p_include_viw_lov_flagCheckBox.AutoSize = true;
            this.p_include_viw_lov_flagCheckBox.Location = new System.Drawing.Point(6, 88);
            this.p_include_viw_lov_flagCheckBox.Name = "p_include_viw_lov_flagCheckBox";
            this.p_include_viw_lov_flagCheckBox.Size = new System.Drawing.Size(50, 17);
            this.p_include_viw_lov_flagCheckBox.TabIndex = 15;
            this.p_include_viw_lov_flagCheckBox.Text = "View?";
            this.p_include_viw_lov_flagCheckBox.UseVisualStyleBackColor = true;
            // 
            // p_include_viw_lbl_flagCheckBox
            // 
            this.p_include_viw_lbl_flagCheckBox.AutoSize = true;
            this.p_include_viw_lbl_flagCheckBox.Location = new System.Drawing.Point(6, 111);
            this.p_include_viw_lbl_flagCheckBox.Name = "p_include_viw_lbl_flagCheckBox";
            this.p_include_viw_lbl_flagCheckBox.Size = new System.Drawing.Size(50, 17);
            this.p_include_viw_lbl_flagCheckBox.TabIndex = 16;
            this.p_include_viw_lbl_flagCheckBox.Text = "View?";
            this.p_include_viw_lbl_flagCheckBox.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(100, 277);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 16;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.Location = new System.Drawing.Point(19, 277);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 17;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // datalayerGroupBox
            // 
            this.datalayerGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.datalayerGroupBox.Controls.Add(this.p_include_cln_flagCheckBox);
            this.datalayerGroupBox.Controls.Add(this.p_include_rct_flagCheckBox);
            this.datalayerGroupBox.Controls.Add(this.indexesCheckBox);
            this.datalayerGroupBox.Controls.Add(this.p_include_idx_pk_flagCheckBox);
            this.datalayerGroupBox.Controls.Add(this.p_include_idx_fk_flagCheckBox);
            this.datalayerGroupBox.Controls.Add(this.p_include_idx_orig_flagCheckBox);
            this.datalayerGroupBox.Controls.Add(this.p_include_refcln_lbl_flagCheckBox);
            this.datalayerGroupBox.Location = new System.Drawing.Point(3, 3);
            this.datalayerGroupBox.Name = "datalayerGroupBox";
            this.datalayerGroupBox.Size = new System.Drawing.Size(178, 161);
            this.datalayerGroupBox.TabIndex = 18;
            this.datalayerGroupBox.TabStop = false;
            this.datalayerGroupBox.Text = "Call Tree";
            // 
            // business_layerGroupBox
            // 
            this.business_layerGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.business_layerGroupBox.Controls.Add(this.p_include_viw_flagCheckBox);
            this.business_layerGroupBox.Controls.Add(this.p_include_vet_flagCheckBox);
            this.business_layerGroupBox.Controls.Add(this.p_include_tbe_lov_flagCheckBox);
            this.business_layerGroupBox.Controls.Add(this.p_include_viw_lov_flagCheckBox);
            this.business_layerGroupBox.Controls.Add(this.p_include_viw_lbl_flagCheckBox);
            this.business_layerGroupBox.Location = new System.Drawing.Point(3, 170);
            this.business_layerGroupBox.Name = "business_layerGroupBox";
            this.business_layerGroupBox.Size = new System.Drawing.Size(178, 135);
            this.business_layerGroupBox.TabIndex = 19;
            this.business_layerGroupBox.TabStop = false;
            this.business_layerGroupBox.Text = "Database";
            // 
            // AutoComplete
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.business_layerGroupBox);
            this.Controls.Add(this.datalayerGroupBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Name = "AutoComplete";
            this.Size = new System.Drawing.Size(184, 311);
            this.datalayerGroupBox.ResumeLayout(false);
            this.datalayerGroupBox.PerformLayout();
            this.business_layerGroupBox.ResumeLayout(false);
            this.business_layerGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
