#pragma warning disable

using System.Reflection;

[assembly: AssemblyCompany("Draritix")]
[assembly: AssemblyCopyright("Copyright © Draritix")]
[assembly: AssemblyDescription("Basic Draritix SQL classes, which the other DLLs build upon.")]
[assembly: AssemblyProduct("Draritix Basics")]
[assembly: AssemblyFileVersion("27.1.155.0")]
[assembly: AssemblyInformationalVersion("27.1.155.0")]
[assembly: AssemblyVersion("27.1.155.0")]
