// The types of the native calls in 005's SystemUtility that no file of the first commit holds.
using System.Runtime.InteropServices;

namespace Draritix.Deploy.Runtime
{
    internal enum NTSTATUS : uint
    {
        Success = 0
    }

    /// <summary>
    /// The version of the operating system (RtlGetVersion): size, major, minor and build.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct OSVERSIONINFOEXW
    {
        public int OSVersionInfoSize;
        public int MajorVersion;
        public int MinorVersion;
        public int BuildNumber;
        public int PlatformId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string CSDVersion;
        public ushort ServicePackMajor;
        public ushort ServicePackMinor;
        public ushort SuiteMask;
        public byte ProductType;
        public byte Reserved;
    }
}

// Namespaces that 005's files import and that no file declares.
namespace Draritix.Host
{
}

namespace Draritix.Producer.Sql.Oda
{
}

namespace Draritix.Deploy.Framework.Extensions
{
}
