/*
 * Defines a save dialog laid out as a two-by-two table that fills the form, and receives its data
 * through the IDocumentSave interface. Failures while building the layout or while taking the data
 * source are caught and passed to the shared error handler without asking whether to continue.
 * Neither the constructor nor SetDataSource lets them reach the caller.
 */
using Draritix.Basics;
using System;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    public class ExactOnlineSaveDocumentForm : AdvancedForm, IDocumentSave
    {
        private DocumentToSave _documentToSave;
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;

        public ExactOnlineSaveDocumentForm(GlobalState parentOwner, ExecutionOptions executionOptions) : base(parentOwner, executionOptions)
        {
            try
            {
                this.InitializeComponent();
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.owner, this.executionOptions, default, ex, askContinue: false);
            }
        }

        /// <summary>
        /// Reachable only through an IDocumentSave reference because it is implemented explicitly;
        /// the data is stored before Bind runs.
        /// </summary>
        void IDocumentSave.SetDataSource(DocumentToSave documentToSave)
        {
            try
            {
                this._documentToSave = documentToSave;
                this.Bind();
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.owner, this.executionOptions, default, ex, askContinue: false);
            }
        }

        private void Bind()
        {
        }

        /// <summary>
        /// Standard dispose pattern: the component container is released only on explicit disposal,
        /// then the base form cleans up.
        /// </summary>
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
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(563, 559);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // ExactOnlineSaveDocumentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(563, 559);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ExactOnlineSaveDocumentForm";
            this.Text = "ExactOnlineSaveDocumentForm";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
