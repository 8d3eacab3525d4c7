/*
 * Shows the console user interaction's messages and questions in Windows message boxes instead of
 * console text. Each public override builds a box from the message text, a caption from the
 * application name and optional message code, and an icon chosen from the message type. The
 * question methods also pick the default button from the given default decision, then turn the
 * button clicked back into a QuestionResult. The message id, kind request and natural key are
 * passed in but not used by these overrides.
 */
using System;
using System.Windows.Forms;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The user interaction of the Windows programs (the Data Loader, the Studio and the add-ins create it for their master
/// application): the console's user interaction, whose messages and yes/no questions are shown in message boxes.
/// </summary>
public class UserInteraction : ConsoleUserInteraction
{
    /// <summary>
    /// Hands the owner and options to the base class first, then records the given master
    /// application object.
    /// </summary>
    public UserInteraction(GlobalState owner, ExecutionOptions executionOptions, object masterApplication)
        : base(owner, executionOptions)
    {
        SetMasterApplication(masterApplication);
    }

    public override void ReportMessage(GlobalState owner, ExecutionOptions executionOptions, Guid? messageId, string messageText, string kindRequest, string naturalKey, MessageType messageType, string messageCode = null)
    {
        // An OK-only box, so there is no answer to return.
        MessageBox.Show(messageText, Caption(owner, executionOptions, messageCode), MessageBoxButtons.OK, IconOf(messageType));
    }

    public override QuestionResult? AskQuestionYesNo(GlobalState owner, ExecutionOptions executionOptions, Guid? messageId, string messageText, string kindRequest, string naturalKey, MessageType messageType, QuestionResult? defaultDecision, string messageCode)
    {
        // For example, clicking No returns QuestionResult.No through ResultOf.
        return ResultOf(MessageBox.Show(messageText, Caption(owner, executionOptions, messageCode), MessageBoxButtons.YesNo, IconOf(messageType), DefaultButtonOf(defaultDecision)));
    }

    public override QuestionResult? AskQuestionYesNoCancel(GlobalState owner, ExecutionOptions executionOptions, Guid? messageId, string messageText, string kindRequest, string naturalKey, MessageType messageType, QuestionResult? defaultDecision, string messageCode = null)
    {
        return ResultOf(MessageBox.Show(messageText, Caption(owner, executionOptions, messageCode), MessageBoxButtons.YesNoCancel, IconOf(messageType), DefaultButtonOf(defaultDecision)));
    }

    /// <summary>
    /// The caption of a message box: the application's name, with the message's code when it has one.
    /// </summary>
    private static string Caption(GlobalState owner, ExecutionOptions executionOptions, string messageCode)
    {
        string applicationName = ApplicationHelper.GetApplicationName(owner, executionOptions);

        // An application name "App" with code "E12" gives "App (E12)"; a null or empty code gives
        // the name alone.
        return string.IsNullOrEmpty(messageCode) ? applicationName : $"{applicationName} ({messageCode})";
    }

    private static MessageBoxIcon IconOf(MessageType messageType)
    {
        // Warning and Exclamation share one icon, and Error and Security share another; any other
        // type gets the information icon.
        switch (messageType)
        {
            case MessageType.Question: return MessageBoxIcon.Question;
            case MessageType.Warning:
            case MessageType.Exclamation: return MessageBoxIcon.Warning;
            case MessageType.Error:
            case MessageType.Security: return MessageBoxIcon.Error;
            default: return MessageBoxIcon.Information;
        }
    }

    private static MessageBoxDefaultButton DefaultButtonOf(QuestionResult? defaultDecision)
    {
        // Buttons appear in the order Yes, No, Cancel, so No selects the second and Cancel the
        // third; null or Yes selects the first.
        switch (defaultDecision)
        {
            case QuestionResult.No: return MessageBoxDefaultButton.Button2;
            case QuestionResult.Cancel: return MessageBoxDefaultButton.Button3;
            default: return MessageBoxDefaultButton.Button1;
        }
    }

    private static QuestionResult? ResultOf(DialogResult dialogResult)
    {
        // Any other dialog result becomes null.
        switch (dialogResult)
        {
            case DialogResult.Yes: return QuestionResult.Yes;
            case DialogResult.No: return QuestionResult.No;
            case DialogResult.Cancel: return QuestionResult.Cancel;
            default: return null;
        }
    }
}
