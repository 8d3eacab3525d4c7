using System.Reflection;
using System.Runtime.CompilerServices;

// Information about this assembly is defined by the following attributes.
// Change them to the values specific to your project.
[assembly: AssemblyTitle("Draritix.Windows.Forms")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyProduct("Draritix.Windows.Forms")]
[assembly: AssemblyCompany("Draritix")]
[assembly: AssemblyVersion("20141.0.14284.9271")]
[assembly: AssemblyFileVersion("20141.0.14284.9271")]
