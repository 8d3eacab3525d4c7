/*
 * Shows an image file's bytes in a PictureBox that fills the control, zooming the image when it is
 * larger than the box and showing it at its own size when it fits. Bind replaces any earlier
 * PictureBox, disposing it and its image, then decodes Bytes into a new one and picks the size
 * mode. Each resize of the box picks the mode again, so the choice follows the available space.
 * Resizing by percentage is not supported, since CanResize is false and ResizeContent does
 * nothing.
 */
using System;
using System.IO;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    ///   Provides image support for the embedded browser.
    /// </summary>
    public class ImageFileRasterizer : FileRasterizer
    {
        /// <summary>
        /// Current picture box, kept so the next Bind can dispose it and its image before building
        /// a new one.
        /// </summary>
        System.Windows.Forms.PictureBox pb;

        public ImageFileRasterizer()
            : base()
        {
        }


        public override bool CanResize
        {
            get { return false; }
        }

        public override void ResizeContent(decimal widthPercentage, decimal heightPercentage)
        {
        }

        protected override void Bind()
        {
            try
            {
                this.SuspendLayout();

                // The old box is captured before Controls.Clear so it can still be disposed after
                // it is removed from the control.
                System.Windows.Forms.PictureBox oldPb = this.pb;
                this.Controls.Clear();
                if (oldPb != null)
                {
                    Image oldImage = oldPb.Image;
                    // The image is detached from the box before both are disposed, so the decoded
                    // image is released explicitly and not left attached to a disposed control.
                    oldPb.Image = null;
                    if (oldImage != null)
                        oldImage.Dispose();
                    oldPb.Dispose();
                }

                this.pb = new System.Windows.Forms.PictureBox();
                this.pb.Dock = System.Windows.Forms.DockStyle.Fill;
                // The resize handler is attached before the image is assigned, and it returns
                // early while Image is null.
                pb.Resize += new EventHandler(pb_Resize);
                this.Controls.Add(this.pb);

                // If Bytes is not a valid image, the exception is handled below and ResumeLayout
                // still runs in the finally block.
                this.pb.Image = System.Drawing.Image.FromStream(new MemoryStream(Bytes));

                DeterminePictureBoxSizeMode();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false);
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        void pb_Resize(object sender, EventArgs e)
        {
            try
            {
                DeterminePictureBoxSizeMode();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false);
            }
        }

        private void DeterminePictureBoxSizeMode()
        {
            try
            {
                if (pb != null && pb.Image != null)
                {
                    // An 800x600 image in a 400x300 box exceeds both sides and gets Zoom, while a
                    // 200x100 image in the same box fits and gets AutoSize.
                    if (this.pb.Image.Size.Height > this.pb.Size.Height ||
                        this.pb.Image.Size.Width > this.pb.Size.Width)
                    {
                        // The mode is only assigned when it differs from the current one.
                        if (System.Windows.Forms.PictureBoxSizeMode.Zoom != this.pb.SizeMode)
                        {
                            this.pb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                        }
                    }
                    else if (this.pb.Image.Size.Height <= this.pb.Size.Height &&
                             this.pb.Image.Size.Width <= this.pb.Size.Width)
                    {
                        if (System.Windows.Forms.PictureBoxSizeMode.AutoSize != this.pb.SizeMode)
                        {
                            this.pb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }
    }
}
