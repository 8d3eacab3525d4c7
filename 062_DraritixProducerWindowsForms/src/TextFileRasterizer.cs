using System;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Provides a control that allows the user to view the file as a plain text document.
    /// </summary>
    public class TextFileRasterizer : FileRasterizer
    {
        /// <summary>
        /// The text box.
        /// </summary>
        private TextBox textBox;

        /// <summary>
        /// Creates a new instance of the <see cref="TextFileRasterizer">TextFileRasterizer</see> class.
        /// </summary>
        public TextFileRasterizer()
        {
        }

        /// <summary>
        /// Gets a value indicating if this control can resize.
        /// </summary>
        public override bool CanResize
        {
            get
            {
                // The text box fills the control by docking, so no content resizing is needed.
                return false;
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

                this.Controls.Clear();

                // Initialize the text box.
                this.textBox = new TextBox();
                // Docking fills the whole control, so the text follows size changes without manual
                // positioning.
                this.textBox.Dock = DockStyle.Fill;
                this.textBox.Multiline = true;
                this.textBox.ReadOnly = true;
                this.Controls.Add(textBox);

                // The bytes are always decoded as UTF-8; null bytes throw here and are passed to
                // the shared handler, leaving layout suspended.
                this.textBox.Text = System.Text.Encoding.UTF8.GetString(this.Bytes);

                this.ResumeLayout();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }
    }
}
