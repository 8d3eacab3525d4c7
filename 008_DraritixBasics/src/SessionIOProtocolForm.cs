/*
 * Lists the protocols that data can be sent over. Each member has a fixed number and a
 * JsonDocumentation text. The numbers run without gaps from Unknown at 0 to Other at 11.
 */
using Draritix.Basics;

namespace Draritix.Basics;

/// <summary>
/// The protocol which was used to send the data over.
/// </summary>
public enum SessionIOProtocolForm
{
    /// <summary>
    /// Because it is zero, a field of this enum that is never assigned reads as Unknown.
    /// </summary>
    [JsonDocumentation("Not known: registered without it, or before the distinction existed.", AvailableSince = "27.1")]
    Unknown = 0,

    [JsonDocumentation("HTTP or HTTPS.", AvailableSince = "27.1")]
    Http = 1,

    [JsonDocumentation("A connection over TCP with a protocol of its own, such as that of a database.",
        AvailableSince = "27.1")]
    Tcp = 2,

    [JsonDocumentation("FTP or FTPS.", AvailableSince = "27.1")]
    Ftp = 3,

    [JsonDocumentation("SFTP over SSH.", AvailableSince = "27.1")]
    Sftp = 4,

    [JsonDocumentation("SMTP, to send mail.", AvailableSince = "27.1")]
    Smtp = 5,

    [JsonDocumentation("IMAP, to read mail.", AvailableSince = "27.1")]
    Imap = 6,

    [JsonDocumentation("POP3, to read mail.", AvailableSince = "27.1")]
    Pop3 = 7,

    [JsonDocumentation("A file of the file system.", AvailableSince = "27.1")]
    File = 8,

    [JsonDocumentation("Memory of the process.", AvailableSince = "27.1")]
    Memory = 9,

    [JsonDocumentation("The operating system, such as WMI or the list of processes.",
        AvailableSince = "27.1")]
    OperatingSystem = 10,

    /// <summary>
    /// Catch-all for any protocol that none of the members above name.
    /// </summary>
    [JsonDocumentation("A protocol not in this list.", AvailableSince = "27.1")]
    Other = 11
}
