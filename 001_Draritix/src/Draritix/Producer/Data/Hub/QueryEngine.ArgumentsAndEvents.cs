/*
 * Handles the hub's command-line and runtime plumbing. A first pass over the arguments pulls out
 * the license key and applies startup switches such as acceptance, interactivity, silence, person
 * details and tracing. Helper methods record command-line statements and store credentials and
 * provider attributes per data container alias. Event handlers forward status changes to the user
 * interface, filtered by logging level, and write timestamped log lines through logStreamWriter
 * and logMessageCount. After a stop signal, CloseOffAfterStop fails the running statement and
 * returns an exit step, and console reads can be abandoned through a cancellation token.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using static Draritix.Data.ExtensionMethods;
using static Draritix.Data.DataUtility;
using static Draritix.Producer.ConsoleUtility;
using Draritix.Producer;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Producer.Data.Hub;

/// <summary>
/// ITGeneration query engine.
/// </summary>
internal partial class QueryEngine
{
  /// <summary>
  /// Adds a statement of the remaining command line to the statement store.
  ///
  /// The statement is first added to the store; afterwards a trace line is emitted
  /// describing it. For statements whose text contains a credential identifier — for
  /// instance a password or secret given on the command line — the text itself is
  /// withheld from the trace, which only shows that a statement of the registered
  /// length and position was handled. The store itself keeps the full text.
  /// </summary>
  /// <param name="owner">
  /// Global state used for configuration and diagnostics settings.
  /// </param>
  /// <param name="executionOptions">
  /// Options for this execution.
  /// </param>
  /// <param name="commandLineStatements">
  /// The statements which are executed once the command line has been handled.
  /// </param>
  /// <param name="statement">
  /// The statement to register.
  /// </param>
  private static void AddCommandLineStatement(
    GlobalState owner,
    ExecutionOptions executionOptions,
    List<string> commandLineStatements,
    string statement)
  {
    // The statement is stored before tracing, so the traced count equals its 1-based position in
    // the list; the third statement traces as "Statement 3".
    commandLineStatements.Add(statement);

    // Each check is a case-insensitive substring test, so a statement containing these letters
    // anywhere is masked, such as one naming a licensekey option or a keyword column, not only
    // real credentials.
    if (statement.IndexOf("pwd", StringComparison.OrdinalIgnoreCase) != -1 ||
      statement.IndexOf("password", StringComparison.OrdinalIgnoreCase) != -1 ||
      statement.IndexOf("secret", StringComparison.OrdinalIgnoreCase) != -1 ||
      statement.IndexOf("key", StringComparison.OrdinalIgnoreCase) != -1
      )
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Statement {commandLineStatements.Count:N0} of the command line registered, holding {statement.Length:N0} characters of which the text is withheld: {"***"}",
        "itgendhb300",
        LoggingLevel.Debug,
        iteration: commandLineStatements.Count
      );

      // Returning here keeps the trace below, which prints up to 100 characters of the text, from
      // running.
      return;
    }

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Statement {commandLineStatements.Count:N0} of the command line registered: {statement.CutOutWithEllipsis(100)}",
      "itgendhb296",
      LoggingLevel.Debug,
      iteration: commandLineStatements.Count
    );
  }

  /// <summary>
  /// Makes a first pass over the raw arguments to find the license key and to apply options that
  /// must take effect before the rest of startup; unknown options are ignored here. Returns the
  /// first key given with lk or licensekey, or null when none is given or arguments is null.
  /// </summary>
  private String ParseArgumentsLicenseKey(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string[] arguments)
  {
    try
    {
      // Group 1 is the option name up to the first colon and group 3 the value after it;
      // "/lk:AB-12" gives name "lk" and value "AB-12", while "/trace" gives "trace" with an empty
      // value.
      Regex optionRegex = new Regex("/([^:]+)(\\:(.+)|)");
      // Both of these regexes accept name=value, splitting at the first equals sign.
      Regex variableRegex = new Regex("([^=]+)\\=(.+)");
      Regex providerAttributeRegex = new Regex("([^=]+)\\=(.+)");

      if (arguments != null)
      {
        // mode carries state from one argument to the next: after a statement option, the next
        // argument is statement text rather than an option.
        ArgumentMode mode = ArgumentMode.Default;

        string licenseKey = null;
        // Trace settings are only collected during the loop and applied together after it, so
        // their order on the command line does not matter.
        bool trace = false;
        bool traceToFile = false;
        string traceFolder = null;

        foreach (string argument in arguments)
        {
          // An empty argument ends parsing: the key found so far is returned and the collected
          // trace settings are not applied.
          if (String.IsNullOrEmpty(argument))
          {
            return licenseKey;
          }

          // In variable or provider-attribute mode, an argument beginning with a slash, or one
          // that is not name=value, drops back to default mode so that it is parsed as an option
          // below.
          if (mode == ArgumentMode.Variable || mode == ArgumentMode.ProviderAttribute)
          {
            if (argument.StartsWith("/", StringComparison.Ordinal))
            {
              mode = ArgumentMode.Default;
            }
          }

          if (mode == ArgumentMode.Variable)
          {
            Match match = variableRegex.Match(argument);

            if (!match.Success)
            {
              mode = ArgumentMode.Default;
            }
          }
          else if (mode == ArgumentMode.ProviderAttribute)
          {
            Match match = providerAttributeRegex.Match(argument);

            if (!match.Success)
            {
              mode = ArgumentMode.Default;
            }
          }
          else if (mode == ArgumentMode.Statement)
          {
            // The argument after a statement option is its text; it is skipped here, and default
            // parsing resumes with the next argument.
            mode = ArgumentMode.Default;
            continue;
          }

          if (mode == ArgumentMode.Default)
          {
            // We're not in variable mode.
            Match match = optionRegex.Match(argument);

            if (match.Success)
            {
              string optionName = match.Groups[1].Value;
              string optionValue = match.Groups[3].Value;

              // A statement option with no value switches to statement mode; one with an inline
              // value falls to the switch, which has no case for it and ignores it.
              if (CommandLineOption.GetStatement(owner, executionOptions).Matches(optionName) && String.IsNullOrEmpty(optionValue))
              {
                mode = ArgumentMode.Statement;
              }
              else
              {
                // The switch compares names exactly, so option names are case-sensitive here.
                switch (optionName)
                {
                  case "lk":
                  case "licensekey":
                    // An option given without a value, such as "/lk", is rejected with a
                    // translated message, since no key can be taken from it.
                    if (String.IsNullOrEmpty(optionValue))
                    {
                      string msg = BaseTranslationsHelper.GetDefaultTranslationDuringBoot(
                        owner,
                        executionOptions,
                        "fenladex_lic_key_required");

                      throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgendhb274",
                        msg);
                    }

                    // Only the first key counts; later lk or licensekey options are still
                    // validated but do not replace it.
                    if (licenseKey == null)
                    {
                      licenseKey = optionValue;
                    }

                    break;

                  case "acceptlicense":
                    AgreementAcceptance.CommandLineVariantCode = optionValue;

                    break;

                  case "i":
                  case "interactive":
                    {
                      // When the conversion yields null, the option counts as true.
                      bool optionInteractive = DataUtility.ConvertToBoolean(owner, executionOptions, optionValue) ?? true;
                      // Interaction is enabled even when no interactive console is detected; the
                      // trace records that questions will be asked anyway.
                      if (optionInteractive && !ConsoleUtility.GetHasInteractiveConsole(owner, executionOptions))
                      {
                        DraritixTrace.WriteLine(
                          owner,
                          executionOptions,
                          $"Console is non-interactive, but the interactive option asks for questions. Questions are asked.",
                          "itgendhb318",
                          LoggingLevel.Debug
                        );

                        ConsoleUtility.EnableInteraction(owner, executionOptions);
                      }

                      break;
                    }

                  case "silent":
                  case "quiet":
                    bool optionSilent = DataUtility.ConvertToBoolean(owner, executionOptions, optionValue) ?? true;
                    ConsoleUtility.SetIsSilent(owner, executionOptions, optionSilent);
                    break;

                  case "personfirstname":
                    PersonInformationSupply.CommandLineFirstName = optionValue;
                    break;
                  case "personlastname":
                    PersonInformationSupply.CommandLineLastName = optionValue;
                    break;
                  case "personphonework":
                    PersonInformationSupply.CommandLinePhoneWorkNumber = optionValue;
                    break;

                  case "licenseinfo":
                    AcceptanceStartupOptions.LicenseInfoRequested = true;
                    break;

                  case "trace":
                    trace = 
                      DataUtility.ConvertToBoolean(owner, executionOptions, optionValue) ?? true;
                    break;
                  case "tracetofile":
                    traceToFile = 
                      DataUtility.ConvertToBoolean(owner, executionOptions, optionValue) ?? true;
                    break;
                  case "tracefolder":
                    traceFolder = optionValue;
                    break;
                }
              }
            }
          }
        }

        TraceStartupOptions.Apply(
          owner,
          executionOptions,
          trace,
          traceToFile,
          traceFolder);

        return licenseKey;
      }
    }
    catch (Exception ex)
    {
      // The argument count is attached to the exception's Data, with 0 when arguments is null, and
      // throw; rethrows it keeping the original stack trace.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-parse-argument-count", arguments?.Length ?? 0);
      throw;
    }

    // Reached only when arguments is null, in which case no trace options are applied.
    return null;
  }

  /// <summary>
  /// Filters provider status events by level: the listed levels are always shown to the user, while
  /// Debug and any level not listed are shown only when LogVerbose is set. Returns true on every
  /// path.
  /// </summary>
  private bool DataContextProvider_StatusChange(object sender, StatusChangeEventArgs e)
  {
    switch (e.EventType.LoggingLevel)
    {
      case LoggingLevel.Failure:
      case LoggingLevel.Error:
      case LoggingLevel.Audit:
      case LoggingLevel.License:
      case LoggingLevel.Unknown:
      case LoggingLevel.Security:
      case LoggingLevel.Info:
      case LoggingLevel.Warning:
        break;
      case LoggingLevel.Debug:
      default:
        if (!LogVerbose)
        {
          return true;
        }

        break;
    }

    string text = GenericUIHelper.GetEventUserText(e.Owner, e.ExecutionOptions, e);

    GenericUIHelper.UserInteraction.ReportMessage(e.Owner, e.ExecutionOptions, messageId: null, text, null, null,
      Error.GetMessageTypeFromLoggingLevel(e.EventType.LoggingLevel),
      e.MessageCode.IfNullOrEmpty(e.EventType.EventCode)
    );

    return true;
  }

  private void SetUserLogOnCode(
    GlobalState owner,
    ExecutionOptions executionOptions,
    CredentialsContainer credentialsContainer,
    string dataContainerAlias,
    string userLogOnCode)
  {
    // The trace is written before storing and includes the log on code itself, unlike SetPassword,
    // which leaves the password out of its trace.
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Put log on code '{userLogOnCode}' in credentials container for data container alias '{dataContainerAlias}'.",
      "itgendhb261",
      LoggingLevel.Debug
    );

    // GetOrAdd creates the alias's credentials entry on first use, so the log on code and the
    // password can arrive in either order.
    credentialsContainer.GetOrAdd(owner, executionOptions, dataContainerAlias).UserLogOnCode = userLogOnCode;
  }

  private void SetPassword(
    GlobalState owner,
    ExecutionOptions executionOptions,
    CredentialsContainer credentialsContainer,
    string dataContainerAlias,
    string password)
  {
    var credentials = credentialsContainer.GetOrAdd(owner, executionOptions, dataContainerAlias);
    credentials.Password = password;

    // Tracing after storing shows whatever log on code the alias holds at this point, which may
    // not yet be set if SetUserLogOnCode has not run for it.
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Put password in credentials container for data container alias '{dataContainerAlias}'. Associated log on code is '{credentials.UserLogOnCode}'.",
      "itgendhb262",
      LoggingLevel.Debug
    );
  }

  private void SetProviderAttribute(
    GlobalState owner,
    ExecutionOptions executionOptions,
    CredentialsContainer credentialsContainer,
    string dataContainerAlias,
    string name,
    string value,
    string valueSource,
    string functionSource)
  {
    // The attribute is stored under the alias's entry together with the sources its value and
    // function came from.
    credentialsContainer
      .GetOrAdd(owner, executionOptions, dataContainerAlias)
      .ProviderAttributeSettings.AddOrReplace(
        owner,
        executionOptions,
        name,
        value,
        valueSource,
        functionSource,
        null
      )
      ;

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Put provider attribute '{name}' in credentials container for data container alias '{dataContainerAlias}'.",
      "itgendhb263",
      LoggingLevel.Debug
    );
  }

  /// <summary>
  /// Appends each log message as one line to logStreamWriter, which must already be open, and
  /// counts it in logMessageCount.
  /// </summary>
  private void SendMessageToLogFile(object sender, LogMessageEventArgs e)
  {
    // Output the message
    string text = e.ToString();
    // Quoted separators keep '-', ':' and '.' literal whatever the current culture, giving a
    // fixed-width UTC stamp with milliseconds, then a space and the text.
    string textWithTime = $"{DateTime.UtcNow.ToString("yyyy'-'MM'-'dd HH':'mm':'ss'.'fff")} {text}";

    logStreamWriter.WriteLine(textWithTime);
    logMessageCount++;
  }

  private ScriptingLanguageNextStepSpecification CloseOffAfterStop(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ScriptExecutionSession session,
    Exception ex = null)
  {
    ScriptStatementExecution executionStatement = session.CurrentStatement;

    // The current statement is marked failed, with the optional exception, before its measurements
    // are logged, so they cover the interrupted statement.
    session.EndStatementFailed(
      owner,
      executionOptions,
      executionStatement,
      ex
    );
    LogStatementMeasurements(owner, executionOptions, executionStatement);

    // An exit code requested through the signal handler takes precedence; without one, the run
    // ends with 143.
    int exitCode = ConsoleSignalHandler.ExitCodeRequested ?? 143;

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"The run is being stopped after a signal; no further statement is started and the run ends with exit code {exitCode:N0}.",
      "itgendhb290",
      LoggingLevel.Warning,
      parameter1: exitCode
    );

    // Three warnings with the same message code are shown, each a different translated text
    // formatted with the exit code.
    GenericUIHelper.ReportMessage(
      owner, executionOptions, null,
      DataContext.Current.Translations.fenladex_hub_dhb291_msg.FormatSafe(exitCode),
      null, null,
      MessageType.Warning, "itgendhb291"
    );

    GenericUIHelper.ReportMessage(
      owner, executionOptions, null,
      DataContext.Current.Translations.fenladex_hub_dhb291b_msg.FormatSafe(exitCode),
      null, null,
      MessageType.Warning, "itgendhb291"
    );

    GenericUIHelper.ReportMessage(
      owner, executionOptions, null,
      DataContext.Current.Translations.fenladex_hub_dhb291c_msg_par1.FormatSafe(exitCode),
      null, null,
      MessageType.Warning, "itgendhb291"
    );

    // The Exit step carries the exit code to the caller, so no further statement runs.
    return new ScriptingLanguageNextStepSpecification(
      ScriptingLanguageNextStep.Exit,
      exitCode,
      false,
      ScriptingLanguageStatementType.None
    );
  }

  /// <summary>
  /// Reads a line from the console so that it can be abandoned the moment the session
  /// stop token signals, instead of waiting for the read to return.
  /// </summary>
  /// <param name="stopRequested">
  /// The token that signals a stop request; when it cannot be cancelled, the console is read directly.
  /// </param>
  /// <returns>
  /// The line that was read once the console read completes, or <see langword="null"/>
  /// when the stop token signals first.
  /// </returns>
  private static string ReadConsoleLineInterruptibly(CancellationToken stopRequested)
  {
    // A token that can never be cancelled, such as CancellationToken.None, cannot interrupt the
    // read, so it runs on the calling thread.
    if (!stopRequested.CanBeCanceled)
    {
      return Console.ReadLine();
    }

    // LongRunning asks for a dedicated thread, because the blocking read may hold it indefinitely;
    // the task itself gets no token, since Console.ReadLine cannot be cancelled.
    Task<string> readTask = Task.Factory.StartNew(
      static () => Console.ReadLine(),
      CancellationToken.None,
      TaskCreationOptions.LongRunning,
      TaskScheduler.Default
    );

    try
    {
      // WaitAny returns once the read completes and throws OperationCanceledException when the
      // stop token signals, including when it has already signalled before the call.
      Task.WaitAny(new Task[] { readTask }, Timeout.Infinite, stopRequested);
    }
    catch (OperationCanceledException)
    {
      // The console read may block until input or end of file arrives, which may never
      // happen; the wait is abandoned and the read is left running. The continuation below
      // observes a fault of the read, however late it returns, so that it does not count
      // against the process as an unobserved task exception.
      readTask.ContinueWith(
        static (Task<string> t) => t.Exception,
        CancellationToken.None,
        TaskContinuationOptions.OnlyOnFaulted,
        TaskScheduler.Default
      );

      return null;
    }

    // The read has completed here; GetResult returns the line, which is null at end of input, or
    // rethrows the read's own exception rather than an AggregateException.
    return readTask.GetAwaiter().GetResult();
  }
}
