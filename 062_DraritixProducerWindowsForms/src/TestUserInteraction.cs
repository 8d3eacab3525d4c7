/*
 * Stands in for the interactive user interface during automated test runs: no dialog opens, and
 * each question or dialog is answered without a user by returning a fixed value or the caller's
 * default, by throwing, or by tracing that it was skipped. Messages and questions become lines in
 * an overview log, and failures become entries in an error log. Each log goes to a file when its
 * path property is set, and otherwise to standard output or standard error. Error entries carry a
 * UTC timestamp, a context and a control type, plus messages, short data values and stack traces
 * when built from an exception. The explicit ITestMaster members let a tester reach the same
 * logging without an owner or options.
 */
namespace Draritix.Producer.Windows.Forms {
    using System;
    using System.Text;
    using System.Windows.Input;

    using Draritix.Basics;
    using Draritix.Data;
    using Draritix.Data.OAuth;

    public class TestUserInteraction
        : ConsoleUserInteractionBase,
          ITestMaster
        {
        /// <summary>
        /// Path of the overview log file; when null or empty, overview lines go to standard output
        /// instead.
        /// </summary>
        public string ActualOverviewLogFile { get; set; }
        /// <summary>
        /// Path of the error log file; when null or empty, error entries go to standard error
        /// instead.
        /// </summary>
        public string ActualErrorLogFile { get; set; }
        /// <summary>
        /// Fallback context for error entries, used only when a call passes no context of its own;
        /// if this is also empty, "no context" is written.
        /// </summary>
        public string DeviatingContext { get; set; }

        public TestUserInteraction(
            GlobalState     owner
            , ExecutionOptions executionOptions
            ) : base(owner, executionOptions) {
            // Failures here are handed to the boot exception handler instead of being thrown from
            // the constructor.
            try {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "User interaction through automated test user interface.",
                    "itgentun002",
                    logCategory: LoggingLevel.Debug);
                }
            catch (Exception e) {
                UtilityBaseCore.HandleUnexpectedExceptionDuringBoot(owner, executionOptions, null, e, false, null);
                }
            }
        
        /// <summary>
        /// Builds the text of a question as the message type, then the code, a colon and the
        /// message. The results of AskQuestionYesNo and AskQuestionYesNoCancel start from this
        /// text.
        /// </summary>
        private string StringifyMessage(string message
            , MessageType                  messageType
            , string messageCode
            ) {
            // The capacity is only a sizing hint. Because + binds before ??, a 10-character
            // message gives 26, and a null message makes the sum null, which gives 0.
            var sb = new StringBuilder(16 + message?.Length ?? 0);
            sb.Append(messageType);
            sb.AppendSeparated(messageCode);
            sb.Append(":");
            sb.AppendSeparated(message);

            return sb.ToString();
            }

        /// <summary>
        /// Nothing is shown to the user; the message only becomes a line in the overview log.
        /// messageId, kindRequest and naturalKey are not used.
        /// </summary>
        public override void ReportMessage(
            GlobalState     owner
            , ExecutionOptions executionOptions
            , Guid?   messageId
            , string  message
            , string kindRequest
            , string naturalKey
            , MessageType           messageType = MessageType.Information
            , string                messageCode = null
            ) {
            AppendLineToOverviewLog(owner, executionOptions, new LogMessageEventArgs(owner, executionOptions, messageCode, messageType, message));
            }

        /// <summary>
        /// Handled the same way as ReportMessage: one line in the overview log, with the same
        /// unused arguments.
        /// </summary>
        public override void ReportMessageCopy(
            GlobalState     owner
            , ExecutionOptions executionOptions
            , Guid?   messageId
            , string  message
            , string kindRequest
            , string naturalKey
            , MessageType           messageType = MessageType.Information
            , string                messageCode = null
            ) {
            AppendLineToOverviewLog(owner, executionOptions, new LogMessageEventArgs(owner, executionOptions, messageCode, messageType, message));
            }

        /// <summary>
        /// Logs the question and answers it with the caller's default, so a test gets the same
        /// answer on every run.
        /// </summary>
        public override QuestionResult? AskQuestionYesNo(
            GlobalState   owner
            , ExecutionOptions   executionOptions
            , Guid?     messageId
            , string    message
            , string kindRequest
            , string naturalKey
            , MessageType             messageType = MessageType.Information
            , QuestionResult?         defaultDecision = null
            , string                  messageCode = null
            )
            {
            var fullMessage = new StringBuilder(StringifyMessage(message, messageType, messageCode));
            // The capital letter in the hint marks the default that is returned. For example, a
            // default of Yes appends "[Y/n]", while a null default passes null and adds no hint.
            fullMessage.AppendSeparated(defaultDecision == QuestionResult.No ? "[y/N]" : defaultDecision == QuestionResult.Yes ? "[Y/n]" : null);
            AppendLineToOverviewLog(owner, executionOptions, new LogMessageEventArgs(owner, executionOptions, messageCode, messageType, fullMessage.ToString()));
            return defaultDecision;
            }

        /// <summary>
        /// Works like AskQuestionYesNo, with a third choice in the hint.
        /// </summary>
        public override QuestionResult? AskQuestionYesNoCancel(
            GlobalState   owner
            , ExecutionOptions   executionOptions
            , Guid?     messageId
            , string    message
            , string kindRequest
            , string naturalKey
            , MessageType             messageType = MessageType.Information
            , QuestionResult?         defaultDecision = null
            , string                  messageCode = null
            )
            {
            var fullMessage = new StringBuilder(StringifyMessage(message, messageType, messageCode));
            // The default is marked with a capital letter, for example Cancel gives "[y/n/C]". Any
            // other value, including null, passes null as the hint.
            fullMessage.AppendSeparated(defaultDecision == QuestionResult.No ? "[y/N/c]" : defaultDecision == QuestionResult.Yes ? "[Y/n/c]" : defaultDecision == QuestionResult.Cancel ? "[y/n/C]" : null);
            AppendLineToOverviewLog(owner, executionOptions, new LogMessageEventArgs(owner, executionOptions, messageCode, messageType, fullMessage.ToString()));
            return defaultDecision;
            }

        public override void ShowSplashScreen(
            GlobalState   owner
            , ExecutionOptions   executionOptions
            , string    applicationName
            , string    copyright
            ) {
            ConsoleUtility.PrintApplicationTitle(owner, executionOptions, applicationName, copyright, ConsoleColor.White);
            OnLogMessage(new LogMessageEventArgs(owner, executionOptions, null, MessageType.Information, applicationName));
            OnLogMessage(new LogMessageEventArgs(owner, executionOptions, null, MessageType.Information, copyright));
            }
        
        /// <summary>
        /// Only traces that the window was skipped, then answers false.
        /// </summary>
        public override bool ShowStayInformedDialog(
            GlobalState   owner
            , ExecutionOptions   executionOptions
            )
            {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Skip stay informed window.",
                "itgentun003",
                logCategory: LoggingLevel.Debug);

            return false;
            }

        /// <summary>
        /// Records the exception in the error log first, then throws it again. A test therefore
        /// fails at the error instead of waiting on a dialog, and this method never returns
        /// normally.
        /// </summary>
        public override bool PresentErrorToUser(
            GlobalState      owner
            , ExecutionOptions      executionOptions
            , SqlExecutionStep sqlExecutionStep
            , ErrorDialogInformation            errorDialogInformation
            ) {
            AppendToErrorLog(owner, executionOptions, null, errorDialogInformation.ExceptionRaised);

            throw errorDialogInformation.ExceptionRaised;
            }

        /// <summary>
        /// A trace line is the only effect.
        /// </summary>
        public override void ShowDiagnosticsDialog(
            GlobalState   owner
            , ExecutionOptions   executionOptions
            ) {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "No diagnostics dialog available in test mode.",
                "itgentun004",
                logCategory: LoggingLevel.Debug);
            }

        /// <summary>
        /// A trace line is the only effect.
        /// </summary>
        public override void ShowKeychainDialog(
            GlobalState   owner
            , ExecutionOptions   executionOptions
            ) {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "No keychain dialog available in test mode.",
                "itgentun005",
                logCategory: LoggingLevel.Debug);
            }

        /// <summary>
        /// A trace line is the only effect.
        /// </summary>
        public override void ShowDataReplicatorDialog(
            GlobalState   owner
            , ExecutionOptions   executionOptions
            ) {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "No Data Replicator dialog available in test mode.",
                "itgentun006",
                logCategory: LoggingLevel.Debug);
            }

        /// <summary>
        /// A trace line is the only effect.
        /// </summary>
        public override void ShowLocalStatementsHelpDialog(
            GlobalState   owner
            , ExecutionOptions   executionOptions
            ) {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "No local help dialog available in test mode.",
                "itgentun007",
                logCategory: LoggingLevel.Debug);
            }

        /// <summary>
        /// Traces the skip and answers false.
        /// </summary>
        public override bool ShowFeedbackDialog(
            GlobalState   owner
            , ExecutionOptions   executionOptions
            )
            {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "No feedback dialog available in test mode.",
                "itgentun008",
                logCategory: LoggingLevel.Debug);

            return false;
            }

        /// <summary>
        /// Every call throws, so a run that reaches a license prompt stops. The exception's second
        /// text names the user settings file where the license key is expected.
        /// </summary>
        public override bool ShowLicenseDialog(
            GlobalState   owner
            , ExecutionOptions   executionOptions
            , string    licenseInvalidQuestionMessageCode
            , string    licenseInvalidQuestionText
            )
            {
            throw new
                DraritixSystemException(
                    owner
                    , executionOptions
                    , "itgentun001"
                    , "No license dialog available in test mode. Aborting."
                    , $"Make sure the license key is present in {ProductInstallationUserSettings.LastUsedUserSettingsFile}."
                    );
            }
        
        /// <summary>
        /// Traces the skip and answers true, although no discovery is done.
        /// </summary>
        public override bool OpenAutoDiscoveryDialog(
            GlobalState    owner
            , ExecutionOptions    executionOptions
            , bool          discoveryRequired
            , bool          askedDiscovery
            ) {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "No open discovery available in test mode.",
                "itgentun009",
                logCategory: LoggingLevel.Debug);

            return true;
            }

        /// <summary>
        /// Traces the skip and answers true, although no preferences are shown and the requested
        /// pane is ignored.
        /// </summary>
        public override bool OpenPreferencesDialog(
            GlobalState    owner
            , ExecutionOptions    executionOptions
            , PreferencePanes              pane = PreferencePanes.Default
            )
            {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "No preferences available in test mode.",
                "itgentun010",
                logCategory: LoggingLevel.Debug);

            return true;
            }

        public void ShowAdvertorialDialog( // not on ConsoleUserInteractionBase: nothing asks it
            GlobalState   owner
            , ExecutionOptions   executionOptions
            , Advertorial  advertorial
            )
            {
            // A null advertorial writes nothing. Otherwise its string form becomes one overview
            // line.
            if (advertorial != null)
                {
                AppendLineToOverviewLog(owner, executionOptions, new LogMessageEventArgs(owner, executionOptions, null, MessageType.Information, $"{advertorial}"));
                }
            }

        /// <summary>
        /// Logs the question and its current default; width, height and validationFunction are not
        /// used.
        /// </summary>
        public override bool AskQuestionString(
            GlobalState   owner
            , ExecutionOptions   executionOptions
            , Guid?      messageId
            , ref       string input
            , string    title   = null
            , int       width = 200
            , int       height = 70
            , MessageType             messageType = MessageType.Question
            , string                  messageCode = null
            , bool secureInput = false
            , Func<string, bool> validationFunction = null
            )
            {
            AppendLineToOverviewLog(owner, executionOptions, new LogMessageEventArgs(owner, executionOptions, messageCode, messageType, $"Ask {title}: default is {(secureInput ? "***" : input)}."));

            // Returning false means no answer was given. The ref input is left as the caller's
            // default, and that value appears in the log line unless the input is secure.
            return false;
            }

        /// <summary>
        /// Logs the enum question with its current value and answers false, leaving input
        /// unchanged.
        /// </summary>
        public override bool AskQuestionEnum(
            GlobalState   owner
            , ExecutionOptions   executionOptions
            , Guid?      messageId
            , ref       Enum input
            , string    title   = null
            , int       width = 200
            , int       height = 70
            , MessageType             messageType = MessageType.Question
            , string                  messageCode = null
            )
            {
            AppendLineToOverviewLog(owner, executionOptions, new LogMessageEventArgs(owner, executionOptions, messageCode, messageType, $"Ask enum {title}: default is {input}."));

            return false;
            }
        
        /// <summary>
        /// Traces the skip and answers false. credentialsContainer and functionCode are not read.
        /// </summary>
        public override bool ShowLogOnDialog(
            GlobalState   owner
            , ExecutionOptions   executionOptions
            , string    databaseFullName
            , CredentialsContainer credentialsContainer
            , string    functionCode   = "fenladex_connect"
            )
            {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "No log on dialog available in test mode.",
                "itgentun011",
                logCategory: LoggingLevel.Debug);

            return false;
            }

        /// <summary>
        /// Builds a text error entry and passes it to ActualAppendToErrorLog. The header holds a
        /// UTC timestamp, the context and the control type name, which is empty when controlType is
        /// null.
        /// </summary>
        public void AppendToErrorLog(
            GlobalState      owner
            , ExecutionOptions      executionOptions
            , Type  controlType
            , string text
            , string    context = null
            ) {
            var controlTypeName = controlType?.ToString();

            // Chooses the context in order: the argument, then DeviatingContext, then "no
            // context".
            if (string.IsNullOrEmpty(context)) {
                if (!string.IsNullOrEmpty(DeviatingContext)) {
                    context = DeviatingContext;
                    }
                else {
                    context = "no context";
                    }
                }

            // The entry ends with three newlines, so entries that follow each other in the file
            // stay separated even though ActualAppendToErrorLog adds none.
            string fullErrorMessage =
                StringifyFormat.FormatSafe("*** ERROR MESSAGE AT {0} - {1} - {2} ***\n{3}\n\n\n",
                                    DateTime.UtcNow,
                                    context,
                                    controlTypeName,
                                    text
                );

            ActualAppendToErrorLog(owner, executionOptions, new LogMessageEventArgs(owner, executionOptions, null, MessageType.Error, fullErrorMessage));
            }

        /// <summary>
        /// Builds an error entry from an exception. The entry has the header, the gathered
        /// messages, the data entries and the stack traces. A null ex leaves those three parts
        /// empty.
        /// </summary>
        public void AppendToErrorLog(
            GlobalState      owner
            , ExecutionOptions      executionOptions
            , Type  controlType
            , Exception ex
            , string    context = null
            ) {
            var messages      = ex?.GetAllMessages(
                owner
                , executionOptions
                , false
                , null
                , true
                , true
                , true
                , true
                );
            var allData       =
                ex?.GetAllDataAsDictionary(
                    owner
                    , executionOptions
                    );

            // The data block is built even when it stays empty, so the format below always gets a
            // string.
            var allDataString = new StringBuilder(2048);

            if (allData != null)
                {
                foreach (var kvp in allData)
                    {
                    var value = kvp.Value;
                    // Long values are dropped to keep the entry readable. A value of 160
                    // characters is kept and one of 161 is skipped, while a null value is kept and
                    // printed as "key = ".
                    if ((value == null) ||
                        value.ToString().Length <= 160)
                        {
                        allDataString.AppendLine($"{kvp.Key} = {value}");
                        }
                    }
                }

            var allDataStringAsString = allDataString.ToString();

            var stackTraces    = ex?.GetAllStackTraces(owner, executionOptions, true, true);
            var controlTypeName = controlType?.ToString();

            // Same context fallback as the text overload: the argument, then DeviatingContext,
            // then "no context".
            if (string.IsNullOrEmpty(context)) {
                if (!string.IsNullOrEmpty(DeviatingContext)) {
                    context = DeviatingContext;
                    }
                else {
                    context = "no context";
                    }
                }

            string fullErrorMessage =
                StringifyFormat.FormatSafe("*** ERROR MESSAGE AT {0} - {1} - {2} ***\n{3}\n\n{4}\n\n{5}\n\n\n",
                                    DateTime.UtcNow,
                                    context,
                                    controlTypeName,
                                    messages,
                                    allDataStringAsString,
                                    stackTraces
                                    );

            ActualAppendToErrorLog(owner, executionOptions, new LogMessageEventArgs(owner, executionOptions, null, MessageType.Error, fullErrorMessage));
            }

        /// <summary>
        /// Writes the text as given, with no newline added, when writing to the file. On the
        /// console WriteLine ends it with one.
        /// </summary>
        public void AppendToOverviewLog(
            GlobalState      owner
            , ExecutionOptions      executionOptions
            , string text
            ) {
            if (!string.IsNullOrEmpty(ActualOverviewLogFile)) {
                FileBasicUtility.AppendAllTextToFile(owner, executionOptions, ActualOverviewLogFile, text, false);
                }
            else {
                Console.Out.WriteLine(text);
                }
            }

        /// <summary>
        /// Writes one overview line, traces it at debug level and passes the same args to
        /// OnLogMessage. A null args gives null text, which still writes a newline.
        /// </summary>
        public void AppendLineToOverviewLog(
            GlobalState      owner
            , ExecutionOptions      executionOptions
            , LogMessageEventArgs args
            ) {
            string text = args?.ToString();

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Log message: " + text,
                "itgentun012",
                logCategory: LoggingLevel.Debug);

            if (!string.IsNullOrEmpty(ActualOverviewLogFile)) {
                // The newline is added here because the file append writes the text as given,
                // matching the console path where WriteLine ends the line.
                FileBasicUtility.AppendAllTextToFile(owner, executionOptions, ActualOverviewLogFile, text + Environment.NewLine, false);
                }
            else {
                Console.Out.WriteLine(text);
                }

            // Raised after the write, so the line is already in the log when OnLogMessage runs.
            OnLogMessage(args);
            }

        /// <summary>
        /// Writes one error entry to the file when set, or else to standard error. It then passes
        /// the text to OnLogMessage again as an Information message. The original Error type is not
        /// kept for that second message.
        /// </summary>
        public void ActualAppendToErrorLog(
            GlobalState      owner
            , ExecutionOptions      executionOptions
            , LogMessageEventArgs args
            ) {
            string text = args?.ToString();

            if (!string.IsNullOrEmpty(ActualErrorLogFile)) {
                FileBasicUtility.AppendAllTextToFile(owner, executionOptions, ActualErrorLogFile, text, false);
                }
            else {
                Console.Error.WriteLine(text);
                }

            OnLogMessage(new LogMessageEventArgs(owner, executionOptions, null, MessageType.Information, text ));
            }

        /// <summary>
        /// Unlike ActualAppendToErrorLog, this writes to standard error every time and also to the
        /// file when one is set. It does not raise OnLogMessage.
        /// </summary>
        public void ProgramAppendToErrorLog(
            GlobalState      owner
            , ExecutionOptions      executionOptions
            , string text
            ) {
            Console.Error.WriteLine(text);

            if (!string.IsNullOrEmpty(ActualErrorLogFile)) {
                FileBasicUtility.AppendAllTextToFile(owner, executionOptions, ActualErrorLogFile, text, false);
                }
            }

        /// <summary>
        /// No keyboard is read; the answer is always false.
        /// </summary>
        public override bool IsLeftCtrlKeyDown(
            GlobalState      owner
            , ExecutionOptions      executionOptions
            ) {
            return false;
            }

        /// <summary>
        /// Logs the exit code and text first, so the line is written before the process ends. It
        /// then passes the exception and exit code to BaseSystemHelper.Exit.
        /// </summary>
        public override void HardExitApplication(
            GlobalState      owner
            , ExecutionOptions      executionOptions
            , string messageCode
            , string    txt
            , int       exitCode
            , Exception ex
            ) {
            AppendLineToOverviewLog(owner, executionOptions, new LogMessageEventArgs(owner, executionOptions, messageCode, MessageType.Information, $"Hard exit environment with code {exitCode}: {txt}."));

            // Uses the connection manager of the current data context; when there is no current
            // context, null is passed.
            BaseSystemHelper.Exit(owner, executionOptions, exitCode, ex, true, (IBasicProviderManager) DataContextBase.GetCurrentNullable(owner, executionOptions)?.ConnectionManager);
            }
        
        /// <summary>
        /// Never asks for a correction: the XML comes back unchanged with Cancel.
        /// </summary>
        protected override QuestionResult AskCorrectXml(
            GlobalState      owner
            , ExecutionOptions      executionOptions
            , Guid?   messageId
            , Exception    ex
            , string      oldXml
            , out string  newXml
            , string      messageCode
            ) {
            newXml = oldXml;

            return QuestionResult.Cancel;
            }

        /// <summary>
        /// Registers the OAuth background provider, with a check that runs
        /// KnownProviders.IsProviderAllowed for "OAuthHeadless". A failure is traced and handed to
        /// the boot exception handler, so Initialize does not throw.
        /// </summary>
        public override void Initialize(
            GlobalState      owner
            , ExecutionOptions      executionOptions
            , object      masterApplication
            , GlobalState defaultOwner
            ) {
            try
                {
                Draritix.Producer.Data.DataContext.Current.ConnectionManager.RegisterProvider<OAuthBackgroundProvider>(owner, executionOptions, null, 10010, () => KnownProviders.IsProviderAllowed(owner, executionOptions, "OAuthHeadless"), attributeValues: null, essential: false);

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Registered OAuth background provider.",
                    "itgentun013",
                    logCategory: LoggingLevel.Debug);
                }
            catch (Exception e)
                {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Failed registration OAuth background provider: {e}",
                    "itgentun014",
                    logCategory: LoggingLevel.Debug);

                UtilityBaseCore.HandleUnexpectedExceptionDuringBoot(owner, executionOptions, null, e, false, null);
                }
            }

        /// <summary>
        /// memoryKeyCode is ignored, and the question is handled as a plain yes/no: logged, and
        /// answered with defaultDecision.
        /// </summary>
        public override QuestionResult? AskQuestionYesNoAllNone(
            GlobalState owner
            , ExecutionOptions executionOptions
            , string memoryKeyCode
            , Guid? messageId
            , string message
            , string kindRequest
            , string naturalKey
            , MessageType messageType = MessageType.Information
            , QuestionResult? defaultDecision = null
            , string messageCode = null
            ) {
            return AskQuestionYesNo(owner, executionOptions, messageId, message, kindRequest, naturalKey, messageType, defaultDecision, messageCode);
            }

        // ITestMaster's forms, which the application tester calls without an owner and options, hand on to the forms
        // above; a line of the overview ends with a new line in the file (the console's WriteLine ends it there).
        private static GlobalState TestMasterOwner => GlobalState.ForAuto(nameof(TestUserInteraction), nameof(ITestMaster));

        void ITestMaster.AppendToErrorLog(Type controlType, string text, string context) => AppendToErrorLog(TestMasterOwner, ExecutionOptions.Current, controlType, text, context);

        void ITestMaster.AppendToErrorLog(Type controlType, Exception ex, string context) => AppendToErrorLog(TestMasterOwner, ExecutionOptions.Current, controlType, ex, context);

        void ITestMaster.AppendToOverviewLog(string text) => AppendToOverviewLog(TestMasterOwner, ExecutionOptions.Current, text);

        /// <summary>
        /// Appends the newline only when writing to the file. Without a file path,
        /// AppendToOverviewLog writes to the console, where WriteLine ends the line already.
        /// </summary>
        void ITestMaster.AppendLineToOverviewLog(string text) => AppendToOverviewLog(TestMasterOwner, ExecutionOptions.Current, string.IsNullOrEmpty(ActualOverviewLogFile) ? text : text + Environment.NewLine);
    }
    }
