using System.Runtime.CompilerServices;
using Embedded;

[assembly: AssemblyInfo("SQL Server Data Provider for Draritix DataReader, providing access to SQL Server database using ADO.NET.")]
