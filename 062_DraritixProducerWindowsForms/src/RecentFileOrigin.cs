using System;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Enum RecentFileOrigin
    /// </summary>
    public enum RecentFileOrigin
    {
        /// <summary>
        /// The document management system.
        /// </summary>
        Dms,
        /// <summary>
        /// The file system.
        /// </summary>
        FileSystem
    }
}
