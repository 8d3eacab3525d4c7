using System;
using System.IO;

namespace Draritix.Basics;

/// <summary>
/// The usage text of a program's command line.
/// </summary>
public static class CommandLineUsage
{
    /// <summary>
    /// File name of the running program, as the user types it in front of the options; read on every access.
    /// </summary>
    public static string ProgramFileName => Path.GetFileName(Environment.ProcessPath ?? Environment.GetCommandLineArgs()[0]);
}
