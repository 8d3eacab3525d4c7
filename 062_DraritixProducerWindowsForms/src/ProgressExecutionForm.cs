/*
 * Shows a borderless, topmost wait window with a spinning image and a label that counts the
 * seconds since the form was built, and raises Abort when its button is clicked. The constructor
 * starts a 500 ms timer whose ticks rewrite the label from the stored start time. Abort handlers
 * live in one delegate field that is changed by compare-and-swap, and the button handler calls
 * them just before closing the form.
 */
namespace Draritix.Producer.Windows.Forms
{
    using System;
    using System.Windows.Forms;

    public class ProgressExecutionForm : Form
    {
        /// <summary>
        /// Set once in the constructor, so the count runs from creation of the form, not from when
        /// it is shown.
        /// </summary>
        private DateTime startTime;
        private Timer countTimer = new Timer();
        private EventHandler m_eventhandlerAbort;
        private Label progressLabel;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.PictureBox picBoxWait;


        public ProgressExecutionForm()
        {
            InitializeComponent();
            this.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_executing;

            countTimer.Interval = 500;
            countTimer.Tick += new EventHandler(countTimer_Tick);
            startTime = DateTime.Now;
            countTimer.Start();
        }

        public event EventHandler Abort
        {
            add
            {
                EventHandler eventhandlerPrevious;

                do
                {
                    // Retries until no other thread has changed the delegate between this read and
                    // the swap, so concurrent adds or removes are not lost.
                    eventhandlerPrevious = m_eventhandlerAbort;
                } while (System.Threading.Interlocked.CompareExchange(ref m_eventhandlerAbort,
                    (EventHandler)Delegate.Combine(eventhandlerPrevious, value), eventhandlerPrevious) != eventhandlerPrevious);
            }
            remove
            {
                EventHandler eventhandlerPrevious;

                do
                {
                    eventhandlerPrevious = m_eventhandlerAbort;
                } while (System.Threading.Interlocked.CompareExchange(ref m_eventhandlerAbort,
                    (EventHandler)Delegate.Remove(eventhandlerPrevious, value), eventhandlerPrevious) != eventhandlerPrevious);
            }
        }

        private void countTimer_Tick(object sender, EventArgs e)
        {
            TimeSpan elapsedTime = DateTime.Now - startTime;
            // {1:0} rounds the seconds to a whole number: after 2400 ms the label reads 2, after
            // 2600 ms it reads 3.
            progressLabel.Text = String.Format("{0} ({1:0} Seconds)", Draritix.Producer.Data.DataContext.Current.Translations.fenladex_executing, elapsedTime.TotalMilliseconds / 1000);
        }

        private void OnButtonAbort(object sender, System.EventArgs e)
        {
            if (m_eventhandlerAbort != null)
            {
                m_eventhandlerAbort(this, EventArgs.Empty);
            }
            // Handlers run first, while the form is still open.
            Close();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer comes from a field initializer and was never added to components, so
                // it is disposed here on its own.
                countTimer.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.cancelButton = new System.Windows.Forms.Button();
            this.progressLabel = new System.Windows.Forms.Label();
            this.picBoxWait = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxWait)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(173, 59);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(71, 36);
            this.cancelButton.TabIndex = 0;
            this.cancelButton.Text = "Abort";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.OnButtonAbort);
            // 
            // progressLabel
            // 
            this.progressLabel.Location = new System.Drawing.Point(80, 8);
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Size = new System.Drawing.Size(165, 48);
            this.progressLabel.TabIndex = 1;
            this.progressLabel.Text = "processed";
            this.progressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // picBoxWait
            // 
            this.picBoxWait.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.SpinningWheel;
            this.picBoxWait.Location = new System.Drawing.Point(9, 10);
            this.picBoxWait.Name = "picBoxWait";
            this.picBoxWait.Size = new System.Drawing.Size(48, 40);
            this.picBoxWait.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picBoxWait.TabIndex = 2;
            this.picBoxWait.TabStop = false;
            // 
            // ProgressExecutionForm
            // 
            this.AccessibleName = "";
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(252, 108);
            this.ControlBox = false;
            this.Controls.Add(this.progressLabel);
            this.Controls.Add(this.picBoxWait);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ProgressExecutionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ProgressExecutionForm";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.picBoxWait)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
