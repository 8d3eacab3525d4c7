namespace Draritix.Basics;

/// <summary>
/// Type of a file in the Unix file mode: the upper four bits of the mode (st_mode).
/// </summary>
public enum UnixFileType : uint
{
    /// <summary>
    /// Unknown type.
    /// </summary>
    None = 0,

    /// <summary>
    /// Named pipe.
    /// </summary>
    Fifo = 0x1000,

    /// <summary>
    /// Character device.
    /// </summary>
    CharacterDevice = 0x2000,

    /// <summary>
    /// Directory.
    /// </summary>
    Directory = 0x4000,

    /// <summary>
    /// Block device.
    /// </summary>
    BlockDevice = 0x6000,

    /// <summary>
    /// Regular file.
    /// </summary>
    RegularFile = 0x8000,

    /// <summary>
    /// Symbolic link.
    /// </summary>
    SymbolicLink = 0xA000,

    /// <summary>
    /// Socket.
    /// </summary>
    Socket = 0xC000,

    /// <summary>
    /// Mask of the bits of the mode holding the type.
    /// </summary>
    TypeMask = 0xF000
}
