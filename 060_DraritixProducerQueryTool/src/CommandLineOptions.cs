using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.IO;

#nullable enable

namespace Draritix.Producer.QueryTool;

/// <summary>
/// The command line of the Draritix Query Tool Windows product.
/// </summary>
/// <remarks>
/// <list type="bullet">
///   <item><c>/execute=</c> runs statements as soon as a connection is available instead of leaving the user typing them.</item>
///   <item><c>/script=</c> runs the statements of a file rather than of a string.</item>
///   <item><c>/exitafterexecute</c> closes the application afterwards, for scheduled runs.</item>
/// </list>
/// </remarks>
public sealed class CommandLineOptions
{
  public const string PRODUCT_NAME = "Draritix Query Tool for Windows";

  private static readonly CommandLineOption ExecuteOption = new CommandLineOption(
    "execute",
    "statements",
    TranslationsManual.Untranslated("fenladex_qt_opt_execute", "Execute the statements once a connection has been made.")
  );

  private static readonly CommandLineOption ScriptOption = new CommandLineOption(
    "script",
    "file",
    TranslationsManual.Untranslated("fenladex_qt_opt_script", "Execute the statements read from the file.")
  );

  /// <summary>
  /// A flag without a value, hence the null value name; the same holds for /nodocuments.
  /// </summary>
  private static readonly CommandLineOption ExitAfterExecution = new CommandLineOption(
    "exitafterexecute",
    null!,
    TranslationsManual.Untranslated("fenladex_qt_opt_exitafterexecute", "Close the application once the statements have run.")
  );

  /// <summary>
  /// The trailing true lets the option be repeated, as Open collects every occurrence.
  /// </summary>
  private static readonly CommandLineOption OpenOption = new CommandLineOption(
    "open",
    "file",
    TranslationsManual.Untranslated(
      "fenladex_qt_opt_open",
      "Open the file as a document. May be repeated, in which case the documents appear in the order given. Naming documents leaves those of the previous session alone, as /nodocuments does."),
    null,
    true
  );

  private static readonly CommandLineOption WithoutDocumentsOption = new CommandLineOption(
    "nodocuments",
    null!,
    TranslationsManual.Untranslated(
      "fenladex_qt_opt_nodocuments",
      "Start with one empty document and leave the documents of the previous session untouched: they are neither opened nor written back. Use this for a test, a screen capture or a support reproduction, so no statement of the user is disclosed and none is lost."
    )
  );

  /// <summary>
  /// Lists the options of this product, each with its name, value name and help text.
  /// </summary>
  public static IReadOnlyList<CommandLineOption> ProductOptions { get; } = new CommandLineOption[]
  {
    ExecuteOption,
    ScriptOption,
    ExitAfterExecution,
    OpenOption,
    WithoutDocumentsOption
  };

  public static IReadOnlyList<string> Remarks { get; } = new string[]
  {
    TranslationsManual.Untranslated(
      "fenladex_qt_execute_remark",
      "The statements run in a document of their own, after the log on window has been completed; they do not bypass logging on.")
  };

  public static IReadOnlyList<string> Examples
  {
    get
    {
      // The file name of the running program is read on every access, so the examples show what
      // the user actually types.
      var programFileName = CommandLineUsage.ProgramFileName;

      // /signal and /help are not declared in this class; they are shown here as examples of the
      // shared command line.
      return new string[]
      {
        $"{programFileName} /help",
        $"{programFileName} \"/execute=select 1 as x\"",
        $"{programFileName} \"/script=C:\\temp\\report.sql\" /exitafterexecute",
        $"{programFileName} \"/signal=AI STARTED\"",
        $"{programFileName} /nodocuments \"/signal=AI STARTED\"",
        $"{programFileName} \"/open=C:\\sql\\daily.sql\" \"/open=C:\\sql\\month.sql\""
      };
    }
  }

  /// <summary>
  /// The options given on the command line of this session, if any.
  /// </summary>
  public static CommandLineOptions Current { get; private set; } = new CommandLineOptions();

  /// <summary>
  /// The value given for <c>/execute=</c>, if any.
  /// </summary>
  public string? Execute { get; private set; }

  /// <summary>
  /// The value given for <c>/script=</c>, if any.
  /// </summary>
  public string? Script { get; private set; }

  /// <summary>
  /// Whether the application closes once the statements have run.
  /// </summary>
  public bool ExitAfterExecute { get; private set; }

  /// <summary>
  /// Whether the documents of the previous session are left out and the application opens with one
  /// empty document.
  /// </summary>
  public bool WithoutDocuments { get; private set; }

  /// <summary>
  /// The files named with <c>/open=</c>, each to be opened as a document.
  /// </summary>
  /// <remarks>
  /// A value, not a flag, and possible more than once: the tool is a multi-document interface, so
  /// a user with several files of interest should be able to name all of them, and in the order
  /// they should appear.
  /// </remarks>
  public IReadOnlyList<string> Open { get; private set; } = new List<string>();

  /// <summary>
  /// Tokens given that the parser did not recognise.
  /// </summary>
  public IReadOnlyList<string> Unrecognised { get; private set; } = new List<string>();

  /// <summary>
  /// Whether anything was asked of the application once the session has started.
  /// </summary>
  public bool HasWork => !string.IsNullOrWhiteSpace(Execute) || !string.IsNullOrWhiteSpace(Script);

  /// <summary>
  /// Reads the command line into a new value.
  /// </summary>
  public static CommandLineOptions From(GlobalState owner, ExecutionOptions executionOptions, ParsedCommandLine parsed)
  {
    // Flags go through Has with the owner and execution options, while values come straight from
    // the parsed line; Open keeps every occurrence in the order given.
    var options = new CommandLineOptions
    {
      Execute = parsed.GetValue(ExecuteOption),
      Script = parsed.GetValue(ScriptOption),
      ExitAfterExecute = parsed.Has(owner, executionOptions, ExitAfterExecution),
      WithoutDocuments = parsed.Has(owner, executionOptions, WithoutDocumentsOption),
      Open = parsed.GetValues(OpenOption),
      Unrecognised = parsed.Unrecognised
    };

    // Each call replaces Current, so the last command line read is what the rest of the session
    // sees.
    Current = options;

    return options;
  }

  /// <summary>
  /// Returns the statements to run, regardless of whether they were given as a string or in a file.
  /// </summary>
  public string? GetStatements(GlobalState owner, ExecutionOptions executionOptions)
  {
    // /execute takes precedence: when both options are given, the script file is never read.
    if (!string.IsNullOrWhiteSpace(Execute))
    {
      return Execute;
    }

    // A missing file is not an error here: it falls through to null, just like an absent or blank
    // value.
    if (!string.IsNullOrWhiteSpace(Script) && File.Exists(Script))
    {
      Exception? exception = null;

      long? fileSize = null;
      long? contentLength = null;

      try
      {
        var content = File.ReadAllText(Script);

        // The size on disk in bytes and the length in characters can differ, for example with a
        // multi-byte encoding or a byte order mark, so both are recorded.
        fileSize = new FileInfo(Script).Length;
        contentLength = content.Length;

        return content;
      }
      catch (Exception ex)
      {
        exception = ex;
        // Rethrowing keeps the caller's failure; capturing the exception first lets the finally
        // block record it in the file action.
        throw;
      }
      finally
      {
        // Runs on success and on failure alike, so every read attempt of the script is registered.
        // On failure fileSize and contentLength stay null, since the read did not complete.
        ManagedFilesUtility.RegisterFileAction(
          owner,
          executionOptions,
          ManagedFileStoreAction.Read,
          ManagedFileTypes.Content,
          "itgenapp158",
          Script,
          fileSize,
          contentLength,
          false,
          exception);
      }
    }

    // Null means nothing to run, matching HasWork being false, unless Script names a file that
    // does not exist.
    return null;
  }
}
