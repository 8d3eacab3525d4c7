/*
 * Parses the startup arguments against built-in options plus any product options. When the run
 * should stop, it shows usage, license or error text in a message box and returns null. Otherwise
 * it applies acceptance and trace settings, records a run signal and returns the parsed line.
 * StartupWork holds statements to process once the main window is up, behind one lock, so that
 * setting, checking and taking them can happen from different threads.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Reads the command line at startup and shows usage or license information when requested.
/// </summary>
public static class StartupCommandLine
{
  /// <summary>
  /// Returns null whenever the run should stop. exitCode is then 0 after help or license output,
  /// and 6 after an unknown option or an exception. Callers should go on only with a non-null
  /// result.
  /// </summary>
  public static ParsedCommandLine Handle(GlobalState owner, ExecutionOptions executionOptions, string[] arguments, string productName, out int exitCode, IReadOnlyList<CommandLineOption> productOptions = null, IReadOnlyList<string> remarks = null, IReadOnlyList<string> examples = null)
  {
    exitCode = 0;

    try
    {
      // Help, signal and agent options are always known, and acceptance, trace and product options
      // are appended to them before parsing.
      var optionDefinitions = new List<CommandLineOption> {
                                CommandLineOption.GetHelp(owner, executionOptions),
                                CommandLineOption.GetSignal(owner, executionOptions),
                                CommandLineOption.GetAgent(owner, executionOptions)
                              };
      optionDefinitions.AddRange(AcceptanceStartupOptions.Get(owner, executionOptions));
      optionDefinitions.AddRange(TraceStartupOptions.Get(owner, executionOptions));

      if (productOptions != null)
      {
        optionDefinitions.AddRange(productOptions);
      }

      var parsedarguments = ParsedCommandLine.Parse(arguments, optionDefinitions);

      // Usage is handled before Apply, so asking for help applies no acceptance or trace settings.
      // An option that is not known shows the usage too, and ends the run as a failure.
      if (parsedarguments.GetUsageRequested(owner, executionOptions) || parsedarguments.Unrecognised.Count > 0)
      {
        exitCode = parsedarguments.Unrecognised.Count > 0 ? 6 : 0;
        // The two standard remarks come before any remarks the product passes in.
        var fullRemarks = new List<string>
                          {
                            TranslationsManual.Untranslated("fenladex_studio_option_syntax", "An option may also be written as -name or --name, and its value may follow a colon instead of an equals sign. A value holding spaces is put between double quotes, together with the name of the option."),
                            StringifyFormat.FormatSafe(TranslationsManual.Untranslated("fenladex_studio_signal_remark_par1", "The signal can be set for every Draritix program with a window at once through the environment variable {0}; the option marks this run only and leaves the environment of the shell alone."), "DRARITIX_RUN_SIGNAL")
                          };
        if (remarks != null)
        {
          fullRemarks.AddRange(remarks);
        }

        CommandLineUsage.Write(CommandLineUsage.Build(owner, executionOptions, productName, optionDefinitions, fullRemarks, examples),
                               b => MessageBox.Show(b, productName, MessageBoxButton.OK, MessageBoxImage.Information));
        return null;
      }

      // Settings are applied only once usage is ruled out, and before the license check reads
      // AcceptanceStartupOptions.LicenseInfoRequested.
      AcceptanceStartupOptions.Apply(owner, executionOptions, parsedarguments);
      TraceStartupOptions.Apply(owner, executionOptions, parsedarguments);

      if (AcceptanceStartupOptions.LicenseInfoRequested)
      {
        CommandLineUsage.Write(LicenseReport.Build(owner, executionOptions),
                               b => MessageBox.Show(b, productName, MessageBoxButton.OK, MessageBoxImage.Information));
        return null;
      }

      var signal = parsedarguments.GetValue(CommandLineOption.GetSignal(owner, executionOptions));

      // A missing, empty or whitespace-only value leaves RunSignal.Text unchanged.
      if (!string.IsNullOrWhiteSpace(signal))
      {
        RunSignal.Text = signal;
      }

      return parsedarguments;
    }
    catch (Exception e)
    {
      // Any exception from parsing, applying settings or building the usage is traced as a
      // warning. It is then shown in an error box with the text from GetAllMessages, and the run
      // ends with exit code 6.
      DraritixTrace.WriteLine(owner, executionOptions, $"Reading the command line or showing the usage failed with: {e}", "itgenscl001", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);

      CommandLineUsage.Write(e.GetAllMessages(owner, executionOptions),
                             b => MessageBox.Show(b, productName, MessageBoxButton.OK, MessageBoxImage.Error));

      exitCode = 6;
      return null;
    }
  }
}

/// <summary>
/// Carries the statements to process after the main window has come up.
/// </summary>
public static class StartupWork
{
  /// <summary>
  /// Guards PendingStatements across Set, HasWork and Take.
  /// </summary>
  static readonly object locker = new();

  static string PendingStatements;
  
  public static bool ExitAfterExecute { get; private set; }
  
  public static bool HasWork
  {
    get
    {
      lock (locker)
      {
        return !string.IsNullOrWhiteSpace(PendingStatements);
      }
    }
  }

  public static void Set(string statementsToExecute, bool exitAfterExecute)
  {
    lock (locker)
    {
      // Blank input is stored as null, so HasWork is false and Take returns null rather than
      // whitespace. A second Set replaces statements not yet taken.
      PendingStatements = string.IsNullOrWhiteSpace(statementsToExecute) ? null : statementsToExecute;
      // This is stored even when the statements are blank.
      ExitAfterExecute = exitAfterExecute;
    }
  }

  /// <summary>
  /// Returns the pending statements, emptying them at the same time so that they are
  /// processed at most once.
  /// </summary>
  public static string Take()
  {
    lock (locker)
    {
      var result = PendingStatements;
      PendingStatements = null;

      return result;
    }
  }
}
