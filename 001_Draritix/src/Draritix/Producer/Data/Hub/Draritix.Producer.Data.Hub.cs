/*
 * Drives one command-line run of the query engine and turns it into a process exit code. Run first
 * answers usage and license-info requests. It then collects start-up failures in a list instead of
 * stopping at the first one, and takes the main path (connect, report the environment, process
 * statements) only when that list is empty. Every path through the large try ends in its finally,
 * which derives the exit code from the shared workResult, lets a console stop signal override it,
 * reports it and closes the log writer. Stop reporting and thread tracing follow at the runEnded
 * label, and then the code is returned.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.Json;
using System.Runtime.InteropServices;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Basics;

namespace Draritix.Producer.Data.Hub
{
    internal partial class QueryEngine
    {
        /// <summary>
        /// Returns 0 after usage or a license report, and 6 when that report fails. The main paths
        /// return the code computed in the finally from workResult. Along the way it sets fields
        /// shared with the rest of the class (logMessageCount, LogVerbose,
        /// printResultsAlthoughHeadless, debugger) and static state in GenericUIHelper,
        /// LicenseHelper and UserSettings.
        /// </summary>
        public int Run(GlobalState owner, ExecutionOptions executionOptions, string[] arguments)
        {
            // Usage is handled before anything else. Helpers are registered so Usage can print,
            // and no license parsing, log set-up or finally block is involved, so this path
            // returns 0 at once.
            if (GetUsageRequested(arguments))
            {
                UtilityBaseCore.RegisterHelpers(owner, executionOptions);
                Usage(owner, executionOptions);
                return 0;
            }

            try
            {
                // This first pass over the license arguments matters only when it leaves
                // LicenseInfoRequested set. The exception filters below read that flag when an
                // exception arrives, so a parse failure is swallowed for a normal run and reported
                // for a license-info run.
                string licenseKey = ParseArgumentsLicenseKey(owner, executionOptions, arguments);

                if (AcceptanceStartupOptions.LicenseInfoRequested)
                {
                    // Only a non-empty key is handed to LicenseHelper. The report then goes to
                    // standard output and the run ends with 0 without connecting to anything.
                    if (!string.IsNullOrEmpty(licenseKey))
                    {
                        LicenseHelper.LicenseKeyExternalProvided = licenseKey;
                    }

                    Console.Out.WriteLine(LicenseReport.Build(owner, executionOptions));
                    return 0;
                }
            }
            catch (ValidationException) when (!AcceptanceStartupOptions.LicenseInfoRequested)
            {
                // Continue; the check will be repeated during the normal program execution.
            }
            catch (Exception e) when (AcceptanceStartupOptions.LicenseInfoRequested)
            {
                // In a license-info run, any failure, not only a validation error, is printed in
                // full to standard error and ends the process with 6. In a normal run, exceptions
                // other than ValidationException match neither filter and leave Run from this
                // first try.
                Console.Error.WriteLine(e.ToString());
                return 6;
            }

            // This is the default outcome: unless a later step replaces or updates workResult, the
            // finally turns it into exit code 6. For example, when start-up errors are reported
            // through the earlyErrors list, workResult is never touched and the run ends with 6.
            var workResult = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Exit, 6, null, ScriptingLanguageStatementType.Exit);
            // Set through ref by ParseArguments. When true, the run reports workResult's exit code
            // and jumps to runEnded without connecting.
            var userInterruptContinuation = false;
            // logMessageCount is a field shared with the logging handlers. It is reset here
            // because the finally compares it with zero to decide whether logging worked.
            logMessageCount = 0;
            int exitCode;

            try
            {
                Utility utility = null;
                var automaticLogon = false;
                string connectionName = null;
                string statementsFile = null;
                string logFile = null;
                // Defaults before ParseArguments: headless only on request, and timestamps on.
                bool headless = false;
                bool prefixWithTimestamp = true;

                // Command-line credentials keyed by alias, as the tracing below shows.
                // ParseArguments fills it, and both the log-on dialog and CheckConnection receive
                // it.
                var databaseCredentials = new CredentialsContainer();
                var statementsFromCommandline = new List<string>();

                // Start-up steps that can fail independently add their exception here instead of
                // aborting, so one run can report all of them together. The list is examined only
                // after the argument and environment steps, and any entry keeps the run off the
                // main path.
                var earlyErrors = new List<Exception>();

                try
                {
                    // This parses the same license arguments a second time. A failure that the
                    // first pass swallowed is recorded here as an early error and reported later
                    // together with the others.
                    var licenseKey = ParseArgumentsLicenseKey(owner, executionOptions, arguments);

                    if (!string.IsNullOrEmpty(licenseKey))
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Make license key from the command-line available.",
                            "itgendhb235",
                            LoggingLevel.Debug);
                        LicenseHelper.LicenseKeyExternalProvided = licenseKey;
                    }
                }
                catch (Exception e)
                {
                    earlyErrors.Add(e);
                }

                try
                {
                    // Agent detection is traced, and a notice text is printed when one comes back.
                    // The silent flag from ConsoleUtility is passed along to the print, and a
                    // failure is only collected.
                    AiAgentUtility.TraceDetection(owner, executionOptions);

                    string aiAgentText = AiAgentUtility.GetExecutedWithinAgentText(owner, executionOptions);

                    if (aiAgentText != null)
                    {
                        ConsoleUtility.Print(
                            owner,
                            executionOptions,
                            aiAgentText,
                            false,
                            true,
                            null,
                            "itgendhb319",
                            ConsoleUtility.GetIsSilent());
                    }
                }
                catch (Exception e)
                {
                    earlyErrors.Add(e);
                }

                try
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Start utility initialization.",
                        "itgendhb236",
                        LoggingLevel.Debug);
                    // Almost every later step needs the utility. On failure the exception is
                    // printed to standard error at once as well as collected. The null utility
                    // then makes the argument block below skip entirely, and the collected error
                    // keeps the run off the main path.
                    utility = Utility.GetCurrent(owner, executionOptions);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine($"Exception initializing utility: {e}");
                    utility = null;
                    earlyErrors.Add(e);
                }
            
                try
                {
                    // The returned options replace the parameter for the rest of Run. If this step
                    // fails, the caller's options stay in use and the error is collected.
                    executionOptions =
                        ProducerExecutionOptions.GetExecutionOptions(
                            owner,
                            executionOptions);
                }
                catch (Exception e)
                {
                    earlyErrors.Add(e);
                }

                // Everything from argument parsing to the settings update uses the utility
                // instance, so the whole block is skipped when its initialization threw.
                if (utility != null)
                {
                    try
                    {
                        GenericUIHelper.WarmUpInBackground(owner, executionOptions);
                    }
                    catch (Exception e)
                    {
                        earlyErrors.Add(e);
                    }

                    LogVerbose = false;

                    // Verbose logging is reset to false before parsing. ParseArguments receives
                    // workResult and the interrupt flag. Through the ref and collection arguments
                    // it fills the connection name, statements file, log file, the headless and
                    // timestamp choices, the credentials and the command-line statements.
                    ParseArguments(owner, 
                        executionOptions,
                        arguments,
                        workResult,
                        ref userInterruptContinuation,
                        utility,
                        ref connectionName,
                        ref statementsFile,
                        ref logFile,
                        ref headless,
                        ref prefixWithTimestamp,
                        databaseCredentials,
                        statementsFromCommandline);

                    // Command-line statements and a statements file exclude each other. The check
                    // is skipped when parsing already signalled an interrupt. The exception is not
                    // an early error: it goes to the outer catch, which sets exit code 5.
                    if (!userInterruptContinuation && statementsFromCommandline.Count > 0 && !string.IsNullOrEmpty(statementsFile))
                    {
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgendhb297",
                            DataContext.Current.Translations.fenladex_hub_dhb297_msg,
                            DataContext.Current.Translations.fenladex_hub_dhb297_hint);
                    }

                    // True only when headless mode is forced because no interactive console
                    // exists. It selects the "running headless" notice over the "headless
                    // requested" one.
                    bool headlessModeRequestedOrNecessary = false;

                    // A non-interactive console without a headless request switches the run to
                    // headless. Within this method, printResultsAlthoughHeadless is set only in
                    // this forced case, not when headless was requested explicitly.
                    if (!headless && !ConsoleUtility.GetHasInteractiveConsole(owner, executionOptions))
                    {
                        ConsoleUtility.DisableInteraction(owner, executionOptions);
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Console is non-interactive, but no headless user interface requested. Switching to headless mode.",
                            "itgendhb237",
                            LoggingLevel.Debug);
                        headless = true;
                        headlessModeRequestedOrNecessary = true;
                        printResultsAlthoughHeadless = true;
                    }

                    if (headlessModeRequestedOrNecessary)
                    {
                        // Notices about headless mode are left out when ConsoleUtility reports
                        // silent operation.
                        if (!ConsoleUtility.GetIsSilent())
                        {
                            ConsoleUtility.Print(
                                owner,
                                executionOptions,
                                DataContext.Current.Translations.fenladex_attention_running_headless,
                                false,
                                true,
                                ConsoleColor.DarkYellow,
                                "itgendhb283",
                                false);
                        }
                    }
                    else if (headless)
                    {
                        // An explicit headless request disables interaction here too. The forced
                        // branch above is the only other place in Run that does so.
                        ConsoleUtility.DisableInteraction(owner, executionOptions);

                        if (!ConsoleUtility.GetIsSilent())
                        {
                            ConsoleUtility.Print(
                                owner,
                                executionOptions,
                                DataContext.Current.Translations.fenladex_attention_headless_mode_requested,
                                false,
                                true,
                                ConsoleColor.DarkYellow,
                                "itgendhb282",
                                false);
                        }
                    }
                    else if (!ConsoleUtility.GetHasInteractiveConsole(owner, executionOptions) && !ConsoleUtility.GetIsSilent())
                    {
                        ConsoleUtility.Print(
                            owner,
                            executionOptions,
                            DataContext.Current.Translations.fenladex_attention_running_headless,
                            false,
                            true,
                            ConsoleColor.DarkYellow,
                            "itgendhb283",
                            false);
                    }

                    // These values are copied to the shared user interaction only after headless
                    // mode is settled, so every later ReportMessage call uses the final choice.
                    // One timestamp choice serves both headless and interactive output.
                    GenericUIHelper.UserInteraction.HeadlessUserInterface = headless;
                    GenericUIHelper.UserInteraction.PrefixHeadlessWithTimestamp = prefixWithTimestamp;
                    GenericUIHelper.UserInteraction.PrefixInteractiveWithTimestamp = prefixWithTimestamp;

                    if (automaticLogon)
                    {
                        GenericUIHelper.UserInteraction.ReportMessage(
                            owner,
                            executionOptions,
                            null,
                            "This script uses a non-encrypted password. Support for non-encrypted passwords has beeen removed. Please use an encrypted password instead.",
                            null,
                            null,
                            MessageType.Error,
                            "itgendhb079");
                        return 3;
                    }

                    if (userInterruptContinuation)
                    {
                        // A fresh message ID ties the trace entry to the exit message reported
                        // next.
                        var exitId = System.Guid.NewGuid();

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Signalled to leave main, message ID '{exitId}'.",
                            "itgendhb238",
                            LoggingLevel.Debug);

                        // When ParseArguments left no exit code, the message shows 6, the same
                        // fallback the finally applies.
                        int parsedExitCode = workResult.ExitCode ?? 6;

                        GenericUIHelper.UserInteraction.ReportMessage(
                            owner,
                            executionOptions,
                            exitId,
                            DataContext.Current.Translations.fenladex_exit_prg_code_par1.FormatSafe(parsedExitCode),
                            null,
                            null,
                            MessageType.Information,
                            "itgendhb040");

                        // The goto leaves the try, so its finally runs first and settles the exit
                        // code that is returned. The early-error check and the main path are
                        // skipped.
                        goto runEnded;
                    }

                    // A debug comparison replaces the whole run: no connection is made and its
                    // result becomes the exit code. This early exit, like the earlier ones, still runs
                    // the finally block, which can override the code after a stop signal.
                    if (debugCompare != null && debugCompare.Length > 0)
                    {
                        // ErrorOccurred is set to false. For example, a comparison returning 2
                        // ends the process with 2 unless a stop signal replaces it.
                        var compareExitCode = DataHubDebugger.Compare(owner, executionOptions, debugCompare, debugOutput);
                        workResult = new ScriptingLanguageNextStepSpecification(
                            ScriptingLanguageNextStep.Exit,
                            compareExitCode,
                            false,
                            ScriptingLanguageStatementType.None);

                        goto runEnded;
                    }

                    try
                    {
                        // The two trace-only steps are wrapped separately, so a tracing failure
                        // joins the early-error list instead of aborting start-up.
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Base application start up.",
                            "itgenapp035",
                            LoggingLevel.Debug);
                    }
                    catch (Exception e)
                    {
                        earlyErrors.Add(e);
                    }

                    try
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Register handler for unhandled exceptions.",
                            "itgenapp043",
                            LoggingLevel.Debug);
                    }
                    catch (Exception e)
                    {
                        earlyErrors.Add(e);
                    }

                    try
                    {
                        // Compatibility problems found here are collected, not thrown. They are
                        // reported with the other start-up errors and keep the run off the main
                        // path.
                        utility.CheckEarlyCompatibility(owner, executionOptions);
                    }
                    catch (Exception e)
                    {
                        earlyErrors.Add(e);
                    }

                    try
                    {
                        // The path of the running executable is stored in global user settings,
                        // except when the process is one of the two test hosts named here. A null
                        // file name passes that test-host check. The settings are saved only when
                        // the stored path differs, so repeated runs from the same place write
                        // nothing.
                        var currentExecutableFileName = BaseSystemHelper.GetExecutableFileName(owner, executionOptions);

                        if (currentExecutableFileName != "te.processhost.managed.exe" && currentExecutableFileName?.EndsWith("vstest.executionengine.x86.exe") != true)
                        {
                            var globalUserSettings = GlobalUserSettings.GetCurrent(owner, executionOptions);

                            if (globalUserSettings.LastUsedExecutableDataHubPath != currentExecutableFileName)
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    "Update last used executable location of Data Hub to '" + currentExecutableFileName + "'.",
                                    "itgenapp075",
                                    LoggingLevel.Debug);
                                globalUserSettings.LastUsedExecutableDataHubPath = currentExecutableFileName;
                                globalUserSettings.Save(owner, executionOptions);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        earlyErrors.Add(e);
                    }
                }

                // Signal early error.
                if (earlyErrors.Count == 1)
                {
                    // A single early error is passed unchanged to the boot error handler, through
                    // a console user interaction created just for this report.
                    var consoleUserInteractionEe = new ConsoleUserInteraction(owner, executionOptions);

                    UtilityBaseCore.HandleUnexpectedExceptionDuringBoot(owner, 
                        executionOptions,
                        null,
                        earlyErrors[0],
                        false, 
                        consoleUserInteractionEe);
                }
                else if (earlyErrors.Count > 0)
                {
                    // Two or more early errors are wrapped in one AggregateException. Translations
                    // are used only once resolved; otherwise null is passed and the English
                    // default text becomes the message.
                    var translator = Helpers.TranslationsIsResolved ? Helpers.Translations : null;

                    string translation =
                        DataUtility.GetTranslationWithDefault(
                            owner,
                            executionOptions,
                            translator,
                            "fenladex_errors_during_start_up", "Several errors occurred during start up.");

                    var consoleUserInteractionEe = new ConsoleUserInteraction(owner, executionOptions);

                    UtilityBaseCore.HandleUnexpectedExceptionDuringBoot(owner, 
                        executionOptions,
                        null,
                        new AggregateException(translation, earlyErrors),
                        false,
                        consoleUserInteractionEe);
                }
                else
                {
                    // Track what occurs during the establishments and executions.

                    try
                    {
                        // The connection manager's status changes and DBMS output are routed to
                        // this engine's handlers before any connection is made. A failed
                        // subscription is logged at debug level, and the run continues without
                        // that handler.
                        DataContext.Current.GetConnectionManager(owner, executionOptions).StatusChange += DataContextProvider_StatusChange;
                    }
                    catch (Exception e)
                    {
                        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false, null, true, null, LoggingLevel.Debug);
                    }

                    try
                    {
                        DataContext.Current.GetConnectionManager(owner, executionOptions).DbmsOutputWritten += DbmsOutputWritten;
                    }
                    catch (Exception e)
                    {
                        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false, null, true, null, LoggingLevel.Debug);
                    }

                    // Generic initialization.

                    utility.OpenAutoDiscoveryDialogWhenNecessary(owner, executionOptions);
                    
                    // Auto-discovery and the delayed log-on hook are set up before the credentials
                    // and the connection are handled.
                    ConfigureDelayedLogOnEvent(owner, executionOptions);

                    #region Auto log on.

                    if (databaseCredentials.Any())
                    {
                        // Each credentials entry gives one trace line with only its alias and
                        // log-on code.
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Credentials container contains command-line provided credentials:",
                            "itgenapp076",
                            LoggingLevel.Debug);

                        foreach (var credentialsEntry in databaseCredentials)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "Alias " +
                                credentialsEntry.Key + ": log on code " +
                                credentialsEntry.Value.UserLogOnCode +
                                ".",
                                "itgendhb239",
                                LoggingLevel.Debug);
                        }
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "There are no provided log on code or password included in the credentials container. The data container definition in settings.xml must be self-sufficient.",
                            "itgendhb240",
                            LoggingLevel.Debug);
                    }

                    #endregion

                    // In headless mode the connection name must come from the arguments. An empty
                    // name ends the run through the outer catch with exit code 5. Interactive runs
                    // complete the user's e-mail address and personal details instead.
                    if (GenericUIHelper.UserInteraction.HeadlessUserInterface)
                    {
                        if (string.IsNullOrEmpty(connectionName))
                        {
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgendhb003",
                                DataContext.Current.Translations.fenladex_no_connection_name_provided,
                                DataContext.Current.Translations.fenladex_please_specify_connection_name);
                        }
                    }
                    else
                    {
                        utility.CompleteEmailAddress(owner, executionOptions);
                        utility.CompletePersonalInformation(owner, executionOptions);
                    }

                    if (!string.IsNullOrEmpty(statementsFile))
                    {
                        GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null, DataContext.Current.Translations.fenladex_sql_script_file + DataContext.Current.Translations.fenladex_colon_as_separator + " " + statementsFile, null, null, MessageType.Information, "itgendhb023");
                    }

                    // The log file line always appears, naming the file or the translated "not
                    // configured" text.
                    var sbLogFileUseInfo = new StringBuilder();
                    sbLogFileUseInfo.Append(DataContext.Current.Translations.fenladex_log_file);
                    sbLogFileUseInfo.Append(DataContext.Current.Translations.fenladex_colon_as_separator);
                    sbLogFileUseInfo.Append(" ");

                    if (!string.IsNullOrEmpty(logFile))
                    {
                        sbLogFileUseInfo.Append(logFile);
                    }
                    else
                    {
                        sbLogFileUseInfo.Append(DataContext.Current.Translations.fenladex_not_configured);
                    }

                    var logFileUseInfo = sbLogFileUseInfo.ToString();

                    if (!string.IsNullOrEmpty(logFileUseInfo))
                    {
                        GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null, logFileUseInfo, null, null, MessageType.Information, "itgendhb029");
                    }

                    // License lines appear only when license information exists. The licensee,
                    // licensor and dealer lines are also left out when their name is empty.
                    var licenseInfo = Basics.LicenseUtility.GetLicenseInfo(owner, executionOptions);

                    if (licenseInfo != null)
                    {
                        GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                                        DataContext.Current.Translations.fenladex_license_contract_code +
                                        DataContext.Current.Translations.fenladex_colon_as_separator + " " +
                                        licenseInfo.LicenseContractCode,
                                        null, null, MessageType.Information, "itgendhb066");

                        GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                            DataContext.Current.Translations.fenladex_license_type + DataContext.Current.Translations.fenladex_colon_as_separator + " " +
                            Basics.LicenseUtility.GetTypeName(owner, executionOptions),
                            null, null, MessageType.Information, "itgendhb080");

                        GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                            DataContext.Current.Translations.fenladex_license_key_id +
                            DataContext.Current.Translations.fenladex_colon_as_separator + " " + licenseInfo.Id,
                            null, null, MessageType.Information, "itgendhb076");

                        var licensee = licenseInfo?.Licensee.Name;

                        if (!string.IsNullOrEmpty(licensee))
                        {
                            GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                                            DataContext.Current.Translations.fenladex_licensee + DataContext.Current.Translations.fenladex_colon_as_separator + " " +
                                            licensee,
                                            null, null, MessageType.Information, "itgendhb067");
                        }

                        var licensor = licenseInfo?.Licensor.Name;

                        if (!string.IsNullOrEmpty(licensor))
                        {
                            GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                                            DataContext.Current.Translations.fenladex_licensor + DataContext.Current.Translations.fenladex_colon_as_separator + " " +
                                            licensor,
                                            null, null, MessageType.Information, "itgendhb070");
                        }

                        var dealer = licenseInfo?.Dealer;

                        if (!string.IsNullOrEmpty(dealer?.Name))
                        {
                            GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                                            DataContext.Current.Translations.fenladex_dealer + DataContext.Current.Translations.fenladex_colon_as_separator + " " +
                                            dealer.Name,
                                            null, null, MessageType.Information, "itgendhb069");
                        }
                    }

                    // Environment, session and configuration-file details follow, one message each
                    // with its own message ID.
                    GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                                       DataContext.Current.Translations.fenladex_os_log_on_code +
                                       DataContext.Current.Translations.fenladex_colon_as_separator + " " + Environment.UserName,
                                       null, null, MessageType.Information, "itgendhb033");

                    GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                        DataContext.Current.Translations.fenladex_machine + DataContext.Current.Translations.fenladex_colon_as_separator + " " +
                                       Environment.MachineName,
                                       null, null, MessageType.Information, "itgendhb034");

                    GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                                       DataContext.Current.Translations.fenladex_dotnet_version +
                                       DataContext.Current.Translations.fenladex_colon_as_separator + " " + RuntimeInformation.FrameworkDescription,
                                       null, null, MessageType.Information, "itgendhb279");

                    GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                                       DataContext.Current.Translations.fenladex_draretro + DataContext.Current.Translations.fenladex_colon_as_separator + " " +
                                       Basics.DraretroUtility.GetDraretro(owner, executionOptions),
                                       null, null, MessageType.Information, "itgendhb276");

                    GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                                       DataContext.Current.Translations.fenladex_session_id + DataContext.Current.Translations.fenladex_colon_as_separator + " " + DataContext.Current.GetConnectionManager(owner, executionOptions).SessionId,
                                       null, null, MessageType.Information, "itgendhb275");

                    GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                        DataContext.Current.Translations.fenladex_current_directory +
                        DataContext.Current.Translations.fenladex_colon_as_separator + " " + Environment.CurrentDirectory,
                        null, null, MessageType.Information, "itgendhb035");

                    GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                        DataContext.Current.Translations.fenladex_product_installation_configuration_file +
                        DataContext.Current.Translations.fenladex_colon_as_separator + " " +
                        FileLocations.GetProductInstallationUserSettingsFile(owner, executionOptions),
                        null, null, MessageType.Information, "itgendhb073");

                    GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                        DataContext.Current.Translations.fenladex_product_configuration_file +
                        DataContext.Current.Translations.fenladex_colon_as_separator + " " +
                        FileLocations.GetProductUserSettingsFile(owner, executionOptions),
                        null, null, MessageType.Information, "itgendhb074");

                    GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                        DataContext.Current.Translations.fenladex_global_configuration_file +
                        DataContext.Current.Translations.fenladex_colon_as_separator + " " + FileBasicUtility.GetGlobalUserSettingsFile(owner, executionOptions),
                        null, null, MessageType.Information, "itgendhb075");

                    // Name, gender, e-mail address and phone number are read from global user
                    // settings fetched here, after the interactive completion steps above.
                    var currentGlobalUserSettings = GlobalUserSettings.GetCurrent(owner, executionOptions);
                    
                    GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                                       $"{DataContext.Current.Translations.fenladex_user_name}{DataContext.Current.Translations.fenladex_colon_as_separator} {currentGlobalUserSettings.PersonFirstName} {currentGlobalUserSettings.PersonLastName} ({currentGlobalUserSettings.PersonGender})",
                                       null, null, MessageType.Information, "itgendhb227");

                    GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                                       DataContext.Current.Translations.fenladex_user_email_address +
                                       DataContext.Current.Translations.fenladex_colon_as_separator + " " + currentGlobalUserSettings.PersonEmailAddress,
                                       null, null, MessageType.Information, "itgendhb228");

                    GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                                       DataContext.Current.Translations.fenladex_user_phone_number + DataContext.Current.Translations.fenladex_colon_as_separator + " " + currentGlobalUserSettings.PersonPhoneWorkNumber,
                                       null, null, MessageType.Information, "itgendhb229");

                    if (!GenericUIHelper.UserInteraction.HeadlessUserInterface)
                    {
                        // Interactive runs always show the log-on dialog. When it returns true,
                        // the connection name becomes the connection manager's full database name.
                        // When it returns false, the name becomes null, and the database line
                        // below is then left out.
                        if (utility.ShowLogOnDialog(owner, executionOptions, connectionName, databaseCredentials, "fenladex_connect"))
                        {
                            connectionName = DataContext.Current.GetConnectionManager(owner, executionOptions).GetDatabaseFullName(owner, executionOptions);
                        }
                        else
                        {
                            connectionName = null;
                        }
                    }

                    if (!string.IsNullOrEmpty(connectionName))
                    {
                        GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null, DataContext.Current.Translations.fenladex_database + DataContext.Current.Translations.fenladex_colon_as_separator + " " + connectionName, null, null, MessageType.Information, "itgendhb030");
                    }

                    // A blank line separates the start-up report from what follows, unless output
                    // is silent.
                    if (!ConsoleUtility.GetIsSilent())
                    {
                        ConsoleUtility.Print(owner, executionOptions, string.Empty, false, true, null, null, false);
                    }

                    // Interactive runs get a help hint followed by a blank line that is printed
                    // without the silent check. Headless runs only announce that connecting
                    // starts.
                    if (!GenericUIHelper.UserInteraction.HeadlessUserInterface)
                    {
                        GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                                            DataContext.Current.Translations.fenladex_data_hub_get_help_local_help,
                                            null, null, MessageType.Information, "itgendhb071");
                        ConsoleUtility.Print(owner, executionOptions, string.Empty, false, true, null, null, false);
                    }
                    else
                    {
                        GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null,
                                            DataContext.Current.Translations.fenladex_connecting,
                                            null, null, MessageType.Information, "itgendhb203");
                    }
                        
                    #region Establish connections in silence.

                    // Start time of the log-on. Only headless runs report the elapsed UTC time,
                    // through LogOnHelper.
                    var stopWatchConnect = DateTime.UtcNow;

                    // A failed connection becomes a validation error naming the connection, so the
                    // run ends through the outer catch with exit code 5.
                    bool connectSucceeded = utility.CheckConnection(owner, executionOptions, false, true, connectionName, databaseCredentials);

                    if (!connectSucceeded)
                    {
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgendhb005",
                            DataContext.Current.Translations.fenladex_dhb005_user_message_par1.FormatSafe(connectionName),
                            DataContext.Current.Translations.fenladex_dhb005_hint);
                    }

                    if (GenericUIHelper.UserInteraction.HeadlessUserInterface)
                    {
                        LogOnHelper.ReportLogOnResult(owner, executionOptions, DataContext.Current.GetConnectionManager(owner, executionOptions), DateTime.UtcNow - stopWatchConnect);
                    }

                    #endregion

                    // Necessary for the auto-completion remote database dictionary.
                    utility.SaveApplicationSettings(owner, executionOptions, false);

                    // Both callbacks do nothing. ProcessStatements receives them as its progress
                    // and file-enumeration hooks.
                    Action<GlobalState, ExecutionOptions, long> callBackNotifyProgress = (ownerIn, executionOptionsIn, indexIn) =>
                    {
                    };

                    Action<GlobalState, ExecutionOptions, IProgressNotifier, string, ParameterList, bool, bool, bool, bool> fileEnumeratingCallback = (owner2, executionOptions2, notifier, statement, bindVariables, showResultsInGrid, showStatistics, memorizeStatisticsInSqlHistory, allowPaging) =>
                    {
                    };

                    // Reading of the statements can be delayed to get the connection time out of the way.
                    IEnumerable<string> statements;

                    // Command-line statements win over a file. Having both was rejected earlier,
                    // and the one exception to that, a parsing interrupt, has already jumped to
                    // runEnded. With neither, statements stays null, which only interactive mode
                    // accepts.
                    if (statementsFromCommandline.Count > 0)
                    {
                        statements = statementsFromCommandline;
                    }
                    else if (!string.IsNullOrEmpty(statementsFile))
                    {
                        statements = ReadStatementsFromFile(owner, executionOptions, statementsFile);
                    }
                    else
                    {
                        statements = null;
                    }

                    if (statements == null && GenericUIHelper.UserInteraction.HeadlessUserInterface)
                    {
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgendhb004",
                            DataContext.Current.Translations.fenladex_no_sql_file_provided_headless_mode,
                            DataContext.Current.Translations.fenladex_specify_name_sql_file);
                    }

                    // Initialize counters.
                    UserSettings.NumberOfErrorsIgnored = 0;
                    // All four statistics counters in UserSettings start at zero, so the numbers
                    // count only this run's statements.
                    UserSettings.NumberOfErrorsDefaulted = 0;
                    UserSettings.NumberOfErrorsContinue = 0;
                    UserSettings.NumberOfStatementsExecuted = 0;

                    // Start as a separate session so everything can be kept clean.
                    var executionOptionsProcessingStatements = executionOptions.Clone(owner, executionOptions, nameof(Run));

                    // Statement processing needs the sparse-array pool of the cloned options.
                    // Without it the run stops with a system exception, which the outer catch
                    // turns into exit code 5.
                    var sparseArrayPool = executionOptionsProcessingStatements.GetSparseArrayObjectPool() ?? throw new DraritixSystemException(
                        owner,
                        executionOptionsProcessingStatements,
                        "itgendhb305",
                        "Missing pool of sparse arrays.");

                    // With a debug option, a debugger is started and attached to the cloned
                    // options. Its title carries the assembly's major.minor version, or nothing
                    // when no version is available.
                    if (debugOption != null && debugOption.Length > 0)
                    {
                        debugger = DataHubDebugger.Start(owner, 
                            executionOptions, debugOption, debugOutput,
                            "Draritix Data Hub " + (typeof(QueryEngine).Assembly.GetName().Version?.ToString(2) ?? string.Empty),
                            debugJournalPath,
                            debugPostMortemPath);
                        debugger.Attach(executionOptionsProcessingStatements);
                    }

                    // Holds the exception from ProcessStatements so the debugger can be ended with
                    // it. It stays null on success.
                    Exception escalatingException = null;

                    try
                    {
                        // ProcessStatements sets workResult through its out parameter. A failure
                        // is rethrown unchanged to the outer catch, which gives exit code 5. The
                        // finally ends the debugger on both paths, and the null-conditional call
                        // covers runs without a debug option.
                        ProcessStatements(owner, executionOptionsProcessingStatements, sparseArrayPool, callBackNotifyProgress, fileEnumeratingCallback, statements, statementsFile, out workResult);
                    }
                    catch (Exception e)
                    {
                        escalatingException = e;
                        throw;
                    }
                    finally
                    {
                        debugger?.End(escalatingException);
                    }

                    // Report we finished, do not rely on hints/tips service.

                    if (!GenericUIHelper.UserInteraction.HeadlessUserInterface && !ConsoleSignalHandler.StopRequested)
                    {
                        // The closing message depends on ErrorOccurred (null, false or true) and
                        // ExitCode (none, zero or other), giving nine message IDs. It is an error
                        // message when the exit code is non-zero or ErrorOccurred is true. For
                        // example, ErrorOccurred false with exit code 0 gives itgendhb181 as
                        // information.
                        string messageId;
                        MessageType messageType;
                        string messageText;

                        if (workResult.ErrorOccurred == null)
                        {
                            if (!workResult.ExitCode.HasValue)
                            {
                                messageId = "itgendhb013";
                                messageType = MessageType.Information;
                            }
                            else if (workResult.ExitCode == 0)
                            {
                                messageId = "itgendhb178";
                                messageType = MessageType.Information;
                            }
                            else
                            {
                                messageId = "itgendhb179";
                                messageType = MessageType.Error;
                            }
                        }
                        else
                        {
                            if (workResult.ErrorOccurred == false)
                            {
                                if (!workResult.ExitCode.HasValue)
                                {
                                    messageId = "itgendhb180";
                                    messageType = MessageType.Information;
                                }
                                else if (workResult.ExitCode == 0)
                                {
                                    messageId = "itgendhb181";
                                    messageType = MessageType.Information;
                                }
                                else
                                {
                                    messageId = "itgendhb182";
                                    messageType = MessageType.Error;
                                }
                            }
                            else
                            {
                                if (!workResult.ExitCode.HasValue)
                                {
                                    messageId = "itgendhb183";
                                    messageType = MessageType.Error;
                                }
                                else if (workResult.ExitCode == 0)
                                {
                                    messageId = "itgendhb184";
                                    messageType = MessageType.Error;
                                }
                                else
                                {
                                    messageId = "itgendhb185";
                                    messageType = MessageType.Error;
                                }
                            }
                        }

                        // The name await is allowed as a variable here because the method is not
                        // async. A non-zero exit code waits for Enter after the message; a null or
                        // zero code does not wait.
                        bool await;

                        if (workResult.ExitCode != null && workResult.ExitCode != 0)
                        {
                            await = true;
                            messageText = DataContext.Current.Translations.fenladex_processing_finished_error_enter2exit_dot;
                        }
                        else
                        {
                            await = false;
                            messageText = DataContext.Current.Translations.fenladex_processing_finished_dot;
                        }

                        GenericUIHelper.ReportMessage(owner, executionOptions, null, messageText, null, null, messageType, messageId);

                        if (await)
                        {
                            Console.ReadLine();
                        }
                    }

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Save translations and end program.",
                        "itgendhb241",
                        LoggingLevel.Debug);
                }

                // Any next step other than Exit is normalized to Exit, and an empty exit code
                // becomes 0. For example, a run that ended on a continuing step with no code exits
                // with 0. Early-error runs already hold Exit with 6 and stay unchanged.
                if (workResult.ScriptingLanguageNextStep != ScriptingLanguageNextStep.Exit)
                {
                    workResult.ScriptingLanguageNextStep = ScriptingLanguageNextStep.Exit;
                    workResult.ExitCode = workResult.ExitCode ?? 0;
                }
            }
            catch (Exception e)
            {
                // Every exception from the main try ends here, including validation errors raised
                // on purpose. Those are not echoed to standard error, but every one is traced and
                // handed to the boot error handler, and gives exit code 5.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Exception during boot: {e}.",
                    "itgendhb242",
                    LoggingLevel.Error);

                if (!ConsoleUtility.GetIsUserValidationError(e))
                {
                    Console.Error.WriteLine($"Exception during boot: {e}.");
                }

                var consoleUserInteraction = new ConsoleUserInteraction(owner, executionOptions);

                UtilityBaseCore.HandleUnexpectedExceptionDuringBoot(
                    owner,
                    executionOptions,
                    null,
                    e,
                    false,
                    consoleUserInteraction);

                workResult.ScriptingLanguageNextStep = ScriptingLanguageNextStep.Exit;
                workResult.ExitCode = 5;
            }
            finally
            {
                // This finally runs after every path through the main try, including the goto
                // jumps to runEnded. An empty exit code becomes 6.
                exitCode = workResult.ExitCode ?? 6;

                // A stop request arrived from outside: never report more progress than the run had made. Should the
                // cancellation have failed to take effect somewhere deep (a parallel branch, a blocked thread), the
                // exit code settles at the constant of the stop.
                if (ConsoleSignalHandler.StopRequested)
                {
                    // For example, if the run settled on 0 but a stop was requested without a
                    // specific code, 143 is reported instead and written back to workResult.
                    int requestedExitCode = ConsoleSignalHandler.ExitCodeRequested ?? 143;

                    if (exitCode != requestedExitCode)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"The run was stopped by a signal; report exit code {requestedExitCode:N0} instead of the {exitCode:N0} the run had settled on.",
                            "itgendhb292",
                            LoggingLevel.Warning,
                            parameter1: requestedExitCode);

                        exitCode = requestedExitCode;
                        workResult.ExitCode = requestedExitCode;
                    }
                }

                // Exit code 0 is traced at debug level and any other code at error level. The last
                // trace before returning uses the same rule.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Report exit code {exitCode}.",
                    "itgendhb243",
                    exitCode == 0 ? LoggingLevel.Debug : LoggingLevel.Error);

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Report itgendhb041 message.",
                    "itgendhb244",
                    LoggingLevel.Debug);

                // The exit message is skipped when no user interaction is set. Codes 0 through 7
                // each have their own message ID; any other code, such as 143 after a stop, shares
                // itgendhb224.
                if (GenericUIHelper.UserInteraction != null)
                {
                    GenericUIHelper.UserInteraction.ReportMessage(
                        owner,
                        executionOptions,
                        null,
                        DataContext.Current.Translations.fenladex_exit_prg_code_par1.FormatSafe(exitCode),
                        null,
                        null,
                        MessageType.Information,
                        exitCode switch
                        {
                            00 => "itgendhb041",
                            01 => "itgendhb217",
                            07 => "itgendhb218",
                            05 => "itgendhb219",
                            02 => "itgendhb220",
                            04 => "itgendhb222",
                            03 => "itgendhb223",
                            06 => "itgendhb221",
                            _ => "itgendhb224"
                        });
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Report itgendhb068 message.",
                    "itgendhb245",
                    LoggingLevel.Debug);

                if (GenericUIHelper.UserInteraction != null)
                {
                    // The end time is reported in UTC, after the exit code.
                    GenericUIHelper.UserInteraction.ReportMessage(
                        owner,
                        executionOptions,
                        null,
                        DataContext.Current.Translations.fenladex_ended_time_par1.FormatSafe(DateTime.UtcNow),
                        null,
                        null,
                        MessageType.Information,
                        "itgendhb068");
                }

                // logStreamWriter is a field. Only when it is set does the finally append an I/O
                // summary and a message count, detach the log handler and close the writer.
                if (logStreamWriter != null)
                {
                    var consoleUserInteraction = GenericUIHelper.UserInteraction as IConsoleUserInteraction;

                    if (consoleUserInteraction != null)
                    {
                        try
                        {
                            // The network and disk lines are always written, and the escape
                            // warning only when the summary has one. If the summary fails, the
                            // failure is traced at debug level and the log is still closed.
                            var summary = DataContext.Current.GetConnectionManager(owner, executionOptions).GetSessionIOSummary(owner, executionOptions);

                            // Always: a log file is evidence, and the state of the evidence is evidence in itself.
                            consoleUserInteraction.OnLogMessage(new LogMessageEventArgs(owner, executionOptions, "itgendhb309",
                                MessageType.Information, summary.NetworkLine));

                            consoleUserInteraction.OnLogMessage(new LogMessageEventArgs(owner, executionOptions, "itgendhb310",
                                MessageType.Information, summary.DiskLine));

                            if (summary.EscapeWarning != null)
                            {
                                consoleUserInteraction.OnLogMessage(new LogMessageEventArgs(owner, executionOptions, "itgendhb311",
                                    MessageType.Warning, summary.EscapeWarning));
                            }
                        }
                        catch (Exception e)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "Could not state the I/O of the run in the log file: " + e.Message,
                                "itgendhb312",
                                LoggingLevel.Debug);
                        }
                    }

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Register in log file as itgendhb037 that {logMessageCount:N0} messages have been logged.",
                        "itgendhb247",
                        LoggingLevel.Debug,
                        null,
                        null,
                        null,
                        logMessageCount);

                    if (consoleUserInteraction != null)
                    {
                        // The count in this text is taken before this message itself is logged.
                        consoleUserInteraction.OnLogMessage(new LogMessageEventArgs(owner, executionOptions, "itgendhb037", MessageType.Information, $"Logged {logMessageCount:N0} messages."));
                    }

                    if (consoleUserInteraction != null)
                    {
                        // The handler is detached before Flush and Close, so messages raised after
                        // this point no longer reach SendMessageToLogFile.
                        consoleUserInteraction.LogMessage -= SendMessageToLogFile;
                    }

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Flush and close log file.",
                        "itgendhb248",
                        LoggingLevel.Debug);

                    logStreamWriter.Flush();
                    logStreamWriter.Close();

                    // A log with zero counted messages is treated as failed logging. The exception
                    // is thrown inside the finally, so it leaves Run without a return value, and
                    // the code after runEnded does not run.
                    if (logMessageCount == 0)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgendhb046", "Logging messages did not work correctly.");
                    }

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "All logging messages have been handled correctly.",
                        "itgendhb249",
                        LoggingLevel.Debug);
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "There is no log stream writer configured, so nothing to close.",
                        "itgendhb250",
                        LoggingLevel.Debug);
                }
            }

            // Reached after the finally on normal completion and after the goto jumps. The stop
            // completion is reported only when a stop signal arrived.
            runEnded:
            if (ConsoleSignalHandler.StopRequested)
            {
                ConsoleSignalHandler.ReportStopCompleted(owner, executionOptions);
            }

            try
            {
                // Tracing the running threads is best effort. A failure is logged as a warning
                // with exception-handling tags and leaves the exit code unchanged.
                TraceUtility.WriteRunningThreads(owner, executionOptions);
            }
            catch (Exception e)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Recording the running threads failed with: {e}. The run keeps the exit code it had settled on.",
                    "itgendhb294",
                    LoggingLevel.Warning,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.ExceptionHandlingTags);
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Finish application with exit code {exitCode}.",
                "itgendhb251",
                exitCode == 0 ? LoggingLevel.Debug : LoggingLevel.Error);

            // The value returned is the exitCode settled in the finally, including any stop-signal
            // override.
            return exitCode;
        }
    }
}
