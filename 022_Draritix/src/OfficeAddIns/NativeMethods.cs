using System.Runtime.InteropServices;

namespace OfficeAddIns
{
    /// <summary>
    /// Native calls for the memory status and uptime figures.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll",
            CharSet = CharSet.Auto,
            SetLastError = true)]
        internal static extern bool
            GlobalMemoryStatusEx([In, Out] MemoryStatusEx p0);

        /// <summary>
        /// Milliseconds since the system started, as a 64-bit count, so it does not wrap after
        /// about 49.7 days the way the 32-bit tick count does.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetTickCount64")]
        internal static extern ulong GetTickCount64();

        /// <summary>
        /// Sequential layout makes the fields match the native structure order; being a class, it
        /// goes by reference, so the native call fills this very instance.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal sealed class MemoryStatusEx
        {
            /// <summary>
            /// Size of the structure, in bytes.You MUST set this member before calling GlobalMemoryStatusEx.
            /// </summary>
            public uint Length;

            /// <summary>
            /// Number between 0 and 100 that specifies the approximate 
            /// percentage of physical memory that is in use (0 indicates no memory use and 100 indicates full memory use).
            /// </summary>
            public uint MemoryLoad;

            /// <summary>
            /// Total size of physical memory, in bytes.
            /// </summary>
            public ulong TotalPhys;

            /// <summary>
            /// Size of physical memory available, in bytes.
            /// </summary>
            public ulong AvailPhys;

            /// <summary>
            /// Size of the committed memory limit, in bytes. This is physical memory plus the size of the page file, minus a small overhead.
            /// </summary>
            public ulong TotalPageFile;

            /// <summary>
            /// Size of available memory to commit, in bytes. The limit is TotalPageFile.
            /// </summary>
            public ulong AvailPageFile;

            public ulong TotalVirtual;
            public ulong AvailVirtual;
            public ulong AvailExtendedVirtual;

            public MemoryStatusEx()
            {
                // Sets the required size before any call; with a wrong size the native call fails
                // and returns false.
                Length = (uint)Marshal.SizeOf(typeof(MemoryStatusEx));
            }
        }
    }
}
