using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly:AssemblyTitle("Draritix.Data.Provider.Twinfield")]
[assembly:AssemblyDescription("")]
[assembly:AssemblyConfiguration("")]
[assembly:AssemblyCompany("Draritix Software B.V.")]
[assembly:AssemblyProduct("Draritix.Data.Provider.Twinfield")]
[assembly:AssemblyCopyright("Copyright © 2010-2022 Draritix Software B.V., The Netherlands")]
[assembly:AssemblyTrademark("")]
[assembly:AssemblyCulture("")]

// Setting ComVisible to false makes the types in this assembly not visible
// to COM components.  If you need to access a type in this assembly from
// COM, set the ComVisible attribute to true on that type.
[assembly:ComVisible(false)]

// The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly:Guid("37c90c8b-9826-4bcb-ae72-453e63b19c24")]

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
[assembly:AssemblyVersion(AssemblyInfoData.Version)]
[assembly:AssemblyFileVersion(AssemblyInfoData.Version)]
