namespace Draritix.Basics;

/// <summary>
/// Attributes of a file as reported by the Linux statx call (stx_attributes).
/// </summary>
[Flags]
public enum UnixFileAttributes : ulong
{
    None = 0,

    /// <summary>
    /// The file is compressed by the file system.
    /// </summary>
    Compressed = 0x00000004,

    /// <summary>
    /// The file cannot be modified, deleted or renamed.
    /// </summary>
    Immutable = 0x00000010,

    /// <summary>
    /// The file can only be opened for appending.
    /// </summary>
    Append = 0x00000020,

    /// <summary>
    /// The file is not a candidate for backup with dump.
    /// </summary>
    NoDump = 0x00000040,

    /// <summary>
    /// The file requires a key to be decrypted.
    /// </summary>
    Encrypted = 0x00000800,

    /// <summary>
    /// The directory is an automount trigger.
    /// </summary>
    Automount = 0x00001000,

    /// <summary>
    /// The directory is the root of a mount.
    /// </summary>
    MountRoot = 0x00002000,

    /// <summary>
    /// The file has fs-verity enabled.
    /// </summary>
    Verity = 0x00100000,

    /// <summary>
    /// The file is in direct access (DAX) state.
    /// </summary>
    Dax = 0x00200000
}
