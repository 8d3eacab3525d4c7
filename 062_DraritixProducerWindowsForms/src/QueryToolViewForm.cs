/*
 * Wraps QueryToolView in a fixed-size, centred dialog without minimize or maximize buttons. The
 * dialog closes on Escape and sets its own title before loading the view's data.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
    public class QueryToolViewForm : Form
    {
        public QueryToolViewForm()
        {
            InitializeComponent();
            this.Icon = UtilityBase.Current.ApplicationIcon;
        }

        /// <summary>
        /// Escape closes the form and returns true, so the key counts as handled; every other key
        /// goes to the base handling.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Escape:
                    {
                        Close();

                        return true;
                    }
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Sets the window caption from the resource format, the application name and the
        /// translated view title, then loads the hosted view; any exception here is thrown on to
        /// the caller.
        /// </summary>
        public void SetDataSource()
        {
            try
            {
                this.Text = string.Format(Properties.Resources.WindowNameFormat, 
                    UtilityBase.Current.ApplicationName,
                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_querytool_views);
                queryToolView1.SetDataSource();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private IContainer components = null;
        private QueryToolView queryToolView1;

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

        private void InitializeComponent()
        {
            this.queryToolView1 = new global::Draritix.Producer.Windows.Forms.QueryToolView();
            this.SuspendLayout();
            // 
            // queryToolView1
            // 
            this.queryToolView1.Anchor = global::System.Windows.Forms.AnchorStyles.Left;
            this.queryToolView1.AutoSize = true;
            this.queryToolView1.Location = new global::System.Drawing.Point(0, 0);
            this.queryToolView1.Name = "queryToolView1";
            this.queryToolView1.Size = new global::System.Drawing.Size(600, 400);
            this.queryToolView1.TabIndex = 0;
            // 
            // QueryToolViewForm
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(600, 400);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Controls.Add(this.queryToolView1);
            this.Name = "QueryToolViewForm";
            this.Text = "QueryToolView";
            this.ResumeLayout(false);

        }
    }
}
