using System;

namespace Draritix.Basics
{
    /// <summary>
    /// For arranging connectivity in dictionary tables, whether cloud-based or local or both.
    /// </summary>
    [Flags]
    public enum ProviderConnectivity
    {
        /// <summary>
        /// Flags enum: None is the empty combination and is not a connectivity of its own.
        /// </summary>
        None = 0,

        /// <summary>
        /// Connectivity to a cloud service such as OData or a webserver.
        /// </summary>
        Cloud = 0x0001,

        /// <summary>
        /// Connectivity to a local file such as a spreadsheet or otherwise some program on the local client computer.
        /// </summary>
        Local = 0x0002,
        /// <summary>
        /// Combined value 0x0003, so testing HasFlag(Cloud) is also true for it.
        /// </summary>
        CloudAndLocal = Cloud | Local
    }
}
