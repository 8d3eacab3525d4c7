namespace Draritix.Producer.Control.Editors
{
    partial class BlockEdit
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlockEdit));
            this.blockEditTabControl = new Draritix.Producer.Windows.Forms.AdvancedTabControl();
            this.blockGeneralTabPage = new System.Windows.Forms.TabPage();
            this.blockGeneralEdit = new BlockGeneralEdit();
            this.factsTabPage = new System.Windows.Forms.TabPage();
            this.blockFactsEdit = new BlockFactsEdit();
            this.fieldsTabPage = new System.Windows.Forms.TabPage();
            this.triggersTabPage = new System.Windows.Forms.TabPage();
            this.blockTriggersEdit = new BlockTriggersEdit();
            this.statisticsTabPage = new System.Windows.Forms.TabPage();
            this.blockStatisticsEdit = new BlockStatisticsEdit();
            this.blockFieldsEdit = new BlockFieldsEdit();
            this.blockPresentationEdit = new BlockPresentationEdit();
            this.blockAdvancedEdit = new BlockAdvancedEdit();
            this.presentationTabPage = new System.Windows.Forms.TabPage();
            this.advancedTabPage = new System.Windows.Forms.TabPage();
            this.blockEditTabControl.SuspendLayout();
            this.blockGeneralTabPage.SuspendLayout();
            this.blockGeneralEdit.SuspendLayout();
            this.factsTabPage.SuspendLayout();
            this.blockFactsEdit.SuspendLayout();
            this.fieldsTabPage.SuspendLayout();
            this.triggersTabPage.SuspendLayout();
            this.presentationTabPage.SuspendLayout();
            this.blockFieldsEdit.SuspendLayout();
            this.blockTriggersEdit.SuspendLayout();
            this.statisticsTabPage.SuspendLayout();
            this.blockStatisticsEdit.SuspendLayout();
            this.blockPresentationEdit.SuspendLayout();
            this.blockAdvancedEdit.SuspendLayout();
            this.advancedTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // blockEditTabControl
            // 
            this.blockEditTabControl.Controls.Add(this.blockGeneralTabPage);
            this.blockEditTabControl.Controls.Add(this.factsTabPage);
            this.blockEditTabControl.Controls.Add(this.fieldsTabPage);
            this.blockEditTabControl.Controls.Add(this.triggersTabPage);
            this.blockEditTabControl.Controls.Add(this.presentationTabPage);
            this.blockEditTabControl.Controls.Add(this.statisticsTabPage);
            this.blockEditTabControl.Controls.Add(this.advancedTabPage);
            this.blockEditTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.blockEditTabControl.Location = new System.Drawing.Point(0, 0);
            this.blockEditTabControl.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.blockEditTabControl.MinimumSize = new System.Drawing.Size(800, 715);
            this.blockEditTabControl.Name = "blockEditTabControl";
            this.blockEditTabControl.SelectedIndex = 0;
            this.blockEditTabControl.Size = new System.Drawing.Size(2149, 1955);
            this.blockEditTabControl.TabIndex = 0;
            // 
            // blockGeneralTabPage
            // 
            this.blockGeneralTabPage.Controls.Add(this.blockGeneralEdit);
            this.blockGeneralTabPage.Location = new System.Drawing.Point(10, 48);
            this.blockGeneralTabPage.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.blockGeneralTabPage.Name = "generalTabPage";
            this.blockGeneralTabPage.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.blockGeneralTabPage.Size = new System.Drawing.Size(2129, 1897);
            this.blockGeneralTabPage.TabIndex = 0;
            this.blockGeneralTabPage.Text = "<<general>>";
            this.blockGeneralTabPage.UseVisualStyleBackColor = true;
            // 
            // factsTabPage
            // 
            this.factsTabPage.Controls.Add(this.blockFactsEdit);
            this.factsTabPage.Location = new System.Drawing.Point(10, 48);
            this.factsTabPage.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.factsTabPage.Name = "factsTabPage";
            this.factsTabPage.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.factsTabPage.Size = new System.Drawing.Size(2129, 1897);
            this.factsTabPage.TabIndex = 1;
            this.factsTabPage.Text = "<<facts>>";
            this.factsTabPage.UseVisualStyleBackColor = true;
            // 
            // blockFactsEdit
            // 
            this.blockFactsEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // fieldsTabPage
            // 
            this.fieldsTabPage.Controls.Add(this.blockFieldsEdit);
            this.fieldsTabPage.Location = new System.Drawing.Point(10, 48);
            this.fieldsTabPage.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.fieldsTabPage.Name = "fieldsTabPage";
            this.fieldsTabPage.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.fieldsTabPage.Size = new System.Drawing.Size(2129, 1897);
            this.fieldsTabPage.TabIndex = 3;
            this.fieldsTabPage.Text = "<<fields>>";
            this.fieldsTabPage.UseVisualStyleBackColor = true;
            // 
            // statisticsTabPage
            // 
            this.statisticsTabPage.Controls.Add(this.blockStatisticsEdit);
            this.statisticsTabPage.Location = new System.Drawing.Point(10, 48);
            this.statisticsTabPage.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.statisticsTabPage.Name = "statisticsTabPage";
            this.statisticsTabPage.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.statisticsTabPage.Size = new System.Drawing.Size(2129, 1897);
            this.statisticsTabPage.TabIndex = 3;
            this.statisticsTabPage.Text = "<<fields>>";
            this.statisticsTabPage.UseVisualStyleBackColor = true;
            // 
            // triggersTabPage
            // 
            this.triggersTabPage.Controls.Add(this.blockTriggersEdit);
            this.triggersTabPage.Location = new System.Drawing.Point(10, 48);
            this.triggersTabPage.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.triggersTabPage.Name = "triggersTabPage";
            this.triggersTabPage.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.triggersTabPage.Size = new System.Drawing.Size(2129, 1897);
            this.triggersTabPage.TabIndex = 3;
            this.triggersTabPage.Text = "<<triggers>>";
            this.triggersTabPage.UseVisualStyleBackColor = true;
            // 
            // blockGeneralEdit
            // 
            this.blockGeneralEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.blockGeneralEdit.Location = new System.Drawing.Point(8, 7);
            this.blockGeneralEdit.Margin = new System.Windows.Forms.Padding(21, 17, 21, 17);
            this.blockGeneralEdit.Name = "blockGeneralEdit";
            this.blockGeneralEdit.Size = new System.Drawing.Size(2113, 1883);
            this.blockGeneralEdit.TabIndex = 0;
            // 
            // blockTriggersEdit
            // 
            this.blockTriggersEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.blockTriggersEdit.Location = new System.Drawing.Point(8, 7);
            this.blockTriggersEdit.Margin = new System.Windows.Forms.Padding(21, 17, 21, 17);
            this.blockTriggersEdit.Name = "blockTriggersEdit";
            this.blockTriggersEdit.Size = new System.Drawing.Size(2113, 1883);
            this.blockTriggersEdit.TabIndex = 0;
            // 
            // blockFieldsEdit
            // 
            this.blockFieldsEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.blockFieldsEdit.Location = new System.Drawing.Point(8, 7);
            this.blockFieldsEdit.Margin = new System.Windows.Forms.Padding(21, 17, 21, 17);
            this.blockFieldsEdit.Name = "blockFieldsEdit";
            this.blockFieldsEdit.Size = new System.Drawing.Size(2113, 1883);
            this.blockFieldsEdit.TabIndex = 0;
            // 
            // blockPresentationEdit
            // 
            this.blockPresentationEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.blockPresentationEdit.Location = new System.Drawing.Point(8, 7);
            this.blockPresentationEdit.Margin = new System.Windows.Forms.Padding(21, 17, 21, 17);
            this.blockPresentationEdit.Name = "blockPresentationEdit";
            this.blockPresentationEdit.Size = new System.Drawing.Size(2113, 1883);
            this.blockPresentationEdit.TabIndex = 0;
            // 
            // blockAdvancedEdit
            // 
            this.blockAdvancedEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.blockAdvancedEdit.Location = new System.Drawing.Point(8, 7);
            this.blockAdvancedEdit.Margin = new System.Windows.Forms.Padding(21, 17, 21, 17);
            this.blockAdvancedEdit.Name = "blockAdvancedEdit";
            this.blockAdvancedEdit.Size = new System.Drawing.Size(2113, 1883);
            this.blockAdvancedEdit.TabIndex = 0;
            // 
            // blockStatisticsEdit
            // 
            this.blockStatisticsEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.blockStatisticsEdit.Location = new System.Drawing.Point(8, 7);
            this.blockStatisticsEdit.Margin = new System.Windows.Forms.Padding(21, 17, 21, 17);
            this.blockStatisticsEdit.Name = "blockStatisticsEdit";
            this.blockStatisticsEdit.Size = new System.Drawing.Size(2113, 1883);
            this.blockStatisticsEdit.TabIndex = 0;
            // 
            // presentationTabPage
            // 
            this.presentationTabPage.Controls.Add(this.blockPresentationEdit);
            this.presentationTabPage.Location = new System.Drawing.Point(10, 48);
            this.presentationTabPage.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.presentationTabPage.Name = "presentationTabPage";
            this.presentationTabPage.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.presentationTabPage.Size = new System.Drawing.Size(2129, 1897);
            this.presentationTabPage.TabIndex = 2;
            this.presentationTabPage.Text = "<<presentation>>";
            this.presentationTabPage.UseVisualStyleBackColor = true;
            // 
            // advancedTabPage
            // 
            this.advancedTabPage.Controls.Add(this.blockAdvancedEdit);
            this.advancedTabPage.Location = new System.Drawing.Point(10, 48);
            this.advancedTabPage.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.advancedTabPage.Name = "advancedTabPage";
            this.advancedTabPage.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.advancedTabPage.Size = new System.Drawing.Size(2129, 1897);
            this.advancedTabPage.TabIndex = 4;
            this.advancedTabPage.Text = "<<advanced>>";
            this.advancedTabPage.UseVisualStyleBackColor = true;
            // 
            // BlockEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.blockEditTabControl);
            this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.Name = "BlockEdit";
            this.Size = new System.Drawing.Size(2149, 1955);
            this.blockEditTabControl.ResumeLayout(false);
            this.blockGeneralEdit.ResumeLayout(false);
            this.blockGeneralEdit.PerformLayout();
            this.blockFactsEdit.ResumeLayout(false);
            this.blockFactsEdit.PerformLayout();
            this.blockFieldsEdit.ResumeLayout(false);
            this.blockFieldsEdit.PerformLayout();
            this.blockPresentationEdit.ResumeLayout(false);
            this.blockPresentationEdit.PerformLayout();
            this.blockAdvancedEdit.ResumeLayout(false);
            this.blockAdvancedEdit.PerformLayout();
            this.blockTriggersEdit.ResumeLayout(false);
            this.blockTriggersEdit.PerformLayout();
            this.blockStatisticsEdit.ResumeLayout(false);
            this.blockStatisticsEdit.PerformLayout();
            this.blockGeneralTabPage.ResumeLayout(false);
            this.factsTabPage.ResumeLayout(false);
            this.fieldsTabPage.ResumeLayout(false);
            this.triggersTabPage.ResumeLayout(false);
            this.statisticsTabPage.ResumeLayout(false);
            this.presentationTabPage.ResumeLayout(false);
            this.advancedTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private Draritix.Producer.Windows.Forms.AdvancedTabControl blockEditTabControl;
        private System.Windows.Forms.TabPage blockGeneralTabPage;
        private System.Windows.Forms.TabPage factsTabPage;
        private System.Windows.Forms.TabPage presentationTabPage;
        private System.Windows.Forms.TabPage fieldsTabPage;
        private System.Windows.Forms.TabPage triggersTabPage;
        private System.Windows.Forms.TabPage advancedTabPage;
        private System.Windows.Forms.TabPage statisticsTabPage;
        private BlockFactsEdit blockFactsEdit;
        private BlockGeneralEdit blockGeneralEdit;
        private BlockTriggersEdit blockTriggersEdit;
        private BlockFieldsEdit blockFieldsEdit;
        private BlockPresentationEdit blockPresentationEdit;
        private BlockAdvancedEdit blockAdvancedEdit;
        private BlockStatisticsEdit blockStatisticsEdit;
    }
}
