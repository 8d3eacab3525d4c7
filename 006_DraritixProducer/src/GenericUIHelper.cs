using System;
using System.Linq;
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
    /// Asks the user a question to answer with yes, no or cancel.
    /// </summary>
    public static QuestionResult? AskQuestionYesNoCancel(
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
        return UserInteraction.AskQuestionYesNoCancel(owner, executionOptions, messageId, messageText, kindRequest, naturalKey, messageType, defaultDecision, messageCode);
    }

    /// <summary>
    /// Shows XML that failed and asks for a corrected text; newXml keeps its value unless a correction is given.
    /// </summary>
    public static QuestionResult AskCorrectXml(GlobalState owner, ExecutionOptions executionOptions, Guid? messageId, Exception ex, string oldXml, ref string newXml, string messageCode = null)
    {
        QuestionResult result = UserInteraction.AskCorrectXml(owner, executionOptions, messageId, ex, oldXml, out string corrected, messageCode);
        newXml = corrected ?? newXml;
        return result;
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
    /// Reports a message while the application starts: through the user interaction of the host
    /// when there is one, else through the fallback, else on the standard error.
    /// </summary>
    public static void ReportMessageDuringBoot(
        GlobalState        owner,
        ExecutionOptions   executionOptions,
        Guid?              messageId,
        string             messageText,
        string             kindRequest,
        string             naturalKey,
        MessageType        messageType,
        string             messageCode,
        IUserInteraction   userInteractionFallback)
    {
        IUserInteraction userInteraction = UserInteraction ?? userInteractionFallback;

        if (userInteraction == null)
        {
            Console.Error.WriteLine(string.IsNullOrEmpty(messageCode) ? messageText : messageCode + ": " + messageText);

            return;
        }

        userInteraction.ReportMessage(owner, executionOptions, messageId, messageText, kindRequest, naturalKey, messageType, messageCode);
    }

    /// <summary>
    /// Shows the user the messages of Customer Service for the event, such as
    /// <see cref="UserMessageEventTypes.AfterLogon"/>; nothing happens without a data context or
    /// without messages.
    /// </summary>
    public static void ShowUserMessages(GlobalState owner, ExecutionOptions executionOptions, string userMessageEventType)
    {
        UserMessages userMessages = Draritix.Data.DataContextBase.GetCurrentNullable(owner, executionOptions)?.Error.GetUserMessages(owner, executionOptions, userMessageEventType);

        if (userMessages?.Messages is { Count: > 0 } messages)
        {
            UserInteraction.ReportUserMessages(owner, executionOptions, messages);
        }
    }

    /// <summary>
    /// Collects the garbage of all generations and reports the memory in use before and after.
    /// </summary>
    public static void ShowGarbageCollectionResults(GlobalState owner, ExecutionOptions executionOptions)
    {
        long before = GC.GetTotalMemory(false);

        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();

        long after = GC.GetTotalMemory(true);

        ReportMessage(owner, executionOptions, null, $"Memory in use before garbage collection: {before:N0} bytes; after: {after:N0} bytes; freed: {before - after:N0} bytes.", messageCode: "itgenguh001");
    }

    /// <summary>
    /// The label of a data provider in a menu: its name, with an underscore doubled so it is not
    /// read as the access key of the menu.
    /// </summary>
    public static string GetAccessibleProviderLabel(GlobalState owner, ExecutionOptions executionOptions, Draritix.Data.IDataProvider dataProvider)
    {
        return dataProvider?.Name?.Replace("_", "__");
    }

    /// <summary>
    /// Opens a file or address (a web page, mailto: or tel:) with the program the system gives it, without waiting.
    /// </summary>
    public static void OpenFile(GlobalState owner, ExecutionOptions executionOptions, string fileName)
    {
        OpenFile(owner, executionOptions, fileName, null, false);
    }

    /// <summary>
    /// Opens a file or a URL with the program the operating system associates with it, optionally
    /// waiting until that program ends.
    /// </summary>
    public static void OpenFile(GlobalState owner, ExecutionOptions executionOptions, string fileName, string arguments, bool waitForExit = false)
    {
        var startInfo = new System.Diagnostics.ProcessStartInfo(fileName) { UseShellExecute = true };

        if (!string.IsNullOrEmpty(arguments))
        {
            startInfo.Arguments = arguments;
        }

        using System.Diagnostics.Process process = System.Diagnostics.Process.Start(startInfo);

        if (waitForExit)
        {
            process?.WaitForExit();
        }
    }

    /// <summary>
    /// Runs a command of the operating system and waits for it to end, at most
    /// <paramref name="maximumDurationMs"/> when given; a command that runs longer is ended with
    /// the processes it started and raises an error. Unless <paramref name="suppressOutput"/> is
    /// set, the standard output and error are captured.
    /// </summary>
    public static void RunOsCommand(
        GlobalState        owner,
        ExecutionOptions   executionOptions,
        bool               displayCommandPrompt,
        int?               maximumDurationMs,
        string             command,
        string             arguments,
        string             workingDirectory,
        bool               suppressOutput,
        ref int?           exitCode,
        ref string         standardOutputCaptured,
        ref string         standardErrorCaptured,
        ref bool           logCaptureEnabled)
    {
        var startInfo =
            new System.Diagnostics.ProcessStartInfo(command, arguments ?? string.Empty)
            {
                UseShellExecute = false,
                CreateNoWindow = !displayCommandPrompt,
                RedirectStandardOutput = !suppressOutput,
                RedirectStandardError = !suppressOutput
            };

        if (!string.IsNullOrEmpty(workingDirectory))
        {
            startInfo.WorkingDirectory = workingDirectory;
        }

        using System.Diagnostics.Process process = System.Diagnostics.Process.Start(startInfo);

        BaseSystemHelper.RegisterChildProcess(owner, executionOptions, process);

        try
        {
            System.Threading.Tasks.Task<string> standardOutput = suppressOutput ? null : process.StandardOutput.ReadToEndAsync();
            System.Threading.Tasks.Task<string> standardError = suppressOutput ? null : process.StandardError.ReadToEndAsync();

            if (!process.WaitForExit(maximumDurationMs is > 0 ? maximumDurationMs.Value : System.Threading.Timeout.Infinite))
            {
                BaseSystemHelper.KillProcessTree(owner, executionOptions, process, 5_000);

                throw new ValidationException(owner, executionOptions, "itgenguh002", $"The command '{command}' did not end within {maximumDurationMs:N0} ms and was ended.");
            }

            process.WaitForExit();

            exitCode = process.ExitCode;

            if (!suppressOutput)
            {
                standardOutputCaptured = standardOutput.Result;
                standardErrorCaptured = standardError.Result;
                logCaptureEnabled = true;
            }
        }
        finally
        {
            BaseSystemHelper.DeregisterChildProcess(owner, executionOptions, process);
        }
    }

    /// <summary>
    /// Warms up in the background what the first use needs, such as the generic messages of Customer Service; a
    /// failure is traced and the start goes on.
    /// </summary>
    public static void WarmUpInBackground(GlobalState owner, ExecutionOptions executionOptions)
    {
        System.Threading.Tasks.Task.Run(() =>
        {
            try
            {
                string draretro = Draritix.Basics.DraretroUtility.GetDraretro(owner, executionOptions);

                CustomerServiceClientUtility.GetGenericMessagesCached(owner, executionOptions, draretro, Draritix.Data.IuidUtility.GetIuid(owner, executionOptions, null, null, draretro));
            }
            catch (Exception e)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Could not warm up in the background due to {e.ToStringWithData(owner, executionOptions)}.", "itgenguh003", LoggingLevel.Error);
            }
        });
    }

    /// <summary>
    /// The text of a status change to show the user: the message or exception it carries, else the name of its
    /// event type.
    /// </summary>
    public static string GetEventUserText(GlobalState owner, ExecutionOptions executionOptions, Draritix.Data.StatusChangeEventArgs statusChangeEventArgs)
    {
        object data = statusChangeEventArgs.Data;

        string text = data is Exception exception ? exception.Message : data?.ToString();

        return string.IsNullOrEmpty(text) ? statusChangeEventArgs.EventType.ToString() : text;
    }

    /// <summary>
    /// Stops the application, as when its licence does not allow it to run.
    /// </summary>
    public static void DisableApplication(GlobalState owner, ExecutionOptions executionOptions, string messageCode)
    {
        UserInteraction.HardExitApplication(owner, executionOptions, messageCode, null, 1, null);
    }

    /// <summary>
    /// The title of a window: the application's name, then the text and the parameters that are not empty, each after a space.
    /// </summary>
    public static string FormatWindowTitle(GlobalState owner, ExecutionOptions executionOptions, string text, params string[] parameters)
    {
        string title = ApplicationHelper.GetApplicationName(owner, executionOptions);

        foreach (string part in new[] { text }.Concat(parameters ?? new string[0]))
        {
            if (!string.IsNullOrEmpty(part))
            {
                title += " " + part;
            }
        }

        return title;
    }

    /// <summary>
    /// The title of a screen that shows an entity: the screen's title and the entity's label, else the title alone.
    /// </summary>
    public static string GetDefaultGenericTitle(GlobalState owner, ExecutionOptions executionOptions, string title, Draritix.Data.IEntity entity)
    {
        string label = entity?.Label;

        return string.IsNullOrEmpty(label) ? title : StringifyFormat.FormatSafe("{0} - {1}", title, label);
    }

    /// <summary>
    /// Ends the program when its start failed (the WPF programs' starts, after their errors are shown): exits to the
    /// environment with the exit code, through the connection manager of the data context when there is one.
    /// </summary>
    public static void HardExitApplicationBoot(GlobalState owner, ExecutionOptions executionOptions, int exitCode, Exception exception = null, bool isHeadlessUserInterface = false)
    {
        BaseSystemHelper.Exit(owner, executionOptions, exitCode, exception, isHeadlessUserInterface, Draritix.Data.DataContextBase.GetCurrentNullable(owner, executionOptions)?.GetConnectionManager(owner, executionOptions));
    }
}
