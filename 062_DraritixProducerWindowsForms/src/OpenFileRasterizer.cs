using System;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Provides a control that allows the user to open the file by using the applicaton which is mapped to the file extension.
    /// </summary>
    public class OpenFileRasterizer : FileRasterizer
    {
        /// <summary>
        /// The label.
        /// </summary>
        private Label messageLabel;

        /// <summary>
        /// The open button.
        /// </summary>
        private Button openButton;

        /// <summary>
        /// Creates a new instance of the <see cref="OpenFileRasterizer">OpenFileRasterizer</see> class.
        /// </summary>
        public OpenFileRasterizer()
        {
            this.Resize += this.OpenFileRasterizer_Resize;
        }

        /// <summary>
        /// Gets a value indicating if this control can resize.
        /// </summary>
        public override bool CanResize
        {
            get
            {
                return true;
            }
        }
        
        /// <summary>
        /// Updates the visual content based on the size percentages.
        /// </summary>
        /// <param name="widthPercentage">The width percentage.</param>
        /// <param name="heightPercentage">The height percentage.</param>
        public override void ResizeContent(decimal widthPercentage, decimal heightPercentage)
        {
        }

        /// <summary>
        /// Binds the controls.
        /// </summary>
        protected override void Bind()
        {
            try
            {
                this.SuspendLayout();

                // Rebinding discards the previous label and button so repeated data sources do not
                // stack controls.
                this.Controls.Clear();

                // Initialize the message label.
                this.messageLabel = new Label();
                this.messageLabel.AutoSize = true;
                this.Controls.Add(this.messageLabel);

                // Initialize the open button.
                this.openButton = new Button();
                // A new button and handler are created on each bind; the old button is removed
                // with its handler.
                this.openButton.Click += openButton_Click;
                this.Controls.Add(this.openButton);

                // The extension fills the format placeholder of the translated message, even when
                // there are no bytes.
                this.messageLabel.Text = string.Format(Producer.Data.DataContext.Current.Translations.fenladex_cannot_preview_file, this.Extension);

                // The button appears only when there is content to write, so opening never writes
                // an empty or missing file.
                if (this.Bytes != null && this.Bytes.Length > 0)
                {
                    this.openButton.Text = Producer.Data.DataContext.Current.Translations.fenladex_open;
                    this.openButton.Visible = true;
                }
                else
                {
                    this.openButton.Visible = false;
                }

                this.SetPositions();
                this.ResumeLayout();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Open the file.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void openButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The file is written under a temporary name with the original extension so the
                // shell picks the associated program.
                var tempFile = UtilityBase.Current.CreateTempFileName(this.Extension);

                System.IO.File.WriteAllBytes(tempFile, this.Bytes);

                // Starting a file path opens it with the program mapped to its extension; the
                // temporary file is not removed here.
                var process = System.Diagnostics.Process.Start(tempFile);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Set the position of the controls.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private  void OpenFileRasterizer_Resize(object sender, EventArgs e)
        {
            try
            {
                this.SetPositions();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Set the position of the <see cref="messageLabel"/> and <see cref="openButton"/>.
        /// </summary>
        private void SetPositions()
        {
            try
            {
                // Resize can fire before the first bind; the button check skips positioning until
                // both controls exist.
                if (this.openButton != null)
                {
                    this.messageLabel.Left = (this.Width - this.messageLabel.Width) / 2;
                    this.openButton.Left = (this.Width - this.openButton.Width) / 2;

                    // Example: a 400-high control and a 20-high label give a top of 190 - 50 =
                    // 140, keeping the label above centre.
                    this.messageLabel.Top = (this.Height - this.messageLabel.Height) / 2 - 50;
                    // The button sits 100 below centre, so the two controls are 150 pixels apart
                    // from their centred positions.
                    this.openButton.Top = (this.Height - this.openButton.Height) / 2 + 100;
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }
    }
}
