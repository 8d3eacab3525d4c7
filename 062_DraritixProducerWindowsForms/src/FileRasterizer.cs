using System;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Provides a rasterization of a file.
    /// </summary>
    public abstract class FileRasterizer
        : Control
    {
        /// <summary>
        /// The url of the file.
        /// </summary>
        public const string Url = "url";

        /// <summary>
        /// Creates a new instance of the <see cref="FileRasterizer"/> class.
        /// </summary>
        protected FileRasterizer()
        {
        }

        /// <summary>
        /// Gets a value indicating if this control can resize.
        /// </summary>
        public abstract bool CanResize { get; }

        /// <summary>
        /// Gets the bytes.
        /// </summary>
        public Byte[] Bytes { get; protected set; }

        /// <summary>
        /// Gets the extension.
        /// </summary>
        public string Extension { get; protected set; }

        /// <summary>
        /// Sets the data source.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="extension">The extension.</param>
        public void SetDataSource(byte[] bytes, string extension)
        {
            // Any exception from the subclass binding is passed to the shared handler instead of
            // the caller, so a failed bind leaves Bytes and Extension already set.
            try
            {
                this.Bytes = bytes;
                this.Extension = extension;

                // Subclasses read Bytes and Extension while binding, so both must be assigned
                // before this call.
                this.Bind();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Updates the visual content based on the size percentages.
        /// </summary>
        /// <param name="widthPercentage">The width percentage.</param>
        /// <param name="heightPercentage">The height percentage.</param>
        public abstract void ResizeContent(decimal widthPercentage, decimal heightPercentage);

        /// <summary>
        /// Binds the controls.
        /// </summary>
        protected abstract void Bind();
    }
}
