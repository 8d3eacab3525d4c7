/*
 * Provides a fixed-size dialog in which the user picks a day on a MonthCalendar and edits a time
 * typed as text, and exposes the combination through the public SelectedDateString field. The
 * field is rebuilt from the chosen date's short string, a space and the text box contents whenever
 * the date changes or is selected. It is rebuilt again when OK is pressed, which also sets
 * DialogResult.OK, while Cancel or Escape closes the dialog with DialogResult.Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A calendar for selecting dates.
    /// </summary>
    public class InvCalendar : Form
    {
        /// <summary>
        /// This can already hold a value when the dialog is cancelled, because the date events also
        /// update it, so callers should check DialogResult first; its date format follows the
        /// current culture.
        /// </summary>
        public string SelectedDateString;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MonthCalendar monthCalendar;
        private Button acceptButton;
        private Button cancelButton;
        private TextBox timeTextBox;

        public InvCalendar()
        {
            InitializeComponent();

            // The handlers are attached before SetDate below, so a DateChanged event raised by
            // that call already fills SelectedDateString.
            this.monthCalendar.DateSelected += new DateRangeEventHandler(this.monthCalendar_DateSelected);
            this.monthCalendar.DateChanged += new DateRangeEventHandler(monthCalendar_DateChanged);

            timeTextBox.Text = DateTime.Now.ToLongTimeString();
            monthCalendar.SetDate(DateTime.Now);
            monthCalendar.TodayDate = DateTime.Now;
        } // public InvCalendar()

        private void monthCalendar_DateSelected(object sender, DateRangeEventArgs e)
        {
            // Uses e.End, so when a range of days is selected, the last day of the range is taken.
            SelectedDateString = e.End.ToShortDateString() + " " + timeTextBox.Text;
        } // private void monthCalendar_DateSelected(object sender, DateRangeEventArgs e)

        private void monthCalendar_DateChanged(object sender, DateRangeEventArgs e)
        {
            SelectedDateString = e.End.ToShortDateString() + " " + timeTextBox.Text;
        } // private void monthCalendar_DateChanged(object sender, DateRangeEventArgs e)

        private void acceptButton_Click(object sender, EventArgs e)
        {
            // Rebuilt here so that a time edited after the last date change is still included.
            SelectedDateString = monthCalendar.SelectionEnd.ToShortDateString() + " " + timeTextBox.Text;
            this.DialogResult = DialogResult.OK;
            Close();
        } // private void acceptButton_Click(object sender, EventArgs e)

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            this.monthCalendar = new System.Windows.Forms.MonthCalendar();
            this.acceptButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.timeTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // monthCalendar
            // 
            this.monthCalendar.Location = new System.Drawing.Point(0, 0);
            this.monthCalendar.Name = "monthCalendar";
            this.monthCalendar.TabIndex = 0;
            // 
            // acceptButton
            // 
            this.acceptButton.Location = new System.Drawing.Point(7, 217);
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.Size = new System.Drawing.Size(75, 23);
            this.acceptButton.TabIndex = 1;
            this.acceptButton.Text = "OK";
            this.acceptButton.UseVisualStyleBackColor = true;
            this.acceptButton.Click += new System.EventHandler(this.acceptButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(197, 217);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // timeTextBox
            // 
            this.timeTextBox.Location = new System.Drawing.Point(7, 191);
            this.timeTextBox.Name = "timeTextBox";
            this.timeTextBox.Size = new System.Drawing.Size(265, 20);
            this.timeTextBox.TabIndex = 4;
            // 
            // InvCalendar
            // 
            this.AcceptButton = this.acceptButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(278, 244);
            this.Controls.Add(this.timeTextBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.acceptButton);
            this.Controls.Add(this.monthCalendar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InvCalendar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Producer Calendar";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
} // namespace Draritix.Producer.Windows.Forms
