/*
 * Runs a script of statements against the local database and turns its errors into an exit
 * specification. ProcessStatements takes each statement from a given list and then, unless the
 * interface is headless, from lines typed at the console. It runs each one through
 * ProcessStatement inside a script execution session, with a trace activity and an optional debug
 * script host. Errors are counted according to the current on-error mode. ReadStatementsFromFile
 * builds the list from a file and stores each statement's starting line in statementLines, where
 * ProcessStatements later finds them for the debugger. ConfigureDelayedLogOnEvent hooks token
 * refresh and further log-on steps onto the connection manager's delayed log-on event.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Debugging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using static Draritix.Basics.DraritixTrace;
using static Draritix.Producer.ApplicationErrorHelper;
using static Draritix.Producer.GenericUIHelper;
using Console=System.Console;

namespace Draritix.Producer.Data.Hub;

/// <summary>
/// Executions statements with the local database.
/// </summary>
internal partial class QueryEngine
{
  /// <summary>
  /// Process the statements to execute.
  /// </summary>
  private void ProcessStatements(
    GlobalState                                                                          owner,
    ExecutionOptions                                                                     executionOptions,
    SparseArrayPool                                                                      sparseArrayPool,
    Action<GlobalState, ExecutionOptions, long>                                          fetchMoreRows,
    Action<GlobalState, ExecutionOptions, IProgressNotifier, string, ParameterList, bool, bool, bool, bool> executeStatement,
    IEnumerable<string>                                                                  statements,
    string                                                                               sourceFileName,
    out ScriptingLanguageNextStepSpecification                                           exitSpecification
  )
  {
    // A null statement source gives a null enumerator, so the loop below goes straight to console
    // input.
    IEnumerator<string> statementsToProcess = statements?.GetEnumerator();
    List<string>        rawList             = statements as List<string>;
    // A debug host is created only when a debugger exists and the source is a List<string> that
    // statementLines holds as a key, which is what ReadStatementsFromFile registers; other sources
    // run without debugging.
    PSqlDebugScriptHost currentDebugScriptHost = debugger != null && rawList != null && statementLines.TryGetValue(rawList, out List<int> lineNumbers)
                                                   ? debugger.CreateScriptHost(sourceFileName, lineNumbers, rawList)
                                                   : null;
    // Starts at -1 because it is incremented before each listed statement, so the first statement
    // gets index 0 into the registered line numbers; blank entries are counted too, which keeps
    // the index aligned with the list.
    int currentDebugLineNumber = -1;

    currentDebugScriptHost?.Begin(owner, executionOptions);

    ResultSet result = null;
    // The colour is restored in the outer finally, whichever way the method leaves.
    ConsoleColor originalColor = Console.ForegroundColor;

    bool interactive = !UserInteraction.HeadlessUserInterface;
    // A null source is INTERACTIVE, a source without a file name is COMMANDLINE, and anything else
    // is FILE.
    string executionTypeName = statements is null ? "INTERACTIVE"
                                 : string.IsNullOrEmpty(sourceFileName) ? "COMMANDLINE"
                                                                        : "FILE";
    ScriptExecutionSession scriptExecutionSession =
      ScriptExecutionSession.Begin(
        owner,
        executionOptions,
        sourceFileName,
        executionTypeName
      );

    // Stays COMPLETED unless a return path or the outer catch replaces it; the finally hands it to
    // the session end.
    string sessionOutcome = "COMPLETED";
    int? sessionExitCode = null;

    try
    {
      string rawStatement = null;
      // Set once a console read returns null, so the next pass neither prompts again nor reads,
      // but falls to the break.
      bool   sawReadNull = false;
      for (;;)
      {
        // Checked before each statement so a stop signal ends the run with the stop's exit code
        // before anything else is read.
        if (ConsoleSignalHandler.StopRequested)
        {
          exitSpecification = CloseOffAfterStop(
            owner,
            executionOptions,
            scriptExecutionSession
          );

          sessionOutcome = "ABORTED";
          sessionExitCode = exitSpecification.ExitCode;
          return;
        }

        try
        {
          // Listed statements come first; once they run out, a non-headless run continues with
          // console input.
          if (statementsToProcess?.MoveNext() == true)
          {
            // Don't handle Quit, Exit, Break, Continue, Clear here.
            rawStatement = statementsToProcess.Current;

            currentDebugLineNumber++;
          }
          // Non-redirected stdin only: interactive session starts; End-of-stream → exit normally.
          else if (!UserInteraction.HeadlessUserInterface && !sawReadNull)
          {
            // Marks a typed statement as not belonging to the listed script.
            currentDebugLineNumber = int.MinValue;
            bool hasPrompt             = true;
            StringBuilder accumulator  = new ();
            int           accumulatedLines = 0;
            // Gathers lines into one statement until an empty line, end of input, or a first line
            // that is a one-line command.
            while (hasPrompt)
            {
              if (accumulatedLines == 0)
              {
                ConsoleUtility.SetForegroundColor(
                  owner,
                  executionOptions,
                  ConsoleUtility.GetConsoleColorPrompt(
                    owner, 
                    executionOptions
                  )
                );

                Console.Write(LocalQueryProcessor.Current.InteractivePrompt);
              }
              else
              {
                // The multi-line hint is shown only once, because the flag is a field that
                // outlives this call.
                if (!enterMultipleLineHintGiven)
                {
                  if (interactive)
                  {
                    ConsoleUtility.SetForegroundColor(
                      owner, 
                      executionOptions, 
                      ConsoleUtility.GetConsoleColorInformationMessage(
                        owner, 
                        executionOptions
                      )
                    );

                    GenericUIHelper.ReportMessage(
                      owner,
                      executionOptions,
                      null,
                      DataContext.Current.Translations.fenladex_query_processor_multi_line_msg,
                      null,
                      null,
                      MessageType.Information,
                      "itgendhb081"
                    );
                    GenericUIHelper.ReportMessage(
                      owner,
                      executionOptions,
                      null,
                      DataContext.Current.Translations.fenladex_query_processor_multi_line_hint,
                      null,
                      null,
                      MessageType.Information,
                      "itgendhb082"
                    );

                    enterMultipleLineHintGiven = true;
                  }
                }

                ConsoleUtility.SetForegroundColor(owner, executionOptions, 
                  ConsoleUtility.GetConsoleColorPrompt(owner, 
                  executionOptions)
                );

                // The continuation prompt is numbered by the line about to be typed, so after one
                // accumulated line the prompt is formatted with 2.
                Console.Write(
                  StringifyFormat
                    .FormatSafe(
                      LocalQueryProcessor.Current.InteractivePromptNextLines,
                      accumulatedLines + 1
                    )
                );
              }

              ConsoleUtility
                .SetForegroundColor(
                  owner,
                  executionOptions,
                  ConsoleColor.White
                );

              // The read can be cut short by the stop token; a null result is treated as end of
              // input.
              string consoleLine = ReadConsoleLineInterruptibly(
                ConsoleSignalHandler.StopRequestedToken
              );

              if (consoleLine is null)
              {
                // Lines already gathered are still returned as the statement, so text typed before
                // end of input is not lost.
                sawReadNull   = true;
                hasPrompt     = false;
              }
              else
              {
                // A first line that is a local statement or starts with @ or the script-directory
                // prefix is taken alone, without waiting for a blank line.
                if (accumulatedLines == 0
                    && !string.IsNullOrEmpty(consoleLine) 
                    && (LocalQueryProcessor.Current.IsLocalStatement(consoleLine)
                        || consoleLine.StartsWith("@")
                        || consoleLine.StartsWith(RUN_SCRIPT_PREFIX_SCRIPT_DIRECTORY)))
                {
                  accumulator.Append(consoleLine);

                  hasPrompt = false;
                  continue;
                }

                if (!string.IsNullOrEmpty(consoleLine))
                {
                  if (accumulatedLines != 0)
                  {
                    // Lines are joined with Environment.NewLine, so typing "select 1", "from t"
                    // and then an empty line gives one two-line statement.
                    accumulator.Append(Environment.NewLine);
                  }

                  accumulator.Append(consoleLine);

                  accumulatedLines++;
                }
                else
                {
                  // An empty line ends the statement; an empty first line yields an empty
                  // statement, which is skipped and prompted again.
                  hasPrompt = false;
                }
              }
            }

            rawStatement = accumulator.ToString();
          }
          else
          {
            break;
          }

          // Empty statements run nothing and are not counted as executed.
          if (!string.IsNullOrEmpty(rawStatement))
          {
            // Each statement runs with its own clone of the options, and the trace activity is
            // started and ended on that clone.
            ExecutionOptions eoStatement = executionOptions.Clone(owner, executionOptions, "ProcessStatements");

            // ReSharper disable once IdentifierTypo
            string correlationBatchId = $"Execute statement {Encryption.DetermineChecksum(owner, executionOptions, rawStatement)?.SubstringAtMost(0, 4)?.ToLower()}";
            TraceActivityScope correlationId = eoStatement.StartActivityTransactionLocked(
              owner,
              correlationBatchId,
              rawStatement.CutOutWithEllipsis(256),
              "request",
              null
            );

            Exception traceException = null;
            bool? traceSuccess = null;
            ScriptingLanguageNextStepSpecification statementNextStep;

            try
            {
              currentDebugScriptHost?.BeforeStatement(owner, eoStatement, currentDebugLineNumber);

              // The result set is passed by reference, so it carries from one statement to the
              // next within the run.
              ProcessStatement(
                owner,
                eoStatement,
                sparseArrayPool,
                rawStatement,
                ref result,
                fetchMoreRows,
                executeStatement,
                interactive,
                out statementNextStep
              );
              /*
               * #168716 Keep this here; this is the only consumption for network activity messages which are lost when only consumed at the logoff stage.
               */
              DataContext.Current.GetConnectionManager(owner, executionOptions).FlushDbmsOutput(owner, executionOptions);

              // The statement reported an error without throwing: the session records the failure,
              // then the on-error mode decides which error counter grows.
              if (statementNextStep.ErrorOccurred == true)
              {
                ScriptStatementExecution currentStatement = scriptExecutionSession.CurrentStatement;
                scriptExecutionSession.EndStatementFailed(
                  owner,
                  executionOptions,
                  currentStatement,
                  null
                );
                LogStatementMeasurements(
                  owner,
                  executionOptions,
                  currentStatement
                );


                // Return before error counters are incremented!
                if (ConsoleSignalHandler.StopRequested)
                {
                  exitSpecification = CloseOffAfterStop(
                    owner,
                    executionOptions,
                    scriptExecutionSession
                  );

                  sessionOutcome = "ABORTED";
                  sessionExitCode = exitSpecification.ExitCode;
                  return;
                }

                /*#94037*/
                /*#107241*/
                ScriptingLanguageNextStepSpecification compilerErrorNextStep = LocalQueryProcessor.Current.OnErrorBehavior;

                // ReSharper disable once MergeSequentialChecks
                if (compilerErrorNextStep is not null 
                    && compilerErrorNextStep.LastStatementType != ScriptingLanguageStatementType.OnErrorExit)
                {
                  if(compilerErrorNextStep.LastStatementType == ScriptingLanguageStatementType.OnErrorIgnore)
                  {
                    UserSettings.NumberOfErrorsIgnored++;
                  } 
                  else if(compilerErrorNextStep.LastStatementType == ScriptingLanguageStatementType.OnErrorDefault)
                  {
                    UserSettings.NumberOfErrorsDefaulted++;
                  } 
                  else if(compilerErrorNextStep.LastStatementType == ScriptingLanguageStatementType.OnErrorContinue)
                  {
                    UserSettings.NumberOfErrorsContinue++;
                  }
                  else throw new DraritixSystemException(
                          owner,
                          eoStatement,
                          "itgendhb176",
                          $"Unexpected last statement type '{compilerErrorNextStep.LastStatementType}' during handling error.");
                }
              }
            }
            catch (Exception ex)
            {
              traceException = ex;
              // Success stays null when the statement did not throw; only a thrown exception marks
              // the activity as failed.
              traceSuccess = false;
              throw;
            }
            finally
            {
              eoStatement.EndActivityTransactionLocked(
                owner,
                correlationId,
                traceException,
                traceSuccess
              );

              // Counted in the finally, so failed and thrown statements are included.
              UserSettings.NumberOfStatementsExecuted ++;

              if (sparseArrayPool is not null)
              {
                WriteLine(owner, executionOptions, sparseArrayPool.DescribeEffectiveness(), "itgendhb280", LoggingLevel.Debug, null, null, null, sparseArrayPool.NumberOfGets, parameter1: sparseArrayPool.NumberOfNews, parameter2: sparseArrayPool.NumberOfReturns, parameter3: sparseArrayPool.NumberOfReturnsRefused);
              }
            }

            // An Exit step ends the run. If any error was continued past, the run is marked as
            // failed and an exit code that is null or 0 becomes 3; for example, two continued
            // errors and no code give 3, while a code of 5 is kept.
            if (statementNextStep.ScriptingLanguageNextStep == ScriptingLanguageNextStep.Exit)
            {
              exitSpecification = statementNextStep;

              if (UserSettings.NumberOfErrorsContinue != 0)
              {
                exitSpecification.ErrorOccurred = true;
                if (!exitSpecification.ExitCode.HasValue || exitSpecification.ExitCode == 0)
                {
                  exitSpecification.ExitCode = 3;
                }
              }
              else
              {
                // Without continued errors, only a missing exit code is filled: 3 if the step
                // reported an error, otherwise 0.
                exitSpecification.ExitCode ??= exitSpecification.ErrorOccurred == true ? 3 : 0;
              }

              // Ending through END without an error is recorded as COMPLETED, because the script
              // ended on request rather than through a stop.
              sessionOutcome = exitSpecification.ErrorOccurred == true ? "FAILED" : "COMPLETED";
              sessionExitCode = exitSpecification.ExitCode;
              return;
            }
          }
        }
        catch (Exception ex)
        {
          // Catches failures from reading or running a statement; the session records the failure
          // together with the exception.
          ScriptStatementExecution currentStatement = scriptExecutionSession.CurrentStatement;
          scriptExecutionSession.EndStatementFailed(
            owner,
            executionOptions,
            currentStatement,
            ex
          );
          LogStatementMeasurements(
            owner,
            executionOptions,
            currentStatement
          );

          if (ConsoleSignalHandler.StopRequested)
          {
            // A stop that shows up as an exception ends the run as ABORTED, and the exception is
            // passed on for the close-off.
            exitSpecification = CloseOffAfterStop(
              owner,
              executionOptions,
              scriptExecutionSession,
              ex
            );

            sessionOutcome = "ABORTED";
            sessionExitCode = exitSpecification.ExitCode;
            return;
          }

          /*#94037*/
          /*#107241*/
          ScriptingLanguageNextStepSpecification executionErrorNextStep = LocalQueryProcessor.Current.OnErrorBehavior;

          // ReSharper disable once MergeSequentialChecks
          if (executionErrorNextStep is not null 
              && executionErrorNextStep.LastStatementType != ScriptingLanguageStatementType.OnErrorExit)
          {
            if(executionErrorNextStep.LastStatementType == ScriptingLanguageStatementType.OnErrorIgnore)
            {
              UserSettings.NumberOfErrorsIgnored ++;
            } 
            else if(executionErrorNextStep.LastStatementType == ScriptingLanguageStatementType.OnErrorDefault)
            {
              UserSettings.NumberOfErrorsDefaulted ++;
            } 
            else if(executionErrorNextStep.LastStatementType == ScriptingLanguageStatementType.OnErrorContinue)
            {
              UserSettings.NumberOfErrorsContinue ++;
            }
            else throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgendhb177",
              $"Unexpected last statement type '{executionErrorNextStep.LastStatementType}' during handling exception.");
          }

          // Unwrapping comes after the counters; the switch keeps the known exception types and
          // wraps the rest as a ValidationException.
          ex = ex.GetUnwrappedAggregateException(owner, executionOptions);

          Exception exceptionHandled = ex switch
          {
            DraritixSqlException sqlException => sqlException,

            DraritixLicenceException licenceException => licenceException,

            DraritixSystemException systemException => systemException,

            ValidationException validation => validation,

            AggregateException aggregateException => new ValidationException(
              owner,
              executionOptions,
              aggregateException.GetMessageCode(owner, executionOptions, "itgendhb233") is { Length: > 0 } aggregateMessageCode ? aggregateMessageCode : "itgendhb202",
              StringifyFormat
                .FormatSafe(
                  DataContext.Current.Translations.fenladex_multiple_error_app_par1,
                  Producer.ApplicationHelper.GetApplicationName(owner, executionOptions)
                ),
              innerException: ex
            ),

            _ => new ValidationException(
              owner,
              executionOptions,
              ex.GetMessageCode(owner, executionOptions, "itgendhb234") is { Length: > 0 } messageCode ? messageCode : "itgendhb077",
              DataContext.Current.Translations.fenladex_dhb077_user_message,
              innerException: ex
            )
          };

          /*
           * Dump context so everything clear for the developer.
           */

          Guid messageId = Guid.NewGuid();
          // The file name and statement are reported before the exception itself, under a fresh
          // message id.
          ReportErrorContext(owner, executionOptions, messageId, sourceFileName, rawStatement);

          // ReSharper disable once MethodHasAsyncOverload
          HandleUnexpectedException(
            owner,
            executionOptions,
            null,
            exceptionHandled
          );

          // The step is Unspecified rather than Continue, and ErrorOccurred is set to true.
          ScriptingLanguageNextStepSpecification stepToHandleError = new (
            ScriptingLanguageNextStep.Unspecified, // Not continue to prevent repetative exception.
            null,
            true,
            ScriptingLanguageStatementType.None
          );

          // HandleIt decides from the step and the interactive flag whether the run ends; if it
          // does not, the loop goes on with the next statement.
          if (HandleIt(
                owner,
                executionOptions,
                stepToHandleError,
                interactive,
                out exitSpecification
              ))
          {
            sessionOutcome = "FAILED";
            sessionExitCode = exitSpecification.ExitCode;
            return;
          }
        }
      }
    }
    catch 
    {
      // Any exception that leaves the loop marks the session FAILED and is rethrown after the
      // finally has run.
      sessionOutcome = "FAILED";
      throw;
    }
    finally
    {
      Producer.ConsoleUtility.RestoreForegroundColor(
        owner,
        executionOptions,
        originalColor
      );

      // The debug host and the session are closed on every exit path, including the early returns.
      currentDebugScriptHost?.End(
        owner
      );

      scriptExecutionSession.End(
        owner,
        executionOptions,
        sessionOutcome,
        sessionExitCode
      );
    }

    // ReSharper disable once MergeSequentialChecks
    exitSpecification = new ScriptingLanguageNextStepSpecification(
      ScriptingLanguageNextStep.Unspecified,
      null,
      false,
      ScriptingLanguageStatementType.None
    );

    // Reached only when the input runs out. ErrorOccurred starts false, so the exit code is 3 if
    // any error was continued past and 0 otherwise, while the session was already recorded as
    // COMPLETED.
    if (UserSettings.NumberOfErrorsContinue != 0)
    {
      exitSpecification.ErrorOccurred = true;

      if (!exitSpecification.ExitCode.HasValue || exitSpecification.ExitCode == 0)
      {
        exitSpecification.ExitCode = 3;
      }
    }
    else
    {
      exitSpecification.ExitCode ??= exitSpecification.ErrorOccurred == true ? 3 : 0;
    }
  }

  /// <summary>
  /// Report the context of the application error.
  /// </summary>
  private void ReportErrorContext(
    GlobalState    owner,
    ExecutionOptions executionOptions,
    Guid?   messageId,
    string sourceFileName,
    string statement
  )
  {
    // Builds a context line from the translated context label and separator, then the file name
    // cut to 60 characters and the statement with normalized line endings cut to 128 characters.
    // The line is reported only when at least one of the two is present.
    bool anyContext = false;
    StringBuilder messageContext = new(128);

    messageContext.Append(DataContext.Current.Translations.fenladex_context);
    messageContext.Append(DataContext.Current.Translations.fenladex_colon_as_separator);
    messageContext.Append(" ");

    if (string.IsNullOrEmpty(sourceFileName) == false)
    {
      messageContext.Append(sourceFileName.CutOutWithEllipsis(60));
      messageContext.Append(": ");

      anyContext = true;
    }

    if (string.IsNullOrEmpty(statement) == false)
    {
      messageContext.Append(statement.ReplaceLineEndings().CutOutWithEllipsis(128));

      anyContext = true;
    }

    if (anyContext)
    {
      GenericUIHelper.ReportMessage(
        owner,
        executionOptions,
        messageId,
        messageContext.ToString(),
        null,
        null,
        MessageType.Error,
        "itgendhb173"
      );
    }
  }

  /// <summary>
  /// Creates a handler that can log statements which are delayed.
  /// </summary>
  private void ConfigureDelayedLogOnEvent(
    GlobalState    owner,
    ExecutionOptions executionOptions
  )
  {
    // Adds two handlers to the delayed log-on event: the first refreshes a token-based sign-on,
    // the second passes the event to a DelayedLogContext for the further log-on steps.
    WriteLine(owner, executionOptions, "Configure delayed log on event.", "itgendhb264");

    DataContext.Current.GetConnectionManager(owner, executionOptions).DelayedLogOn +=
      (sender,
        delayedLogOnEventArgs) =>
      {
        var ownerForLogIn    = delayedLogOnEventArgs.Owner;
        // Only the first credential entry is used; when the container is missing or empty, the
        // user, the token and the location are all null.
        var userName         = delayedLogOnEventArgs.CredentialsContainer?.FirstOrDefault().Value?.UserLogOnCode;
        object expandToken   = delayedLogOnEventArgs.CredentialsContainer?.FirstOrDefault().Value?.OAuthToken;
        var metadataLocation = delayedLogOnEventArgs.CredentialsContainer?.FirstOrDefault().Value?.DataContainerId;

        // A log-on without a token (a user and password, or none) holds no sign-on for this handler to refresh.
        if (expandToken == null)
        {
          return;
        }

        Stopwatch sw = new ();

        sw.Start();

        string authenticationType;
        string userMessage;

        switch (expandToken)
        {
          case AuthenticationTokenEntra entraToken:
          {
            authenticationType = "AzureEntraID";

            try
            {
              // After the token is refreshed, the owner of the log-on stores user, tenant and
              // refresh token as "user@tenant:token"; for user u, tenant t and token r that is
              // "u@t:r".
              entraToken
                .RefreshMaybe(
                  owner,
                  executionOptions
                );

              // AntarRefreshToken should be subject to on error clause.
              ownerForLogIn.EntraRefreshToken =
                userName + 
                "@" +
                entraToken.TenantId + 
                ":" +
                entraToken.RefreshToken;
            }
            catch (Exception ex)
            {
              // Entra refresh token has a limited life.

              List<Exception> exceptions = null;
              // Every refresh failure becomes a licence exception; the original exception is
              // attached as the inner exception only when its unwrapped message code is
              // itgenaad185 or itgenaad186.
              string          reason     = "EXPIRED";

              Exception ex1 = ex.GetUnwrappedAggregateException(owner, executionOptions);

              if (ex1 is ValidationException validationException)
              {
                switch (validationException.MessageCode)
                {
                  case "itgenaad185":
                  {
                    reason = "EXPIRED";
                    exceptions = new List<Exception>(new[] { ex });
                    break;
                  }
                  case "itgenaad186":
                  {
                    reason = "SCOPETERMINATION";
                    exceptions = new List<Exception>(new[] { ex });
                    break;
                  }
                }
              }

              throw new DraritixLicenceException(
                owner,
                executionOptions,
                "itgendhb199-1",
                DataContext.Current.Translations.fenladex_dhb196_msg_par3_dynamic.FormatSafe(
                authenticationType,
                userMessage = DataContext.Current.Translations.fenladex_dhb086_user_message,
                entraToken.AuthorizationRequestUrl),
                innerException: exceptions?.FirstOrDefault()
              );
            }

            break;
          }

          default:
          {
            // Any token that is not an Entra token is rejected as an unknown token type.
            throw new ValidationException(
              owner,
              executionOptions,
              "itgendhb262",
              DataContext.Current.Translations.fenladex_unkown_token_type_par1
            );
          }
        }

        sw.Stop();

        // With interrupt set, a pending stop throws a cancellation here, so the success message is
        // not written and the settings are not flagged for update.
        CheckStopRequested(owner, executionOptions, true);

        WriteLine(owner, executionOptions, DataContext.Current.Translations.fenladex_dhb209_msg_par3, "itgendhb209", parameter1: authenticationType, parameter2: metadataLocation, parameter3: userName);

        // Flags the owner's user settings for update after a successful refresh.
        ownerForLogIn.UpdateUserSettings = true;
      };

    // Then the log-on steps with the credentials of the connection: restricted log-on, compatibility, licence and user.
    var delayedLogContext = new DelayedLogContext { owner = owner, executionOptions = executionOptions };

    // The context captures this call's owner and options, so the handler uses them whenever the
    // event is raised later.
    DataContext.Current.GetConnectionManager(owner, executionOptions).DelayedLogOn +=
      (sender, delayedLogOnEventArgs) => delayedLogContext.HandleDelayedLogOn(sender, delayedLogOnEventArgs);
  }

  /// <summary>
  /// Checks whether a signal such as Ctrl+C asked the run to stop; when <paramref name="interrupt"/> is set, the
  /// stop interrupts the current work with a cancellation.
  /// </summary>
  private void CheckStopRequested(GlobalState owner, ExecutionOptions executionOptions, bool interrupt)
  {
    // Without interrupt the check does nothing; with it, a requested stop throws an
    // OperationCanceledException from the token.
    if (interrupt)
    {
      ConsoleSignalHandler.StopRequestedToken.ThrowIfCancellationRequested();
    }
  }

  /// <summary>
  /// Reads the overview of the statements to process from the file.
  /// </summary>
  /// <param name="owner">Owner calling the method.</param>
  /// <param name="executionOptions">Execution options to use.</param>
  /// <param name="fileName">Name of the file to read.</param>
  /// <returns>Enumeration of the lines in the file.</returns>
  /// <exception cref="ValidationException">Reading of the file failed.</exception>
  private IEnumerable<string> ReadStatementsFromFile(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string    fileName
  )
  {
    WriteLine(owner, executionOptions, $"Load statements from '{fileName}'.", "itgendhb270");

    // An existing file is read, its interpreter line is stripped, and the text is split into
    // statements, each with its zero-based starting line.
    if (FileBasicUtility.CheckFileExists(owner, executionOptions, fileName, false))
    {
      string contents = FileBasicUtility.ReadAllTextFromFile(
        owner,
        executionOptions,
        fileName
      );

      contents = RemoveInterpreterLine(owner, executionOptions, contents, fileName);

      List<string>       questions    = new();
      List<int>          lineNumbers  = new();

      foreach (var (sql, lineIndexZeroBased) in SqlUtility.SplitTextInSqlStatementsWithLineNumbers(contents ?? string.Empty, 2))
      {
        questions.Add(sql);
        lineNumbers.Add(lineIndexZeroBased + 1);
      }

      // The list itself is the key, so ProcessStatements finds these numbers only when it receives
      // this same returned list.
      statementLines.AddOrUpdate(questions, lineNumbers);
        
      return questions;
    }

    // A headless run cannot ask the user, so a missing file fails at once.
    if (UserInteraction.HeadlessUserInterface)
    {
      throw new ValidationException(
        owner,
        executionOptions,
        "itgendhb215",
        StringifyFormat
          .FormatSafe(
            DataContext.Current.Translations.fenladex_file_not_exist_par1,
            fileName
          )
      );
    }

    if (FileUtility
        .IsPathRooted(
          owner,
          executionOptions,
          fileName
        ))
    {
      string question = DataContext.Current.Translations.fenladex_dhb170_msg_par1;

      question = StringifyFormat
        .FormatSafe(
          question,
          fileName
        );

      // For a rooted path the question names only the file; a Yes answer returns null, which
      // ProcessStatements treats as an interactive session.
      if (GenericUIHelper.AskQuestionYesNo(
            owner,
            executionOptions,
            null,
            question,
            null,
            null,
            MessageType.Question,
            QuestionResult.Yes,
            "itgendhb170"
          ) == QuestionResult.Yes)
      {
        return null;
      }
    }
    else
    {
      // For a relative path the question also names the current directory the path was resolved
      // against.
      string question = DataContext.Current.Translations.fenladex_dhb019_msg_par2;

      question = StringifyFormat
        .FormatSafe(
          question,
          fileName,
          Environment.CurrentDirectory
        );

      if (GenericUIHelper.AskQuestionYesNo(
            owner,
            executionOptions,
            null,
            question,
            null,
            null,
            MessageType.Question,
            QuestionResult.Yes,
            "itgendhb019"
          ) == QuestionResult.Yes)
      {
        return null;
      }
    }

    // A No answer leads to a file-not-found error.
    throw new ValidationException(
      owner,
      executionOptions,
      "itgendhb027",
      StringifyFormat
        .FormatSafe(
          DataContext.Current.Translations.fenladex_file_not_exist_par1,
          fileName
        )
    );
  }

  /// <summary>
  /// Removes the interpreter line from a file so '#!/usr/bin/env data-hub-client' won't trigger
  /// syntax errors and the line break remains at the correct spot so error messsages don't become garbled.
  /// </summary>
  private static string RemoveInterpreterLine(GlobalState owner, ExecutionOptions executionOptions, string contents, string fileName)
  {
    if (contents is null)
    {
      return null;
    }

    // A leading byte-order mark is skipped before the interpreter prefix is compared, so files
    // saved with one are still recognized.
    int prefixLength = contents.StartsWith("\xFEFF", StringComparison.Ordinal) ? "\xFEFF".Length : 0;

    if (string.CompareOrdinal(contents, prefixLength, INTERPRETER_LINE_PREFIX, 0, INTERPRETER_LINE_PREFIX.Length) != 0)
    {
      return contents;
    }

    WriteLine(owner, executionOptions, $"Skip the interpreter line of the executable script '{fileName}'.", "itgendhb303");

    int lineBreakIndex = contents.IndexOfAny(LINE_BREAK_CHARACTERS, prefixLength);

    if (lineBreakIndex >= 0)
    {
      return contents.Substring(lineBreakIndex);
    }

    // A file made of nothing but the interpreter line yields no statements.
    return string.Empty;
  }

  /// <summary>
  /// Gets the on error mode.
  /// </summary>
  private static string GetOnErrorMode()
  {
    // No on-error behaviour, an OnErrorDefault setting or any other type maps to DEFAULT.
    switch (LocalQueryProcessor.Current.OnErrorBehavior?.LastStatementType)
    {
      case ScriptingLanguageStatementType.OnErrorContinue:
        return "CONTINUE";

      case ScriptingLanguageStatementType.OnErrorIgnore:
        return "IGNORE";

      case ScriptingLanguageStatementType.OnErrorExit:
        return "EXIT";

      default:
        return "DEFAULT";
    }
  }
}
