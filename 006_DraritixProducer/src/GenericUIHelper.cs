using System;
using Draritix.Basics;

namespace Draritix.Producer;

/// <summary>
/// Entry point of the user interface for code that runs under any host: hands messages, questions
/// and the disabling of the application on to the user interaction that the host registered
/// (<see cref="UtilityBaseCore"/> sets <see cref="UserInteraction"/> when it starts).
/// </summary>
public static class GenericUIHelper
{
    /// <summary>
    /// The user interaction of the host.
    /// </summary>
    public static IUserInteraction UserInteraction { get; set; }

    /// <summary>
    /// Reports a message to the user.
    /// </summary>
    public static void ReportMessage(
        GlobalState        owner,
        ExecutionOptions   executionOptions,
        Guid?              messageId,
        string             messageText,
        string             kindRequest = null,
        string             naturalKey = null,
        MessageType        messageType = MessageType.Information,
        string             messageCode = null)
    {
        UserInteraction.ReportMessage(owner, executionOptions, messageId, messageText, kindRequest, naturalKey, messageType, messageCode);
    }

    /// <summary>
    /// Asks the user a question to answer with yes or no.
    /// </summary>
    public static QuestionResult? AskQuestionYesNo(
        GlobalState        owner,
        ExecutionOptions   executionOptions,
        Guid?              messageId,
        string             messageText,
        string             kindRequest = null,
        string             naturalKey = null,
        MessageType        messageType = MessageType.Question,
        QuestionResult?    defaultDecision = null,
        string             messageCode = null)
    {
        return UserInteraction.AskQuestionYesNo(owner, executionOptions, messageId, messageText, kindRequest, naturalKey, messageType, defaultDecision, messageCode);
    }

    /// <summary>
    /// Asks the user for a text; false when the user cancels.
    /// </summary>
    public static bool AskQuestionString(
        GlobalState        owner,
        ExecutionOptions   executionOptions,
        Guid?              messageId,
        ref string         input,
        string             title = null,
        int                width = 200,
        int                height = 70,
        MessageType        messageType = MessageType.Question,
        string             messageCode = null,
        bool               secureInput = false,
        Func<string, bool> validationFunction = null)
    {
        return UserInteraction.AskQuestionString(owner, executionOptions, messageId, ref input, title, width, height, messageType, messageCode, secureInput, validationFunction);
    }

    /// <summary>
    /// Asks the user for a text, the question and its message code (<paramref name="programName"/>)
    /// given; the input is hidden when <paramref name="isPassword"/> is set.
    /// </summary>
    public static bool AskQuestionString(
        GlobalState        owner,
        ExecutionOptions   executionOptions,
        string             programName,
        string             question,
        ref string         value,
        bool               isPassword = false)
    {
        return UserInteraction.AskQuestionString(owner, executionOptions, null, ref value, question, messageCode: programName, secureInput: isPassword);
    }

    /// <summary>
    /// Stops the application, as when its licence does not allow it to run.
    /// </summary>
    public static void DisableApplication(GlobalState owner, ExecutionOptions executionOptions, string messageCode)
    {
        UserInteraction.HardExitApplication(owner, executionOptions, messageCode, null, 1, null);
    }
}
