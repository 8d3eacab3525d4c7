using System.Reflection;

[assembly: AssemblyVersion("27.1.149.0")]
[assembly: AssemblyFileVersion("27.1.149.0")]
