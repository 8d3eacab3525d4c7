using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;

namespace Draritix.Basics;

/// <summary>
/// What kind of a connection it is, which is what matters when the question is
/// whether a statement was slow somewhere across a link, or did read of something
/// local.
/// </summary>
public enum SessionIOProtocolKind
{
    /// <summary>
    /// Zero is Unknown, so a default value means the kind was not registered, not that the
    /// connection was local.
    /// </summary>
    [JsonDocumentation("Not known: registered without it, or before the distinction existed.", AvailableSince = "27.1")]
    Unknown = 0,

    [JsonDocumentation("Over the network, including a service on the same machine reached through a network protocol.",
        AvailableSince = "27.1")]
    Network = 1,

    [JsonDocumentation("On a disk: a file read, written or deleted.", AvailableSince = "27.1")]
    Disk = 2,

    [JsonDocumentation("In the process or on the machine without network or disk, such as an in-memory table, the data dictionary or the operating system.",
        AvailableSince = "27.1")]
    Local = 3
}
