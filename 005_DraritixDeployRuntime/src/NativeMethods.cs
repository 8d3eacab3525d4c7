/*
 * Win32 interop declarations from kernel32. They cover the user's preferred UI languages, the tick
 * count in milliseconds and global memory status, plus the sequential class that
 * GlobalMemoryStatusEx fills in.
 */
#region

using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

#endregion

namespace Draritix.Deploy.Runtime;

internal static class NativeMethods
{
    #region native

    /// <summary>
    /// Passing a null buffer makes the call report the needed character count in
    /// pcchLanguagesBuffer.
    /// </summary>
    [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    internal static extern bool GetUserPreferredUILanguages(uint ulFlags, out uint pulNumLanguages,
        char[]? pwszLanguagesBuffer,
        ref uint pcchLanguagesBuffer);

    [DllImport("kernel32")]
    internal static extern ulong GetTickCount64();

    [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    internal static extern bool GlobalMemoryStatusEx([In] [Out] MemoryStatusEx lpBuffer);

    /// <summary>
    /// A class rather than a struct, so the [In] [Out] parameter passes it by reference and the
    /// native fields are copied back.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal sealed class MemoryStatusEx
    {
        public uint dwLength;
        public uint dwMemoryLoad;
        public ulong ullTotalPhys;
        public ulong ullAvailPhys;
        public ulong ullTotalPageFile;
        public ulong ullAvailPageFile;
        public ulong ullTotalVirtual;
        public ulong ullAvailVirtual;
        public ulong ullAvailExtendedVirtual;

        public MemoryStatusEx()
        {
            // GlobalMemoryStatusEx needs dwLength set to the structure size before the call, and
            // this sets it for every new instance.
            dwLength = (uint)Marshal.SizeOf(typeof(MemoryStatusEx));
        }
    }

    #endregion native
}
