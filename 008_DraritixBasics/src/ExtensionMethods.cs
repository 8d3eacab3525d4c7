using System.Collections;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Draritix.Basics;

/// <summary>
/// Extension methods on texts, string builders, dictionaries, exceptions, types, addresses and
/// sequences.
/// </summary>
public static class ExtensionMethods
{
    /// <summary>
    /// The white space characters, including the ones <see cref="char.IsWhiteSpace(char)"/> does
    /// not count, such as the zero width space and the byte order mark.
    /// </summary>
    public static readonly char[] WhiteSpacesArray = Enumerable.Range(0, char.MaxValue + 1)
        .Select(i => (char)i)
        .Where(c => char.IsWhiteSpace(c))
        .Concat(['\u180E', '\u200B', '\u200C', '\u200D', '\u2060', '\uFEFF'])
        .ToArray();

    #region Texts

    /// <summary>
    /// Formats the text as a format with the arguments; never fails, see
    /// <see cref="StringifyFormat.FormatSafe(string, object[])"/>.
    /// </summary>
    public static string FormatSafe(this string format, params object[] args)
    {
        return StringifyFormat.FormatSafe(format, args);
    }

    /// <summary>
    /// The value as text in the invariant culture; null for null. See <see cref="DataBasicUtility.ConvertToString"/>.
    /// </summary>
    public static string? ConvertToString(this object? value, GlobalState owner, ExecutionOptions executionOptions)
    {
        return DataBasicUtility.ConvertToString(owner, executionOptions, value);
    }

    /// <summary>
    /// Splits text in comma-separated format into records of fields. A record ends at a line end
    /// outside quotes and a field at a comma outside quotes; a field in double quotes may hold commas,
    /// line ends and doubled quotes. With <paramref name="maximumFields"/>, the last field of a record
    /// holds the rest of the record as written: a cap of 2 on "a,b,c" gives "a" and "b,c". No cap, or
    /// one below 1, splits every field.
    /// </summary>
    public static IEnumerable<IEnumerable<string>> SplitCsv(this string text, int? maximumFields = null)
    {
        var records = new List<IEnumerable<string>>();
        var fields = new List<string>();
        var field = new StringBuilder();
        bool inQuotes = false;
        int fieldStart = 0;

        void EndField(int end)
        {
            bool capped = maximumFields >= 1 && fields.Count == maximumFields - 1;

            fields.Add(capped ? text.Substring(fieldStart, end - fieldStart) : field.ToString());
            field.Clear();
        }

        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];

            if (inQuotes)
            {
                if (c != '"')
                {
                    field.Append(c);
                }
                else if (i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else
                {
                    inQuotes = false;
                }
            }
            else if (c == '"')
            {
                inQuotes = true;
            }
            else if (c == ',' && !(maximumFields >= 1 && fields.Count == maximumFields - 1))
            {
                EndField(i);
                fieldStart = i + 1;
            }
            else if (c == '\r' || c == '\n')
            {
                EndField(i);
                records.Add(fields.ToArray());
                fields.Clear();

                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }

                fieldStart = i + 1;
            }
            else
            {
                field.Append(c);
            }
        }

        if (fieldStart < text.Length || fields.Count > 0)
        {
            EndField(text.Length);
            records.Add(fields.ToArray());
        }

        return records;
    }

    /// <summary>
    /// The text, or <paramref name="replacement"/> when the text is null or empty.
    /// </summary>
    public static string IfNullOrEmpty(this string? text, string replacement)
    {
        return string.IsNullOrEmpty(text) ? replacement : text;
    }

    /// <summary>
    /// The text centred in the total width with spaces on both sides; an odd space goes to the right. A text as wide or
    /// wider is returned unchanged.
    /// </summary>
    public static string PadBoth(this string text, int totalWidth)
    {
        int left = (totalWidth - text.Length) / 2;
        return text.PadLeft(text.Length + Math.Max(0, left)).PadRight(totalWidth);
    }

    /// <summary>
    /// Whether the two texts are equal when case is ignored (ordinal); two nulls are equal.
    /// </summary>
    public static bool EqualsIgnoreCase(this string? text, string? other)
    {
        return string.Equals(text, other, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The text encoded for a query string or form, see <see cref="HttpHelper.UrlEncode"/>; empty
    /// for null, so a missing value is sent as an empty one.
    /// </summary>
    public static string UrlEncodeSafe(this string? text, GlobalState owner, ExecutionOptions executionOptions)
    {
        return HttpHelper.UrlEncode(owner, executionOptions, text) ?? string.Empty;
    }

    /// <summary>
    /// Removes all white space at the start and the end, see <see cref="WhiteSpacesArray"/>.
    /// </summary>
    public static string TrimAllWhitespaces(this string text)
    {
        return text?.Trim(WhiteSpacesArray);
    }

    /// <summary>
    /// Interns a non-empty text when <paramref name="interningRequired"/> is set, see
    /// <see cref="MemoryUtility.StringInternOptional(string, bool)"/>.
    /// </summary>
    public static string StringInternOptional(this string text, bool interningRequired)
    {
        return MemoryUtility.StringInternOptional(text, interningRequired);
    }

    /// <summary>
    /// The text with at most <paramref name="maxCount"/> of the leading characters that are among
    /// <paramref name="trimChars"/> taken off; null for null.
    /// </summary>
    public static string TrimStartMax(this string text, int maxCount, params char[] trimChars)
    {
        if (text == null)
        {
            return null;
        }

        int start = 0;

        while (start < maxCount && start < text.Length && Array.IndexOf(trimChars, text[start]) >= 0)
        {
            start++;
        }

        return text.Substring(start);
    }

    /// <summary>
    /// Cuts out the middle of a text longer than <paramref name="maxLength"/>, putting
    /// <paramref name="ellipsis"/> in its place, so that the result is exactly
    /// <paramref name="maxLength"/> long. An odd character left goes to the end part.
    /// </summary>
    public static string CutOutWithEllipsis(this string text, int maxLength, string ellipsis = "...")
    {
        if (text == null || text.Length <= maxLength)
        {
            return text;
        }

        if (maxLength <= 0)
        {
            return string.Empty;
        }

        int ellipsisLength = ellipsis?.Length ?? 0;

        // When even the ellipsis does not fit, the start of it is returned.
        if (maxLength < ellipsisLength)
        {
            return ellipsis.Substring(0, maxLength);
        }

        int lengthWithoutEllipsis = maxLength - ellipsisLength;
        int startLength = lengthWithoutEllipsis / 2;
        int endLength = lengthWithoutEllipsis - startLength;

        return text.Substring(0, startLength) + ellipsis + text.Substring(text.Length - endLength);
    }

    /// <summary>
    /// The part of the text from <paramref name="startIndex"/>, at most <paramref name="length"/>
    /// characters long; empty when the start lies beyond the end; null stays null.
    /// </summary>
    public static string SubstringAtMost(this string text, int startIndex, int length)
    {
        if (text == null)
        {
            return null;
        }

        if (startIndex >= text.Length || length <= 0)
        {
            return string.Empty;
        }

        startIndex = Math.Max(0, startIndex);

        return text.Substring(startIndex, Math.Min(length, text.Length - startIndex));
    }

    /// <summary>
    /// The text with each line end (CR LF, LF or CR) replaced by <paramref name="replacement"/>;
    /// null stays null.
    /// </summary>
    public static string ReplaceLineEndings2(this string text, string replacement)
    {
        return StringifyFormat.ReplaceLineEndings(text, replacement);
    }

    /// <summary>
    /// Number of times the character occurs in the text; 0 for null.
    /// </summary>
    public static int CountCharOccurrences(this string text, char character)
    {
        if (text == null)
        {
            return 0;
        }

        int count = 0;

        foreach (char current in text)
        {
            if (current == character)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// The translation of a key of the translations into the language of the user, filled with
    /// <paramref name="args"/> when given, as <see cref="FormatSafe"/> does.
    /// </summary>
    public static string Translate(this string key, GlobalState owner, ExecutionOptions executionOptions, params object[] args)
    {
        string translation = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, key);

        return args == null || args.Length == 0 ? translation : translation.FormatSafe(args);
    }

    /// <summary>
    /// The text cut to at most the given number of characters; null stays null.
    /// </summary>
    public static string Truncate(this string value, int maxLength)
        => value == null || value.Length <= maxLength ? value : value.Substring(0, maxLength);

    /// <summary>
    /// The text cut to at most <paramref name="maxLength"/> characters, ending with an ellipsis when it was cut; null
    /// stays null.
    /// </summary>
    public static string TruncateWithEllipsis(this string value, int maxLength)
        => value.Truncate(maxLength, "...");

    /// <summary>
    /// The text cut to at most <paramref name="maxLength"/> characters, ending with
    /// <paramref name="suffix"/> when it was cut, such as "A long na (fitted)"; null stays null.
    /// </summary>
    public static string Truncate(this string value, int maxLength, string suffix)
    {
        if (value == null || value.Length <= maxLength)
        {
            return value;
        }

        string tail = suffix ?? string.Empty;

        return value.Substring(0, Math.Max(0, maxLength - tail.Length)) + tail.Substring(0, Math.Min(maxLength, tail.Length));
    }

    /// <summary>
    /// Whether an offered secret equals this secret, compared in constant time so the time taken
    /// tells nothing; false when this secret is empty.
    /// </summary>
    public static bool IsSecretMatch(this string secret, string offered)
        => !string.IsNullOrEmpty(secret)
           && offered != null
           && System.Security.Cryptography.CryptographicOperations.FixedTimeEquals(Encoding.UTF8.GetBytes(secret), Encoding.UTF8.GetBytes(offered));

    /// <summary>
    /// The text without the white space at its end, such as the line breaks after a message; null stays null.
    /// </summary>
    public static string TrimEndAllWhitespaces(this string value)
        => value?.TrimEnd();

    /// <summary>
    /// The moment cut down to a whole multiple of <paramref name="interval"/>, such as a whole
    /// second for an interval of one second; the kind stays. An interval of zero or less leaves
    /// the moment as it is.
    /// </summary>
    public static DateTime Truncate(this DateTime value, TimeSpan interval)
    {
        return interval <= TimeSpan.Zero
            ? value
            : new DateTime(value.Ticks - value.Ticks % interval.Ticks, value.Kind);
    }

    #endregion

    #region String builders

    /// <summary>
    /// Appends the value, preceded by <paramref name="separator"/> when the builder holds text
    /// already. Null and empty values are left out.
    /// </summary>
    public static StringBuilder AppendSeparated(this StringBuilder sb, object value, string separator = " ")
    {
        string text = Convert.ToString(value, CultureInfo.CurrentCulture);

        if (string.IsNullOrEmpty(text))
        {
            return sb;
        }

        if (sb.Length != 0)
        {
            sb.Append(separator);
        }

        return sb.Append(text);
    }

    /// <summary>
    /// Appends the formatted text, preceded by <paramref name="separator"/> when the builder holds
    /// text already.
    /// </summary>
    public static StringBuilder AppendFormatSeparated(this StringBuilder sb, string format, string separator, params object[] args)
    {
        return sb.AppendSeparated(StringifyFormat.FormatSafe(format, args), separator);
    }

    /// <summary>
    /// Appends the value followed by a Windows line end (CR LF), whatever the platform's line end is.
    /// </summary>
    public static StringBuilder AppendLineWindows(this StringBuilder sb, string value = null)
    {
        return sb.Append(value).Append("\r\n");
    }

    #endregion

    #region Dictionaries

    /// <summary>
    /// Adds the value under the key when the key is absent; an existing value is kept. When a
    /// different value is dropped, both go to the trace: as an error when
    /// <paramref name="logFindingAsError"/> is set, else at debug level. Used mostly to add details
    /// to the data of an exception.
    /// </summary>
    /// <returns>Whether the value was added.</returns>
    /// <param name="encodeAsBase64">Whether a text is stored as the Base64 of its UTF-8 bytes, so that any character survives a report.</param>
    public static bool AddOrKeepUntyped(this IDictionary dictionary, GlobalState owner, ExecutionOptions executionOptions, object key, object value, bool logFindingAsError = true, bool encodeAsBase64 = false)
    {
        if (dictionary == null || key == null)
        {
            return false;
        }

        if (encodeAsBase64 && value is string text)
        {
            value = Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        if (!dictionary.Contains(key))
        {
            dictionary.Add(key, value);
            return true;
        }

        object kept = dictionary[key];

        if (!Equals(kept, value))
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Kept value '{kept}' of '{key}' instead of '{value}'.", "itgenexm001", logFindingAsError ? LoggingLevel.Error : LoggingLevel.Debug, null, null, null, null, LoggingTags.ExceptionHandlingTags);
        }

        return false;
    }

    /// <summary>
    /// Adds the value under the key when the key is absent and the value is not null.
    /// </summary>
    /// <returns>Whether the value was added.</returns>
    public static bool AddOrKeepUntypedWhenNotNull(this IDictionary dictionary, GlobalState owner, ExecutionOptions executionOptions, object key, object value)
    {
        return value != null && dictionary.AddOrKeepUntyped(owner, executionOptions, key, value);
    }

    /// <summary>
    /// Sets the value under the key, replacing an existing value.
    /// </summary>
    public static void AddOrReplaceUntyped(this IDictionary dictionary, GlobalState owner, ExecutionOptions executionOptions, object key, object value)
    {
        if (dictionary != null && key != null)
        {
            dictionary[key] = value;
        }
    }

    /// <summary>
    /// Adds the item to the set when it is absent; an item already there is kept.
    /// </summary>
    /// <returns>Whether the item was added.</returns>
    public static bool AddOrKeep<T>(this ISet<T> set, GlobalState owner, ExecutionOptions executionOptions, T item) => set.Add(item);

    /// <summary>
    /// Adds the value under the key when the key is absent; an existing value is kept.
    /// </summary>
    /// <returns>Whether the value was added.</returns>
    public static bool AddOrKeep<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, GlobalState owner, ExecutionOptions executionOptions, TKey key, TValue value)
    {
        return dictionary.TryAdd(key, value);
    }

    /// <summary>
    /// Adds the value under the key; a key present already fails with an error naming the key.
    /// </summary>
    /// <param name="messageCode">Message code of the error; a general one when null.</param>
    /// <param name="kindRequest">Hint of the error.</param>
    public static void AddSafe<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, GlobalState owner, ExecutionOptions executionOptions, TKey key, TValue value, string messageCode = null, string kindRequest = null)
    {
        if (!dictionary.TryAdd(key, value))
        {
            throw new DraritixSystemException(owner, executionOptions, messageCode ?? "itgenexm002", $"An element with the key '{key}' already exists in the dictionary.", kindRequest, null, Convert.ToString(key, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Adds the value under the key of a dictionary without types; a key present already fails
    /// with an error naming the key.
    /// </summary>
    /// <param name="messageCode">Message code of the error; a general one when null.</param>
    public static void AddSafeUntyped(this IDictionary dictionary, GlobalState owner, ExecutionOptions executionOptions, object key, object value, string messageCode = null)
    {
        if (dictionary.Contains(key))
        {
            throw new DraritixSystemException(owner, executionOptions, messageCode ?? "itgenexm003", $"An element with the key '{key}' already exists in the dictionary.", null, null, Convert.ToString(key, CultureInfo.InvariantCulture));
        }

        dictionary.Add(key, value);
    }

    /// <summary>
    /// The elements one after the other, each written with <paramref name="format"/> holding the
    /// key as {0} and the value as {1}, such as "{0}='{1}'", and separated by
    /// <paramref name="separator"/>.
    /// </summary>
    public static string ToFormattedList<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> elements, string format, string separator = ", ")
    {
        return elements == null
            ? null
            : string.Join(separator, elements.Select(element => StringifyFormat.FormatSafe(format, element.Key, element.Value)));
    }

    #endregion

    #region Exceptions

    /// <summary>
    /// The message code of the exception: the one of a Draritix exception, else the one stored in
    /// its data, else <paramref name="defaultMessageCode"/>.
    /// </summary>
    public static string GetMessageCode(this Exception exception, GlobalState owner, ExecutionOptions executionOptions, string defaultMessageCode)
    {
        if (exception is ValidationException validationException && !string.IsNullOrEmpty(validationException.MessageCode))
        {
            return validationException.MessageCode;
        }

        return exception?.Data["draritix-exception-message-code"] as string ?? defaultMessageCode;
    }

    /// <summary>
    /// The identifier under which the context of the thread was remembered where the exception is
    /// handled without execution options, stored in the data of the exception at the first call.
    /// <see cref="DraritixTrace.CompleteExecutionOptionData"/> adds that context to execution
    /// options later on.
    /// </summary>
    public static string GetNoExecutionOptionsHandlerId(this Exception exception)
    {
        if (exception == null)
        {
            return null;
        }

        if (exception.Data[DraritixTrace.NO_EXECUTION_OPTIONS_HANDLER_ID_KEY] is string handlerId)
        {
            return handlerId;
        }

        handlerId = Guid.NewGuid().ToString("N");
        exception.Data[DraritixTrace.NO_EXECUTION_OPTIONS_HANDLER_ID_KEY] = handlerId;
        DraritixTrace.RememberHandlerContext(handlerId);

        return handlerId;
    }

    /// <summary>
    /// The exception inside an aggregate exception that holds only one, at any depth; else the
    /// exception itself.
    /// </summary>
    public static Exception GetUnwrappedAggregateException(this Exception exception, GlobalState owner, ExecutionOptions executionOptions)
    {
        while (exception is AggregateException aggregateException && aggregateException.InnerExceptions.Count == 1)
        {
            exception = aggregateException.InnerExceptions[0];
        }

        return exception;
    }

    /// <summary>
    /// The PSQL call stacks stored in the data of the exception and its inner exceptions, outer
    /// first; null when there are none.
    /// </summary>
    public static string GetAllPsqlCallStacks(this Exception exception)
    {
        List<string> callStacks = new List<string>();

        for (Exception current = exception; current != null; current = current.InnerException)
        {
            if (current.Data["draritix-psql-call-stack"] is string callStack && !string.IsNullOrEmpty(callStack) && !callStacks.Contains(callStack))
            {
                callStacks.Add(callStack);
            }
        }

        return callStacks.Count == 0 ? null : string.Join(Environment.NewLine, callStacks);
    }

    /// <summary>
    /// The messages of the exception and of the exceptions inside it, one a line, each with the
    /// message code when it has one.
    /// </summary>
    /// <param name="includeStackTrace">Whether the stack trace of each exception follows its message.</param>
    /// <param name="exceptionType">Only exceptions of this type are listed; all when null.</param>
    /// <param name="includeTypeName">Whether the type of each exception precedes its message.</param>
    /// <param name="includeMessageCode">Whether the message code of each exception precedes its message.</param>
    /// <param name="includeInnerExceptions">Whether the exceptions inside the exception are listed.</param>
    /// <param name="includeData">Whether the data of each exception is listed.</param>
    /// <param name="localizeStackTraceMessages">Whether the stack traces keep the words of the current language; else they are in English.</param>
    public static string GetAllMessages(this Exception exception,
                                        GlobalState owner,
                                        ExecutionOptions executionOptions,
                                        bool includeStackTrace = false,
                                        Type exceptionType = null,
                                        bool includeTypeName = true,
                                        bool includeMessageCode = true,
                                        bool includeInnerExceptions = true,
                                        bool includeData = false,
                                        bool localizeStackTraceMessages = true)
    {
        StringBuilder result = new StringBuilder();
        Stack<(Exception exception, int depth)> todo = new Stack<(Exception, int)>();
        HashSet<Exception> seen = new HashSet<Exception>(ReferenceEqualityComparer.Instance);

        if (exception != null)
        {
            todo.Push((exception, 0));
        }

        CultureInfo culture = CultureInfo.CurrentUICulture;

        while (todo.Count != 0)
        {
            (Exception current, int depth) = todo.Pop();

            if (!seen.Add(current))
            {
                continue;
            }

            if (exceptionType == null || exceptionType.IsInstanceOfType(current))
            {
                result.AppendSeparated(new string(' ', 2 * depth), Environment.NewLine);

                if (includeTypeName)
                {
                    result.Append(current.GetType().GetReadableName()).Append(": ");
                }

                string messageCode = current.GetMessageCode(owner, executionOptions, null);

                if (includeMessageCode && !string.IsNullOrEmpty(messageCode))
                {
                    result.Append(messageCode).Append(": ");
                }

                result.Append(current.Message);

                if (includeData)
                {
                    foreach (DictionaryEntry entry in current.Data)
                    {
                        result.Append(Environment.NewLine).Append(' ', 2 * depth + 2).Append(entry.Key).Append(" = ").Append(entry.Value);
                    }
                }

                if (includeStackTrace && current.StackTrace != null)
                {
                    try
                    {
                        if (!localizeStackTraceMessages)
                        {
                            CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
                        }

                        result.Append(Environment.NewLine).Append(current.StackTrace);
                    }
                    finally
                    {
                        CultureInfo.CurrentUICulture = culture;
                    }
                }
            }

            if (includeInnerExceptions)
            {
                IEnumerable<Exception> inner = current is AggregateException aggregateException
                    ? aggregateException.InnerExceptions
                    : current.InnerException == null ? [] : [current.InnerException];

                foreach (Exception innerException in inner.Reverse())
                {
                    todo.Push((innerException, depth + 1));
                }
            }
        }

        return result.ToString();
    }

    /// <summary>
    /// Starts a trace span for the handling of a call made to this program, such as a web request,
    /// as <see cref="ExecutionOptions.StartActivityExternalTransactionLocked"/> does for calls made
    /// by it. Span attributes are not localized.
    /// </summary>
    public static TraceActivityScope StartActivityTransactionLocked(this ExecutionOptions executionOptions, GlobalState owner, string name, string naturalKey, string type, string subType)
    {
        TraceActivityScope scope = TraceActivity.Start(owner, executionOptions, name, System.Diagnostics.ActivityKind.Server);
        scope.SetLabel("naturalKey", naturalKey);
        scope.SetLabel("type", type);
        scope.SetLabel("subType", subType);
        return scope;
    }

    /// <summary>
    /// Ends a span started by <see cref="StartActivityTransactionLocked"/>, with the exception that
    /// ended the handling and whether it was handled, when known; nothing happens without a span.
    /// </summary>
    public static void EndActivityTransactionLocked(this ExecutionOptions executionOptions, GlobalState owner, TraceActivityScope transaction, Exception transactionException, bool? transactionExceptionHandled)
    {
        if (transaction == null)
        {
            return;
        }

        if (transactionException != null)
        {
            transaction.CaptureException(transactionException, transactionExceptionHandled ?? false);
        }

        transaction.Dispose();
    }

    /// <summary>
    /// The text without any white space, such as "+31 88 00 99 444" as "+31880099444"; null stays null.
    /// </summary>
    public static string RemoveWhitespaces(this string text)
        => text == null ? null : string.Concat(text.Where(character => !char.IsWhiteSpace(character)));

    /// <summary>
    /// The text with each run of white space as one space, such as "a  \t b" as "a b"; null stays null.
    /// </summary>
    public static string RemoveDuplicateWhiteSpaces(this string text)
        => text == null ? null : System.Text.RegularExpressions.Regex.Replace(text, @"\s+", " ");

    /// <summary>
    /// The exception as text with its data: the messages, data and stack traces of it and of the
    /// exceptions inside it.
    /// </summary>
    public static string ToStringWithData(this Exception exception, GlobalState owner, ExecutionOptions executionOptions)
        => exception.GetAllMessages(owner, executionOptions, includeStackTrace: true, includeData: true);

    /// <summary>
    /// The messages of the exception and of the exceptions inside it, with their data.
    /// </summary>
    public static string GetMessageWithData(this Exception exception, GlobalState owner, ExecutionOptions executionOptions)
        => exception.GetAllMessages(owner, executionOptions, includeData: true);

    /// <summary>
    /// Key in the data of an exception of its unique identifier, for exceptions that do not have
    /// one of their own.
    /// </summary>
    private const string EXCEPTION_UID_DATA_KEY = "draritix-exception-uid";

    /// <summary>
    /// The unique identifier of the exception: the one of a validation exception, else one made
    /// the first time and kept in the data of the exception, so that it stays the same.
    /// </summary>
    public static Guid GetUid(this Exception exception)
    {
        if (exception is ValidationException validationException)
        {
            return validationException.Uid;
        }

        if (exception.Data[EXCEPTION_UID_DATA_KEY] is Guid uid)
        {
            return uid;
        }

        uid = Guid.NewGuid();
        exception.Data[EXCEPTION_UID_DATA_KEY] = uid;

        return uid;
    }

    /// <summary>
    /// The values under the key in the data of the exception and of the exceptions inside it, as
    /// text, outer first, each value once, one a line; null when none has a value.
    /// </summary>
    /// <param name="decodeBase64">Whether the values are stored as the Base64 of their UTF-8 bytes, see <see cref="AddOrKeepUntyped"/>, and are decoded.</param>
    public static string GetAllExceptionData(this Exception exception, string key, bool decodeBase64 = false)
    {
        List<string> values = new List<string>();

        foreach (Exception current in GetExceptionChain(exception))
        {
            string value = Convert.ToString(current.Data[key], CultureInfo.InvariantCulture);

            if (!string.IsNullOrEmpty(value) && decodeBase64)
            {
                value = Encoding.UTF8.GetString(Convert.FromBase64String(value));
            }

            if (!string.IsNullOrEmpty(value) && !values.Contains(value))
            {
                values.Add(value);
            }
        }

        return values.Count == 0 ? null : string.Join(Environment.NewLine, values);
    }

    /// <summary>
    /// The data of the exception, and of the exceptions inside it, by key as text; for a key found
    /// more than once the value nearest to the outer exception is kept.
    /// </summary>
    /// <param name="includeInherited">Whether the data of the exceptions inside the exception is included.</param>
    public static Dictionary<string, object> GetAllDataAsDictionary(this Exception exception, GlobalState owner, ExecutionOptions executionOptions, bool includeInherited = true)
    {
        Dictionary<string, object> result = new Dictionary<string, object>(StringComparer.Ordinal);

        foreach (Exception current in GetExceptionChain(exception).Take(includeInherited ? int.MaxValue : 1))
        {
            foreach (DictionaryEntry entry in current.Data)
            {
                result.TryAdd(Convert.ToString(entry.Key, CultureInfo.InvariantCulture), entry.Value);
            }
        }

        return result;
    }

    /// <summary>
    /// The stack traces of the exception and of the exceptions inside it, each headed by the type
    /// of its exception.
    /// </summary>
    /// <param name="includeMessages">Whether the message of each exception precedes its stack trace.</param>
    /// <param name="includeInnerExceptions">Whether the exceptions inside the exception are included.</param>
    /// <param name="localizeStackTraceMessages">Whether the stack traces keep the words of the current language; else they are in English.</param>
    public static string GetAllStackTraces(this Exception exception, GlobalState owner, ExecutionOptions executionOptions, bool includeMessages = false, bool includeInnerExceptions = true, bool localizeStackTraceMessages = true)
    {
        if (includeMessages)
        {
            return exception.GetAllMessages(owner, executionOptions, includeStackTrace: true, includeInnerExceptions: includeInnerExceptions, localizeStackTraceMessages: localizeStackTraceMessages);
        }

        StringBuilder result = new StringBuilder();
        CultureInfo culture = CultureInfo.CurrentUICulture;

        try
        {
            if (!localizeStackTraceMessages)
            {
                CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
            }

            foreach (Exception current in GetExceptionChain(exception).Take(includeInnerExceptions ? int.MaxValue : 1))
            {
                result.AppendSeparated(current.GetType().GetReadableName() + ":", Environment.NewLine);
                result.Append(Environment.NewLine).Append(current.StackTrace);
            }
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }

        return result.ToString();
    }

    /// <summary>
    /// The HTTP status of the answer that the exception, or an exception inside it, reports; null
    /// when none reports one.
    /// </summary>
    public static int? GetHttpStatusCode(this Exception exception, GlobalState owner, ExecutionOptions executionOptions)
    {
        foreach (Exception current in GetExceptionChain(exception))
        {
            HttpStatusCode? statusCode = current switch
            {
                DraritixHttpException draritixHttpException => draritixHttpException.StatusCode,
                System.Net.Http.HttpRequestException httpRequestException => httpRequestException.StatusCode,
                WebException { Response: HttpWebResponse response } => response.StatusCode,
                _ => null
            };

            if (statusCode.HasValue)
            {
                return (int)statusCode.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Marks the exception with the HTTP status its answer is to get (read as draritix-exception-http-status-code).
    /// </summary>
    public static Exception WithHttpStatusCode(this Exception exception, GlobalState owner, ExecutionOptions executionOptions, int? statusCode)
    {
        exception.Data["draritix-exception-http-status-code"] = statusCode;

        return exception;
    }

    /// <summary>
    /// The exception and the exceptions inside it, the ones of an aggregate exception included,
    /// outer first; each once.
    /// </summary>
    public static List<Exception> GetExceptionsInTree(this Exception exception, GlobalState owner, ExecutionOptions executionOptions) => GetExceptionChain(exception);

    /// <summary>
    /// Reads the rest of the stream into memory.
    /// </summary>
    public static async Task<byte[]> ReadToEndAsync(this Stream stream, CancellationToken cancellationToken)
    {
        using MemoryStream memoryStream = new MemoryStream();
        await stream.CopyToAsync(memoryStream, cancellationToken).ConfigureAwait(false);
        return memoryStream.ToArray();
    }

    /// <summary>
    /// The exception and the exceptions inside it, the ones of an aggregate exception included,
    /// outer first; each once.
    /// </summary>
    private static List<Exception> GetExceptionChain(Exception exception)
    {
        List<Exception> result = new List<Exception>();
        HashSet<Exception> seen = new HashSet<Exception>(ReferenceEqualityComparer.Instance);
        Queue<Exception> todo = new Queue<Exception>();

        if (exception != null)
        {
            todo.Enqueue(exception);
        }

        while (todo.Count != 0)
        {
            Exception current = todo.Dequeue();

            if (!seen.Add(current))
            {
                continue;
            }

            result.Add(current);

            if (current is AggregateException aggregateException)
            {
                foreach (Exception inner in aggregateException.InnerExceptions)
                {
                    todo.Enqueue(inner);
                }
            }
            else if (current.InnerException != null)
            {
                todo.Enqueue(current.InnerException);
            }
        }

        return result;
    }

    #endregion

    #region Types, addresses and sequences

    /// <summary>
    /// The name of the type as written in C#, such as "Dictionary&lt;String, List&lt;Int32&gt;&gt;"
    /// or "Int32?".
    /// </summary>
    public static string GetReadableName(this Type type)
    {
        if (type == null)
        {
            return null;
        }

        Type underlying = Nullable.GetUnderlyingType(type);

        if (underlying != null)
        {
            return underlying.GetReadableName() + "?";
        }

        if (type.IsArray)
        {
            return type.GetElementType().GetReadableName() + "[" + new string(',', type.GetArrayRank() - 1) + "]";
        }

        if (!type.IsGenericType)
        {
            return type.Name;
        }

        string name = type.Name;
        int tick = name.IndexOf('`');

        return (tick < 0 ? name : name.Substring(0, tick)) + "<" + string.Join(", ", type.GetGenericArguments().Select(GetReadableName)) + ">";
    }

    /// <summary>
    /// The address as stored in the database: without scope and, with
    /// <paramref name="mapToIpV6"/>, an IPv4 address in its IPv6 form.
    /// </summary>
    public static string GetDatabaseString(this IPAddress address, bool mapToIpV6 = true)
    {
        if (address == null)
        {
            return null;
        }

        if (mapToIpV6 && address.AddressFamily == AddressFamily.InterNetwork)
        {
            address = address.MapToIPv6();
        }

        if (address.AddressFamily == AddressFamily.InterNetworkV6 && address.ScopeId != 0)
        {
            address = new IPAddress(address.GetAddressBytes());
        }

        return address.ToString();
    }

    /// <summary>
    /// The values that are not null.
    /// </summary>
    public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T?> source) where T : struct
    {
        return source.Where(value => value.HasValue).Select(value => value.Value);
    }

    /// <summary>
    /// The values that are not null.
    /// </summary>
    public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> source) where T : class
    {
        return source.Where(value => value != null);
    }

    /// <summary>
    /// The values in groups of at most <paramref name="groupSize"/>, in their order.
    /// </summary>
    public static IEnumerable<List<T>> GroupPer<T>(this IEnumerable<T> source, GlobalState owner, ExecutionOptions executionOptions, int groupSize)
    {
        return source.Chunk(Math.Max(1, groupSize)).Select(group => group.ToList());
    }

    #endregion

    /// <summary>
    /// Removes <paramref name="prefix"/> from the start of the text, such as the header of a
    /// pasted licence key.
    /// </summary>
    /// <param name="allowLeadingMarks">The prefix may be preceded by characters that are no letter or digit, such as dashes; they are removed with it.</param>
    /// <param name="repeat">Remove the prefix again as long as the text starts with it.</param>
    public static string TrimPrefix(this string text, string prefix, bool allowLeadingMarks, bool repeat, StringComparison comparison)
    {
        bool removed;

        do
        {
            removed = false;

            if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(prefix))
            {
                int start = allowLeadingMarks ? text.TakeWhile(_c => !char.IsLetterOrDigit(_c)).Count() : 0;

                if (string.Compare(text, start, prefix, 0, prefix.Length, comparison) == 0 && start + prefix.Length <= text.Length)
                {
                    text    = text.Substring(start + prefix.Length);
                    removed = true;
                }
            }
        }
        while (removed && repeat);

        return text;
    }

    /// <summary>
    /// Removes <paramref name="suffix"/> from the end of the text, such as the footer of a pasted
    /// licence key.
    /// </summary>
    /// <param name="allowTrailingMarks">The suffix may be followed by characters that are no letter or digit, such as dashes; they are removed with it.</param>
    /// <param name="repeat">Remove the suffix again as long as the text ends with it.</param>
    public static string TrimSuffix(this string text, string suffix, bool allowTrailingMarks, bool repeat, StringComparison comparison)
    {
        bool removed;

        do
        {
            removed = false;

            if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(suffix))
            {
                int end   = text.Length - (allowTrailingMarks ? text.Reverse().TakeWhile(_c => !char.IsLetterOrDigit(_c)).Count() : 0);
                int start = end - suffix.Length;

                if (start >= 0 && string.Compare(text, start, suffix, 0, suffix.Length, comparison) == 0)
                {
                    text    = text.Substring(0, start);
                    removed = true;
                }
            }
        }
        while (removed && repeat);

        return text;
    }

    /// <summary>
    /// The items and, after each, all items below it, depth first.
    /// </summary>
    public static IEnumerable<T> Traverse<T>(this IEnumerable<T> items, Func<T, IEnumerable<T>> childrenSelector)
    {
        var stack = new Stack<IEnumerator<T>>();
        stack.Push(items.GetEnumerator());

        while (stack.Count > 0)
        {
            IEnumerator<T> enumerator = stack.Peek();

            if (enumerator.MoveNext())
            {
                T item = enumerator.Current;

                yield return item;

                IEnumerable<T> children = childrenSelector(item);

                if (children != null)
                {
                    stack.Push(children.GetEnumerator());
                }
            }
            else
            {
                enumerator.Dispose();
                stack.Pop();
            }
        }
    }

    /// <summary>
    /// Whether the text in the builder ends with <paramref name="value"/>, compared ordinally.
    /// </summary>
    public static bool EndsWith(this StringBuilder builder, string value)
    {
        if (value.Length > builder.Length)
        {
            return false;
        }

        for (int i = 0; i < value.Length; i++)
        {
            if (builder[builder.Length - value.Length + i] != value[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The level at which to log the exception: a failure of the system itself, an error caused by
    /// the user, the data or the data source, a licence matter, or a warning for a cancellation.
    /// </summary>
    /// <param name="unwrap">Whether to look at the inner exception of a wrapper such as an aggregate exception.</param>
    public static LoggingLevel GetLoggingLevel(this Exception exception, GlobalState owner, ExecutionOptions executionOptions, bool unwrap = true)
    {
        if (unwrap)
        {
            while ((exception is AggregateException || exception is System.Reflection.TargetInvocationException) && exception.InnerException != null)
            {
                exception = exception is AggregateException aggregateException && aggregateException.InnerExceptions.Count == 1
                    ? aggregateException.InnerExceptions[0]
                    : exception.InnerException;
            }
        }

        return exception switch
        {
            OperationCanceledException => LoggingLevel.Warning,
            DraritixLicenceException => LoggingLevel.License,
            DraritixSystemException or DraritixKnownBugException => LoggingLevel.Failure,
            ValidationException or IOException or System.Net.Http.HttpRequestException or SocketException or WebException => LoggingLevel.Error,
            _ => LoggingLevel.Failure
        };
    }

    /// <summary>
    /// The value of <paramref name="key"/>; the default of the value type when the key is absent.
    /// </summary>
    public static TValue TryGetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
    {
        return dictionary.TryGetValue(key, out TValue value) ? value : default;
    }

    /// <summary>
    /// A dictionary of the elements by their keys; a key present twice fails with an error naming
    /// the key, see <see cref="AddSafe"/>.
    /// </summary>
    /// <param name="comparer">Comparer of the keys; null for the default one.</param>
    public static Dictionary<TKey, TValue> ToDictionarySafe<TSource, TKey, TValue>(this IEnumerable<TSource> source, GlobalState owner, ExecutionOptions executionOptions, Func<TSource, TKey> keySelector, Func<TSource, TValue> valueSelector, IEqualityComparer<TKey> comparer = null)
    {
        Dictionary<TKey, TValue> result = source is ICollection<TSource> collection
            ? new Dictionary<TKey, TValue>(collection.Count, comparer)
            : new Dictionary<TKey, TValue>(comparer);

        foreach (TSource element in source)
        {
            result.AddSafe(owner, executionOptions, keySelector(element), valueSelector(element));
        }

        return result;
    }

    /// <summary>
    /// The value, or an <see cref="ArgumentNullException"/> naming <paramref name="name"/> when it
    /// is null, such as a method looked up by reflection that is not found.
    /// </summary>
    public static T AssertNonNullArgument<T>(this T value, string name) where T : class
    {
        return value ?? throw new ArgumentNullException(name);
    }

    /// <summary>
    /// The value as the only element of a sequence; null gives a sequence holding null.
    /// </summary>
    public static IEnumerable<T> Yield<T>(this T value)
    {
        yield return value;
    }

    /// <summary>
    /// The texts that are neither null nor empty.
    /// </summary>
    public static IEnumerable<string> WhereNotNullOrEmpty(this IEnumerable<string> source)
    {
        return source.Where(text => !string.IsNullOrEmpty(text));
    }

    /// <summary>
    /// Whether values of the type may be kept in the data of an exception and reported: primitive
    /// types, enumerations, texts, delegates and types marked serializable.
    /// </summary>
    public static bool IsSerializable(this Type type)
    {
        return type != null
               && (type.IsPrimitive
                   || type.IsEnum
                   || type == typeof(string)
                   || (type.Attributes & System.Reflection.TypeAttributes.Serializable) != 0
                   || typeof(Delegate).IsAssignableFrom(type));
    }

    /// <summary>
    /// The text cleaned for a description or a trace: control characters other than tab, carriage
    /// return and line feed are removed and the ends are trimmed. Null for null.
    /// </summary>
    /// <param name="maximumLength">Maximum length; a longer text is cut and ends in "...". Null for no maximum.</param>
    /// <param name="singleLine">Whether line ends and tabs become spaces and runs of spaces one space.</param>
    /// <param name="removeNon7Bit">Whether characters outside 7-bit ASCII are removed.</param>
    public static string CleanString(this string text, GlobalState owner, ExecutionOptions executionOptions, int? maximumLength = null, bool singleLine = false, bool removeNon7Bit = false)
    {
        if (text == null)
        {
            return null;
        }

        StringBuilder result = new StringBuilder(text.Length);

        foreach (char character in text)
        {
            char cleaned = singleLine && character is '\r' or '\n' or '\t' ? ' ' : character;

            if ((char.IsControl(cleaned) && cleaned is not ('\r' or '\n' or '\t'))
                || (removeNon7Bit && cleaned > '\u007F')
                || (singleLine && cleaned == ' ' && result.Length > 0 && result[^1] == ' '))
            {
                continue;
            }

            result.Append(cleaned);
        }

        string cleanedText = result.ToString().Trim();

        if (maximumLength.HasValue && cleanedText.Length > maximumLength.Value)
        {
            const string ellipsis = "...";

            cleanedText = maximumLength.Value > ellipsis.Length
                ? cleanedText.Substring(0, maximumLength.Value - ellipsis.Length) + ellipsis
                : cleanedText.Substring(0, Math.Max(0, maximumLength.Value));
        }

        return cleanedText;
    }

    /// <summary>
    /// The name with each part between <paramref name="spacer"/>s starting with a capital and the
    /// spacers removed, such as "AccountId" for "account_id". The rest of each part stays as it is.
    /// </summary>
    public static string GetCamelCaseName(this string text, GlobalState owner, ExecutionOptions executionOptions, params char[] spacer)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        StringBuilder result = new StringBuilder(text.Length);

        foreach (string part in text.Split(spacer, StringSplitOptions.RemoveEmptyEntries))
        {
            result.Append(char.ToUpperInvariant(part[0])).Append(part, 1, part.Length - 1);
        }

        return result.ToString();
    }

    /// <summary>
    /// The alternatives most like the text, nearest first, as a list separated by ", " for a hint
    /// on a misspelled name; null when none is alike. An alternative is alike when it holds the
    /// text or the text holds it (three characters or more), or when the number of characters to
    /// change it into the text lies between <paramref name="minAllowedKeepPeriod"/> and
    /// <paramref name="maxAllowedKeepPeriod"/> and is at most <paramref name="maxAllowedKeepPercentage"/>
    /// percent of the length of the text.
    /// </summary>
    /// <param name="maxLengthHints">Maximum length of the list; entries that do not fit are left out and "..." ends the list.</param>
    /// <param name="maxEntriesHints">Maximum number of entries.</param>
    /// <param name="ignoreCase">Whether case is ignored in the comparison.</param>
    /// <param name="includeContaining">Whether alternatives holding the text, or held by it, are alike.</param>
    /// <param name="onNoneAddSome">Whether the first alternatives in order are listed when none is alike.</param>
    /// <param name="alternativesToHints">Text to show for an alternative, such as its qualified names; null to show the alternatives.</param>
    public static string GetSimilarAlternatives(
        this string text,
        GlobalState owner,
        ExecutionOptions executionOptions,
        IEnumerable<string> alternatives,
        int maxLengthHints = 128,
        int maxEntriesHints = 8,
        bool ignoreCase = true,
        int minAllowedKeepPeriod = 0,
        int maxAllowedKeepPeriod = 8,
        int maxAllowedKeepPercentage = 75,
        bool includeContaining = true,
        bool onNoneAddSome = false,
        IDictionary<string, string> alternativesToHints = null)
    {
        if (text == null || alternatives == null)
        {
            return null;
        }

        StringComparer comparer = ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
        StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
        string textCompared = ignoreCase ? text.ToUpperInvariant() : text;

        List<string> candidates = alternatives.Where(alternative => !string.IsNullOrEmpty(alternative)).Distinct(comparer).ToList();

        List<string> alike = candidates
            .Select(alternative =>
            {
                bool containing = includeContaining
                                  && Math.Min(text.Length, alternative.Length) >= 3
                                  && (alternative.Contains(text, comparison) || text.Contains(alternative, comparison));

                int distance = textCompared.Difference(owner, executionOptions, ignoreCase ? alternative.ToUpperInvariant() : alternative, true).LevenshteinDistance;

                bool near = distance >= minAllowedKeepPeriod
                            && distance <= maxAllowedKeepPeriod
                            && distance * 100 <= maxAllowedKeepPercentage * Math.Max(1, text.Length);

                return (Alternative: alternative, Distance: distance, IsAlike: containing || near);
            })
            .Where(candidate => candidate.IsAlike)
            .OrderBy(candidate => candidate.Distance)
            .ThenBy(candidate => candidate.Alternative, comparer)
            .Select(candidate => candidate.Alternative)
            .ToList();

        if (alike.Count == 0 && onNoneAddSome)
        {
            alike = candidates.OrderBy(alternative => alternative, comparer).ToList();
        }

        StringBuilder result = new StringBuilder();
        int listed = 0;

        foreach (string alternative in alike)
        {
            string shown = alternativesToHints != null && alternativesToHints.TryGetValue(alternative, out string hint) && !string.IsNullOrEmpty(hint)
                ? hint
                : alternative;

            if (listed >= maxEntriesHints || result.Length + (listed > 0 ? 2 : 0) + shown.Length > maxLengthHints)
            {
                if (listed > 0)
                {
                    result.Append(", ...");
                }

                break;
            }

            result.AppendSeparated(shown, ", ");
            listed++;
        }

        return listed == 0 ? null : result.ToString();
    }

    /// <summary>
    /// The text with each ampersand doubled, so that a menu or ribbon label shows it as it stands instead of taking the
    /// character after it as its access key; null stays null.
    /// </summary>
    public static string MakeMnemonicallySafe(this string value)
        => value?.Replace("&", "&&");
}
