/*
 * Hosts one Describe control that fills an 800x600 sizable dialog, and forwards each SetDataSource
 * call to that control after setting the window title from a translated caption plus the table or
 * package name. Callers create the form, call one SetDataSource overload before showing it, and
 * Escape closes it.
 */
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A form wrapper for use of column description without specifying the parents.
    /// </summary>
    /// <history>
    /// E2013-937, 1-3-2013, Simple describe form extension to the framework. 
    /// </history>
    public class DescribeForm : Form
    {
        private System.ComponentModel.IContainer components;

        private Describe describe1;

        public DescribeForm()
        {
            InitializeComponent();

            // The icon is assigned after InitializeComponent, so it replaces whatever the designer
            // setup leaves on the form.
            this.Icon = UtilityBase.Current.ApplicationIcon;
        }

        /// <summary>
        /// The object list's form, with the state of the caller.
        /// </summary>
        public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, Object fullEditor, string queryTable, bool isViewOrTable)
        {
            // Only the editor, table text and view flag are passed on, so the APN and TBE codes
            // reach the control as null.
            SetDataSource(fullEditor, queryTable, isViewOrTable);
        }

        public void SetDataSource(Object fullEditor, string queryTable, bool isViewOrTable, string apn_code = null, string tbe_code = null)
        {
            try
            {
                // The title changes before the control is fed, so if the control throws, the title
                // already names the new table.
                this.Text = UtilityBase.Current.FormatWindowTitle(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_describe_form, queryTable);

                describe1.SetDataSource(fullEditor, queryTable, isViewOrTable, apn_code, tbe_code);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Returning true marks Escape as handled so it stops here; every other key takes the
            // normal dialog-key path.
            switch (keyData)
            {
                case Keys.Escape:
                    Close();
                    return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.describe1 = new Describe();
            this.SuspendLayout();
            // 
            // describe1
            // 
            this.describe1.Dock = DockStyle.Fill;
            this.describe1.Location = new System.Drawing.Point(0, 0);
            this.describe1.Name = "describe1";
            this.describe1.Size = new System.Drawing.Size(800, 600);
            this.describe1.TabIndex = 0;
            // 
            // DescribeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Controls.Add(this.describe1);
            this.Name = "DescribeForm";
            this.Text = "DescribeForm";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A function of a predefined package (of the data container of the alias given, or none), described by the
        /// describe control; the title names the package.
        /// </summary>
        public void SetDataSource(PredefinedPackage package, PredefinedPackageFunction packageFunction, string dataContainerAlias)
        {
            // The null-conditional means a null package passes a null name to the title formatter
            // instead of throwing here.
            this.Text = UtilityBase.Current.FormatWindowTitle(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_describe_form, package?.Name);

            describe1.SetDataSource(package, packageFunction, dataContainerAlias);
        }
    }
}
