using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Draritix.Producer.QueryTool;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.QueryTool.Check
{
    /// <summary>
    /// Runs the Query Tool's start as the program does: its Main with the command line. The start stops at the code's
    /// own stop: the utility's constructor (062's UtilityBase) reads 062's hidden strings, which stay hidden; the checks
    /// take what the start did before that point. Prints each check and "N passed, N failed".
    /// </summary>
    public static class Program
    {
        private static int passed;
        private static int failed;

        [STAThread]
        public static int Main()
        {
            string folder = Path.GetDirectoryName(typeof(CommandLineOptions).Assembly.Location);

            // An unknown option: the program itself, in a process of its own, writes the usage and ends with 6.
            int exitCode = RunProgram(folder, "/nonsense", out string output, out _);
            Check(exitCode == 6 && output.Contains("/script=<file>") && output.Contains("/exitafterexecute"),
                  $"an unknown option gives the usage and exit code {exitCode}");

            // /execute= started as README starts the program: the run gets past the loading of the program (its assembly's
            // WPF attributes) and the start-up steps (no itgenube182: the program registered its user interaction) and
            // ends at the utility's hidden strings.
            exitCode = RunProgram(folder, "\"/execute=select 1 from dual\" /exitafterexecute", out output, out string error);
            string end = output + error;
            Check(exitCode != 0 && end.Contains("NotSupportedException: EmbeddedStringReader")
                  && end.Contains("hidden strings") && end.Contains("UtilityBase..ctor") && !end.Contains("TypeLoadException")
                  && !end.Contains("itgenube182"),
                  $"the program started with /execute= ends at the utility's hidden strings (exit code {exitCode}): "
                  + end.Trim().Split('\n').LastOrDefault(line => line.Contains("Exception")));

            string script = Path.Combine(Path.GetTempPath(), "querytool-check-" + Guid.NewGuid().ToString("N") + ".sql");
            File.WriteAllText(script, "select 1 as x");
            try
            {
                Exception stop = RunMain("/script=" + script, "/exitafterexecute");
                Check(stop is NotSupportedException && stop.Message.Contains("hidden strings")
                      && stop.StackTrace.Contains("UtilityBase..ctor"),
                      "the start stops at the utility's hidden strings: " + stop?.GetType().Name + " " + stop?.Message);
                Check(StartupWork.ExitAfterExecute && StartupWork.Take() == "select 1 as x",
                      "/script= with /exitafterexecute hands the file's statements to the query window, which closes after them");

                RunMain("/execute=select 2 as y", "/script=" + script);
                Check(!StartupWork.ExitAfterExecute && StartupWork.Take() == "select 2 as y",
                      "/execute= goes before /script=, and without /exitafterexecute the window stays");
            }
            finally
            {
                File.Delete(script);
            }

            Console.WriteLine($"{passed} passed, {failed} failed");
            return failed == 0 ? 0 : 1;
        }

        /// <summary>
        /// Runs the Query Tool's exe with the arguments in a process of its own under Mono to its end; returns its exit code.
        /// </summary>
        private static int RunProgram(string folder, string arguments, out string output, out string error)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "Draritix.Producer.QueryTool.exe") + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(start))
            {
                var standardOutput = process.StandardOutput.ReadToEndAsync();
                error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                output = standardOutput.Result;
                return process.ExitCode;
            }
        }

        /// <summary>
        /// Runs the program's Main with the arguments and returns the error at which the start stopped.
        /// </summary>
        private static Exception RunMain(params string[] args)
        {
            MethodInfo main = typeof(CommandLineOptions).Assembly.EntryPoint;
            try
            {
                main.Invoke(null, new object[] { args });
                return null;
            }
            catch (TargetInvocationException exception)
            {
                return exception.InnerException;
            }
        }

        private static void Check(bool condition, string what)
        {
            Console.WriteLine((condition ? "ok: " : "FAILED: ") + what);
            if (condition) passed++; else failed++;
        }
    }
}
