using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System;

using Draritix.AdoNet.Messages;

[assembly: Helpers.AssemblyInfo("Q0E6XGlicy1hZG8tdjIxLXNyY1xHZXRQcmltZU51bWJlckRvdE5FVFxHZXRQcmltZU51bWJlckRvdE5FVFxBc3NlbWJseUluZm8udnM=")]

[assembly: AssemblyTitle("Draritix.AdoNet 22.0.223 for .NET Framework v4.8 AnyCPU (IVB4RD)")]
[assembly: AssemblyDescription("Draritix.AdoNet 22.0.223 for .NET Framework v4.8 AnyCPU (IVB4RD)")]
[assembly: AssemblyProduct("Draritix.AdoNet 22.0.223 (IVB4RD)")]
[assembly: AssemblyVersion("22.0.223.0")]
[assembly: AssemblyFileVersion("22.0.223.0")]
[assembly: AssemblyInformationalVersion("version=22.0.223.0;architecture=AnyCPU;framework=.NET+Framework+v4.8;lastNK=6a7aa56ed5b890e3493d596b9c92e6d180bf87cc")]
[assembly: AssemblyMetadata("category", @"All")]
[assembly: AssemblyFlags(AssemblyNameFlags.PublicKey)]
[assembly: ComVisible(false)]
[assembly: Guid("4203D1D5-4553-40B7-A348-155ADDAA2B1F")]
[assembly: CLSCompliant(true)]
[assembly: AssemblyTrademark("Draritix")]

namespace Helpers
{
    // Maskeer Assembly Description bij decompilatie.
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(String str)
        {
        }
    }
}
