using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("Draritix Producer OLE DB Control Extension")]
[assembly: AssemblyProduct("Draritix Producer")]
[assembly: AssemblyDescription("Draritix.Producer.Control.Integration")]
[assembly: AssemblyCompany("Draritix Software B.V.")]
[assembly: AssemblyConfiguration("free non-commercial")]
[assembly: AssemblyVersion("20141.0.14259.8995")]
[assembly: AssemblyFileVersion("10.0.14259.8995")]
[assembly: AssemblyInformationalVersion("")]
[assembly: ComVisible(false)]
[assembly: CLSCompliant(true)]
[assembly: System.Diagnostics.Debuggable(System.Diagnostics.DebuggableAttribute.DebuggingModes.None)]
[assembly: AssemblyFlags(AssemblyNameFlags.Retargetable)]
