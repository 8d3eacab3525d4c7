using System.Drawing;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Options for the Image From Url control.
    /// </summary>
    public class ImageFromUrlOptions : IGenericUIComponentOptions
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="emptyImage">Image displayed when no image could be retrieved.</param>
        public ImageFromUrlOptions(
            Image emptyImage = null)
        {
            // Null is allowed, and then no fallback image is shown.
            EmptyImage = emptyImage;
        }

        /// <summary>
        /// Image shown when no image is found.
        /// </summary>
        public Image EmptyImage { get; private set; }
    }
}
