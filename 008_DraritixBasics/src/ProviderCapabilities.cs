using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Capabilities which can be used by providers to be registered at once such as OData.
    /// </summary>
    [Flags]
    public enum ProviderCapabilities
    {
        /// <summary>
        /// No capabilities.
        /// </summary>
        None = 0,

        /// <summary>
        /// Supports partition/ company/ etc.
        /// </summary>
        Partitions = 0x0001,

        /// <summary>
        /// More than one partition can be used.
        /// </summary>
        MultiCompany = 0x0002,

        /// <summary>
        /// Dictionary supports write statements: INSERT/ UPDATE/ DELETE.
        /// </summary>
        Write = 0x0004,

        /// <summary>
        /// May be called only once per client and user, which duplicates the downstream connections if it is used in multiple simultaneous user sessions.
        /// </summary>
        SingleRefreshTokenPerClientAndUser = 0x0008,
        
        /// <summary>
        /// File access is available such as creating, updating, reading a file.
        /// </summary>
        Files = 0x0010,
        
        /// <summary>
        /// File access with writing access is available such as creating, updating, reading or deleting a file.
        /// </summary>
        FilesWrite = 0x0020
    }
}
