/*
 * Turns the program's command-line arguments into settings for a query run: credentials, database
 * and script paths, logging, scripting variables, provider attributes, statements and result-table
 * limits. A small mode switch lets an option such as the variables, attributes or statement option
 * claim the arguments that follow it. Results go back through the ref parameters, the credentials
 * container, the statement list and fields shared with the rest of this partial class. Faulty
 * input raises a validation exception. Help requests and unknown options instead print the usage
 * and fill in the exit specification, and the loop still goes on to the remaining arguments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using App.Explain;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;

namespace Draritix.Producer.Data.Hub
{
    /// <summary>
    /// Engine for the query execution.
    /// </summary>
    internal partial class QueryEngine
    {
        /// <summary>
        /// Walks the arguments once, from left to right, so later options overwrite earlier ones. A
        /// caller must read leaveMain and exitSpecification afterwards, because help and unknown
        /// options do not stop the loop. The ref outputs are reset first, so whatever values the
        /// caller passed in for those flags are ignored.
        /// </summary>
        private void ParseArguments(GlobalState owner, ExecutionOptions executionOptions, string[] arguments, ScriptingLanguageNextStepSpecification exitSpecification, ref bool leaveMain, Utility? utility, ref string? databaseFullName, ref string? sqlFileName, ref string? logFileNamePath, ref bool headlessUserInterfaceRequested, ref bool prefixOutputWithTimestamp, CredentialsContainer credentialsContainer, List<string> commandLineStatements)
        {
            string? aiHint = null;
            // Splits an option such as "/d:C:\data.db" into name "d" (group 1, up to the first
            // colon) and value "C:\data.db" (group 3, the rest, colons included). The match is not
            // anchored, and Singleline lets the value span line breaks. Without a colon, group 3
            // is empty rather than null.
            var regexArg = new Regex("/([^:]+)(\\:(.+)|)", RegexOptions.Singleline);
            // Matches "name=value" for scripting variables. The name stops at the first '=', so
            // "a=b=c" gives name "a" and value "b=c". The value needs at least one character, so
            // "x=" does not match.
            var regexVar = new Regex("([^=]+)\\=(.+)");
            // Uses the same pattern as the variable regex, applied to provider attributes, so the
            // same splitting rules hold for "Server@src=host".
            var regexAttr = new Regex("([^=]+)\\=(.+)");

            // Both flags are reset even when arguments is null, so a caller always gets these
            // defaults back unless an option changes them.
            headlessUserInterfaceRequested = false;
            prefixOutputWithTimestamp = true;
            // Read only when the log file option is handled, so the log overwrite option must come
            // before the log file option on the command line to take effect.
            var cleanLogFileNamePath = false;
            // Set only by the interactive option. At the end it blocks the inference of headless
            // mode from command-line statements.
            var loggingOptionPresent = false;

            if (null != arguments)
            {
                // Default parses each argument as an option. Variable and ProviderAttribute
                // consume the "name=value" arguments that follow the variables or attributes
                // option. Statement takes exactly one following argument verbatim.
                var argumentMode = ArgumentMode.Default;

                foreach (var argument in arguments)
                {
                    // A null or empty entry in the array is rejected at once, so no later step has
                    // to handle an empty option name.
                    if (string.IsNullOrEmpty(argument))
                    {
                        throw new ValidationException(owner, executionOptions, "itgendhb001",
                            DataContext.Current.Translations.fenladex_command_line_parameter_empty,
                            DataContext.Current.Translations.fenladex_please_provide_command_line_parameter,
                            null, null, null, false);
                    }

                    // Any argument starting with '/' ends a variable or attribute list, so "/v a=1
                    // b=2 /f:x.sql" sets two variables and then parses "/f:x.sql" as an option in
                    // this same iteration.
                    if ((ArgumentMode.Variable == argumentMode || ArgumentMode.ProviderAttribute == argumentMode)
                        && argument.StartsWith("/", StringComparison.Ordinal))
                    {
                        argumentMode = ArgumentMode.Default;
                    }

                    if (ArgumentMode.Variable == argumentMode) // Process a scripting variable?
                    {
                        Match matchAttr = regexVar.Match(argument);

                        if (matchAttr.Success)
                        {
                            string attributeName = matchAttr.Groups[1].Value;
                            string attributeValue = matchAttr.Groups[2].Value;

                            // Scripting variables need a utility instance. Without one, the pair
                            // is only traced as a warning and the value is dropped.
                            if (null != utility)
                            {
                                utility.SetScriptingVariable(owner, executionOptions, attributeName, attributeValue);
                            }
                            else
                            {
                                DraritixTrace.WriteLine(owner,
                                    executionOptions,
                                    String.Concat("Can not yet set scripting variable '", attributeName, "'."), "itgendhb252", Basics.LoggingLevel.Warning);
                            }
                        }
                        else
                        {
                            // A non-matching argument ends variable mode. Execution then falls
                            // through to the default branch below in the same iteration, so the
                            // argument is parsed as an option and throws if it contains no '/'.
                            argumentMode = ArgumentMode.Default;
                        }
                    }
                    else if (ArgumentMode.ProviderAttribute == argumentMode) // Process a provider attribute?
                    {
                        Match matchAttr = regexAttr.Match(argument);

                        if (matchAttr.Success)
                        {
                            string attributeNameRaw = matchAttr.Groups[1].Value;
                            string attributeValue = matchAttr.Groups[2].Value;

                            string? dataContainerAlias;

                            // The text after the first '@' names the data container.
                            // "Server@src=host" gives attribute "Server" on alias "src".
                            if (!string.IsNullOrEmpty(attributeNameRaw) && attributeNameRaw.Contains("@"))
                            {
                                int position = attributeNameRaw.IndexOf('@');

                                dataContainerAlias = attributeNameRaw.Substring(position + 1);
                                attributeNameRaw = attributeNameRaw.Substring(0, position);
                            }
                            else
                            {
                                dataContainerAlias = null;
                            }

                            // With no '@', or nothing after it as in "Server@=x", the attribute
                            // goes to the default container alias.
                            if (String.IsNullOrEmpty(dataContainerAlias))
                            {
                                dataContainerAlias = "###DEFAULT";
                            }

                            DraritixTrace.WriteLine(owner,
                                executionOptions,
                                $"Set value for provider attribute '{attributeNameRaw}' on data container with alias '{dataContainerAlias}'.", "itgendhb253", Basics.LoggingLevel.Debug);

                            // Hands the attribute to the shared credentials container under the
                            // alias, so it can be looked up later per data container.
                            SetProviderAttribute(owner, executionOptions, credentialsContainer, dataContainerAlias, attributeNameRaw, attributeValue, "itgendhb273", "Data Hub command line.");
                        }
                        else
                        {
                            argumentMode = ArgumentMode.Default;
                        }
                    }
                    else if (ArgumentMode.Statement == argumentMode)
                    {
                        // The statement argument is stored as given, even if it starts with '/',
                        // which allows statements that look like options.
                        AddCommandLineStatement(owner, executionOptions, commandLineStatements, argument);

                        argumentMode = ArgumentMode.Default;
                        // Skips the default branch so the statement text is not parsed again as an
                        // option.
                        continue;
                    }

                    if (ArgumentMode.Default == argumentMode)
                    {
                        // Agent and no-agent options are recognised first and otherwise skipped.
                        // They are exempt from the option regex, and any hint is only written to
                        // aiHint.
                        if (!Basics.AiAgentUtility.GetIsAgentOption(argument, out aiHint) && !Basics.AiAgentUtility.GetIsNoAgentOption(argument))
                        {
                            Match matchArg = regexArg.Match(argument);

                            // Because the regex is not anchored, an argument fails here only if it
                            // contains no '/' followed by at least one non-colon character. For
                            // example, "foo" fails, while "x/y" matches with name "y".
                            if (!matchArg.Success)
                            {
                                throw new ValidationException(owner, executionOptions, "itgendhb002",
                                    StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_dhb002_user_message_par1, argument));
                            }

                            string optionNameRaw = matchArg.Groups[1].Value;
                            // Group 3 holds the value after the colon. When there is no colon it
                            // is an empty string, so the empty checks below cover a missing value.
                            string? argumentValue = matchArg.Groups[3].Value;

                            //
                            // Start of evaluation of the all options of the command line option.
                            //
                            if (DataHubDebugger.IsDebugOption(optionNameRaw))
                            {
                                // Debug, statistics, statement and results options are handled
                                // before the switch. They also skip the processed-argument trace
                                // at the end.
                                SetDebugOption(optionNameRaw, argumentValue);
                            }
                            else if (DataHubStepStatistics.IsOption(optionNameRaw))
                            {
                                // The statistics option needs a value. "/stats" alone or "/stats:
                                // " is rejected, and the value is handed to the statistics
                                // constructor.
                                if (string.IsNullOrWhiteSpace(argumentValue))
                                {
                                    throw new ValidationException(owner, executionOptions, "itgendhb307",
                                        DataContext.Current.Translations.fenladex_dhb307_msg,
                                        DataContext.Current.Translations.fenladex_dhb307_hint);
                                }

                                // Replaces any earlier statistics setting, so only the last such
                                // option counts.
                                stepStatistics = new DataHubStepStatistics(owner, executionOptions, argumentValue);
                            }
                            else if (CommandLineOption.GetStatement(owner, executionOptions).Matches(optionNameRaw))
                            {
                                // "/statement" with no value switches to Statement mode, so the
                                // next argument becomes the statement. "/statement:select 1" adds
                                // the text directly.
                                if (string.IsNullOrEmpty(argumentValue))
                                {
                                    argumentMode = ArgumentMode.Statement;
                                }
                                else
                                {
                                    AddCommandLineStatement(owner, executionOptions, commandLineStatements, argumentValue);
                                }
                            }
                            else if (CommandLineOption.GetResults(owner, executionOptions).Matches(optionNameRaw))
                            {
                                // When the conversion yields null, true is used. The value is
                                // stored in a shared field that later decides result printing.
                                printResultsRequested = DataUtility.ConvertToBoolean(owner, executionOptions, argumentValue) ?? true;

                                DraritixTrace.WriteLine(owner,
                                    executionOptions,
                                    $"Printing of the results of a statement set to {printResultsRequested} by the results option; neither the interactive option nor the statement option decides it any more.", "itgendhb301", Basics.LoggingLevel.Debug);
                            }
                            else
                            {
                                // Every case of the switch assigns this flag, as definite
                                // assignment requires, because it is read after the switch to
                                // decide whether the value may be traced.
                                bool isSecuritySensitive;

                                switch (optionNameRaw)
                                {
                                    // Help prints the usage and asks for exit code 0, but the loop
                                    // continues. A later unknown option can still change the exit
                                    // code to 1.
                                    case "help":
                                    case "?":
                                        DraritixTrace.WriteLine(owner,
                                            executionOptions,
                                            "Command line argument requested help.", "itgendhb254", Basics.LoggingLevel.Debug);

                                        Usage(owner, executionOptions);

                                        leaveMain = true;

                                        isSecuritySensitive = false;

                                        exitSpecification.ScriptingLanguageNextStep = ScriptingLanguageNextStep.Exit;
                                        exitSpecification.ExitCode = 0;
                                        break;
                                    // Without an '@' alias the logon code goes to the default
                                    // entry of the credentials container, shown by the null alias.
                                    // The value is not masked in the trace.
                                    case "u":
                                    case "user":
                                        {
                                            if (String.IsNullOrEmpty(argumentValue))
                                            {
                                                throw new ValidationException(owner, executionOptions,
                                                    "itgendhb196",
                                                    DataContext.Current.Translations.fenladex_user_logon_code_missing,
                                                    DataContext.Current.Translations.fenladex_please_provide_value);
                                            }

                                            isSecuritySensitive = false;

                                            SetUserLogOnCode(owner, executionOptions, credentialsContainer, null, argumentValue);
                                        }
                                        break;
                                    // The value is Base64 text that SecurityUtility decrypts. Only
                                    // the decrypted password reaches the credentials container,
                                    // and the value is masked in the trace.
                                    case "e":
                                    case "encryptedpassword":
                                        {
                                            if (String.IsNullOrEmpty(argumentValue))
                                            {
                                                throw new ValidationException(owner, executionOptions,
                                                    "itgendhb025",
                                                    DataContext.Current.Translations.fenladex_the_base64_encoded_value_encrypted_password_missing,
                                                    DataContext.Current.Translations.fenladex_please_provide_value);
                                            }

                                            isSecuritySensitive = true;
                                            var unencryptedValue = SecurityUtility.DecryptPasswordStrongKeyBase64(owner, executionOptions, argumentValue);

                                            SetPassword(owner, executionOptions, credentialsContainer, null, unencryptedValue);
                                        }
                                        break;

                                    // Takes the password in plain text for the default container.
                                    // It is marked security-sensitive, so only the option name is
                                    // traced.
                                    case "p":
                                    case "password":
                                        {
                                            if (String.IsNullOrEmpty(argumentValue))
                                            {
                                                throw new ValidationException(owner, executionOptions,
                                                    "itgendhb211",
                                                    DataContext.Current.Translations.fenladex_dhb211_user_message,
                                                    DataContext.Current.Translations.fenladex_please_provide_value);
                                            }

                                            isSecuritySensitive = true;

                                            SetPassword(owner, executionOptions, credentialsContainer, null, argumentValue);
                                        }
                                        break;

                                    // The database name is marked security-sensitive, so its value
                                    // never appears in the trace.
                                    case "database":
                                    case "d":
                                        {
                                            isSecuritySensitive = true;
                                            databaseFullName = argumentValue;
                                        }
                                        break;

                                    // Stores the value exactly as the database option does, after
                                    // a warning. Unlike that option, its value is not masked in
                                    // the trace.
                                    case "c":
                                    case "connection":
                                        {
                                            isSecuritySensitive = false;

                                            GenericUIHelper.UserInteraction.ReportMessage(owner,
                                                executionOptions,
                                                null,
                                                "The invocation of the program uses an obsolete notation to specify the database name. Please use 'database' or 'd' instead.",
                                                null,
                                                null,
                                                MessageType.Warning,
                                                "itgendhb199");

                                            databaseFullName = argumentValue;
                                        }
                                        break;

                                    // Keeps the script path for the caller and also registers it
                                    // with SetScriptFilePath.
                                    case "f":
                                    case "file":
                                        {
                                            isSecuritySensitive = false;

                                            sqlFileName = argumentValue;
                                            SetScriptFilePath(owner, executionOptions, sqlFileName);
                                        }
                                        break;

                                    // Opens the log file at once while parsing, so options that
                                    // come later on the command line already have logging
                                    // available.
                                    case "l":
                                    case "logfile":
                                        {
                                            isSecuritySensitive = false;

                                            logFileNamePath = argumentValue;

                                            // All time tokens come from a single UTC snapshot, so
                                            // every token in one path describes the same instant.
                                            var date = DateTime.UtcNow;

                                            // Replaces strftime-like tokens in the path, padding
                                            // each to its width. For example, hour 7 becomes "07"
                                            // for "%H", and day of year 5 becomes "005" for "%j".
                                            logFileNamePath = logFileNamePath.Replace("%Y", date.Year.ToString().PadLeft(2, '0'));
                                            logFileNamePath = logFileNamePath.Replace("%j", date.DayOfYear.ToString().PadLeft(3, '0'));
                                            logFileNamePath = logFileNamePath.Replace("%m", date.Month.ToString().PadLeft(2, '0'));
                                            logFileNamePath = logFileNamePath.Replace("%d", date.Day.ToString().PadLeft(2, '0'));
                                            // "%u" is replaced by the English day name from
                                            // DayOfWeek, such as "Monday". Padding to two
                                            // characters has no effect on such names.
                                            logFileNamePath = logFileNamePath.Replace("%u", date.DayOfWeek.ToString().PadLeft(2, '0'));
                                            logFileNamePath = logFileNamePath.Replace("%H", date.Hour.ToString().PadLeft(2, '0'));
                                            logFileNamePath = logFileNamePath.Replace("%M", date.Minute.ToString().PadLeft(2, '0'));
                                            logFileNamePath = logFileNamePath.Replace("%S", date.Second.ToString().PadLeft(2, '0'));

                                            // "%D", "%U" and "%h" become the user's domain, the
                                            // user name and the machine name of the current
                                            // process.
                                            logFileNamePath = logFileNamePath.Replace("%D", Environment.UserDomainName);
                                            logFileNamePath = logFileNamePath.Replace("%U", Environment.UserName);
                                            logFileNamePath = logFileNamePath.Replace("%h", Environment.MachineName);

                                            // Log files are allowed only with a console user
                                            // interface or with no user interface set at all. Any
                                            // other interface type is rejected.
                                            if (null != GenericUIHelper.UserInteraction
                                                && !(GenericUIHelper.UserInteraction is IConsoleUserInteraction))
                                            {
                                                throw new ValidationException(owner, executionOptions, "itgendhb026",
                                                    DataContext.Current.Translations.fenladex_user_interface_no_logging_log_file);
                                            }

                                            var consoleUserInteraction = GenericUIHelper.UserInteraction as IConsoleUserInteraction;

                                            // Rejects an empty path after substitution, and passes
                                            // the raw value along for the message.
                                            if (string.IsNullOrEmpty(logFileNamePath))
                                            {
                                                throw new ValidationException(owner, executionOptions, "itgendhb232", DataContext.Current.Translations.fenladex_dhb232_msg, null, null, argumentValue);
                                            }

                                            // Deletes the old file first only when the log
                                            // overwrite option was already seen. Otherwise new
                                            // output is appended to the existing file.
                                            if (cleanLogFileNamePath)
                                            {
                                                FileBasicUtility.EnsureFileDeleted(owner, executionOptions, logFileNamePath, false);
                                            }

                                            // Records the path in a shared static, so code outside
                                            // this class can report where the log is.
                                            ErrorConstants.LogFileNamePath = logFileNamePath;

                                            // AutoFlush writes each log line to disk at once, so
                                            // the log stays complete even if the process ends
                                            // abruptly.
                                            logStreamWriter = File.AppendText(logFileNamePath);
                                            logStreamWriter.AutoFlush = true;

                                            // Without a console interface the file is opened but
                                            // nothing is attached to it. The break leaves the
                                            // switch and skips the start messages.
                                            if (null == consoleUserInteraction)
                                            {
                                                break;
                                            }

                                            // From here on, every console log message is also
                                            // passed to SendMessageToLogFile.
                                            consoleUserInteraction.LogMessage += SendMessageToLogFile;

                                            consoleUserInteraction.OnLogMessage(new LogMessageEventArgs(owner, executionOptions,
                                                "itgendhb028", MessageType.Information,
                                                StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_logging_started_par1, logFileNamePath)));

                                            // Checks that the start message reached logging, which
                                            // requires logMessageCount to be non-zero. If it is
                                            // still zero, a system exception aborts parsing.
                                            if (0 == logMessageCount)
                                            {
                                                throw new Basics.DraritixSystemException(owner, executionOptions, "itgendhb045", "Logging incorrectly initialized.");
                                            }

                                            DraritixTrace.WriteLine(owner, executionOptions, "Log itgendhb038 with version '" + ApplicationHelper.GetApplicationNameVersion(owner, executionOptions) + "'.", "itgendhb255", Basics.LoggingLevel.Debug);

                                            consoleUserInteraction.OnLogMessage(new LogMessageEventArgs(owner, executionOptions,
                                                "itgendhb038", MessageType.Information, ApplicationHelper.GetApplicationNameVersion(owner, executionOptions)!));
                                            consoleUserInteraction.OnLogMessage(new LogMessageEventArgs(owner, executionOptions,
                                                "itgendhb039", MessageType.Information, ApplicationHelper.GetApplicationCopyrightText(owner, executionOptions)!));
                                        }
                                        break;

                                    // Headless mode is the inverse of the value. "/i" or "/i:true"
                                    // keeps the interface, while a false value makes it headless,
                                    // assuming the conversion returns false for it.
                                    case "i":
                                    case "interactive":
                                        {
                                            isSecuritySensitive = false;
                                            loggingOptionPresent = true;
                                            headlessUserInterfaceRequested = !(DataUtility.ConvertToBoolean(owner, executionOptions, argumentValue) ?? true);
                                        }
                                        break;

                                    // Accepted without any effect here apart from the trace of the
                                    // processed argument.
                                    case "silent":
                                    case "quiet":
                                        {
                                            isSecuritySensitive = false;
                                        }
                                        break;

                                    // Sets the interval in seconds between progress output. The
                                    // error text says that 0 turns progress output off.
                                    case "progress":
                                        {
                                            isSecuritySensitive = false;

                                            string? progressIntervalSecondsText = argumentValue == null ? null : argumentValue.Trim();

                                            // NumberStyles.None allows digits only, after the
                                            // trim. For example, "15" gives 15, while "-1", "+5",
                                            // "1.5" and "1,000" are rejected with the option name
                                            // and value in the message.
                                            if (!int.TryParse(progressIntervalSecondsText, NumberStyles.None, CultureInfo.InvariantCulture, out int progressIntervalSeconds))
                                            {
                                                throw new ValidationException(owner, executionOptions,
                                                    "itgendhb324",
                                                    StringifyFormat.FormatSafe(
                                                        TranslationsManual.Untranslated(owner, executionOptions,
                                                            "fenladex_dhb324_msg_par2",
                                                            "The value '{1}' of the option /{0} is not a whole number of seconds of 0 or more. Use 0 to print no progress."),
                                                        optionNameRaw,
                                                        argumentValue));
                                            }

                                            progressIntervalSecondsRequested = progressIntervalSeconds;
                                        }
                                        break;

                                    // When the conversion yields null, true is used, so "/t" alone
                                    // turns timestamps on.
                                    case "t":
                                    case "timestamp":
                                        {
                                            isSecuritySensitive = false;
                                            prefixOutputWithTimestamp = DataUtility.ConvertToBoolean(owner, executionOptions, argumentValue) ?? true;
                                        }
                                        break;

                                    // The stored flag matters only for a log file option that
                                    // comes later on the command line.
                                    case "logoverwrite":
                                    case "lo":
                                        {
                                            isSecuritySensitive = false;
                                            cleanLogFileNamePath = DataUtility.ConvertToBoolean(owner, executionOptions, argumentValue) ?? true;
                                        }
                                        break;

                                    // Accepted and masked in the trace, but not used here.
                                    case "licensekey":
                                    case "lk":
                                        {
                                            isSecuritySensitive = true;
                                        }
                                        break;

                                    // Accepted but no longer used.
                                    case "acceptlicense":
                                    case "licenseinfo":
                                        {
                                            isSecuritySensitive = false;
                                        }
                                        break;

                                    case "verbose":
                                        LogVerbose = true;

                                        isSecuritySensitive = false;
                                        break;

                                    // Accepted without any effect here.
                                    case "tracetofile":
                                    case "tracefolder":
                                    case "trace":
                                        {
                                            isSecuritySensitive = false;
                                        }
                                        break;

                                    // Accepted and treated as security-sensitive, so these
                                    // personal values are never traced.
                                    case "personfirstname":
                                    case "personlastname":
                                    case "personphonework":
                                        {
                                            isSecuritySensitive = true;
                                        }
                                        break;

                                    // Switches to Variable mode, so the following "name=value"
                                    // arguments set scripting variables until an argument starting
                                    // with '/' or one without '=' appears.
                                    case "v":
                                    case "variables":
                                        {
                                            isSecuritySensitive = false;
                                            argumentMode = ArgumentMode.Variable;
                                        }
                                        break;

                                    // Switches to ProviderAttribute mode for the following
                                    // "name=value" or "name@alias=value" arguments.
                                    case "a":
                                    case "attributes":
                                        {
                                            isSecuritySensitive = false;
                                            argumentMode = ArgumentMode.ProviderAttribute;
                                        }
                                        break;

                                    // Result-table limits are parsed by ResultTableSettings, which
                                    // receives the option name for its messages, and are stored in
                                    // the shared settings object.
                                    case "maxrows":
                                        {
                                            isSecuritySensitive = false;
                                            resultTableSettings.SelectedMaxRows = ResultTableSettings.ParseMaxRows(owner, executionOptions, optionNameRaw, argumentValue);
                                        }
                                        break;

                                    case "maxbytes":
                                        {
                                            isSecuritySensitive = false;
                                            resultTableSettings.SelectedMaxBytes = ResultTableSettings.ParseMaxRows(owner, executionOptions, optionNameRaw, argumentValue);
                                        }
                                        break;

                                    case "maxcellwidth":
                                        {
                                            isSecuritySensitive = false;
                                            // Limits the parsed value to int.MaxValue before the
                                            // cast, so a larger number cannot wrap into a negative
                                            // cell width.
                                            resultTableSettings.SelectedMaxCellWidth = (int)Math.Min(int.MaxValue, ResultTableSettings.ParseMaxRows(owner, executionOptions, optionNameRaw, argumentValue));
                                        }
                                        break;

                                    case "tableformat":
                                        {
                                            isSecuritySensitive = false;
                                            // The format text is converted by ResultTableSettings,
                                            // which also reports invalid values.
                                            resultTableSettings.SelectedTableFormat = ResultTableSettings.ParseTableFormat(owner, executionOptions, argumentValue);
                                        }
                                        break;

                                    default:
                                        {
                                            // An option name containing '@' applies credentials to
                                            // one data container. For example, "/u@src:alice"
                                            // gives name "u", alias "src" and value "alice".
                                            if (!string.IsNullOrEmpty(optionNameRaw) && optionNameRaw.Contains("@"))
                                            {
                                                int position = optionNameRaw.IndexOf('@');
                                                string attributeName = optionNameRaw.Substring(0, position);
                                                string? dataContainerAlias = optionNameRaw.Substring(position + 1);

                                                DraritixTrace.WriteLine(owner,
                                                    executionOptions,
                                                    $"Argument '{optionNameRaw}' is specific to data container '{dataContainerAlias}'.", "itgendhb256", Basics.LoggingLevel.Debug);

                                                switch (attributeName)
                                                {
                                                    case "u":
                                                    case "user":
                                                        {
                                                            isSecuritySensitive = false;

                                                            if (String.IsNullOrEmpty(argumentValue))
                                                            {
                                                                throw new ValidationException(owner, executionOptions,
                                                                    "itgendhb197",
                                                                    DataContext.Current.Translations.fenladex_user_logon_code_missing,
                                                                    DataContext.Current.Translations.fenladex_please_provide_value);
                                                            }

                                                            SetUserLogOnCode(owner, executionOptions, credentialsContainer, dataContainerAlias, argumentValue);
                                                        }
                                                        break;
                                                    case "e":
                                                    case "encryptedpassword":
                                                        {
                                                            isSecuritySensitive = true;

                                                            if (String.IsNullOrEmpty(argumentValue))
                                                            {
                                                                throw new ValidationException(owner, executionOptions,
                                                                    "itgendhb198",
                                                                    DataContext.Current.Translations.fenladex_the_base64_encoded_value_encrypted_password_missing,
                                                                    DataContext.Current.Translations.fenladex_please_provide_value);
                                                            }

                                                            var unencryptedValue = SecurityUtility.DecryptPasswordStrongKeyBase64(owner, executionOptions, argumentValue);

                                                            SetPassword(owner, executionOptions, credentialsContainer, dataContainerAlias, unencryptedValue);

                                                            break;
                                                        }
                                                    case "p":
                                                    case "password":
                                                        {
                                                            isSecuritySensitive = true;

                                                            if (String.IsNullOrEmpty(argumentValue))
                                                            {
                                                                throw new ValidationException(owner, executionOptions,
                                                                    "itgendhb210",
                                                                    DataContext.Current.Translations.fenladex_dhb210_user_message,
                                                                    DataContext.Current.Translations.fenladex_please_provide_value);
                                                            }

                                                            SetPassword(owner, executionOptions, credentialsContainer, dataContainerAlias, argumentValue);

                                                            break;
                                                        }
                                                    // Only user, password and encrypted password can
                                                    // carry an alias. Any other name with '@' is
                                                    // reported, prints the usage and asks for exit code
                                                    // 1.
                                                    default:
                                                        {
                                                            DraritixTrace.WriteLine(owner,
                                                                executionOptions,
                                                                $"Unknown command line argument '{optionNameRaw}' (derived alias '{dataContainerAlias}'). Printing help.",
                                                                "itgendhb257", Basics.LoggingLevel.Warning);

                                                            GenericUIHelper.UserInteraction.ReportMessage(owner,
                                                                executionOptions,
                                                                null,
                                                                StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_unknown_cmd_line_par_par1, argument),
                                                                null,
                                                                null,
                                                                MessageType.Error,
                                                                "itgendhb022");

                                                            Usage(owner, executionOptions);

                                                            isSecuritySensitive = false;

                                                            leaveMain = true;

                                                            exitSpecification.ScriptingLanguageNextStep = ScriptingLanguageNextStep.Exit;
                                                            exitSpecification.ExitCode = 1;
                                                        }
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                // Unknown options do not throw. They report an
                                                // error, print the usage and set exit code 1, and
                                                // the remaining arguments are still parsed.
                                                DraritixTrace.WriteLine(owner,
                                                    executionOptions,
                                                    $"Unknown command line argument '{optionNameRaw}'. Printing help.",
                                                     "itgendhb258", Basics.LoggingLevel.Warning);

                                                GenericUIHelper.UserInteraction.ReportMessage(owner,
                                                    executionOptions,
                                                    null,
                                                    StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_unknown_cmd_line_par_par1, argument),
                                                    null,
                                                    null,
                                                    MessageType.Error,
                                                    "itgendhb304");

                                                Usage(owner, executionOptions);

                                                isSecuritySensitive = false;

                                                leaveMain = true;

                                                exitSpecification.ScriptingLanguageNextStep = ScriptingLanguageNextStep.Exit;
                                                exitSpecification.ExitCode = 1;
                                            }

                                            break;
                                        }
                                }

                                // This value is replaced in both branches below before it is used.
                                var undecryptedValue = argumentValue == null ? null : argumentValue.CutOutWithEllipsis(64);

                                // Sensitive values are never traced, only the option name. Other
                                // values are traced after CutOutWithEllipsis shortens them to 100
                                // characters.
                                if (isSecuritySensitive)
                                {
                                    undecryptedValue = "***";

                                    DraritixTrace.WriteLine(owner,
                                        executionOptions,
                                        $"Processed argument name '{optionNameRaw}' with security-sensitive value.", "itgendhb259", Basics.LoggingLevel.Debug);
                                }
                                else
                                {
                                    undecryptedValue = argumentValue == null ? null : argumentValue.CutOutWithEllipsis(100);

                                    DraritixTrace.WriteLine(owner,
                                        executionOptions,
                                        $"Processed argument name '{optionNameRaw}' with value '{undecryptedValue}'.", "itgendhb260", Basics.LoggingLevel.Debug);
                                }
                            }
                        }
                    }
                }

                // A statement option at the very end of the list had no following argument to
                // take, so the missing statement is reported naming the option.
                if (ArgumentMode.Statement == argumentMode)
                {
                    var option = CommandLineOption.GetStatement(owner, executionOptions);

                    throw new ValidationException(owner, executionOptions, "itgendhb298",
                        StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_hub_dhb298_msg_par1, option.Name),
                        StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_hub_dhb298_hint_par1, option.Name));
                }

                // An explicit interactive option, whatever its value, turns off this inference
                // even when statements were given.
                if (commandLineStatements.Count > 0 && !loggingOptionPresent)
                {
                    headlessUserInterfaceRequested = true;

                    // The statements were given on the command line while the interactive option did not appear at all.
                    // We can then be fairly sure the user runs a single shot and still wants to see the results.
                    printResultsAlthoughHeadless = true;

                    DraritixTrace.WriteLine(owner,
                        executionOptions,
                        $"Headless mode inferred from the {commandLineStatements.Count:N0} statements of the command line; the interactive option was not given. The results are printed all the same, unless the results option says otherwise.", "itgendhb299", Basics.LoggingLevel.Debug, null, null, null, commandLineStatements.Count);
                }
            }
        }
    }
}
