namespace Draritix.Basics;

/// <summary>
/// Initial state words of the MD5 message digest.
/// </summary>
internal enum Md5InitialState : uint
{
    /// <summary>
    /// First state word.
    /// </summary>
    A = 0x67452301,

    /// <summary>
    /// Second state word.
    /// </summary>
    B = 0xEFCDAB89,

    /// <summary>
    /// Third state word.
    /// </summary>
    C = 0x98BADCFE,

    /// <summary>
    /// Fourth state word.
    /// </summary>
    D = 0x10325476
}
