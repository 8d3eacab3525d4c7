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
        /// <summary>
        /// The Office add-in host's own format of the open document (the composition add-ins' GetCurrentDocumentBytes).
        /// </summary>
        Native,
        /// <summary>
        /// A format of another application that the host writes, saved as the native copy.
        /// </summary>
        Foreign,
        /// <summary>
        /// The host's older binary format (Word's .doc).
        /// </summary>
        Microsoft_Native,
        /// <summary>
        /// Plain text (the composition ribbon's save of a document).
        /// </summary>
        Text,
        /// <summary>
        /// Word document (the composition ribbon's save of a document).
        /// </summary>
        Word,
    }
}
