using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace Draritix.Basics;

/// <summary>
/// Calls into the C library of Unix-like systems.
/// </summary>
[SupportedOSPlatform("linux")]
[SupportedOSPlatform("macos")]
internal static class UnixNativeMethods
{
    /// <summary>
    /// Fills <paramref name="groups"/> with the supplementary group identifiers of the process and
    /// returns their number; with a size of 0 only the number is returned. -1 on failure.
    /// </summary>
    [DllImport("libc", EntryPoint = "getgroups", SetLastError = true)]
    internal static extern int GetGroups(int size, uint[]? groups);
}
