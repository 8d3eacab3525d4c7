using System;
using System.Text;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Details about a raised error to be shown in a dialog.
/// </summary>
public class ErrorDialogInformation
{
    /// <summary>
    /// Shared separator between blocks of the full message, so each block stands as its own
    /// paragraph.
    /// </summary>
    private static readonly string doubleLineEnd = Environment.NewLine + Environment.NewLine;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorDialogInformation"/> class.
    /// </summary>
    public ErrorDialogInformation(Exception exceptionRaised, bool askContinue, string messageText, string stackTrace, string sqlStatement, bool isSqlStatementCausingError, bool errorFromWebservice, LoggingLevel level, string lastNK, string errorCode, string sqlFragment, Guid messageId, DateTime timeOccurredUtc, string kindRequest)
    {
        ExceptionRaised                 = exceptionRaised;
        AskContinue                     = askContinue;

        // Message text and request kind are cut to 50000 characters with an ellipsis, so a huge
        // message cannot flood the dialog or the JSON; the other texts are stored as given.
        MessageText                     = messageText?.CutOutWithEllipsis(50000);
        StackTrace                      = stackTrace;
        SqlStatement                    = sqlStatement;
        IsSqlStatementCausingError      = isSqlStatementCausingError;
        ErrorFromWebservice             = errorFromWebservice;
        Level                           = level;
        LastNaturalKey                  = lastNK;
        ErrorCode                       = errorCode;
        SqlFragment                     = sqlFragment;
        MessageId                       = messageId;
        TimeOccurredUtc                 = timeOccurredUtc;

        // A null request kind stays null, and the message builders then skip it.
        KindRequest = kindRequest?.CutOutWithEllipsis(50000);
    }

    /// <summary>
    /// Raised exception.
    /// </summary>
    public Exception ExceptionRaised { get; }

    /// <summary>
    /// Whether the user may continue after the exception.
    /// </summary>
    public bool AskContinue { get; }

    /// <summary>
    /// User-representable error message.
    /// </summary>
    public string MessageText { get; }

    /// <summary>
    /// User message without code.
    /// </summary>
    public string UserMessageWithoutCode
    {
        get
        {
            // Order is message, then request kind after a space, then the natural key in
            // parentheses; for example "Not found Customer (42)".
            StringBuilder sb = new StringBuilder(1024);
            sb.Append(MessageText);

            if (!string.IsNullOrEmpty(KindRequest))
            {
                sb.Append(" ");
                sb.Append(KindRequest);
            }
            
            if (!string.IsNullOrEmpty(LastNaturalKey))
            {
                sb.Append(" (");
                sb.Append(LastNaturalKey);
                sb.Append(")");
            }

            return sb.ToString();
        }
    }

    public string KindRequest { get; }

    /// <summary>
    /// User message with code.
    /// </summary>
    public string UserMessageWithCode
    {
        get
        {
            StringBuilder sb = new StringBuilder(1024);

            // The code prefix is left out when no error code is set, so the result then equals the
            // message without code.
            if (!string.IsNullOrEmpty(ErrorCode))
            {
                sb.Append(ErrorCode);
                sb.Append(": ");
            }

            sb.Append(UserMessageWithoutCode);

            return sb.ToString();
        }
    }

    /// <summary>
    /// Gets the full message with user-specific sections if available.
    /// </summary>
    /// <param name="owner">For providing culture and timezone.</param>
    /// <param name="executionOptions">For calling AI.</param>
    /// <param name="manager">To use the best suited translations provider for this exception.</param>
    public string GetFullMessage(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
    {
        StringBuilder sb = new StringBuilder(1024);

        if (!string.IsNullOrEmpty(UserMessageWithoutCode))
        {
            sb.Append(UserMessageWithoutCode);
        }

        // The colon is translated too, since some cultures put a space before it.
        var colon     = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_colon_as_separator");

        // The message id is always written, even when the user message is empty, so every report
        // can be matched with the logs.
        sb.AppendSeparated($"{Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_message_id")}{colon} {MessageId}", doubleLineEnd);

        if (TraceId is not null)
        {
            sb.AppendSeparated(
                $"{TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_trace_id", "Trace ID")}{colon} {TraceId}",
                doubleLineEnd);
        }

        // The session id is shown only when the trace activity gives a non-empty value for this
        // exception.
        AppendSessionId(owner, executionOptions, sb, colon, doubleLineEnd);

        sb.AppendSeparated(
            $"{Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_occurred_utc")}{colon} {TimeOccurredUtc}",
            doubleLineEnd);

        // The order fragment, statement, stack trace runs from the most specific to the most
        // technical detail; empty parts are skipped with no blank separator.
        if (!string.IsNullOrEmpty(SqlFragment))
        {
            sb.AppendSeparated(SqlFragment, doubleLineEnd);
        }

        if (!string.IsNullOrEmpty(SqlStatement))
        {
            sb.AppendSeparated(SqlStatement, doubleLineEnd);
        }

        if (!string.IsNullOrEmpty(StackTrace))
        {
            sb.AppendSeparated(StackTrace, doubleLineEnd);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Gets the error detailed section.
    /// </summary>
    public string GetDetailsSectionText(GlobalState owner, ExecutionOptions executionOptions)
    {
        StringBuilder sb = new StringBuilder(1024);

        // This local has the same value as the static field it hides.
        var doubleLineEnd = Environment.NewLine + Environment.NewLine;
        var colon         = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_colon_as_separator");

        // Unlike the full message, the natural key here gets its own labelled line and is not put
        // in parentheses after the text.
        if (!string.IsNullOrEmpty(MessageText))
        {
            sb.AppendSeparated(MessageText, ", ");
        }

        if (!string.IsNullOrEmpty(KindRequest))
        {
            sb.AppendSeparated(KindRequest, doubleLineEnd);
        }        
        
        if (!string.IsNullOrEmpty(LastNaturalKey))
        {
            sb.AppendSeparated($"{Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_last_natural_key")}{colon} {LastNaturalKey}", doubleLineEnd);
        }

        sb.AppendSeparated(
            $"{Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_message_id")}{colon} {MessageId}",
            doubleLineEnd);

        if (TraceId is not null)
        {
            sb.AppendSeparated(
                $"{TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_trace_id", "Trace ID")}{colon} {TraceId}",
                doubleLineEnd);
        }

        AppendSessionId(owner, executionOptions, sb, colon, doubleLineEnd);

        sb.AppendSeparated(
            $"{Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_occurred_utc")}{colon} {TimeOccurredUtc}",
            doubleLineEnd);

        if (!string.IsNullOrEmpty(SqlFragment))
        {
            sb.AppendSeparated(SqlFragment, doubleLineEnd);
        }

        if (!string.IsNullOrEmpty(SqlStatement))
        {
            sb.AppendSeparated(SqlStatement, doubleLineEnd);
        }

        if (!string.IsNullOrEmpty(StackTrace))
        {
            sb.AppendSeparated(StackTrace, doubleLineEnd);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Provides the JSON representation of an error as a non-indented text.
    /// </summary>
    public string GetJson(GlobalState owner, ExecutionOptions executionOptions, string productName, string productVersion)
    {
        var jsonAttributes = new ErrorJsonContext {
            ProductName           = productName,
            ProductVersion        = productVersion,
            MessageCode           = ErrorCode,
            Message               = MessageText,
            Hint                  = KindRequest,
            NaturalKey            = LastNaturalKey,
            Statement             = SqlStatement,
            IsStatementCausingError = string.IsNullOrEmpty(SqlStatement) ? (bool?)null : IsSqlStatementCausingError,
            StatementFragment     = SqlFragment,
            Severity              = Level,
            MessageId             = MessageId,
            OccurredUtc           = TimeOccurredUtc
        };

        return ErrorJson.Build(owner, executionOptions, ExceptionRaised, jsonAttributes);
    }

    /// <summary>
    /// Stack trace.
    /// </summary>
    public string StackTrace { get; }

    /// <summary>
    /// SQL statement causing an error.
    /// </summary>
    public string SqlStatement { get; }

    /// <summary>
    /// Whether the error is caused by an SQL statement.
    /// </summary>
    public bool IsSqlStatementCausingError { get; }

    /// <summary>
    /// Whether the error is caused by the call of a web service.
    /// </summary>
    public object ErrorFromWebservice { get; }

    /// <summary>
    /// Severity level.
    /// </summary>
    public LoggingLevel Level { get; }

    /// <summary>
    /// Last natural key.
    /// </summary>
    public string LastNaturalKey { get; }

    /// <summary>
    /// Error code, if provided by the data container.
    /// </summary>
    public string ErrorCode { get; }

    /// <summary>
    /// The trace ID of the current request.
    /// </summary>
    public string? TraceId => TraceActivity.GetTraceId(ExceptionRaised);

    /// <summary>
    /// Gets the session id or <c>null</c> when the current error should not be shown.
    /// </summary>
    /// <param name="owner">Owner of the execution.</param>
    /// <returns>Blank string or <c>null</c>.</returns>
    public string? GetSessionIdToShow(GlobalState owner)
    {
        return TraceActivity.GetSessionIdToQuote(owner, ExceptionRaised);
    }

    /// <summary>
    /// Adds the session quotum when it is to be shown.
    /// </summary>
    /// <param name="owner">For culture and timezone. </param>
    /// <param name="executionOptions">For caching and tracing.</param>
    /// <param name="sb">Output buffer.</param>
    /// <param name="colonSeparator">For the separation of the message.</param>
    /// <param name="separator">For the separation of the quotum.</param>
    private void AppendSessionId(GlobalState owner, ExecutionOptions executionOptions, StringBuilder sb, string colonSeparator, string separator)
    {
        var sessionId = GetSessionIdToShow(owner);

        if (!string.IsNullOrEmpty(sessionId))
        {
            sb.AppendSeparated($"{TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_session_id", "Session ID")}{colonSeparator} {sessionId}", separator);
        }
    }

    /// <summary>
    /// Original SQL fragment.
    /// </summary>
    public string SqlFragment { get; }

    /// <summary>
    /// Message identifier for automatic error handling.
    /// </summary>
    public Guid MessageId { get; }

    /// <summary>
    /// Time of the error.
    /// </summary>
    public DateTime TimeOccurredUtc { get; }
}
