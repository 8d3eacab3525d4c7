/*
 * Holds the console-side behaviour that every user interaction subclass shares. It chooses between
 * headless and interactive mode, holds log events back until a listener subscribes, and folds a
 * list of user messages into at most two reports. It also answers the interface's fixed questions
 * about what kind of user interface it is. Prompts, dialogs and message output are abstract, so
 * each subclass supplies them, and helpers here such as ReportUserMessages go through the
 * subclass's ReportMessage. Log events reach the LogMessage event through OnLogMessage, which
 * ShowUsageInstructions also feeds. The default global state and the master application are plain
 * slots that the paired Get and Set methods read and write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draritix.Data;
using Draritix.Basics;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
    /// <summary>
    /// Abstract, so instances exist only as subclasses; some interface members are implemented
    /// explicitly and are reachable only through an interface reference.
    /// </summary>
    public abstract class ConsoleUserInteractionBase : IConsoleUserInteraction, IUserInteraction
    {
        /// <summary>
        /// Default global state given to the constructors; GetDefaultGlobalState returns it and
        /// SetDefaultOwner replaces it without checking for null.
        /// </summary>
        private GlobalState globalStateInternal;
        private readonly ExecutionOptions executionOptions;

        /// <summary>
        /// Kept as a plain object with no type check; SetMasterApplication stores it and
        /// GetMasterApplication hands the same reference back.
        /// </summary>
        private object masterApplicationInternal;

        /// <summary>
        /// Holds log events raised while no LogMessage handler is subscribed, so an early
        /// subscriber still sees messages from before it arrived; OnLogMessage caps its size and
        /// swaps it for an empty list once it has been flushed.
        /// </summary>
        List<LogMessageEventArgs> logMessageBuffer = new List<LogMessageEventArgs>(1000);
        /// <summary>
        /// Guards every read and change of logMessageBuffer inside OnLogMessage.
        /// </summary>
        private readonly object logMessageBufferSyncRoot = new object();
        /// <summary>
        /// Becomes true on the first flush and is never reset, after which events are no longer
        /// buffered and either go straight to handlers or are dropped.
        /// </summary>
        private bool logMessageBufferEmptied = false;

        /// <summary>
        /// Both timestamp flags default to true; PrefixWithTimestamp picks one of them according to
        /// the current mode.
        /// </summary>
        private bool prefixHeadlessWithTimestamp = true;
        private bool prefixInteractiveWithTimestamp = true;

        /// <summary>
        /// Backing field for HeadlessUserInterface; each constructor overwrites this default.
        /// </summary>
        private bool headlessUserInterfaceInternal = false;

        /// <summary>
        /// Returns or sets if headless operation should be used.
        /// Should be false if a console is required.
        /// </summary>
        public virtual bool HeadlessUserInterface
        {
            get
            {
                return headlessUserInterfaceInternal;
            }
            set
            {
                // The property is virtual and the constructors assign through it, so an override
                // runs during base construction, before the subclass constructor body has run.
                headlessUserInterfaceInternal = value;
            }
        }

        /// <summary>
        /// Returns or sets if text should be prefixed by a timestamp when in headless operation.
        /// </summary>
        public bool PrefixHeadlessWithTimestamp
        {
            get
            {
                return prefixHeadlessWithTimestamp;
            }

            set
            {
                prefixHeadlessWithTimestamp = value;
            }
        }

        /// <summary>
        /// Returns or sets if text should be prefixed by a timestamp when in interactive mode.
        /// </summary>
        public bool PrefixInteractiveWithTimestamp
        {
            get
            {
                return prefixInteractiveWithTimestamp;
            }

            set
            {
                prefixInteractiveWithTimestamp = value;
            }
        }

        /// <summary>
        /// Returns or sets if text should be prefixed by a timestamp.
        /// </summary>
        public bool PrefixWithTimestamp
        {
            get
            {
                // Nothing is cached, so changing HeadlessUserInterface later changes the result.
                // Example: headless with PrefixHeadlessWithTimestamp false and
                // PrefixInteractiveWithTimestamp true gives false.
                return HeadlessUserInterface
                    ? PrefixHeadlessWithTimestamp
                    : PrefixInteractiveWithTimestamp;
            }
        }

        /// <summary>
        /// Probes the console: when ConsoleUtility reports no interactive console the instance runs
        /// headless, otherwise interactive.
        /// </summary>
        public ConsoleUserInteractionBase(GlobalState owner, ExecutionOptions executionOptions)
        {
            globalStateInternal = owner;
            this.executionOptions = executionOptions;

            // No console? -> Headless operation.

            HeadlessUserInterface = !ConsoleUtility.GetHasInteractiveConsole(owner, executionOptions);
        }

        /// <summary>
        /// Takes the mode from the caller instead of probing the console.
        /// </summary>
        public ConsoleUserInteractionBase(GlobalState owner, ExecutionOptions executionOptions, bool headlessUserInterface)
        {
            globalStateInternal = owner;
            this.executionOptions = executionOptions;

            HeadlessUserInterface = headlessUserInterface;
        }

        public abstract void ReportMessage(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Guid? messageId,
            string messageText,
            string kindRequest,
            string naturalKey,
            MessageType messageType,
            string messageCode = null);

        public abstract void ReportMessageCopy(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Guid? messageId,
            string messageText,
            string kindRequest,
            string naturalKey,
            MessageType messageType,
            string messageCode = null);

        /// <summary>
        /// Sets the console title to the application name and version, followed by the short
        /// connection description in square brackets.
        /// </summary>
        public void OnLogOnSucceeded(GlobalState globalState, ExecutionOptions executionOptions)
        {
            // The console is probed again here instead of reading HeadlessUserInterface, so a mode
            // forced through the three-argument constructor does not decide whether the title is
            // set.
            bool hasInteractiveConsole = ConsoleUtility.GetHasInteractiveConsole(globalState, executionOptions);

            if (hasInteractiveConsole)
            {
                ConsoleUtility.TrySetTitle(
                    ApplicationHelper.GetApplicationNameVersion(globalState, executionOptions)
                        + " ["
                        + ApplicationHelper.GetConnectionDescriptionShort30(globalState, executionOptions)
                        + "]");
            }
        }

        public abstract QuestionResult? AskQuestionYesNo(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Guid? messageId,
            string messageText,
            string kindRequest,
            string naturalKey,
            MessageType messageType,
            QuestionResult? defaultDecision,
            string messageCode);

        public abstract QuestionResult? AskQuestionYesNoCancel(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Guid? messageId,
            string messageText,
            string kindRequest,
            string naturalKey,
            MessageType messageType,
            QuestionResult? defaultDecision,
            string messageCode = null);

        public abstract bool PresentErrorToUser(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ErrorDialogInformation errorDialogInformation);

        public abstract bool ShowLicenseDialog(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string licenseInvalidQuestionMessageCode,
            string licenseInvalidQuestionText);

        /// <summary>
        /// Delivers a log event to LogMessage subscribers, first replaying any events buffered
        /// before a subscriber was present, so listeners receive them in the order they were
        /// raised.
        /// </summary>
        public void OnLogMessage(
            LogMessageEventArgs e)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null test and the call cannot lead to invoking null.
            LogMessageEventHandler logMessageCopy = LogMessage;

            if (logMessageCopy != null)
            {
                // Only the first call that finds a handler replays the buffer; handlers
                // subscribing later never see the buffered events, and nothing is replayed at the
                // moment of subscription itself.
                if (!logMessageBufferEmptied)
                {
                    lock (logMessageBufferSyncRoot)
                    {
                        foreach (LogMessageEventArgs ea in logMessageBuffer)
                        {
                            logMessageCopy(
                                this,
                                ea);
                        }

                        // Replacing the list rather than clearing it releases the references to
                        // the replayed events.
                        logMessageBuffer = new List<LogMessageEventArgs>(0);

                        logMessageBufferEmptied = true; // Never add again.
                    }
                }

                // The current event is delivered after the replayed ones.
                logMessageCopy(
                    this,
                    e);
            }
            else
            {
                // With no subscriber the event is kept only while no flush has happened; after the
                // first flush it is discarded.
                if (!logMessageBufferEmptied) // No need to lock when emptied.
                {
                    lock (logMessageBufferSyncRoot)
                    {
                        // The count is checked before the add, so the buffer holds at most 101
                        // events and later ones are discarded until a handler subscribes.
                        if (logMessageBuffer.Count <= 100) // Limit to 100 to prevent too much memory usage.
                        {
                            logMessageBuffer.Add(e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reports a list as at most two ReportMessage calls: the first message alone, then one
        /// combined report of the messages after it. A null or empty list reports nothing.
        /// </summary>
        public void ReportUserMessages(
            GlobalState owner,
            ExecutionOptions executionOptions,
            List<UserMessage> userMessages)
        {
            if (userMessages != null)
            {
                int userMessageCount = userMessages.Count;

                if (userMessageCount >= 1)
                {
                    UserMessage mainMessage = userMessages.First();
                    ReportMessage(
                        owner,
                        executionOptions,
                        null,
                        mainMessage.Text,
                        mainMessage.KindRequest,
                        mainMessage.NaturalKey,
                        mainMessage.MessageType,
                        mainMessage.MessageCode);

                    // The combined report is built only when at least one message follows the
                    // first.
                    if (userMessageCount >= 2)
                    {
                        List<UserMessage> includedUserMessages = new List<UserMessage>();

                        StringBuilder detailText = new StringBuilder(1024);
                        StringBuilder detailKindRequest = new StringBuilder(1024);
                        StringBuilder detailNaturalKey = new StringBuilder(1024);

                        // At most five follow-up messages are combined. Example: with 8 messages,
                        // message 1 is reported alone, messages 2 to 6 are joined, and 7 and 8 are
                        // dropped with a note. With exactly 6 messages all five follow-ups fit and
                        // no note is added, because omitted is set only when a sixth follow-up is
                        // reached.
                        int max = 5;
                        bool omitted = false;
                        foreach (UserMessage subMessage in
                            userMessages.Skip(1))
                        {
                            if (includedUserMessages.Count() >= max)
                            {
                                omitted = true;
                                break;
                            }

                            includedUserMessages.Add(subMessage);

                            // Each text is added with a newline separator; kind requests and
                            // natural keys are added only when non-empty, so their lines need not
                            // line up one to one with the text lines.
                            detailText.AppendSeparated(subMessage.Text, Environment.NewLine);

                            if (!string.IsNullOrEmpty(subMessage.KindRequest))
                            {
                                detailKindRequest.AppendSeparated(subMessage.KindRequest, Environment.NewLine);
                            }

                            if (!string.IsNullOrEmpty(subMessage.NaturalKey))
                            {
                                detailNaturalKey.AppendSeparated(subMessage.NaturalKey, Environment.NewLine);
                            }
                        }

                        // The note about excluded messages is placed after a line break and a
                        // blank line following the last included text.
                        if (omitted)
                        {
                            detailText.AppendLine();
                            detailText.AppendLine();
                            detailText.Append(DataContext.Current.Translations.fenladex_remaining_messages_excluded_dot);
                        }

                        // The combined report takes its message type and code from the first
                        // follow-up message, not from the main message.
                        UserMessage firstMessage = includedUserMessages.First();

                        ReportMessage(
                            owner,
                            executionOptions,
                            null,
                            detailText.ToString(),
                            detailKindRequest.ToString(),
                            detailNaturalKey.ToString(),
                            firstMessage.MessageType,
                            firstMessage.MessageCode);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the same translated prompt in either mode; neither the owner nor the options are
        /// consulted.
        /// </summary>
        public string GetMessagePerformActionToContinue(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return DataContext.Current.Translations.fenladex_press_enter_to_continue;
        }

        #region IUserInteraction implementation

        /// <summary>
        /// Only forwards to the protected virtual method, so subclasses change this behaviour by
        /// overriding that method.
        /// </summary>
        QuestionResult IUserInteraction.AskCorrectXml(GlobalState owner, ExecutionOptions executionOptions, Guid? messageId, Exception ex, string oldXml, out string newXml, string messageCode)
        {
            return
                AskCorrectXml(
                    owner, executionOptions, messageId, ex, oldXml, out newXml,
                    messageCode);
        }

        /// <summary>
        /// Default when no XML editor is offered: a trace line records this, the XML comes back
        /// unchanged and the result is OK, so a caller receives the unchanged text as the accepted
        /// answer.
        /// </summary>
        protected virtual QuestionResult AskCorrectXml(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Guid? messageId,
            Exception ex,
            string oldXml,
            out string newXml,
            string messageCode)
        {
            // Default behavior: return the XML unedited.

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "No ask correct XML available. Returning unedited XML.",
                "itgencun042");

            newXml = oldXml;

            return QuestionResult.OK;
        }

        #endregion

        #region IConsoleUserInteraction Members

        /// <summary>
        /// Writes the usage text to the console and then raises it as an informational log event
        /// with the given message code, so subscribers, or the buffer when there are none, receive
        /// the same text.
        /// </summary>
        public virtual void ShowUsageInstructions(GlobalState owner, ExecutionOptions executionOptions, string messageCode, string usageInstructions)
        {
            ConsoleUtility.WriteUsageToConsole(owner, executionOptions, usageInstructions);

            OnLogMessage(new LogMessageEventArgs(
                owner,
                executionOptions,
                messageCode, 
                MessageType.Information,
                messageText: usageInstructions));
        }

        #endregion

        /// <summary>
        /// Returns that the user interface is not graphical.
        /// </summary>
        /// <returns></returns>
        bool IUserInteraction.IsGraphicalUserInterface()
        {
            return false;
        }

        /// <summary>
        /// Returns that the user interface is textual.
        /// </summary>
        /// <returns></returns>
        bool IUserInteraction.IsTextUserInterface()
        {
            return true;
        }

        public abstract 
        bool AskQuestionEnum(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Guid? messageId,
            ref Enum input,
            string title = null,
            int width = 200,
            int height = 70,
            MessageType messageType = MessageType.Question,
            string messageCode = null);

        public abstract
        bool AskQuestionString(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Guid? messageId,
            ref string input,
            string title = null,
            int width = 200,
            int height = 70,
            MessageType messageType = MessageType.Question,
            string messageCode = null,
            bool secureInput = false,
            Func<string, bool> validationFunction = null);

        public abstract bool ShowLogOnDialog(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string databaseFullName,
            CredentialsContainer credentialsContainer,
            string functionCode = "fenladex_connect");

        public abstract bool IsLeftCtrlKeyDown(
            GlobalState owner,
            ExecutionOptions executionOptions);

        public abstract void HardExitApplication(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string messageCode,
            string txt,
            int exitCode, Exception ex);

        /// <summary>
        /// Only Error maps to MessageType.Error; Info, Warning, Failure, Debug and any other value
        /// map to Information.
        /// </summary>
        protected MessageType LoggingLevelToMessageType(
            LoggingLevel loggingLevel)
        {
            switch (loggingLevel)
            {
                case LoggingLevel.Error:
                    return MessageType.Error;
                case LoggingLevel.Info:
                case LoggingLevel.Warning:
                case LoggingLevel.Failure:
                case LoggingLevel.Debug:
                    return MessageType.Information;
                default:
                    return MessageType.Information;
            }
        }

        public string GetContainerFormTitle(
            GlobalState owner,
            ExecutionOptions executionOptions,
            object control)
        {
            // Console applications have no forms.
            return null;
        }

        public GlobalState GetDefaultGlobalState()
        {
            return globalStateInternal;
        }

        /// <summary>
        /// Replaces the state stored by the constructors; later GetDefaultGlobalState calls return
        /// the new value.
        /// </summary>
        public void SetDefaultOwner(GlobalState defaultOwner)
        {
            globalStateInternal = defaultOwner;
        }

        public object GetMasterApplication()
        {
            return masterApplicationInternal;
        }

        public void SetMasterApplication(object masterApplication)
        {
            masterApplicationInternal = masterApplication;
        }

        /// <summary>
        /// Raised by OnLogMessage; events raised before anything subscribes wait in the buffer
        /// until a later OnLogMessage call finds a subscriber.
        /// </summary>
        public event LogMessageEventHandler LogMessage;

        public abstract void ShowDiagnosticsDialog(
            GlobalState owner, ExecutionOptions executionOptions);

        public abstract void ShowKeychainDialog(
            GlobalState owner, ExecutionOptions executionOptions);

        public abstract void ShowDataReplicatorDialog(
            GlobalState owner, ExecutionOptions executionOptions);

        public abstract void ShowLocalStatementsHelpDialog(
            GlobalState owner, ExecutionOptions executionOptions);

        public abstract bool ShowFeedbackDialog(GlobalState owner, ExecutionOptions executionOptions);

        public abstract bool ShowStayInformedDialog(GlobalState owner, ExecutionOptions executionOptions);

        public abstract void ShowSplashScreen(
            GlobalState owner, ExecutionOptions executionOptions,
            string applicationName, string copyright);
        
        public abstract bool OpenAutoDiscoveryDialog(
            GlobalState owner, ExecutionOptions executionOptions,
            bool discoveryRequired, bool askedDiscovery);

        public abstract bool OpenPreferencesDialog(
            GlobalState owner, ExecutionOptions executionOptions,
           PreferencePanes pane = PreferencePanes.Default);

        public abstract void Initialize(GlobalState owner, ExecutionOptions executionOptions, object masterApplication, GlobalState defaultOwner);

        public abstract QuestionResult? AskQuestionYesNoAllNone(GlobalState owner, ExecutionOptions executionOptions, string memoryKeyCode, Guid? messageId, string messageText,
            string kindRequest, string naturalKey, MessageType messageType, QuestionResult? defaultDecision, string messageCode = null);
    }
}
