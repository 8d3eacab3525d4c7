namespace Draritix.Producer.Composition
{
    partial class OpenTemplateFromDmsForm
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
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.m_openButton = new System.Windows.Forms.Button();
            this.m_dmsTemplatesList = new Draritix.Producer.Composition.DmsTemplatesList();
            this.m_toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.pictureSearch = new System.Windows.Forms.PictureBox();
            this.m_searchTextBox = new System.Windows.Forms.TextBox();
            this.m_toolStripContainer.ContentPanel.SuspendLayout();
            this.m_toolStripContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSearch)).BeginInit();
            this.SuspendLayout();
            // 
            // m_openButton
            // 
            this.m_openButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_openButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_openButton.Location = new System.Drawing.Point(628, 306);
            this.m_openButton.Name = "m_openButton";
            this.m_openButton.Size = new System.Drawing.Size(75, 23);
            this.m_openButton.TabIndex = 0;
            this.m_openButton.Text = "Open";
            this.m_openButton.UseVisualStyleBackColor = true;
            // 
            // m_dmsTemplatesList
            // 
            this.m_dmsTemplatesList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.m_dmsTemplatesList.Location = new System.Drawing.Point(12, 12);
            this.m_dmsTemplatesList.Name = "m_dmsTemplatesList";
            this.m_dmsTemplatesList.Size = new System.Drawing.Size(691, 288);
            this.m_dmsTemplatesList.TabIndex = 1;
            // 
            // m_toolStripContainer
            // 
            // 
            // m_toolStripContainer.ContentPanel
            // 
            this.m_toolStripContainer.ContentPanel.Controls.Add(this.pictureSearch);
            this.m_toolStripContainer.ContentPanel.Controls.Add(this.m_searchTextBox);
            this.m_toolStripContainer.ContentPanel.Controls.Add(this.m_openButton);
            this.m_toolStripContainer.ContentPanel.Controls.Add(this.m_dmsTemplatesList);
            this.m_toolStripContainer.ContentPanel.Size = new System.Drawing.Size(715, 336);
            this.m_toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.m_toolStripContainer.Name = "m_toolStripContainer";
            this.m_toolStripContainer.Size = new System.Drawing.Size(715, 336);
            this.m_toolStripContainer.TabIndex = 2;
            this.m_toolStripContainer.Text = "m_toolStripContainer";
            // 
            // pictureSearch
            // 
            this.pictureSearch.Image = global::Draritix.Producer.Composition.Properties.Resources.search_magnifier_18;
            this.pictureSearch.Location = new System.Drawing.Point(14, 309);
            this.pictureSearch.Name = "pictureSearch";
            this.pictureSearch.Size = new System.Drawing.Size(22, 20);
            this.pictureSearch.TabIndex = 3;
            this.pictureSearch.TabStop = false;
            // 
            // m_searchTextBox
            // 
            this.m_searchTextBox.Location = new System.Drawing.Point(42, 309);
            this.m_searchTextBox.Name = "m_searchTextBox";
            this.m_searchTextBox.Size = new System.Drawing.Size(238, 20);
            this.m_searchTextBox.TabIndex = 2;
            this.m_searchTextBox.TextChanged += new System.EventHandler(this.OnSearchTextBoxTextChanged);
            // 
            // frmDmsConnections
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(715, 336);
            this.Controls.Add(this.m_toolStripContainer);
            this.Name = "frmDmsConnections";
            this.Text = "Open Template From DMS";
            this.m_toolStripContainer.ContentPanel.ResumeLayout(false);
            this.m_toolStripContainer.ContentPanel.PerformLayout();
            this.m_toolStripContainer.ResumeLayout(false);
            this.m_toolStripContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSearch)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button m_openButton;
        private DmsTemplatesList m_dmsTemplatesList;
        private System.Windows.Forms.ToolStripContainer m_toolStripContainer;
        private System.Windows.Forms.TextBox m_searchTextBox;
        private System.Windows.Forms.PictureBox pictureSearch;
    }
}
