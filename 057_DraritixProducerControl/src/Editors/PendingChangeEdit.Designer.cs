namespace Draritix.Producer.Control.Editors
{
    partial class PendingChangeEdit
    {
        private void InitializeComponent()
        {
            this.pce_seqLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.pce_first_date_of_changeLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.pce_first_changed_byLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.pce_first_changed_onLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.pendingChangeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.pce_seqLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blk_codeLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.pce_pk_valueLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.pce_actionLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.pce_first_date_of_changeLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.pce_first_changed_byLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.pce_first_changed_onLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.changedFieldListEdit1 = new ChangedFieldListEdit();
            this.pce_last_changed_onLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.pce_last_changed_onLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.pce_last_changed_byLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.pce_last_changed_byLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.pce_last_date_of_changeLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.pce_last_date_of_changeLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel blk_codeLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel pce_pk_valueLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel pce_actionLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pendingChangeBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // blk_codeLabel
            // 
            blk_codeLabel.AutoSize = true;
            blk_codeLabel.Location = new System.Drawing.Point(5, 35);
            blk_codeLabel.Name = "blk_codeLabel";
            blk_codeLabel.Size = new System.Drawing.Size(90, 13);
            blk_codeLabel.TabIndex = 2;
            blk_codeLabel.Text = "{res:fenladex_block}";
            // 
            // pce_pk_valueLabel1
            // 
            pce_pk_valueLabel1.AutoSize = true;
            pce_pk_valueLabel1.Location = new System.Drawing.Point(5, 61);
            pce_pk_valueLabel1.Name = "pce_pk_valueLabel1";
            pce_pk_valueLabel1.Size = new System.Drawing.Size(120, 13);
            pce_pk_valueLabel1.TabIndex = 4;
            pce_pk_valueLabel1.Text = "{res:fenladex_primary_key}";
            // 
            // pce_actionLabel
            // 
            pce_actionLabel.AutoSize = true;
            pce_actionLabel.Location = new System.Drawing.Point(5, 87);
            pce_actionLabel.Name = "pce_actionLabel";
            pce_actionLabel.Size = new System.Drawing.Size(93, 13);
            pce_actionLabel.TabIndex = 6;
            pce_actionLabel.Text = "{res:fenladex_action}";
            // 
            // pce_seqLabel
            // 
            this.pce_seqLabel.AutoSize = true;
            this.pce_seqLabel.Location = new System.Drawing.Point(5, 9);
            this.pce_seqLabel.Name = "pce_seqLabel";
            this.pce_seqLabel.Size = new System.Drawing.Size(99, 13);
            this.pce_seqLabel.TabIndex = 0;
            this.pce_seqLabel.Text = "{res:fenladex_number}";
            // 
            // pce_first_date_of_changeLabel
            // 
            this.pce_first_date_of_changeLabel.AutoSize = true;
            this.pce_first_date_of_changeLabel.Location = new System.Drawing.Point(5, 113);
            this.pce_first_date_of_changeLabel.Name = "pce_first_date_of_changeLabel";
            this.pce_first_date_of_changeLabel.Size = new System.Drawing.Size(164, 13);
            this.pce_first_date_of_changeLabel.TabIndex = 8;
            this.pce_first_date_of_changeLabel.Text = "{res:fenladex_date_of_first_change}";
            // 
            // pce_first_changed_byLabel
            // 
            this.pce_first_changed_byLabel.AutoSize = true;
            this.pce_first_changed_byLabel.Location = new System.Drawing.Point(5, 139);
            this.pce_first_changed_byLabel.Name = "pce_first_changed_byLabel";
            this.pce_first_changed_byLabel.Size = new System.Drawing.Size(145, 13);
            this.pce_first_changed_byLabel.TabIndex = 10;
            this.pce_first_changed_byLabel.Text = "{res:fenladex_first_changed_by}";
            // 
            // pce_first_changed_onLabel
            // 
            this.pce_first_changed_onLabel.AutoSize = true;
            this.pce_first_changed_onLabel.Location = new System.Drawing.Point(5, 165);
            this.pce_first_changed_onLabel.Name = "pce_first_changed_onLabel";
            this.pce_first_changed_onLabel.Size = new System.Drawing.Size(146, 13);
            this.pce_first_changed_onLabel.TabIndex = 12;
            this.pce_first_changed_onLabel.Text = "{res:fenladex_first_changed_on}";
            // 
            // pendingChangeBindingSource
            // 
            this.pendingChangeBindingSource.DataSource = typeof(iea_pending_changes_v);
            // 
            // pce_seqLabel1
            // 
            this.pce_seqLabel1.AutoSize = true;
            this.pce_seqLabel1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.pendingChangeBindingSource, "pce_seq", true));
            this.pce_seqLabel1.Location = new System.Drawing.Point(147, 9);
            this.pce_seqLabel1.Name = "pce_seqLabel1";
            this.pce_seqLabel1.Size = new System.Drawing.Size(0, 13);
            this.pce_seqLabel1.TabIndex = 1;
            // 
            // blk_codeLabel1
            // 
            this.blk_codeLabel1.AutoSize = true;
            this.blk_codeLabel1.Location = new System.Drawing.Point(147, 35);
            this.blk_codeLabel1.Name = "blk_codeLabel1";
            this.blk_codeLabel1.Size = new System.Drawing.Size(0, 13);
            this.blk_codeLabel1.TabIndex = 3;
            // 
            // pce_pk_valueLabel
            // 
            this.pce_pk_valueLabel.AutoSize = true;
            this.pce_pk_valueLabel.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.pendingChangeBindingSource, "pce_pk_value", true));
            this.pce_pk_valueLabel.Location = new System.Drawing.Point(147, 61);
            this.pce_pk_valueLabel.Name = "pce_pk_valueLabel";
            this.pce_pk_valueLabel.Size = new System.Drawing.Size(0, 13);
            this.pce_pk_valueLabel.TabIndex = 5;
            // 
            // pce_actionLabel1
            // 
            this.pce_actionLabel1.AutoSize = true;
            this.pce_actionLabel1.Location = new System.Drawing.Point(147, 87);
            this.pce_actionLabel1.Name = "pce_actionLabel1";
            this.pce_actionLabel1.Size = new System.Drawing.Size(0, 13);
            this.pce_actionLabel1.TabIndex = 7;
            // 
            // pce_first_date_of_changeLabel1
            // 
            this.pce_first_date_of_changeLabel1.AutoSize = true;
            this.pce_first_date_of_changeLabel1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.pendingChangeBindingSource, "pce_first_date_of_change", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "G"));
            this.pce_first_date_of_changeLabel1.Location = new System.Drawing.Point(147, 113);
            this.pce_first_date_of_changeLabel1.Name = "pce_first_date_of_changeLabel1";
            this.pce_first_date_of_changeLabel1.Size = new System.Drawing.Size(0, 13);
            this.pce_first_date_of_changeLabel1.TabIndex = 9;
            // 
            // pce_first_changed_byLabel1
            // 
            this.pce_first_changed_byLabel1.AutoSize = true;
            this.pce_first_changed_byLabel1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.pendingChangeBindingSource, "pce_first_changed_by", true));
            this.pce_first_changed_byLabel1.Location = new System.Drawing.Point(147, 139);
            this.pce_first_changed_byLabel1.Name = "pce_first_changed_byLabel1";
            this.pce_first_changed_byLabel1.Size = new System.Drawing.Size(0, 13);
            this.pce_first_changed_byLabel1.TabIndex = 11;
            // 
            // pce_first_changed_onLabel1
            // 
            this.pce_first_changed_onLabel1.AutoSize = true;
            this.pce_first_changed_onLabel1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.pendingChangeBindingSource, "pce_first_changed_on", true));
            this.pce_first_changed_onLabel1.Location = new System.Drawing.Point(147, 165);
            this.pce_first_changed_onLabel1.Name = "pce_first_changed_onLabel1";
            this.pce_first_changed_onLabel1.Size = new System.Drawing.Size(0, 13);
            this.pce_first_changed_onLabel1.TabIndex = 13;
            // 
            // changedFieldListEdit1
            // 
            this.changedFieldListEdit1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.changedFieldListEdit1.Location = new System.Drawing.Point(8, 273);
            this.changedFieldListEdit1.Name = "changedFieldListEdit1";
            this.changedFieldListEdit1.Size = new System.Drawing.Size(718, 374);
            this.changedFieldListEdit1.TabIndex = 14;
            // 
            // pce_last_changed_onLabel
            // 
            this.pce_last_changed_onLabel.AutoSize = true;
            this.pce_last_changed_onLabel.Location = new System.Drawing.Point(5, 241);
            this.pce_last_changed_onLabel.Name = "pce_last_changed_onLabel";
            this.pce_last_changed_onLabel.Size = new System.Drawing.Size(146, 13);
            this.pce_last_changed_onLabel.TabIndex = 19;
            this.pce_last_changed_onLabel.Text = "{res:fenladex_last_changed_on}";
            // 
            // pce_last_changed_onLabel1
            // 
            this.pce_last_changed_onLabel1.AutoSize = true;
            this.pce_last_changed_onLabel1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.pendingChangeBindingSource, "pce_last_changed_on", true));
            this.pce_last_changed_onLabel1.Location = new System.Drawing.Point(147, 241);
            this.pce_last_changed_onLabel1.Name = "pce_last_changed_onLabel1";
            this.pce_last_changed_onLabel1.Size = new System.Drawing.Size(0, 13);
            this.pce_last_changed_onLabel1.TabIndex = 20;
            // 
            // pce_last_changed_byLabel
            // 
            this.pce_last_changed_byLabel.AutoSize = true;
            this.pce_last_changed_byLabel.Location = new System.Drawing.Point(5, 215);
            this.pce_last_changed_byLabel.Name = "pce_last_changed_byLabel";
            this.pce_last_changed_byLabel.Size = new System.Drawing.Size(145, 13);
            this.pce_last_changed_byLabel.TabIndex = 17;
            this.pce_last_changed_byLabel.Text = "{res:fenladex_last_changed_by}";
            // 
            // pce_last_changed_byLabel1
            // 
            this.pce_last_changed_byLabel1.AutoSize = true;
            this.pce_last_changed_byLabel1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.pendingChangeBindingSource, "pce_last_changed_by", true));
            this.pce_last_changed_byLabel1.Location = new System.Drawing.Point(147, 215);
            this.pce_last_changed_byLabel1.Name = "pce_last_changed_byLabel1";
            this.pce_last_changed_byLabel1.Size = new System.Drawing.Size(0, 13);
            this.pce_last_changed_byLabel1.TabIndex = 18;
            // 
            // pce_last_date_of_changeLabel
            // 
            this.pce_last_date_of_changeLabel.AutoSize = true;
            this.pce_last_date_of_changeLabel.Location = new System.Drawing.Point(5, 189);
            this.pce_last_date_of_changeLabel.Name = "pce_last_date_of_changeLabel";
            this.pce_last_date_of_changeLabel.Size = new System.Drawing.Size(164, 13);
            this.pce_last_date_of_changeLabel.TabIndex = 15;
            this.pce_last_date_of_changeLabel.Text = "{res:fenladex_date_of_last_change}";
            // 
            // pce_last_date_of_changeLabel1
            // 
            this.pce_last_date_of_changeLabel1.AutoSize = true;
            this.pce_last_date_of_changeLabel1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.pendingChangeBindingSource, "pce_last_date_of_change", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "G"));
            this.pce_last_date_of_changeLabel1.Location = new System.Drawing.Point(147, 189);
            this.pce_last_date_of_changeLabel1.Name = "pce_last_date_of_changeLabel1";
            this.pce_last_date_of_changeLabel1.Size = new System.Drawing.Size(0, 13);
            this.pce_last_date_of_changeLabel1.TabIndex = 16;
            // 
            // PendingChangeEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(700, 614);
            this.Controls.Add(this.pce_last_changed_onLabel);
            this.Controls.Add(this.pce_last_changed_onLabel1);
            this.Controls.Add(this.pce_last_changed_byLabel);
            this.Controls.Add(this.pce_last_changed_byLabel1);
            this.Controls.Add(this.pce_last_date_of_changeLabel);
            this.Controls.Add(this.pce_last_date_of_changeLabel1);
            this.Controls.Add(this.changedFieldListEdit1);
            this.Controls.Add(this.pce_first_changed_onLabel);
            this.Controls.Add(this.pce_first_changed_onLabel1);
            this.Controls.Add(this.pce_first_changed_byLabel);
            this.Controls.Add(this.pce_first_changed_byLabel1);
            this.Controls.Add(this.pce_first_date_of_changeLabel);
            this.Controls.Add(this.pce_first_date_of_changeLabel1);
            this.Controls.Add(pce_actionLabel);
            this.Controls.Add(this.pce_actionLabel1);
            this.Controls.Add(this.pce_pk_valueLabel);
            this.Controls.Add(pce_pk_valueLabel1);
            this.Controls.Add(this.blk_codeLabel1);
            this.Controls.Add(blk_codeLabel);
            this.Controls.Add(this.pce_seqLabel1);
            this.Controls.Add(this.pce_seqLabel);
            this.MinimumSize = new System.Drawing.Size(700, 650);
            this.Name = "PendingChangeEdit";
            this.Size = new System.Drawing.Size(732, 650);
            ((System.ComponentModel.ISupportInitialize)(this.pendingChangeBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.BindingSource pendingChangeBindingSource;
        private Draritix.Producer.Windows.Forms.AdvancedLabel pce_seqLabel1;
        private Draritix.Producer.Windows.Forms.AdvancedLabel blk_codeLabel1;
        private Draritix.Producer.Windows.Forms.AdvancedLabel pce_pk_valueLabel;
        private Draritix.Producer.Windows.Forms.AdvancedLabel pce_actionLabel1;
        private Draritix.Producer.Windows.Forms.AdvancedLabel pce_first_date_of_changeLabel1;
        private Draritix.Producer.Windows.Forms.AdvancedLabel pce_first_changed_byLabel1;
        private Draritix.Producer.Windows.Forms.AdvancedLabel pce_first_changed_onLabel1;
        private ChangedFieldListEdit changedFieldListEdit1;
        private Draritix.Producer.Windows.Forms.AdvancedLabel pce_seqLabel;
        private Draritix.Producer.Windows.Forms.AdvancedLabel pce_first_date_of_changeLabel;
        private Draritix.Producer.Windows.Forms.AdvancedLabel pce_first_changed_byLabel;
        private Draritix.Producer.Windows.Forms.AdvancedLabel pce_first_changed_onLabel;
        private Draritix.Producer.Windows.Forms.AdvancedLabel pce_last_changed_onLabel;
        private Draritix.Producer.Windows.Forms.AdvancedLabel pce_last_changed_onLabel1;
        private Draritix.Producer.Windows.Forms.AdvancedLabel pce_last_changed_byLabel;
        private Draritix.Producer.Windows.Forms.AdvancedLabel pce_last_changed_byLabel1;
        private Draritix.Producer.Windows.Forms.AdvancedLabel pce_last_date_of_changeLabel;
        private Draritix.Producer.Windows.Forms.AdvancedLabel pce_last_date_of_changeLabel1;
    }
}
