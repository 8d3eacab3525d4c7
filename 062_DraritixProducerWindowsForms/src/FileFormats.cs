using System;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Enum FileFormats
    /// </summary>
    public enum FileFormats
    {
        /// <summary>
        /// Default format.
        /// </summary>
        Default,
        /// <summary>
        /// Word document.
        /// </summary>
        WordDocument,
        /// <summary>
        /// Portable Document Format for print and archiving.
        /// </summary>
        Pdf,
        /// <summary>
        /// Powerpoint presentation.
        /// </summary>
        PowerpointPresentation,
    }
}
