/*
 * Shows messages, questions and dialogs for the application on the console. Each message line is
 * built by BuildMessageLine from a translated type label, the message code, a colon, the text, and
 * optional kind-request and natural-key lines. ShowMessage then colours the line and sends it to
 * standard output or standard error. Most reports are also traced and raised through OnLogMessage
 * with their raw parts. The question methods return the default decision straight away when
 * headless. Otherwise they loop on console input until an answer is recognised or the line is
 * empty. PresentErrorToUser uses the instance field lastTime to space out headless error details,
 * and Initialize sets the master application and default owner before it registers the OAuth
 * background provider.
 */
using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
  /// <summary>
  /// .NET interactive environment implementation of <see cref="IUserInteraction"/>.
  /// </summary>
  public class ConsoleUserInteraction : ConsoleUserInteractionBase, IUserInteraction
  {
    /// <summary>
    /// Leaves the headless choice to the base constructor and only writes a trace entry. Apart from
    /// its trace code, it does the same as the three-argument constructor.
    /// </summary>
    public ConsoleUserInteraction(
      GlobalState               owner,
      ExecutionOptions          executionOptions)
        : base(owner, executionOptions)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Activate user interaction through console user interface.",
        "itgencun033");
    }

    /// <summary>
    /// Passes headlessUserInterface through to the base constructor. The rest of the class reads
    /// that choice through HeadlessUserInterface.
    /// </summary>
    public ConsoleUserInteraction(
      GlobalState               owner,
      ExecutionOptions          executionOptions,
      bool                      headlessUserInterface)
        : base(owner, executionOptions, headlessUserInterface)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Activate user interaction through console user interface.",
        "itgencun044");
    }

    /// <summary>
    /// Build the line to show for a message.
    /// </summary>
    /// <param name="owner">            Context for execution.</param>
    /// <param name="executionOptions"> Options for execution.</param>
    /// <param name="message">          The message.</param>
    /// <param name="messageType">      The message type.</param>
    /// <param name="messageCode">      Code of the message.</param>
    /// <param name="kindRequest">      The kind of request for which a message is reported.</param>
    /// <param name="naturalKey">       The natural key of the primary key of the object that caused this.</param>
    /// <returns>
    /// The message line.
    /// </returns>
    private string BuildMessageLine(
      GlobalState               owner,
      ExecutionOptions          executionOptions,
      string                    message,
      MessageType               messageType,
      string                    messageCode,
      string                    kindRequest,
      string                    naturalKey)
    {
      // A null message counts as length 0, so sizing the builder cannot throw on null text.
      int lenMessage = message?.Length ?? 0;

      // Reserves 16 extra characters for the type label, code and colon. The builder still grows
      // if the parts are longer.
      StringBuilder result = new StringBuilder(16 + lenMessage);

      // Type
      string seqTranslation;
      string type;

      // Maps each message type to a translation key and an English fallback label. Information
      // gets neither, so it carries no prefix. Any value outside the listed cases, such as an
      // integer cast to MessageType, ends in the exception below.
      switch (messageType)
      {
        case MessageType.Error:
          seqTranslation = "fenladex_error";
          type = "Error";
          break;
        case MessageType.Exclamation:
          seqTranslation = "fenladex_exclamation";
          type = "Exclamation";
          break;
        case MessageType.Question:
          seqTranslation  = "fenladex_question";
          type = "Question";
          break;
        case MessageType.Security:
          seqTranslation = "fenladex_security";
          type = "Security";
          break;
        case MessageType.Warning:
          seqTranslation = "fenladex_warning";
          type = "Warning";
          break;
        case MessageType.Information:
          // Both are null, so the translation step below is skipped and the line starts with the
          // code or the text.
          seqTranslation = null;
          type = null;
          break;
        default:
          // Throws instead of formatting, so every caller of BuildMessageLine fails on an
          // undefined message type before anything is printed.
          throw new DraritixSystemException(owner, executionOptions, "itgencun024", $"Unknown message type '{messageType}'.");
      }

      if (!string.IsNullOrEmpty(seqTranslation))
      {
        string translation;

        // If the boot translation lookup throws for any reason, the English label from the switch
        // is used, so a message is never lost over a missing translation.
        try
        {
          translation = Draritix.Basics.Helpers.Translations.GetTranslationOfKeyBoot(owner, executionOptions, seqTranslation);
        }
        catch (Exception)
        {
          translation = type;
        }

        // The translated or fallback label is the first text in the line.
        result.Append(translation);
      }

      // Code
      result.AppendSeparated(messageCode, " ");

      // Add : if a type or code has preceeded.
      if (result.Length != 0)
      {
        // The colon depends only on whether the builder already holds text. A Warning with a code
        // therefore gets the label, the code and then a colon. An Information message whose code
        // adds nothing starts directly with the message text.
        result.Append(":");
      }

      // Message
      result.AppendSeparated(message, " ");

      // Kind request.
      if (!string.IsNullOrEmpty(kindRequest))
      {
        // The kind request goes on its own line after the message and is skipped when null or
        // empty.
        result.Append(Environment.NewLine);
        result.Append(kindRequest);
      }

      // Natural key.
      if (!string.IsNullOrEmpty(naturalKey))
      {
        // The natural key follows on a further line, after the kind request when both are present.
        result.Append(Environment.NewLine);
        result.Append(naturalKey);
      }

      return result.ToString();
    }

    /// <summary>
    /// Show message to user.
    /// </summary>
    /// <param name="owner">            Context for execution.</param>
    /// <param name="executionOptions"> Options for execution.</param>
    /// <param name="messageId">        The trackable message identifier.</param>
    /// <param name="messageTxt">       The message to report to the user.</param>
    /// <param name="kindRequest">      The kind of request for which a message is reported.</param>
    /// <param name="naturalKey">       The natural key of the primary key of the object that caused this message.</param>
    /// <param name="messageType">      The message type.</param>
    /// <param name="messageCode">      Unique ID for the message. This is used for translation of the message.</param>
    public override void ReportMessage(
      GlobalState               owner,
      ExecutionOptions          executionOptions,
      Guid?                     messageId,
      string                    messageTxt,
      string                    kindRequest,
      string                    naturalKey,
      MessageType               messageType,
      string                    messageCode)
    {
      // Traces the raw text at Info level whatever the message type, so the log keeps it even when
      // console output is suppressed as silent below.
      DraritixTrace.WriteLine(
        owner, executionOptions, messageTxt,
        messageCode,
        LoggingLevel.Info,
        naturalKey: naturalKey,
        msgId: messageId?.ToString());

      // The formatted line carries the label, code, colon, text, kind request and natural key, in
      // that order.
      string message = BuildMessageLine(owner, executionOptions, messageTxt, messageType, messageCode, kindRequest, naturalKey);

      ConsoleColor color;

      // Chooses the console colour. Error, Warning and Security also call SignalDanger before
      // anything is printed. The Information colour comes from ConsoleUtility and not from a fixed
      // value.
      switch (messageType)
      {
        case MessageType.Error:
          color = ConsoleColor.DarkRed;
          ConsoleUtility.SignalDanger(owner, executionOptions);
          break;
        case MessageType.Warning:
        case MessageType.Security:
          color = ConsoleColor.DarkYellow;
          ConsoleUtility.SignalDanger(owner, executionOptions);
          break;
        case MessageType.Question:
          color = ConsoleColor.White;
          break;
        case MessageType.Information:
          color = ConsoleUtility.GetConsoleColorInformationMessage(owner, executionOptions);
          break;
        case MessageType.Exclamation:
          color = ConsoleColor.White;
          break;
        default:
          color = ConsoleColor.Gray;
          break;
      }

      // ShowMessage decides between standard output and standard error by message type, not by the
      // colour chosen here.
      ShowMessage(owner, executionOptions, message, messageType, color);

      // Listeners get the raw text and its parts separately, not the formatted line.
      OnLogMessage(
        new LogMessageEventArgs(
          owner,
          executionOptions,
          messageCode,
          messageType,
          messageTxt,
          kindRequest,
          naturalKey));
    }

    /// <summary>
    /// Sends a formatted line to the console. Error, Warning and Security go to standard error and
    /// are never suppressed. Other types go to standard output and are dropped while the console is
    /// silent.
    /// </summary>
    private void ShowMessage(GlobalState owner, ExecutionOptions executionOptions, string message, MessageType messageType, ConsoleColor color)
    {
      // The message type alone decides the stream; the colour passed in plays no part.
      var isForStandardError = GetIsForStandardError(messageType);

      // Only lines for standard output are dropped when silent, so errors and warnings still reach
      // standard error.
      if (!isForStandardError && ConsoleUtility.GetIsSilent())
      {
        return;
      }

      // Headless output is printed without a colour and with the headless timestamp setting.
      // Interactive output gets the colour and the interactive timestamp setting.
      if (HeadlessUserInterface)
      {
        ConsoleUtility.Print(
          owner,
          executionOptions,
          message,
          PrefixHeadlessWithTimestamp,
          toStandardError: isForStandardError);
      }
      else
      {
        ConsoleUtility.Print(
          owner,
          executionOptions,
          message,
          PrefixInteractiveWithTimestamp,
          consoleColor: color,
          toStandardError: isForStandardError);
      }
    }

    /// <summary>
    /// Prints detail text such as stack traces. It always goes to standard error and is not
    /// affected by the silent setting.
    /// </summary>
    private void ShowDetails(GlobalState owner, ExecutionOptions executionOptions, string details)
    {
      if (HeadlessUserInterface)
      {
        ConsoleUtility.Print(owner, executionOptions, details, PrefixHeadlessWithTimestamp, toStandardError: true);
      }
      else
      {
        // Interactive details are printed in gray, whatever the type of the error they belong to.
        ConsoleUtility.Print(owner, executionOptions, details, PrefixInteractiveWithTimestamp, consoleColor: ConsoleColor.Gray, toStandardError: true);
      }
    }

    /// <summary>
    /// Prints a prompt or hint to standard output. The silent setting only applies when headless,
    /// so an interactive prompt that waits for input is always shown.
    /// </summary>
    private void ShowQuestion(GlobalState owner, ExecutionOptions executionOptions, string question)
    {
      if (HeadlessUserInterface)
      {
        if (!ConsoleUtility.GetIsSilent())
        {
          ConsoleUtility.Print(owner, executionOptions, question, PrefixHeadlessWithTimestamp, toStandardError: false);
        }
      }
      else
      {
        ConsoleUtility.Print(owner, executionOptions, question, PrefixInteractiveWithTimestamp, consoleColor: ConsoleColor.White, toStandardError: false);
      }
    }

    /// <summary>
    /// True only for Error, Warning and Security. Question, Exclamation and Information give false
    /// and therefore go to standard output.
    /// </summary>
    public static bool GetIsForStandardError(MessageType messageType)
    {
      return messageType == MessageType.Error      ||
             messageType == MessageType.Warning    ||
             messageType == MessageType.Security;
    }

    /// <summary>
    /// Show message to user.
    /// </summary>
    /// <param name="owner">            Context for execution.</param>
    /// <param name="executionOptions"> Options for execution.</param>
    /// <param name="messageId">        The trackable message identifier.</param>
    /// <param name="messageText">      The message text to report to the user.</param>
    /// <param name="kindRequest">      The kind of request for which a message is reported.</param>
    /// <param name="naturalKey">       The natural key of the primary key of the object that caused this message.</param>
    /// <param name="messageType">      Type of the message.</param>
    /// <param name="messageCode">      Unique ID for the message. This is used for translation of the message.</param>
    public override void ReportMessageCopy(
      GlobalState               owner,
      ExecutionOptions          executionOptions,
      Guid?                     messageId,
      string                    messageText,
      string                    kindRequest,
      string                    naturalKey,
      MessageType               messageType,
      string                    messageCode)
    {
      // Runs the same trace, format, colour, print and log steps as ReportMessage, with the same
      // arguments in the same order. A change to one of the two methods leaves them behaving
      // differently unless it is made in both.
      DraritixTrace.WriteLine(
        owner, executionOptions, messageText,
        messageCode,
        LoggingLevel.Info,
        naturalKey: naturalKey,
        msgId: messageId?.ToString());

      string message = BuildMessageLine(owner, executionOptions, messageText, messageType, messageCode, kindRequest, naturalKey);

      ConsoleColor color;

      switch (messageType)
      {
        // Error, Warning and Security signal danger here too, exactly as in ReportMessage.
        case MessageType.Error:
          color = ConsoleColor.DarkRed;
          ConsoleUtility.SignalDanger(owner, executionOptions);
          break;
        case MessageType.Warning:
        case MessageType.Security:
          color = ConsoleColor.DarkYellow;
          ConsoleUtility.SignalDanger(owner, executionOptions);
          break;
        case MessageType.Question:
          color = ConsoleColor.White;
          break;
        case MessageType.Information:
          color = ConsoleUtility.GetConsoleColorInformationMessage(owner, executionOptions);
          break;
        case MessageType.Exclamation:
          color = ConsoleColor.White;
          break;
        default:
          color = ConsoleColor.Gray;
          break;
      }

      // Printing happens before the log event, so listeners are raised after the console shows the
      // line.
      ShowMessage(owner, executionOptions, message, messageType, color);

      OnLogMessage(
        new LogMessageEventArgs(
          owner,
          executionOptions,
          messageCode,
          messageType,
          messageText,
          kindRequest,
          naturalKey));
    }

    /// <summary>
    /// Ask for permission to continue..
    /// </summary>
    /// <param name="owner">            Context for execution.</param>
    /// <param name="executionOptions"> Options for execution.</param>
    /// <param name="messageId">        The trackable message identifier.</param>
    /// <param name="messageTxt">       The message to report to the user.</param>
    /// <param name="kindRequest">      The kind of request for which a message is reported.</param>
    /// <param name="naturalKey">       The natural key of the primary key of the object that caused this message.</param>
    /// <param name="messageType">      The message type.</param>
    /// <param name="defaultDecision">  The default decision.</param>
    /// <param name="messageCode">      Unique ID for the message. This is used for translation of the message.</param>
    /// <returns>
    /// The answer.
    /// </returns>
    public override QuestionResult? AskQuestionYesNo(
      GlobalState               owner,
      ExecutionOptions          executionOptions,
      Guid?                     messageId,
      string                    messageTxt,
      string                    kindRequest,
      string                    naturalKey,
      MessageType               messageType,
      QuestionResult?           defaultDecision,
      string                    messageCode)
    {
      // The question text is traced at Info level before anything is shown or read.
      DraritixTrace.WriteLine(
        owner, executionOptions, messageTxt,
        messageCode,
        LoggingLevel.Info,
        naturalKey: naturalKey,
        msgId: messageId?.ToString());

      // Headless mode never reads from the console; the method then answers with the default
      // decision.
      bool hasInteractiveUserInterface =
        HeadlessUserInterface == false;

      // A builder is used because the list of choices may be appended after the formatted message.
      StringBuilder messageLine = new StringBuilder(BuildMessageLine(owner, executionOptions, messageTxt, messageType, messageCode, kindRequest, naturalKey));
      // Short answers are lowercased, and the null-conditional operator keeps a missing
      // translation from throwing here.
      string answerYes          = DataContext.Current.Translations.fenladex_answer_yes_answer_short?.ToLower();
      string answerNo           = DataContext.Current.Translations.fenladex_answer_no_answer_short?.ToLower();

      // Only an interactive prompt gets the list of choices, with the default shown in capitals.
      // Short answers "y" and "n" with default No would give "[y/N]". When the default is neither
      // Yes nor No, for example null, choices is null and nothing is appended.
      if (hasInteractiveUserInterface)
      {
        string choices =
          defaultDecision == QuestionResult.No
            ? $"{DataContext.Current.Translations.fenladex_continue_question} [{answerYes}/{answerNo?.ToUpper()}]"
            : defaultDecision == QuestionResult.Yes
              ? $"{DataContext.Current.Translations.fenladex_continue_question} [{answerYes?.ToUpper()}/{answerNo}]"
              : null;

        messageLine.AppendSeparated(choices, " ");
      }

      // The same text is printed whether or not choices were appended.
      string messageLineVerbose = messageLine.ToString();

      // A headless run still prints the question without choices, unless the console is silent.
      ShowQuestion(owner, executionOptions, messageLineVerbose);

      // The question is logged before any answer is read, so the log holds it even if reading
      // never finishes.
      OnLogMessage(
        new LogMessageEventArgs(
          owner,
          executionOptions,
          messageCode,
          messageType,
          messageTxt,
          kindRequest,
          naturalKey));

      // Headless runs return the default decision without reading input, and log that choice under
      // its own code. The return value may be null when no default was given.
      if (!hasInteractiveUserInterface)
      {
        OnLogMessage(
          new LogMessageEventArgs(
            owner,
            executionOptions,
            "itgencun003",
            MessageType.Information,
            StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_cun003_msg_par1, defaultDecision)));

        return defaultDecision;
      }

      // Repeats until a recognised answer or an empty line. An unknown reply only prints a hint
      // and reads again, without showing the full question a second time.
      while (true)
      {
        string answer;

        // The current colour is saved so the finally block can restore it even if ReadLine throws.
        // Only the typed answer is shown in white.
        ConsoleColor oldForegroundColor = Console.ForegroundColor;

        try
        {
          ConsoleUtility.SetForegroundColor(owner, executionOptions, ConsoleColor.White);

          answer = Console.ReadLine();
        }
        finally
        {
          ConsoleUtility.RestoreForegroundColor(owner, executionOptions, oldForegroundColor);
        }

        // The comparison ignores case, so "Y" matches "y". Yes is tested before No, so Yes wins if
        // both translations are equal.
        if (string.Equals(answer, answerYes, StringComparison.OrdinalIgnoreCase))
        {
          OnLogMessage(
            new LogMessageEventArgs(
              owner,
              executionOptions,
              "itgencun004",
              MessageType.Information,
              DataContext.Current.Translations.fenladex_cun004_msg));

          return QuestionResult.Yes;
        }
        else if (string.Equals(answer, answerNo, StringComparison.OrdinalIgnoreCase))
        {
          OnLogMessage(
            new LogMessageEventArgs(
              owner,
              executionOptions,
              "itgencun005",
              MessageType.Information,
              DataContext.Current.Translations.fenladex_cun005_msg));

          return QuestionResult.No;
        }
        else if (string.IsNullOrEmpty(answer))
        {
          OnLogMessage(
            new LogMessageEventArgs(
              owner,
              executionOptions,
              "itgencun006",
              MessageType.Information,
              StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_cun006_msg_par1, defaultDecision)));

          return defaultDecision;
        }
        else
        {
          // The unknown reply is traced as a warning before it is logged and answered with a hint.
          DraritixTrace.WriteLine(owner, executionOptions, $"Unknown reply '{answer}'.", "itgencun034", LoggingLevel.Warning);

          OnLogMessage(
            new LogMessageEventArgs(
              owner,
              executionOptions,
              "itgencun007",
              MessageType.Warning,
              StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_cun007_msg_par1, answer)));

          // The hint formats the reply together with both accepted short answers, so the user sees
          // what may be typed.
          string messageUnknownAnswer = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_unknown_reply_par3, answer, answerYes, answerNo);

          ShowQuestion(owner, executionOptions, messageUnknownAnswer);
        }
      }
    }

    /// <summary>
    /// Ask for permission to continue..
    /// </summary>
    /// <param name="owner">            Context for execution.</param>
    /// <param name="executionOptions"> Options for execution.</param>
    /// <param name="memoryKeyCode">    Key for memory of answer. May be null.</param>
    /// <param name="messageId">        The trackable message identifier.</param>
    /// <param name="messageTxt">       The message to report to the user.</param>
    /// <param name="kindRequest">      The kind of request for which a message is reported.</param>
    /// <param name="naturalKey">       The natural key of the primary key of the object that caused this message.</param>
    /// <param name="messageType">      The message type.</param>
    /// <param name="defaultDecision">  The default decision.</param>
    /// <param name="messageCode">      Unique ID for the message. This is used for translation of the message.</param>
    /// <returns>
    /// The answer.
    /// </returns>
    [return: NotNullIfNotNull("defaultDecision")]
    public override QuestionResult? AskQuestionYesNoAllNone(
      GlobalState               owner,
      ExecutionOptions          executionOptions,
      string                    memoryKeyCode,
      Guid?                     messageId,
      string                    messageTxt,
      string                    kindRequest,
      string                    naturalKey,
      MessageType               messageType,
      QuestionResult?           defaultDecision,
      string                    messageCode = null)
    {
      // This method does not read memoryKeyCode. Apart from that, it follows the AskQuestionYesNo
      // flow with two extra answers, All and None.
      DraritixTrace.WriteLine(
        owner, executionOptions, messageTxt,
        messageCode,
        LoggingLevel.Info,
        naturalKey: naturalKey,
        msgId: messageId?.ToString());

      // As in AskQuestionYesNo, headless mode never reads input.
      bool hasInteractiveUserInterface =
        HeadlessUserInterface == false;

      StringBuilder messageLine        = new StringBuilder(BuildMessageLine(owner, executionOptions, messageTxt, messageType, messageCode, kindRequest, naturalKey));
      string        answerYes          = DataContext.Current.Translations.fenladex_answer_yes_answer_short?.ToLower();
      string        answerNo           = DataContext.Current.Translations.fenladex_answer_no_answer_short?.ToLower();
      // Only the short forms of All and None are accepted as replies. The long forms appear only
      // as explanations in the prompt.
      string        answerWaitForAll   = DataContext.Current.Translations.fenladex_answer_all_answer_short?.ToLower();
      string        answerNone         = DataContext.Current.Translations.fenladex_answer_none_answer_short?.ToLower();

      if (hasInteractiveUserInterface)
      {
        // The default is capitalised as in AskQuestionYesNo, and All and None carry their long
        // forms in parentheses. With any default other than Yes or No, no list is appended.
        string choices =
          defaultDecision == QuestionResult.No
            ? $"{DataContext.Current.Translations.fenladex_continue_question} [{answerYes}/{answerNo?.ToUpper()}/{answerWaitForAll} ({DataContext.Current.Translations.fenladex_answer_all_answer_long})/{answerNone} ({DataContext.Current.Translations.fenladex_answer_none_answer_long})]"
            : defaultDecision == QuestionResult.Yes
              ? $"{DataContext.Current.Translations.fenladex_continue_question} [{answerYes?.ToUpper()}/{answerNo}/{answerWaitForAll} ({DataContext.Current.Translations.fenladex_answer_all_answer_long})/{answerNone} ({DataContext.Current.Translations.fenladex_answer_none_answer_long})]"
              : null;

        messageLine.AppendSeparated(choices, " ");
      }

      string messageLineVerbose = messageLine.ToString();

      ShowQuestion(owner, executionOptions, messageLineVerbose);

      OnLogMessage(
        new LogMessageEventArgs(
          owner,
          executionOptions,
          messageCode,
          messageType,
          messageTxt,
          kindRequest,
          naturalKey));

      // The NotNullIfNotNull attribute holds here and on the empty-answer path, because both
      // return the default. Every other path returns a concrete value.
      if (!hasInteractiveUserInterface)
      {
        OnLogMessage(
          new LogMessageEventArgs(
            owner,
            executionOptions,
            "itgencun026",
            MessageType.Information,
            StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_cun026_msg_par1, defaultDecision)));

        return defaultDecision;
      }

      // Each pass saves and restores the foreground colour around a single ReadLine, as in
      // AskQuestionYesNo.
      while (true)
      {
        string answer;

        ConsoleColor oldForegroundColor = Console.ForegroundColor;

        try
        {
          ConsoleUtility.SetForegroundColor(owner, executionOptions, ConsoleColor.White);

          answer = Console.ReadLine();
        }
        finally
        {
          ConsoleUtility.RestoreForegroundColor(owner, executionOptions, oldForegroundColor);
        }

        // Checks run in the order Yes, All, No, None, so if two short translations coincide, the
        // earlier one wins.
        if (string.Equals(answer, answerYes, StringComparison.OrdinalIgnoreCase))
        {
          OnLogMessage(
            new LogMessageEventArgs(
              owner,
              executionOptions,
              "itgencun027",
              MessageType.Information,
              DataContext.Current.Translations.fenladex_cun027_msg));

          return QuestionResult.Yes;
        }
        else if (string.Equals(answer, answerWaitForAll, StringComparison.OrdinalIgnoreCase))
        {
          OnLogMessage(
            new LogMessageEventArgs(
              owner,
              executionOptions,
              "itgencun031",
              MessageType.Information,
              DataContext.Current.Translations.fenladex_cun031_msg));

          return QuestionResult.All;
        }
        else if (string.Equals(answer, answerNo, StringComparison.OrdinalIgnoreCase))
        {
          OnLogMessage(
            new LogMessageEventArgs(
              owner,
              executionOptions,
              "itgencun028",
              MessageType.Information,
              DataContext.Current.Translations.fenladex_cun028_msg));

          return QuestionResult.No;
        }
        else if (string.Equals(answer, answerNone, StringComparison.OrdinalIgnoreCase))
        {
          OnLogMessage(
            new LogMessageEventArgs(
              owner,
              executionOptions,
              "itgencun032",
              MessageType.Information,
              DataContext.Current.Translations.fenladex_cun032_msg));

          return QuestionResult.None;
        }
        else if (string.IsNullOrEmpty(answer))
        {
          OnLogMessage(
            new LogMessageEventArgs(
              owner,
              executionOptions,
              "itgencun029",
              MessageType.Information,
              StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_cun029_msg_par1, defaultDecision)));

          return defaultDecision;
        }
        else
        {
          // Unknown replies are traced, logged as warnings, and answered with a hint listing all
          // four short answers before the loop reads again.
          DraritixTrace.WriteLine(owner, executionOptions, $"Unknown reply '{answer}'.", "itgencun035", LoggingLevel.Warning);

          OnLogMessage(
            new LogMessageEventArgs(
              owner,
              executionOptions,
              "itgencun030",
              MessageType.Warning,
              StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_cun030_msg_par1, answer)));
          
          string messageUnknownAnswer = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_unknown_reply_par5, answer, answerYes, answerNo, answerWaitForAll, answerNone);

          ShowQuestion(owner, executionOptions, messageUnknownAnswer);
        }
      }
    }

    /// <summary>
    /// Ask for permission to continue..
    /// </summary>
    /// <param name="owner">            Context for execution.</param>
    /// <param name="executionOptions"> Options for execution.</param>
    /// <param name="messageId">        The trackable message identifier.</param>
    /// <param name="messageTxt">       The message to report to the user.</param>
    /// <param name="kindRequest">      The kind of request for which a message is reported.</param>
    /// <param name="naturalKey">       The natural key of the primary key of the object that caused this message.</param>
    /// <param name="messageType">      The message type.</param>
    /// <param name="defaultDecision">  The default decision.</param>
    /// <param name="messageCode">      Unique ID for the message. This is used for translation of the message.</param>
    /// <returns>
    /// The answer.
    /// </returns>
    public override QuestionResult? AskQuestionYesNoCancel(
      GlobalState               owner,
      ExecutionOptions          executionOptions,
      Guid?                     messageId,
      string                    messageTxt,
      string                    kindRequest,
      string                    naturalKey,
      MessageType               messageType,
      QuestionResult?           defaultDecision,
      string                    messageCode)
    {
      DraritixTrace.WriteLine(
        owner, executionOptions, messageTxt,
        messageCode,
        LoggingLevel.Info,
        naturalKey: naturalKey,
        msgId: messageId?.ToString());

      // Unlike the other two questions, this one lets the user type either the short or the long
      // form of each answer.
      StringBuilder messageLine = new StringBuilder(BuildMessageLine(owner, executionOptions, messageTxt, messageType, messageCode, kindRequest, naturalKey));

      // These values are not lowercased. Case is handled by the case-insensitive comparisons
      // below.
      string answerYesS  = DataContext.Current.Translations.fenladex_answer_yes_answer_short;
      string answerYesL  = DataContext.Current.Translations.fenladex_answer_yes_answer_long;
      string answerNoS   = DataContext.Current.Translations.fenladex_answer_no_answer_short;
      string answerNoL   = DataContext.Current.Translations.fenladex_answer_no_answer_long;
      string answerCanS  = DataContext.Current.Translations.fenladex_answer_cancel_answer_short;
      string answerCanL  = DataContext.Current.Translations.fenladex_answer_cancel_answer_long;

      // The list is built even when headless, so headless output also shows it, and no continue
      // question is added before it. A default of Cancel capitalises the cancel answer. Any other
      // default, such as null or All, leaves the list out.
      string choices =
        defaultDecision == QuestionResult.No
          ? $"[{answerYesS}/{answerNoS?.ToUpper()}/{answerCanS}]"
          : defaultDecision == QuestionResult.Yes
            ? $"[{answerYesS?.ToUpper()}/{answerNoS}/{answerCanS}]"
            : defaultDecision == QuestionResult.Cancel
              ? $"[{answerYesS}/{answerNoS}/{answerCanS?.ToUpper()}]"
              : null;

      messageLine.AppendSeparated(choices, " ");

      string messageLineVerbose = messageLine.ToString();

      ShowQuestion(owner, executionOptions, messageLineVerbose);

      OnLogMessage(
        new LogMessageEventArgs(
          owner,
          executionOptions,
          messageCode,
          messageType,
          messageTxt,
          kindRequest,
          naturalKey));

      // The headless check comes after the question is printed and logged, so headless output and
      // logs still show it.
      if (HeadlessUserInterface)
      {
        OnLogMessage(
          new LogMessageEventArgs(
            owner,
            executionOptions,
            "itgencun008",
            MessageType.Information,
            StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_cun008_msg_par1, defaultDecision)));

        return defaultDecision;
      }

      while (true)
      {
        string answer;

        ConsoleColor oldForegroundColor = Console.ForegroundColor;

        try
        {
          ConsoleUtility.SetForegroundColor(owner, executionOptions, ConsoleColor.White);

          // Lowercasing has no effect on matching, since the comparisons ignore case. A null from
          // the end of input stays null and reaches the default branch.
          answer = Console.ReadLine()?.ToLower();
        }
        finally
        {
          ConsoleUtility.RestoreForegroundColor(owner, executionOptions, oldForegroundColor);
        }

        // A reply matches when it equals either the short or the long form of an answer. Yes, No
        // and Cancel are tested in that order.
        if (string.Equals(answer, answerYesS, StringComparison.OrdinalIgnoreCase) ||
            string.Equals(answer, answerYesL, StringComparison.OrdinalIgnoreCase))
        {
          OnLogMessage(
            new LogMessageEventArgs(
              owner,
              executionOptions,
              "itgencun009",
              MessageType.Information,
              DataContext.Current.Translations.fenladex_cun009_msg));

          return QuestionResult.Yes;
        }
        else if (string.Equals(answer, answerNoS, StringComparison.OrdinalIgnoreCase) ||
                 string.Equals(answer, answerNoL, StringComparison.OrdinalIgnoreCase))
        {
          OnLogMessage(
            new LogMessageEventArgs(
              owner,
              executionOptions,
              "itgencun010",
              MessageType.Information,
              DataContext.Current.Translations.fenladex_cun010_msg));

          return QuestionResult.No;
        }
        else if (string.Equals(answer, answerCanS, StringComparison.OrdinalIgnoreCase) ||
                 string.Equals(answer, answerCanL, StringComparison.OrdinalIgnoreCase))
        {
          OnLogMessage(
            new LogMessageEventArgs(
              owner,
              executionOptions,
              "itgencun011",
              MessageType.Information,
              DataContext.Current.Translations.fenladex_cun011_msg));

          return QuestionResult.Cancel;
        }
        else if (string.IsNullOrEmpty(answer))
        {
          OnLogMessage(
            new LogMessageEventArgs(
              owner,
              executionOptions,
              "itgencun012",
              MessageType.Information,
              StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_cun012_msg_par1, defaultDecision)));

          return defaultDecision;
        }
        else
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Unknown reply '{answer}'.", "itgencun036", LoggingLevel.Warning);

          OnLogMessage(
            new LogMessageEventArgs(
              owner,
              executionOptions,
              "itgencun013",
              MessageType.Warning,
              StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_cun013_msg_par1, answer)));
          
          // The hint lists the long forms, while the prompt showed the short ones.
          string messageUnknownAnswer = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_unknown_reply_par4, answer, answerYesL, answerNoL, answerCanL);

          ShowQuestion(owner, executionOptions, messageUnknownAnswer);
        }
      }
    }
    
    /// <summary>
    /// Show the splash screen.
    /// </summary>
    /// <param name="owner">            Context for execution.</param>
    /// <param name="executionOptions"> Options for execution.</param>
    /// <param name="applicationName">  Name of the application.</param>
    /// <param name="copyright">        The copyright.</param>
    public override void ShowSplashScreen(
      GlobalState      owner,
      ExecutionOptions executionOptions,
      string           applicationName,
      string           copyright)
    {
      ConsoleUtility.PrintApplicationTitle(owner, executionOptions, applicationName, copyright, ConsoleColor.White);

      OnLogMessage(
        new LogMessageEventArgs(
          owner,
          executionOptions,
          "itgencun014",
          MessageType.Information,
          applicationName));
      
      OnLogMessage(
        new LogMessageEventArgs(
          owner,
          executionOptions,
          "itgencun015",
          MessageType.Information,
          copyright));
    }
    
    /// <summary>
    /// Present error to user.
    /// </summary>
    /// <param name="owner">                  Context for execution.</param>
    /// <param name="executionOptions">       Options for execution.</param>
    /// <param name="sqlExecutionStep">       SQL execution step involved.</param>
    /// <param name="errorDialogInformation">Information about the error dialog.</param>
    /// <returns>
    /// true if application must be aborted.
    /// </returns>
    public override bool PresentErrorToUser(
      GlobalState            owner,
      ExecutionOptions       executionOptions,
      SqlExecutionStep       sqlExecutionStep,
      ErrorDialogInformation errorDialogInformation)
    {
      // The whole dialog runs inside try. Any exception is only traced, and the method then
      // returns true. The finally block records lastTime on every path, including the early
      // returns.
      try
      {
        // The logging level of the error decides the message type, which controls the label, and
        // ShowMessage uses that type to choose the stream.
        MessageType messageType = LoggingLevelToMessageType(errorDialogInformation.Level);

        // The kind request and natural key are appended to the line and also kept for the log
        // event.
        string message     = BuildMessageLine(owner, executionOptions, errorDialogInformation.MessageText, messageType, errorDialogInformation.ErrorCode, errorDialogInformation.KindRequest, errorDialogInformation.LastNaturalKey);
        string kindRequest = errorDialogInformation.KindRequest;
        string naturalKey  = errorDialogInformation.LastNaturalKey;

        // The colour is always dark red, but the stream still follows the message type. If the
        // level maps to a type that goes to standard output, the line can be suppressed as silent.
        ShowMessage(owner, executionOptions, message, messageType, ConsoleColor.DarkRed);

        // The trace ID line uses a translated label, with "Trace ID" as the fallback text.
        if (errorDialogInformation.TraceId != null)
        {
          ShowMessage(owner, executionOptions, $"{Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_trace_id", "Trace ID")}: {errorDialogInformation.TraceId}", messageType, ConsoleColor.DarkRed);
        }

        // The session ID is printed only when GetSessionIdToShow returns a non-empty value.
        var sessionIdToShow = errorDialogInformation.GetSessionIdToShow(owner);

        if (!string.IsNullOrEmpty(sessionIdToShow))
        {
          ShowMessage(owner, executionOptions, $"{Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_session_id", "Session ID")}: {sessionIdToShow}", messageType, ConsoleColor.DarkRed);
        }

        // An error without its own code is logged under a fixed fallback code.
        string messageCode = errorDialogInformation.ErrorCode;

        if (string.IsNullOrEmpty(messageCode))
        {
          messageCode = "itgencun016";
        }

        // The log gets the user message without the code, not the console line.
        OnLogMessage(
          new LogMessageEventArgs(
            owner,
            executionOptions,
            messageCode,
            messageType,
            errorDialogInformation.UserMessageWithoutCode,
            kindRequest,
            naturalKey));

        // Headless runs ask nothing and return false once details and the stack trace have been
        // logged.
        if (HeadlessUserInterface)
        {
          // With no exception, the level counts as Failure, which skips the details block below.
          LoggingLevel level = errorDialogInformation.ExceptionRaised?.GetLoggingLevel(
            owner,
            executionOptions,
            true) ?? LoggingLevel.Failure;

          // Details are printed only for levels other than Failure, Info and Debug, and only when
          // the exception is not a user validation error.
          if (level != LoggingLevel.Failure && level != LoggingLevel.Info && level != LoggingLevel.Debug && !ConsoleUtility.GetIsUserValidationError(errorDialogInformation.ExceptionRaised))
          {
            // Waits two seconds unless the previous error dialog ended within the last 6000 ms.
            // For example, an error 3 s after the last one is shown at once, while one 10 s later
            // waits. The first call always waits, because lastTime is still null. Cancellation
            // ends the wait early.
            if (!(lastTime != null && (DateTime.UtcNow - lastTime.Value).TotalMilliseconds <= 6000))
            {
              executionOptions.CancellationToken.WaitHandle.WaitOne(2000);
            }

            // Collects every stack trace of the exception and cuts the text to 1500 characters
            // with an ellipsis. Without an exception the text is null.
            string fullLogAsText = errorDialogInformation
              .ExceptionRaised?
              .GetAllStackTraces(
                owner,
                executionOptions,
                true,
                true,
                true)?
              .CutOutWithEllipsis(
                1500);

            ShowDetails(owner, executionOptions, fullLogAsText);
          }

          // The log code comes from a validation exception when there is one. Otherwise a fixed
          // code is used.
          if (errorDialogInformation.ExceptionRaised is ValidationException validationException)
          {
            messageCode = validationException.MessageCode;
          }
          else
          {
            messageCode = "itgencun017";
          }

          // Logs the dialog's stack trace text as an Error, whatever the message type was.
          OnLogMessage(
            new LogMessageEventArgs(
              owner,
              executionOptions,
              messageCode,
              MessageType.Error,
              errorDialogInformation.StackTrace));

          return false;
        }

        // Interactive questions are asked only when a current utility exists. Without one, both
        // answers count as Yes, so details are always shown.
        var currentUtility = UtilityBaseCore.Current;

        QuestionResult? result =
          currentUtility != null
            ? GenericUIHelper.AskQuestionYesNo(
                        owner,
                        executionOptions,
                        null,
                        DataContext.Current.Translations.fenladex_question_show_details,
                        messageType: MessageType.Question,
                        defaultDecision: QuestionResult.No,
                        messageCode: "itgencun046")
            : QuestionResult.Yes;

        // The full stack text goes to the log uncut, and only the copy shown on the console is cut
        // to 1500 characters.
        if (result == QuestionResult.Yes)
        {
          string fullLogAsText = errorDialogInformation
            .ExceptionRaised
            ?.GetAllStackTraces(
              owner,
              executionOptions,
              true,
              true,
              true);

          // Chooses the log code: the validation exception's own code, or a fixed code for any
          // other exception or none.
          string SeqTranslatedMessageCode()
          {
            if (errorDialogInformation.ExceptionRaised is ValidationException validationException)
            {
              return validationException.MessageCode;
            }
            else
            {
              return "itgencun018";
            }
          }

          OnLogMessage(
            new LogMessageEventArgs(
              owner,
              executionOptions,
              SeqTranslatedMessageCode(),
              MessageType.Error,
              fullLogAsText));

          string fullLogAsTextShown = fullLogAsText?.CutOutWithEllipsis(1500);

          ShowDetails(owner, executionOptions, fullLogAsTextShown);
        }

        // When AskContinue is set, the result is true only for a Yes answer. The default is Yes,
        // and a missing utility also counts as Yes. A No or null answer gives false.
        if (errorDialogInformation.AskContinue)
        {
          QuestionResult? continueResult =
            currentUtility != null
              ? GenericUIHelper.AskQuestionYesNo(
                          owner,
                          executionOptions,
                          null,
                          DataContext.Current.Translations.fenladex_question_continue,
                          messageType: MessageType.Question,
                          defaultDecision: QuestionResult.Yes,
                          messageCode: "itgencun045")
              : QuestionResult.Yes;

          return continueResult == QuestionResult.Yes;
        }

        // Without a continue question, the interactive path returns true.
        return true;
      }
      catch (Exception ex)
      {
        // Failures while showing the error are only traced as warnings. The method then falls
        // through and returns true.
        DraritixTrace.WriteLine(owner, executionOptions, $"Could not show error dialog (some) due to {ex}", "itgencun037", LoggingLevel.Warning);
      }
      finally
      {
        // Recorded in UTC on every exit, so the headless pause above measures the time from the
        // end of the previous call.
        lastTime = DateTime.UtcNow;
      }

      return true;
    }

    /// <summary>
    /// The end time of the last PresentErrorToUser call in UTC, held per instance and null until
    /// the first call finishes. Only the headless pause reads it.
    /// </summary>
    private DateTime? lastTime = null;

    /// <summary>
    /// Show stay informed dialog.
    /// </summary>
    /// <param name="owner">            Context for execution.</param>
    /// <param name="executionOptions"> Options for execution.</param>
    /// <returns>
    /// true if shown.
    /// </returns>
    public override bool ShowStayInformedDialog(GlobalState owner, ExecutionOptions executionOptions)
    {
      try
      {
        // The two forms run in sequence. The personal information form is shown only after the
        // first form's Show returns true. The method returns true only when both return true, and
        // it does not check for headless mode.
        var stayInformedForm = new StayInformedTextForm(owner, executionOptions, PersonalInformationRequestType.StayInformedEmailAddress);

        if (stayInformedForm.Show(owner, executionOptions))
        {
          var personalInformationForm = new PersonalInformationTextForm(owner, executionOptions, false);

          if (personalInformationForm.Show(owner, executionOptions))
          {
            return true;
          }
        }
      }
      catch (Exception ex)
      {
        // An exception from either form goes to the central handler, and the method then returns
        // false.
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }

      return false;
    }

    /// <summary>
    /// Show diagnostics dialog.
    /// </summary>
    /// <param name="owner">            Context for execution.</param>
    /// <param name="executionOptions"> Options for execution.</param>
    public override void ShowDiagnosticsDialog(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Headless runs show no dialog and return at once.
      if (HeadlessUserInterface)
      {
        return;
      }

      try
      {
        // The form is created and shown in the same call. Exceptions go to the central handler and
        // are not rethrown.
        DiagnosticsTextForm dialog = new DiagnosticsTextForm(owner, executionOptions);

        dialog.Show(owner, executionOptions);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Show keychain dialog.
    /// </summary>
    /// <param name="owner">            Context for execution.</param>
    /// <param name="executionOptions"> Options for execution.</param>
    public override void ShowKeychainDialog(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Headless runs skip the dialog.
      if (HeadlessUserInterface)
      {
        return;
      }

      try
      {
        KeychainTextForm dialog = new KeychainTextForm(owner, executionOptions);

        dialog.Show(owner, executionOptions);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Show data replicator dialog.
    /// </summary>
    /// <param name="owner">            Context for execution.</param>
    /// <param name="executionOptions"> Options for execution.</param>
    public override void ShowDataReplicatorDialog(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Headless runs skip the dialog.
      if (HeadlessUserInterface)
      {
        return;
      }

      try
      {
        DataCacheTextForm dialog = new DataCacheTextForm(owner, executionOptions);

        dialog.Show(owner, executionOptions);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Show local statements help dialog.
    /// </summary>
    /// <param name="owner">            Context for execution.</param>
    /// <param name="executionOptions"> Options for execution.</param>
    public override void ShowLocalStatementsHelpDialog(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Headless runs skip the dialog.
      if (HeadlessUserInterface)
      {
        return;
      }

      try
      {
        LocalStatementsHelpTextForm dialog = new LocalStatementsHelpTextForm(owner, executionOptions);

        dialog.Show(owner, executionOptions);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Show feedback dialog.
    /// </summary>
    /// <param name="owner">            Context for execution.</param>
    /// <param name="executionOptions"> Options for execution.</param>
    /// <returns>
    /// true if shown.
    /// </returns>
    public override bool ShowFeedbackDialog(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Headless runs return false without a dialog. Otherwise the result is true once Show
      // returns without throwing, whatever the form reports.
      if (HeadlessUserInterface)
      {
        return false;
      }

      try
      {
        FeedbackTextForm dialog = new FeedbackTextForm();

        dialog.Show(owner, executionOptions);

        return true;
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }

      return false;
    }
    
    /// <summary>
    /// Show license dialog.
    /// </summary>
    /// <param name="owner">                           Context for execution.</param>
    /// <param name="executionOptions">                Options for execution.</param>
    /// <param name="licenseInvalidQuestionMessageCode">Code of the message to show with the question.</param>
    /// <param name="licenseInvalidQuestionText">       Text of the message to show with the question.</param>
    /// <returns>true if shown.</returns>
    public override bool ShowLicenseDialog(GlobalState owner, ExecutionOptions executionOptions, string licenseInvalidQuestionMessageCode, string licenseInvalidQuestionText)
    {
      // Headless runs return false. Otherwise, as with feedback, true means only that Show
      // returned without an exception.
      if (HeadlessUserInterface)
      {
        return false;
      }

      try
      {
        var dialog = new LicenseTextForm(owner, executionOptions, licenseInvalidQuestionMessageCode, licenseInvalidQuestionText);

        dialog.Show(owner, executionOptions);

        return true;
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }

      return false;
    }

    /// <summary>
    /// Asks the question enum.
    /// </summary>
    /// <param name="owner">            Context for execution.</param>
    /// <param name="executionOptions"> Options for execution.</param>
    /// <param name="messageId">        The message identifier.</param>
    /// <param name="input">            The input.</param>
    /// <param name="title">            The title.</param>
    /// <param name="width">            The width.</param>
    /// <param name="height">           The height.</param>
    /// <param name="messageType">      Type of the message.</param>
    /// <param name="messageCode">      The message code.</param>
    /// <returns>
    /// true if it succeeds, false if it fails.
    /// </returns>
    public override bool AskQuestionEnum(GlobalState owner, ExecutionOptions executionOptions, Guid? messageId, ref Enum input, string title, int width, int height, MessageType messageType, string messageCode)
    {
      // Every call throws, so no caller can get an enum answer from the console.
      throw new DraritixSystemException(owner, executionOptions, "itgencun043", "Not available.");
    }

    /// <summary>
    /// Asks the question string.
    /// </summary>
    /// <param name="owner">            Context for execution.</param>
    /// <param name="executionOptions"> Options for execution.</param>
    /// <param name="messageId">        The message identifier.</param>
    /// <param name="input">            The input.</param>
    /// <param name="title">            The title.</param>
    /// <param name="width">            The width.</param>
    /// <param name="height">           The height.</param>
    /// <param name="messageType">      Type of the message.</param>
    /// <param name="messageCode">      The message code.</param>
    /// <returns>
    /// true if it succeeds, false if it fails.
    /// </returns>
    public override bool AskQuestionString(GlobalState owner, ExecutionOptions executionOptions, Guid? messageId, ref string input, string title, int width, int height, MessageType messageType, string messageCode, bool secureInput = false, Func<string, bool> validationFunction = null)
    {
      // The title is traced at Info level and is then used as the message text of the prompt.
      DraritixTrace.WriteLine(
        owner, executionOptions, title,
        messageCode,
        LoggingLevel.Info,
        msgId: messageId?.ToString());

      // No kind request or natural key is passed, so the line holds at most the label, the code
      // and the title.
      string message = BuildMessageLine(owner, executionOptions, title, messageType, messageCode, null, null);

      // The prompt is printed to standard output, in gray when interactive, with no silent check.
      // The log event is raised only when the line is not empty.
      if (!string.IsNullOrEmpty(message))
      {
        if (HeadlessUserInterface)
        {
          ConsoleUtility.Print(
            owner,
            executionOptions,
            message,
            PrefixHeadlessWithTimestamp,
            toStandardError: false);
        }
        else
        {
          ConsoleUtility.Print(
            owner,
            executionOptions,
            message,
            PrefixInteractiveWithTimestamp,
            consoleColor: ConsoleColor.Gray,
            toStandardError: false);
        }

        OnLogMessage(
          new LogMessageEventArgs(
            owner,
            executionOptions,
            messageCode,
            messageType,
            title));
      }

      // Headless runs return false and leave input unchanged.
      if (HeadlessUserInterface)
      {
        return false;
      }

      bool validResult = false;

      // 0. If applicable, ask for value proposition.
      //    Only when not password.
      if (!secureInput && !string.IsNullOrEmpty(input))
      {
        QuestionResult? answer =
          GenericUIHelper.AskQuestionYesNo(
            owner,
            executionOptions,
            messageId,
            StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_use_default_value, input),
            messageType: MessageType.Question,
            defaultDecision: QuestionResult.Yes,
            messageCode: messageCode);

        if (answer == QuestionResult.Yes)
        {
          // An accepted value still goes through the validation function when one is given. A null
          // function accepts it.
          if (validationFunction != null)
          {
            validResult = validationFunction(input);
          }
          else
          {
            validResult = true;
          }

          if (validResult)
          {
            OnLogMessage(
              new LogMessageEventArgs(
                owner,
                executionOptions,
                "itgencun020",
                MessageType.Information,
                StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_cun020_msg_par1, input)));

            // The reused value is logged and returned as it is, without reading the console.
            return true;
          }
          else
          {
            // A failed check reports a warning with a fresh message ID and then falls through to
            // the input loop below.
            Guid messageIdValidationFailed = Uuid7Utility.CreateNew();

            ReportMessage(
              owner,
              executionOptions,
              messageIdValidationFailed,
              DataContext.Current.Translations.fenladex_cun023_msg,
              null,
              null,
              MessageType.Warning,
              "itgencun022");
          }
        }
      }

      // repeated answer
      while (!validResult)
      {
        // The colour is saved on each pass so the finally block restores it even if reading
        // throws.
        ConsoleColor oldForegroundColor = Console.ForegroundColor;

        try
        {
          ConsoleUtility.SetForegroundColor(owner, executionOptions, ConsoleColor.White);

          // 1. Password. Problem with ReadLine is that we cannot see how many characters have been entered so far.
          if (secureInput && ConsoleUtility.GetCanReadKeys(owner, executionOptions))
          {
            // One asterisk is printed for each character already in input, so typing continues
            // after the existing value.
            StringBuilder passwordChars = new StringBuilder();
            if (input != null)
            {
              for (int i = 0; i < input.Length; i++)
              {
                passwordChars.Append('*');
              }
            }

            Console.Write(passwordChars.ToString());

            string currentInput = input;

            while (true)
            {
              // ReadKey with true does not echo keys. Enter ends the entry, Backspace removes the
              // last character and erases one asterisk with "\b \b", and every other key's KeyChar
              // is appended and shown as an asterisk.
              var keyInfo = System.Console.ReadKey(true);

              if (keyInfo.Key == ConsoleKey.Enter)
              {
                break;
              }
              else if (keyInfo.Key == ConsoleKey.Backspace)
              {
                // A Backspace on null or empty input does nothing, so the cursor never moves back
                // past the prompt.
                if (currentInput != null)
                {
                  if (currentInput.Length > 0)
                  {
                    currentInput = currentInput.Substring(0, currentInput.Length - 1);

                    Console.Write("\b \b");
                  }
                }
              }
              else
              {
                // When currentInput is null, C# concatenation treats it as empty, so the first key
                // gives a one-character string.
                currentInput += keyInfo.KeyChar;
                Console.Write("*");
              }
            }

            input = currentInput;
          }
          else
          {
            // Used for visible input, or when keys cannot be read one by one. The current value is
            // passed to the utility's ReadLine.
            input = UtilityBaseCore
              .Current
              .ConsoleReadLine(
                owner,
                executionOptions,
                input);
          }
        }
        finally
        {
          ConsoleUtility.RestoreForegroundColor(owner,
            executionOptions,
            oldForegroundColor);
        }
        
        // Without a validation function every value passes, including null or empty input.
        if (validationFunction != null)
        {
          validResult = validationFunction(input);
        }
        else
        {
          validResult = true;
        }

        // Each failure reports a warning with a new ID and loops again, starting from the value
        // just entered.
        if (!validResult)
        {
          Guid messageIdValidationFailed = Uuid7Utility.CreateNew();

          ReportMessage(
            owner,
            executionOptions,
            messageIdValidationFailed,
            DataContext.Current.Translations.fenladex_cun023_msg,
            null,
            null,
            MessageType.Warning,
            "itgencun023");
        }
      }

      // Secure input is logged as "***", so the typed value never reaches the log.
      OnLogMessage(
        new LogMessageEventArgs(
          owner,
          executionOptions,
          "itgencun021",
          MessageType.Information,
          StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_cun021_msg_par1, secureInput ? "***" : input)));

      // Ends the line left open by the asterisk echo, where Enter printed no newline.
      System.Console.WriteLine();

      return true;
    }

    /// <summary>
    /// Headless runs return false. Otherwise the form is shown and true is returned, with no
    /// exception handling here.
    /// </summary>
    public override bool OpenAutoDiscoveryDialog(GlobalState owner, ExecutionOptions executionOptions, bool discoveryRequired, bool askedDiscovery)
    {
      if (HeadlessUserInterface)
      {
        return false;
      }
      
      var form = new AutoDiscoveryTextForm();

      form.Show(owner, executionOptions);

      return true;
    }

    /// <summary>
    /// Returns false whether or not the form was shown.
    /// </summary>
    public override bool OpenPreferencesDialog(GlobalState owner, ExecutionOptions executionOptions, PreferencePanes pane = PreferencePanes.Default)
    {
      if (HeadlessUserInterface)
      {
        return false;
      }
      
      var form = new PreferencesTextForm(owner, executionOptions);

      form.Show(owner, executionOptions);

      return false;
    }

    /// <summary>
    /// Show log on dialog.
    /// </summary>
    /// <param name="owner">            Context for execution.</param>
    /// <param name="executionOptions"> Options for execution.</param>
    /// <param name="databaseFullName"> Full name of the database.</param>
    /// <param name="credentialsContainer"></param>
    /// <param name="functionCode"></param>
    /// <returns>
    /// true if shown.
    /// </returns>
    public override bool ShowLogOnDialog(GlobalState owner, ExecutionOptions executionOptions, string databaseFullName, CredentialsContainer credentialsContainer, string functionCode)
    {
      // Headless runs return false without showing the log-on form.
      if (HeadlessUserInterface)
      {
        return false;
      }

      try
      {
        LogOnTextForm logonDialog = new LogOnTextForm(databaseFullName, credentialsContainer);

        // The result is what the form's Show returns. An exception goes to the central handler and
        // gives false.
        bool shown = logonDialog.Show(owner, executionOptions);

        DraritixTrace.WriteLine(owner, executionOptions, $"Log on dialog finished.", "itgencun038");

        return shown;
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }

      return false;
    }

    /// <summary>
    /// Always false on the console, whatever the keyboard state.
    /// </summary>
    public override bool IsLeftCtrlKeyDown(GlobalState owner, ExecutionOptions executionOptions)
    {
      return false;
    }

    /// <summary>
    /// An empty code is replaced by a fixed code. The exit is traced at Info level for code 0 and
    /// at Error level otherwise.
    /// </summary>
    public override void HardExitApplication(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string messageCode, string txt, int exitCode, System.Exception ex)
    {
      if (string.IsNullOrEmpty(messageCode))
      {
        messageCode = "itgencun025";
      }

      // The N0 format adds group separators, so an exit code of 1000 reads "1,000" in an English
      // culture.
      DraritixTrace.WriteLine(owner, executionOptions, $"{messageCode}: Hard exit to environment with code {exitCode:N0}: {txt}.", "itgencun039", exitCode == 0 ? LoggingLevel.Info : LoggingLevel.Error);

      if (exitCode != 0)
      {
        // Only a non-zero exit writes "code: text" to standard error.
        Console.Error.WriteLine(messageCode + ": " + txt);
      }

      // Passes the headless flag and, when a data context exists, its connection manager to the
      // exit helper. Otherwise null is passed.
      BaseSystemHelper.Exit(owner, executionOptions, exitCode, ex, HeadlessUserInterface, DataContextBase.GetCurrentNullable(owner, executionOptions)?.GetConnectionManager(owner, executionOptions));
    }

    /// <summary>
    /// The master application and default owner are set before the provider registration, so they
    /// are in place even when registration throws.
    /// </summary>
    public override void Initialize(GlobalState owner, ExecutionOptions executionOptions, object masterApplication, GlobalState defaultOwner)
    {
      SqlExecutionStep sqlExecutionStep = null;

      SetMasterApplication(masterApplication);
      SetDefaultOwner(defaultOwner);

      try
      {
        // Registers the OAuth background provider with a predicate that asks KnownProviders
        // whether "OAuthHeadless" is allowed. The SQL execution step passed is null.
        DataContext.Current.GetConnectionManager(owner, executionOptions).RegisterProvider<Draritix.Data.OAuth.OAuthBackgroundProvider>(owner, executionOptions, sqlExecutionStep, 10010, () => Draritix.Basics.KnownProviders.IsProviderAllowed(owner, executionOptions, "OAuthHeadless"), null, true);

        DraritixTrace.WriteLine(owner, executionOptions, $"Registered OAuth background provider.", "itgencun040");
      }
      catch (Exception ex)
      {
        // A failed registration is traced at Error level and rethrown, so Initialize fails instead
        // of going on without the provider.
        DraritixTrace.WriteLine(owner, executionOptions, $"Failed registration OAuth background provider: {ex}", "itgencun041", LoggingLevel.Error);

        throw;
      }
    }
  }
}
