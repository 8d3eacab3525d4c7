/*
 * Defines what a front end implements so the producer can report messages, ask questions, show
 * dialogs and exit without depending on one concrete user interface. Most methods take a
 * GlobalState owner and ExecutionOptions, which callers pass through on each call. Initialize
 * takes a master application object and a default owner, the same types that GetMasterApplication
 * and GetDefaultGlobalState return. Question methods answer with QuestionResult values. The
 * headless and timestamp properties describe how output is presented.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer;

public interface IUserInteraction
{
    void
    OnLogOnSucceeded(GlobalState owner, ExecutionOptions executionOptions);

    //
    // Messaging.
    //

    void
    ReportMessage(
        GlobalState        owner,
        ExecutionOptions   executionOptions,
        Guid?              messageId,
        string             messageText,
        string             kindRequest,
        string             naturalKey,
        MessageType        messageType,
        string             messageCode = null
        );

    /// <summary>
    /// Takes exactly the same parameters as ReportMessage, including the optional messageCode that
    /// defaults to null, so callers can switch between the two without changing arguments.
    /// </summary>
    void
    ReportMessageCopy(
        GlobalState        owner,
        ExecutionOptions   executionOptions,
        Guid?              messageId,
        string             messageText,
        string             kindRequest,
        string             naturalKey,
        MessageType        messageType,
        string             messageCode = null
        );

    /// <summary>
    /// Reports a whole list of UserMessage items in one call rather than one ReportMessage call per
    /// message.
    /// </summary>
    void
    ReportUserMessages(
        GlobalState                owner,
        ExecutionOptions           executionOptions,
        List<UserMessage>          userMessages
        );

    string
    GetMessagePerformActionToContinue(
        GlobalState        owner,
        ExecutionOptions   executionOptions
        );

    /// <summary>
    /// Both the return value and defaultDecision are nullable, so the answer and the fallback can
    /// each be absent, which is different from every QuestionResult value.
    /// </summary>
    QuestionResult? AskQuestionYesNo(
        GlobalState        owner,
        ExecutionOptions   executionOptions,
        Guid?              messageId,
        string             messageText,
        string             kindRequest,
        string             naturalKey,
        MessageType        messageType,
        QuestionResult?    defaultDecision,
        string             messageCode = null
        );

    /// <summary>
    /// Differs from AskQuestionYesNo only by the memoryKeyCode argument before messageId. The All
    /// and None members of QuestionResult give the extra two choices.
    /// </summary>
    QuestionResult? AskQuestionYesNoAllNone(
        GlobalState        owner,
        ExecutionOptions   executionOptions,
        string             memoryKeyCode,
        Guid?              messageId,
        string             messageText,
        string             kindRequest,
        string             naturalKey,
        MessageType        messageType,
        QuestionResult?    defaultDecision,
        string             messageCode = null
    );

    QuestionResult? AskQuestionYesNoCancel(
        GlobalState        owner,
        ExecutionOptions   executionOptions,
        Guid?              messageId,
        string             messageText,
        string             kindRequest,
        string             naturalKey,
        MessageType        messageType,
        QuestionResult?    defaultDecision,
        string             messageCode = null);

    /// <summary>
    /// Unlike the other questions, returns a non-nullable QuestionResult and hands the edited text
    /// back through newXml. Because newXml is an out parameter, every implementation must assign it
    /// before returning.
    /// </summary>
    QuestionResult AskCorrectXml(
        GlobalState        owner,
        ExecutionOptions   executionOptions,
        Guid?              messageId,
        Exception          ex,
        string             oldXml,
        out string         newXml,
        string             messageCode = null);

    bool
    PresentErrorToUser(
        GlobalState               owner,
        ExecutionOptions          executionOptions,
        SqlExecutionStep          sqlExecutionStep,
        ErrorDialogInformation    errorDialogInformation
        );

    //
    // Helper dialogs.
    //

    bool ShowLicenseDialog(
        GlobalState           owner,
        ExecutionOptions      executionOptions,
        string                licenseInvalidQuestionMessageCode,
        string                licenseInvalidQuestionText);

    void ShowDiagnosticsDialog(GlobalState owner, ExecutionOptions executionOptions);

    void ShowKeychainDialog(GlobalState owner, ExecutionOptions executionOptions);

    void ShowDataReplicatorDialog(GlobalState owner, ExecutionOptions executionOptions);

    void ShowLocalStatementsHelpDialog(GlobalState owner, ExecutionOptions executionOptions);

    bool ShowFeedbackDialog(GlobalState owner, ExecutionOptions executionOptions);

    bool ShowStayInformedDialog(GlobalState owner, ExecutionOptions executionOptions);

    void ShowUsageInstructions(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        string            messageCode,
        string            usageInstructions);

    void ShowSplashScreen(
        GlobalState         owner,
        ExecutionOptions    executionOptions,
        string              applicationName,
        string              copyright);

    bool OpenAutoDiscoveryDialog(
        GlobalState          owner, 
        ExecutionOptions     executionOptions,
        bool                 discoveryRequired,
        bool                 askedDiscovery);

    bool
    OpenPreferencesDialog(
        GlobalState                   owner, 
        ExecutionOptions              executionOptions,
        PreferencePanes               pane = PreferencePanes.Default);

    /// <summary>
    /// The ref Enum parameter carries the starting value in and the chosen value back out. Width
    /// 200 and height 70 are the default arguments used when callers omit them.
    /// </summary>
    bool
    AskQuestionEnum(
        GlobalState       owner, 
        ExecutionOptions  executionOptions,
        Guid?             messageId,
        ref Enum          input, 
        string            title = null,
        int               width = 200,
        int               height = 70,
        MessageType       messageType = MessageType.Question,
        string            messageCode = null);

    /// <summary>
    /// Works like AskQuestionEnum but for text: input is passed by ref and secureInput defaults to
    /// false. When validationFunction is given, it takes a string and returns a bool.
    /// </summary>
    bool
    AskQuestionString(
        GlobalState       owner, 
        ExecutionOptions  executionOptions,
        Guid?             messageId,
        ref string        input, 
        string            title = null,
        int               width = 200,
        int               height = 70,
        MessageType       messageType = MessageType.Question,
        string            messageCode = null,
        bool              secureInput = false,
        Func<string, bool> validationFunction = null);

    /// <summary>
    /// functionCode defaults to "fenladex_connect" when the caller omits it.
    /// </summary>
    bool ShowLogOnDialog(
        GlobalState            owner,
        ExecutionOptions       executionOptions,
        string                 databaseFullName,
        CredentialsContainer   credentialsContainer,
        string                 functionCode = "fenladex_connect");

    /// <summary>
    /// IsGraphicalUserInterface and IsTextUserInterface are separate queries rather than one flag,
    /// so both answers come from the implementation.
    /// </summary>
    bool IsGraphicalUserInterface();

    bool IsTextUserInterface();

    GlobalState GetDefaultGlobalState();

    object
    GetMasterApplication();

    void Initialize(GlobalState owner, ExecutionOptions executionOptions, object masterApplication, GlobalState defaultOwner);

    bool HeadlessUserInterface
    {
        get;
        set;
    }

    bool IsLeftCtrlKeyDown(
        GlobalState        owner,
        ExecutionOptions   executionOptions
        );

    /// <summary>
    /// Takes an integer exitCode and an Exception along with the message code and text, so one call
    /// carries both the text to show and the failure details.
    /// </summary>
    void
    HardExitApplication(
        GlobalState           owner,
        ExecutionOptions      executionOptions,
        string                messageCode,
        string                txt,
        int                   exitCode,
        Exception             ex
        );

    bool PrefixHeadlessWithTimestamp
    {
        get;
        set;
    }

    bool PrefixInteractiveWithTimestamp
    {
        get;
        set;
    }

    /// <summary>
    /// Read-only, unlike the two settable prefix flags above; each implementation decides how it
    /// relates to them.
    /// </summary>
    bool PrefixWithTimestamp
    {
        get;
    }

    /// <summary>
    /// control defaults to null, so callers may ask for a title without naming a specific control.
    /// </summary>
    string
    GetContainerFormTitle(
        GlobalState owner, 
        ExecutionOptions executionOptions, 
        object control = null);
}
