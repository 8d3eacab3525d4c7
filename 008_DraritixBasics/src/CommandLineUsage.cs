using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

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

    /// <summary>
    /// The usage text: the program's name, how it is started, each option with its aliases, value and description,
    /// then the remarks and the examples.
    /// </summary>
    public static string Build(GlobalState owner, ExecutionOptions executionOptions, string programName, IEnumerable<CommandLineOption> options, IEnumerable<string> remarks, IEnumerable<string> examples = null)
    {
        var optionList = options?.ToList() ?? new List<CommandLineOption>();
        var text = new StringBuilder();

        text.AppendLine(programName);
        text.AppendLine();
        text.AppendLine(ProgramFileName + (optionList.Count > 0 ? " [/option[=value]]..." : string.Empty));

        if (optionList.Count > 0)
        {
            text.AppendLine();

            string[] names = optionList.Select(option => string.Join(", ", new[] { option.Name }.Concat(option.Aliases).Select(name => "/" + name)) + (option.HasValue ? "=<" + option.ValueName + ">" : string.Empty)).ToArray();
            int width = names.Max(name => name.Length);

            for (int i = 0; i < optionList.Count; i++)
            {
                text.AppendLine("  " + names[i].PadRight(width) + "  " + optionList[i].Description);
            }
        }

        foreach (string remark in remarks ?? Enumerable.Empty<string>())
        {
            text.AppendLine();
            text.AppendLine(remark);
        }

        var exampleList = examples?.ToList() ?? new List<string>();

        if (exampleList.Count > 0)
        {
            text.AppendLine();

            foreach (string example in exampleList)
            {
                text.AppendLine("  " + example);
            }
        }

        return text.ToString();
    }

    /// <summary>
    /// Writes the text to the standard output when that is redirected (a pipe or a file); otherwise, as a program with
    /// a window has no console, <paramref name="show"/> shows it.
    /// </summary>
    public static void Write(string text, Action<string> show)
    {
        if (Console.IsOutputRedirected || show == null)
        {
            Console.Out.WriteLine(text);
            Console.Out.Flush();
        }
        else
        {
            show(text);
        }
    }
}
