// The types of the native calls in 005's SystemUtility that no file of the first commit holds. The version call
// of SystemUtility.InputValidation.cs names the structure 'al' and the call 'A' (obfuscated names): they are bound to these.
global using al = Draritix.Deploy.Runtime.OSVERSIONINFOEXW;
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
        public int A;
        public int a;
        public int B;
        public int b;
        public int PlatformId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string CSDVersion;
        public ushort ServicePackMajor;
        public ushort ServicePackMinor;
        public ushort SuiteMask;
        public byte ProductType;
        public byte Reserved;
    }

    public static partial class SystemUtility
    {
        private static NTSTATUS A(ref al versionInformation) => RtlGetVersion(ref versionInformation);
    }
}

// Namespaces that 005's files import and that no file declares.
namespace ii
{
}

namespace Draritix.Host
{
}

namespace Draritix.Producer.Sql.Oda
{
}

namespace Draritix.Deploy.Framework.Extensions
{
}
