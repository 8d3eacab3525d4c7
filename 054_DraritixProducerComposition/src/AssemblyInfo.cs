using System;
using System.Reflection;

[assembly: AssemblyTitle("Producer.Composition.Base")]
[assembly: AssemblyCopyright("Copyright © Draritix Software 2012-2014")]
[assembly: AssemblyCompany("Draritix Software B.V.")]
[assembly: AssemblyFileVersion("20141.0.14076.7961")]

[assembly: CLSCompliant(true)]
[assembly: AssemblyVersion("20141.0.14076.7961")]
