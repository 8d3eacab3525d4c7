/*
 * Decides after each script step whether execution stops, chooses whether results are printed,
 * forwards result text line by line to the log, and runs a delayed log-on that connects, checks
 * compatibility and license and configures the user. It also holds per-engine display settings and
 * reads partition data as a cancellable stream of sparse rows. The delayed log-on context and the
 * row reader both need their fields set before their methods run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using App.Explain;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Data.Hub;

internal partial class QueryEngine
  {
    private ExportSettingColumns scriptingFieldDisplayDefaults = new();

    private DbmsOutputMemory dbmsOutputMemory = new();

    /// <summary>
    /// A single instance per engine, so table format and row, byte and cell limits chosen by the
    /// user persist across later queries.
    /// </summary>
    private readonly ResultTableSettings resultTableSettings = new();

    /// <summary>
    /// Keys are held weakly: an entry disappears once its key object is collected, so this table
    /// never keeps those objects alive.
    /// </summary>
    private readonly ConditionalWeakTable<object, List<int>> statementLines = new();

    private static readonly char[] LINE_BREAK_CHARACTERS = ['\r', '\n'];

    /// <summary>
    /// Returns true when the script must stop and false when it goes on; newSpec carries the step,
    /// with Exit and an exit code filled in when an on-error rule demands it.
    /// </summary>
    public bool HandleIt(
      GlobalState owner,
      ExecutionOptions executionOptions,
      ScriptingLanguageNextStepSpecification spec,
      bool isInInteractiveMode,
      out ScriptingLanguageNextStepSpecification newSpec)
    {
      switch (spec.ScriptingLanguageNextStep)
      {
        case ScriptingLanguageNextStep.Exit:
          newSpec = spec;
          return true;

        case ScriptingLanguageNextStep.Continue:
          newSpec = spec;
          return false;

        case ScriptingLanguageNextStep.Unspecified:

          // Only a failed step with no explicit next step consults the on-error rule; a successful
          // unspecified step always continues.
          if (spec.ErrorOccurred == true)
          {
            var onErrorBehavior = LocalQueryProcessor.Current.OnErrorBehavior;

            // Without an on-error rule, a batch run exits on the first error, while an interactive
            // session keeps going.
            if (onErrorBehavior is null)
            {
              if (!isInInteractiveMode)
              {
                newSpec = spec;

                newSpec.ScriptingLanguageNextStep = ScriptingLanguageNextStep.Exit;

                return true;
              }

              newSpec = spec;
              return false;
            }

            if (onErrorBehavior.ScriptingLanguageNextStep == ScriptingLanguageNextStep.Continue)
            {
              newSpec = spec;
              return false;
            }

            if (onErrorBehavior.ScriptingLanguageNextStep == ScriptingLanguageNextStep.Ignore)
            {
              newSpec = spec;
              return false;
            }

            // Exit copies the rule's exit code into newSpec; any other rule value not handled
            // above falls through and continues.
            if (onErrorBehavior.ScriptingLanguageNextStep == ScriptingLanguageNextStep.Exit)
            {
              newSpec = spec;

              newSpec.ScriptingLanguageNextStep = ScriptingLanguageNextStep.Exit;

              newSpec.ExitCode = onErrorBehavior.ExitCode;

              return true;
            }

            newSpec = spec;
            return false;
          }

          newSpec = spec;
          return false;

        default:
          // Reached only for enum values none of the cases above list, so adding a next-step value
          // requires a case here.
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgendhb078",
            $"Unknown next step type '{spec.ScriptingLanguageNextStep}'.");
      }
    }


    private bool GetPrintResults()
    {
      // An explicit request, when not null, wins outright; otherwise results print unless the UI
      // is headless, and a headless UI prints only when that is allowed separately.
      return
        printResultsRequested
        ??
          (!GenericUIHelper.UserInteraction.HeadlessUserInterface
          ||
          printResultsAlthoughHeadless);
    }

    /// <summary>
    /// Sends a message to the console user interface.
    /// </summary>
    /// <param name="args">Message arguments.</param>
    private void SendToLogFile(LogMessageEventArgs args)
    {
      // Only console user interactions receive log messages; with any other UI the message is
      // dropped silently.
      if (GenericUIHelper.UserInteraction is IConsoleUserInteraction consoleUserInteraction)
        consoleUserInteraction.OnLogMessage(args);
    }

    /// <summary>
    /// Sends each non-empty line of the results to the log.
    /// </summary>
    /// <param name="results">Results in one string.</param>
    private void SendResultsToLogFile(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string results)
    {
      // With no log stream writer open, nothing is logged and the text is not split at all.
      if (logStreamWriter is null)
        return;

      // Splitting on '\n' and trimming '\r' afterwards handles both "\n" and "\r\n" endings, so
      // "a\r\nb" logs "a" and "b".
      var individualResults = results.Split('\n');

      foreach (string result in individualResults)
      {
        string resultCleaned = result.TrimEnd('\r');

        if (string.IsNullOrWhiteSpace(resultCleaned))
          continue;

        // Each line becomes its own information message tagged with the standard-output channel
        // prefix.
        SendToLogFile(
          new LogMessageEventArgs(
            owner,
            executionOptions,
            "itgendhb302",
            MessageType.Information,
            $"{LOG_CHANNEL_STANDARD_OUTPUT} {resultCleaned}",
            null,
            null));
      }
    }

    /// <summary>
    /// The caller must set owner and executionOptions before the handler runs; they serve the
    /// connection manager and utility lookups, while events and traces use the owner and options
    /// carried by the event arguments.
    /// </summary>
    private sealed class DelayedLogContext
    {
      public GlobalState owner;
      public ExecutionOptions executionOptions;

      /// <summary>
      /// Try to log on.
      /// </summary>
      internal bool HandleDelayedLogOn(
          object? s1,
          DelayedLogOnEventArgs e1)
      {
        try
        {
          var connectionManager = DataContext.Current!.GetConnectionManager(owner, executionOptions);
          _ = connectionManager.GetActiveDatabase(owner, executionOptions);

          var startLogOn = DateTime.UtcNow;
          // Uses the value of the first credentials entry only; with no container, credentials is
          // null and both log-on code and password are passed on as null.
          var credentials = e1.CredentialsContainer?.FirstOrDefault().Value;

          var logOnCode = credentials?.UserLogOnCode;
          var password = credentials?.Password;

          connectionManager.FireEvent(
            e1.Owner,
            e1.ExecutionOptions,
            "itgendhb205",
            EventType.StatusReport,
            null,
            DataContext.Current.Translations.fenladex_connect_dot);

          DraritixTrace.WriteLine(
            e1.Owner,
            e1.ExecutionOptions,
            $"Log on using restricted log on as '{logOnCode}' from IP {BaseSystemHelper.GetIpV6AddressDeviceInternal(e1.Owner, e1.ExecutionOptions, connectionManager)}.",
            "itgendhb265");

          // Each step below follows the same pattern: raise a status event, take UtcNow, do the
          // work, then trace the elapsed milliseconds.
          DataContext.Current!.ActionProcedures.RestrictedAccessLogOn(
            e1.Owner,
            e1.ExecutionOptions,
            ApplicationHelper.GetApplicationNameVersion(owner, executionOptions),
            "Log on",
            logOnCode,
            password,
            "Log on",
            BaseSystemHelper.GetIpV6AddressDeviceInternal(e1.Owner, e1.ExecutionOptions, connectionManager),
            ApplicationHelper.FullHostName,
            "N/A",
            connectionManager.SessionId,
            UserSettings.GetAutoLogOn(owner, executionOptions),
            null,
            ApplicationHelper.GetApplicationName(owner, executionOptions),
            Draritix.Basics.Application.GetApplicationVersion(owner, executionOptions, false, null),
            Environment.UserName);

          TimeSpan logOnTimeSpan = DateTime.UtcNow.Subtract(startLogOn);
          double logOnTime = logOnTimeSpan.TotalMilliseconds;

          DraritixTrace.WriteLine(
            e1.Owner,
            e1.ExecutionOptions,
            StringifyFormat.FormatSafe("Action '{0}' took {1:N0} ms.", "Restricted log on", logOnTime),
            "itgendhb266");

          var startCheckCompatibility = DateTime.UtcNow;
          connectionManager.FireEvent(
            e1.Owner,
            e1.ExecutionOptions,
            "itgendhb206",
            EventType.StatusReport,
            null,
            DataContext.Current.Translations.fenladex_check_compatibility_dot);

          var utility = Utility.GetCurrent(owner, executionOptions);

          var okCompatibility = utility.CheckCompatibility(
            e1.Owner,
            e1.ExecutionOptions);

          var checkCompatibilityTimeSpan = DateTime.UtcNow.Subtract(startCheckCompatibility);
          double checkCompatibilityTime = checkCompatibilityTimeSpan.TotalMilliseconds;

          DraritixTrace.WriteLine(
            e1.Owner,
            e1.ExecutionOptions,
            StringifyFormat.FormatSafe("Action '{0}' took {1:N0} ms.", "Check compatibility", checkCompatibilityTime),
            "itgendhb267");

          // A failed compatibility check ends the log-on before the license check and user setup,
          // and reports failure with false.
          if (!okCompatibility)
            return false;

          var startCheckLicense = DateTime.UtcNow;

          connectionManager.FireEvent(
            e1.Owner,
            e1.ExecutionOptions,
            "itgendhb207",
            EventType.StatusReport,
            null,
            DataContext.Current.Translations.fenladex_check_license_dot);

          utility.CheckLicense(e1.Owner, e1.ExecutionOptions);

          var checkLicenseTimeSpan = DateTime.UtcNow.Subtract(startCheckLicense);
          double checkLicenseTime = checkLicenseTimeSpan.TotalMilliseconds;

          DraritixTrace.WriteLine(
            e1.Owner,
            e1.ExecutionOptions,
            StringifyFormat.FormatSafe("Action '{0}' took {1:N0} ms.", "Checking license", checkLicenseTime),
            "itgendhb268");

          var startConfigureUser = DateTime.UtcNow;

          connectionManager.FireEvent(
            e1.Owner,
            e1.ExecutionOptions,
            "itgendhb208",
            EventType.StatusReport,
            null,
            DataContext.Current.Translations.fenladex_configure_user_dot);

          utility.SetCurrentUser(e1.Owner, e1.ExecutionOptions);

          var configureUserTimeSpan = DateTime.UtcNow.Subtract(startConfigureUser);
          double configureUserTime = configureUserTimeSpan.TotalMilliseconds;

          DraritixTrace.WriteLine(
            e1.Owner,
            e1.ExecutionOptions,
            $"Action 'Configure user' took {configureUserTime:N0} ms.",
            "itgendhb269");

          // True only once log-on, compatibility, license check and user setup have all completed
          // without throwing.
          return true;
        }
        catch (Exception e)
        {
          // Any exception from any step is handed to the unexpected-error handler, and the log-on
          // is reported as failed instead of propagating.
          ApplicationErrorHelper.HandleUnexpectedException(e1.Owner, e1.ExecutionOptions, null, e);

          return false;
        }
      }
    }

    /// <summary>
    /// executionOptions must be set before GetSparseArrays is called, since its cancellation token
    /// governs the enumeration.
    /// </summary>
    private sealed class SparseArrayReader
    {
      public ExecutionOptions executionOptions;

      internal IEnumerable<ISparseArray> GetSparseArrays(PartitionData partitionData)
      {
        // Rows are produced one at a time as the result is enumerated, and cancelling the token
        // stops the enumeration partway through.
        return partitionData.Data.ToEnumerable<ISparseArray>(executionOptions.CancellationToken);
      }
    }

    private enum ArgumentMode
    {
      Default,

      Variable,

      ProviderAttribute,

      Statement
    }
  }
