/*
 * Turns an exception and optional caller context into a pretty-printed JSON error document, and
 * names and saves such documents as files. Build first flattens the exception chain into one
 * capped list, outermost first. It then opens a Utf8JsonWriter over a memory stream and writes
 * header properties, followed by sections that each helper omits when it finds nothing. Values
 * come from the context when it supplies them, else from the exception properties and exception
 * data, and text passes through PersonalDataMasking after being capped in length. The finished
 * document is reformatted and a debug trace reports the masking tally collected during the build.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;


namespace Draritix.Basics;

/// <summary>
/// Builds and stores an error as JSON.
///
/// <para>
/// The purpose is to preserve the fine information of an error in a stable machine
/// readable format. In particular the inner exception chain, the SQL position where the
/// statement failed and the details of an outbound web call.
/// </para>
///
/// <para>
/// The JSON is written by hand, without reflection, using <see cref="Utf8JsonWriter"/>
/// and no serializer. The sensitive values are masked with <code>PersonalDataMasking</code>.
/// </para>
/// </summary>
public static class ErrorJson
{
  /// <summary>
  /// The kind which identifies this JSON, also at the head of each error file.
  /// </summary>
  public const string KIND = "draritix-error";

  /// <summary>
  /// The version of the structure of this JSON. Only additions keep the version.
  /// </summary>
  public const int VERSION = 1;

  /// <summary>
  /// Length cap applied by the single-argument GetReplyValue, which Mask and MaskStatement call
  /// before masking; values written without those two helpers are not capped.
  /// </summary>
  private const int JSON_PROPERTY_MAX_CHARACTERS = 50000;

  /// <summary>
  /// The maximum number of exceptions walked through.
  /// </summary>
  private const int EXCEPTIONS_MAXIMUM = 20;

  /// <summary>
  /// The maximum number of data containers in the <c>dataContainers</c> element.
  /// </summary>
  private const int DATA_CONTAINER_MAXIMUM = 10;

  /// <summary>
  /// Matches a location line of a PostgreSQL call stack.
  /// </summary>
  private static readonly Regex PostgreSqlErrorLocationRegex =
    new Regex ("^  (?<unit>.+), line (?<line>[0-9]+):$",
      RegexOptions.Compiled | RegexOptions.CultureInvariant);

  /// <summary>
  /// From an exception data key of an alias of a data container.
  /// </summary>
  private static readonly Regex DataContainerAliasKeyRegex =
    new Regex ("^draritix-(?<key>.+)-alias$",
      RegexOptions.Compiled | RegexOptions.CultureInvariant);

  /// <summary>
  /// Builds the JSON of the error.
  /// <para>
  /// The personal data are masked on a best-effort basis.
  /// </para>
  /// </summary>
  public static string Build (GlobalState owner, ExecutionOptions executionOptions, Exception exception, ErrorJsonContext context)
  {
    // A null context becomes an empty one, so the later reads of its properties, including those
    // in GetProductName and GetProductVersion, need no null checks.
    ErrorJsonContext ctx = context ?? new ErrorJsonContext ();

    // Tally the masking of personal data while building the JSON.
    using PersonalDataMaskingTally tally = PersonalDataMaskingTally.Start ();

    // Walk once through the inner exception chain: the message code, the unmasked SQL
    // statement and the location within the statement are read from the exception data
    // of the very same collection.
    List<Exception> exceptions = GetExceptions (exception);

    // Despite the name, index 0 holds the exception passed in, because AddExceptions adds each
    // exception before its inner ones; the value is null only when no exception was passed.
    Exception innerException =
      exceptions.Count > 0
        ? exceptions [0]
        : null;
    // The top-level hint and object come only from this outermost exception; WriteMaskedExceptions
    // reads the same properties per exception for the array.
    ValidationException validationException = innerException as ValidationException; // might equal null.

    string statement           = ctx.Statement;
    // The flag from the context is kept only when the context also supplies the statement;
    // otherwise it is replaced just below.
    bool?  statementCausedError = ctx.IsStatementCausingError;

    if (string.IsNullOrEmpty (statement))
    {
      // The search runs from the innermost exception outwards, so the deepest exception carrying
      // the key wins; when none carries it, the flag becomes null and no statement is written.
      statement = GetExceptionDataString (exceptions, "draritix-exception-sql-statement");

      // Read from the exception, so the statement is the one which caused the error.
      statementCausedError = string.IsNullOrEmpty (statement) ? null : true;
    }

    byte [ ] utf8Json;

    using (MemoryStream memoryStream = new MemoryStream ())
    {

    // The writer is nested inside the stream and disposed first, which flushes its buffered bytes;
    // calling ToArray before that could miss the end of the document.
    using (Utf8JsonWriter utf8JsonWriter = new Utf8JsonWriter (memoryStream, new JsonWriterOptions
    { Encoder = BasicJsonUtility.DefaultJsonEncoder }))
    {
      utf8JsonWriter.WriteStartObject ();

      utf8JsonWriter.WriteString ("kind", KIND);
      utf8JsonWriter.WriteNumber ("version", VERSION);

      // takenUtc is the corrected current time when the document is built, while occurredUtc below
      // comes only from the context and is skipped when unknown.
      utf8JsonWriter.WriteString ("takenUtc", FormatUtcAsIsoInstant (CustomerServiceClientUtility.GetUtcNowCorrected (owner, executionOptions)));

      // This helper writes the property only for a non-empty value and does not mask; any masking
      // has to happen in the argument, as in the calls that wrap values in Mask.
      WriteMaskedStringIfProvided (utf8JsonWriter, "occurredUtc",
                                    ctx.OccurredUtc == null
                                      ? null
                                      : FormatUtcAsIsoInstant ((DateTime)ctx.OccurredUtc));

      WriteMaskedStringIfProvided (utf8JsonWriter, "product", GetProductName (owner, executionOptions, ctx));
      WriteMaskedStringIfProvided (utf8JsonWriter, "productVersion", GetProductVersion (owner, executionOptions, ctx));
      // Operating system and runtime are written for every document, with trimmed descriptions
      // followed by the architecture in parentheses.
      utf8JsonWriter.WriteString ("operatingSystem", $"{RuntimeInformation.OSDescription.Trim ()} ({RuntimeInformation.OSArchitecture})");
      utf8JsonWriter.WriteString ("runtime", $"{RuntimeInformation.FrameworkDescription.Trim ()} ({RuntimeInformation.ProcessArchitecture})");

      //
      // The problem, the hint and the identified object.
      //
      WriteMaskedStringIfProvided (utf8JsonWriter, "messageCode", GetReplyValue (ctx.MessageCode, GetMessageCode (exceptions)));
      // The message code above is the first non-empty one walking from the outermost exception;
      // the message prefers the context, then the outermost exception's validation message, then
      // its Message.
      WriteMaskedStringIfProvided (utf8JsonWriter, "message", Mask (owner, executionOptions, GetReplyValue (ctx.Message, GetValidationMessage (innerException))));
      WriteMaskedStringIfProvided (utf8JsonWriter, "hint", Mask (owner, executionOptions, GetReplyValue (ctx.Hint, validationException?.KindRequest)));
      WriteMaskedStringIfProvided (utf8JsonWriter, "object", Mask (owner, executionOptions, GetReplyValue (ctx.NaturalKey, validationException?.NaturalKey)));

      //
      // The severity is not written when it is unknown.
      //
      WriteMaskedStringIfProvided (utf8JsonWriter, "severity", ctx.Severity is null
                                                ? null
                                                : ((LoggingLevel)ctx.Severity).ToString ());

      // An empty Guid counts as unknown; format "D" writes the 36-character hyphenated form.
      if (ctx.MessageId != null && ctx.MessageId != Guid.Empty)
      {
        utf8JsonWriter.WriteString ("messageId", ((Guid)ctx.MessageId).ToString ("D"));
      }

      WriteMaskedExceptions (owner, executionOptions, utf8JsonWriter, exceptions);
      // The PostgreSQL call stack is asked of the exception passed in rather than of the flattened
      // list.
      WriteMaskedPostgreSqlCallStack (owner, executionOptions, utf8JsonWriter, exception);

      // The statement is masked as SQL, and the causing-error flag is written only alongside a
      // statement and only when known.
      if (! string.IsNullOrEmpty (statement))
      {
        utf8JsonWriter.WriteString ("statement", MaskStatement (owner, executionOptions, statement));

        if (statementCausedError.HasValue)
        {
          utf8JsonWriter.WriteBoolean ("statementCausedError", ((bool)statementCausedError));
        }
      }

      // The fragment from the context wins over the one carried in exception data; both pass
      // through statement masking.
      WriteMaskedStringIfProvided (utf8JsonWriter, "statementFragment", MaskStatement (owner, executionOptions, GetReplyValue (ctx.StatementFragment, GetExceptionDataString (exceptions, "draritix-exception-sql-fragment"))));
      // The documentation URL is copied from exception data as found, without masking or length
      // cap.
      WriteMaskedStringIfProvided (utf8JsonWriter, "url", GetExceptionDataString (exceptions, "draritix-exception-documentation-url"));

      // Both helpers read their values from the innermost exception carrying each key and write
      // nothing when the leading key is absent.
      WriteIntegerSqlPositionIfPresent (owner, executionOptions, utf8JsonWriter, exceptions);
      WriteSyntaxDetailsIfPresent (owner, executionOptions, utf8JsonWriter, exceptions);

      // Where the error occurred.
      WriteMaskedStringIfProvided (utf8JsonWriter, "table", Mask (owner, executionOptions, GetExceptionDataString (exceptions, "draritix-exception-sql-table-name")));
      // Table and column names are masked as free text, while the partition below is copied as
      // found.
      WriteMaskedStringIfProvided (utf8JsonWriter, "column", Mask (owner, executionOptions, GetExceptionDataString (exceptions, "draritix-exception-sql-column-name")));
      WriteMaskedStringIfProvided (utf8JsonWriter, "partition", GetExceptionDataString (exceptions, "draritix-exception-partition"));

      // Data containers and the outbound request each form their own nested section, omitted when
      // nothing is found.
      WriteMaskedDataContainersIfPresent (owner, executionOptions, utf8JsonWriter, exceptions);
      WriteMaskedRequestIfPresent (owner, executionOptions, utf8JsonWriter, exceptions);

      WriteMaskedStringIfProvided (utf8JsonWriter, "requestId", GetExceptionDataString (exceptions, "draritix-exception-request-id"));
      WriteMaskedStringIfProvided (utf8JsonWriter, "traceId", GetExceptionDataString (exceptions, "draritix-exception-trace-id"));
      // The session identifier is looked up from the exception passed in, not from the flattened
      // list.
      WriteMaskedStringIfProvided (utf8JsonWriter, "sessionId", TraceActivity.GetSessionIdToQuote (owner, exception));

      WriteMaskedStringIfProvided (utf8JsonWriter, "remoteRequestId", GetExceptionDataString (exceptions, "draritix-exception-remote-request-id"));
      WriteMaskedStringIfProvided (utf8JsonWriter, "inboundCorrelationIds", GetExceptionDataString (exceptions, "draritix-exception-inbound-correlation-ids"));

      // This fixed marker is written into every document so a reader knows masking was applied.
      utf8JsonWriter.WriteString ("personalData", "masked on a best-effort basis");

      utf8JsonWriter.WriteEndObject ();
    }

      // Taken after the writer's disposal above, so the array holds the complete UTF-8 document.
      utf8Json = memoryStream.ToArray ();
    }

    // The compact UTF-8 output is decoded and reformatted; the length of this formatted text is
    // what the trace reports.
    string formattedJson =
      BasicJsonUtility.FormatJson (owner, executionOptions, Encoding.UTF8.GetString (utf8Json));

    // The tally collected every mask made by the calls above and is disposed only at the end of
    // the method, after this trace reads its counts.
    DraritixTrace.WriteLine (owner, executionOptions,
      $"Masking of personal data in the error as JSON took out {tally.Characters:N0} characters in {tally.Masks:N0} masks; the document has {formattedJson.Length:N0} characters.",
      "itgenpdm004", LoggingLevel.Debug,
      null, null, null, tally.Characters,
      LoggingTags.ExceptionHandlingTags,
      null, null, null, null, null,
      tally.Masks, formattedJson.Length);

    return formattedJson;
  }

  /// <summary>
  /// The file name of the JSON of an error taken.
  /// </summary>
  public static string GetFileName (string messageCode, DateTime takenUtc)
  {
    // Example: message code "AB.12" gives "draritix-error-AB-12-" followed by the UTC timestamp
    // and ".json"; a null or empty code skips both the code and its hyphen. char.IsLetterOrDigit
    // also keeps non-ASCII letters.
    StringBuilder fileName = new StringBuilder (64);

    fileName.Append (KIND);
    fileName.Append ('-');

    if (!string.IsNullOrEmpty (messageCode))
    {
      foreach (char character in messageCode)
      {
        fileName.Append (char.IsLetterOrDigit (character) ? character : '-');
      }

      fileName.Append ('-');
    }

    // A local time is converted to UTC first; an unspecified time is formatted as it stands.
    fileName.Append (GetUtc (takenUtc).ToString ("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture));
    fileName.Append (".json");

    return fileName.ToString ();
  }

  /// <summary>
  /// Saves the JSON of an error as UTF-8 without a byte order mark.
  /// </summary>
  public static void Save (GlobalState owner, ExecutionOptions executionOptions, string filePath, string json)
  {
    // UTF8Encoding(false) is what leaves out the byte order mark.
    FileBasicUtility.WriteAllTextToFile (
      owner,
      executionOptions,
      filePath,
      json,
      false,
      new UTF8Encoding (false),
      false, 3, 250, 100,
      null, null, true);
  }

  /// <summary>
  /// A null exception yields an empty list, which every caller handles by writing nothing for the
  /// exception-based parts.
  /// </summary>
  private static List<Exception> GetExceptions (Exception exception)
  {
    List<Exception> exceptions = new List<Exception> (4);

    if (exception != null)
    {
      AddExceptions (exceptions, exception);
    }

    return exceptions;
  }

  /// <summary>
  /// Depth-first walk that adds each exception before its inner ones, capped at 20 entries; the
  /// Contains check skips an exception reached twice, such as one shared by two aggregates, and
  /// stops a cyclic chain. Example: an aggregate holding A (with inner A1) and B gives [aggregate,
  /// A, A1, B].
  /// </summary>
  private static void AddExceptions (List<Exception> exceptions, Exception toAdd)
  {
    if (exceptions.Count >= EXCEPTIONS_MAXIMUM ||
        exceptions.Contains (toAdd))
    {
      return;
    }

    exceptions.Add (toAdd);

    // For an aggregate, every entry of InnerExceptions is walked instead of the single
    // InnerException, so all branches are listed.
    if (toAdd is AggregateException aggregateException)
    {
      foreach (Exception innerException in aggregateException.InnerExceptions)
      {
        AddExceptions (exceptions, innerException);
      }
    }
    else if (toAdd.InnerException != null)
    {
      AddExceptions (exceptions, toAdd.InnerException);
    }
  }

  /// <summary>
  /// Writes one object per listed exception in list order, outermost first, and omits the array
  /// entirely for an empty list.
  /// </summary>
  private static void WriteMaskedExceptions (GlobalState owner, ExecutionOptions executionOptions, Utf8JsonWriter utf8JsonWriter, List<Exception> exceptions)
  {
    if (exceptions.Count == 0)
    {
      return;
    }

    utf8JsonWriter.WritePropertyName ("exceptions");
    utf8JsonWriter.WriteStartArray ();

    foreach (Exception exception in exceptions)
    {
      utf8JsonWriter.WriteStartObject ();

      // FullName can be null for some types, so the short name is the fallback.
      utf8JsonWriter.WriteString ("type", exception.GetType ().FullName ?? exception.GetType ().Name);
      WriteMaskedStringIfProvided (utf8JsonWriter, "messageCode", GetMessageCode (exception));
      WriteMaskedStringIfProvided (utf8JsonWriter, "message", Mask (owner, executionOptions, GetValidationMessage (exception)));
      WriteMaskedStringIfProvided (utf8JsonWriter, "hint", Mask (owner, executionOptions, (exception as ValidationException)?.KindRequest));

      utf8JsonWriter.WriteEndObject ();
    }

    utf8JsonWriter.WriteEndArray ();
  }

  /// <summary>
  /// Each line matching the location pattern (two spaces, unit, ", line N:") becomes an object with
  /// unit and line; a directly following line indented by six spaces is attached as its statement.
  /// Other non-blank lines become text objects, and blank lines are dropped.
  /// </summary>
  private static void WriteMaskedPostgreSqlCallStack (GlobalState owner, ExecutionOptions executionOptions, Utf8JsonWriter utf8JsonWriter, Exception exception)
  {
    string callStack = exception?.GetAllPsqlCallStacks ();

    if (string.IsNullOrEmpty (callStack))
    {
      return;
    }

    // Splitting on both endings lets call stacks with Windows or Unix line breaks parse alike.
    string [ ] lines = callStack.Split (new string [ ] { "\r\n", "\n" }, StringSplitOptions.None);

    utf8JsonWriter.WritePropertyName ("psqlCallStack");
    utf8JsonWriter.WriteStartArray ();

    for (int lineIndex = 0; lineIndex < lines.Length;)
    {
      Match match = PostgreSqlErrorLocationRegex.Match (lines [lineIndex]);

      if (match.Success)
      {
        utf8JsonWriter.WriteStartObject ();

        utf8JsonWriter.WriteString ("unit", match.Groups ["unit"].Value);

        // NumberStyles.None accepts digits only; a number too large for int fails to parse and the
        // line property is then left out while the unit is kept.
        if (int.TryParse (match.Groups ["line"].Value, NumberStyles.None, CultureInfo.InvariantCulture, out int sourceLine))
        {
          utf8JsonWriter.WriteNumber ("line", sourceLine);
        }

        // The statement which the unit was executing.
        if (lineIndex + 1 < lines.Length &&
            lines [lineIndex + 1].StartsWith ("      ", StringComparison.Ordinal))
        {
          // Consuming the statement line here, together with the increment at the end of the loop,
          // stops it being written again as a text object.
          lineIndex++;
          utf8JsonWriter.WriteString ("statement", MaskStatement (owner, executionOptions, lines [lineIndex].Trim ()));
        }

        utf8JsonWriter.WriteEndObject ();
      }
      else if (lines [lineIndex].Trim ().Length > 0)
      {
        utf8JsonWriter.WriteStartObject ();
        utf8JsonWriter.WriteString ("text", MaskStatement (owner, executionOptions, lines [lineIndex].Trim ()));
        utf8JsonWriter.WriteEndObject ();
      }

      lineIndex++;
    }

    utf8JsonWriter.WriteEndArray ();
  }

  /// <summary>
  /// Looks for keys of the form draritix-X-alias; for key "draritix-main-alias" it reads
  /// "draritix-main-short-name", which must be a string, and "draritix-main-id". When no such
  /// entries exist, it falls back to the over-web provider name and container identifier.
  /// </summary>
  private static void WriteMaskedDataContainersIfPresent (GlobalState owner, ExecutionOptions executionOptions,
    Utf8JsonWriter utf8JsonWriter, List<Exception> exceptions)
  {
    // Alias, provider name and data container identifier, deduplicated as the exceptions
    // on the path may each carry their own copy of the same data container.
    List<string [ ]> dataContainers = new List<string [ ]> (2);

    foreach (Exception exception in exceptions)
    {
      // The data of an exception may be changed while being read.
      try
      {
        foreach (DictionaryEntry entry in exception.Data)
        {
          // The cap of 10 is checked before each entry; break only leaves the current exception's
          // data, and each later exception then stops at its first entry.
          if (dataContainers.Count >= DATA_CONTAINER_MAXIMUM)
          {
            break;
          }

          string key = entry.Key as string;
          Match  match = (key is null) ? Match.Empty : DataContainerAliasKeyRegex.Match (key);

          if (! match.Success)
          {
            continue;
          }

          // An alias without a string short name is skipped entirely.
          if (! (exception.Data [$"draritix-{match.Groups ["key"].Value}-short-name"] is string dataContainerName))
          {
            continue;
          }

          string [ ] dataContainer =
          new []
          {
            Convert.ToString (entry.Value, CultureInfo.InvariantCulture) ?? string.Empty,
            dataContainerName,
            (exception.Data [$"draritix-{match.Groups ["key"].Value}-id"] as string) ?? string.Empty
          };

          // Two containers are the same when alias, provider and identifier all match, compared as
          // one joined string.
          if (! dataContainers.Exists (dataContainerOwned => string.Join ('|', dataContainerOwned) == string.Join ('|', dataContainer)))
          {
            dataContainers.Add (dataContainer);
          }
        }
      }
      catch (InvalidOperationException exceptionData)
      {
        // Enumerating Data throws InvalidOperationException when the dictionary changes meanwhile;
        // the containers collected so far are kept and the next exception is tried.
        DraritixTrace.WriteLine (owner, executionOptions,
          $"Reading the data containers from the data of an exception for its JSON failed with: {exceptionData}. Continue with the data containers read so far.",
          "itgenejs001", LoggingLevel.Warning, loggingTags: LoggingTags.ExceptionHandlingTags);
      }
    }

    // The fallback entry has an empty alias and is added when at least one of name or identifier
    // is present.
    if (dataContainers.Count == 0)
    {
      string name = GetExceptionDataString (exceptions, "draritix-exception-over-web-provider-name");
      string id = GetExceptionDataString (exceptions, "draritix-exception-over-web-data-container-id");

      if (! ((string.IsNullOrEmpty (name)) && (string.IsNullOrEmpty (id))))
      {
        dataContainers.Add (new [ ] { string.Empty, name ?? string.Empty, id ?? string.Empty });
      }
    }

    if (dataContainers.Count == 0)
    {
      return;
    }

    utf8JsonWriter.WritePropertyName ("dataContainers");
    utf8JsonWriter.WriteStartArray ();

    foreach (string [ ] dataContainer in dataContainers)
    {
      utf8JsonWriter.WriteStartObject ();

      // Alias and provider are written as found; only the identifier is masked.
      WriteMaskedStringIfProvided (utf8JsonWriter, "alias", dataContainer [0]);
      WriteMaskedStringIfProvided (utf8JsonWriter, "provider", dataContainer [1]);

      // The identifier of a data container may hold personal data.
      WriteMaskedStringIfProvided (utf8JsonWriter, "id", Mask (owner, executionOptions, dataContainer [2]));

      utf8JsonWriter.WriteEndObject ();
    }

    utf8JsonWriter.WriteEndArray ();
  }

  private static void WriteMaskedRequestIfPresent (GlobalState owner, ExecutionOptions executionOptions,
    Utf8JsonWriter utf8JsonWriter, List<Exception> exceptions)
  {
    // Scanning from the innermost end, each of the two values is taken from the first, that is
    // innermost, exception supplying it, independently of each other.
    DraritixHttpException innermostDraritixHttpException = null;
    string innermostUrl = null;
    for (int exceptionIndex = exceptions.Count - 1; exceptionIndex >= 0; exceptionIndex--)
    {
      if (innermostDraritixHttpException is null &&
          exceptions[exceptionIndex] is DraritixHttpException draritixHttpException)
          innermostDraritixHttpException = draritixHttpException;

      if (innermostUrl is null &&
          exceptions[exceptionIndex] is ValidationException validationException &&
          !string.IsNullOrEmpty (validationException.Url))
        innermostUrl = validationException.Url;
    }

    string    method           = innermostDraritixHttpException?.ResponsePayload?.Method;
    // URL precedence: the response URI of the HTTP exception, then the validation URL, then any
    // http or https URL found in exception data.
    string    url              = innermostDraritixHttpException?.ResponsePayload?.ResponseUri?.ToString () ?? innermostUrl ??
                                 GetExceptionDataString (owner, executionOptions, exceptions);
    string    statusDescription = innermostDraritixHttpException?.ResponsePayload?.StatusDescription;
    // A status code from the HTTP exception wins; otherwise the number stored in exception data is
    // parsed, and an unparsable value leaves it null.
    int?      statusCode =
      innermostDraritixHttpException?.StatusCode is HttpStatusCode httpStatusCode
      ? (int) httpStatusCode
      : GetExceptionDataInteger (exceptions, "draritix-http-response-status-code-number");

    // A status description alone is not enough to write the section.
    if (string.IsNullOrEmpty (url) && string.IsNullOrEmpty (method) && statusCode is null)
    {
      return;
    }

    utf8JsonWriter.WritePropertyName ("request");
    utf8JsonWriter.WriteStartObject ();

    WriteMaskedStringIfProvided (utf8JsonWriter, "method", method);
    // The URL is masked by the URL-specific routine and does not pass the length cap.
    WriteMaskedStringIfProvided (utf8JsonWriter, "url", PersonalDataMasking.MaskUrl (owner, executionOptions, url));

    if (statusCode is int)
    {
      utf8JsonWriter.WriteNumber ("statusCode", (int)statusCode);
    }

    WriteMaskedStringIfProvided (utf8JsonWriter, "statusDescription", Mask (owner, executionOptions, statusDescription));

    utf8JsonWriter.WriteEndObject ();
  }

  private static string GetExceptionDataString (GlobalState owner, ExecutionOptions executionOptions, List<Exception> exceptions)
  {
    for (int exceptionIndex = exceptions.Count - 1; exceptionIndex >= 0; exceptionIndex--)
    {
      // The data of an exception may be changed while being read.
      try
      {
        foreach (DictionaryEntry dataEntry in exceptions [exceptionIndex].Data)
        {
          if (dataEntry.Key is string key &&
              (key.EndsWith ("url", StringComparison.OrdinalIgnoreCase) || key.EndsWith ("uri", StringComparison.OrdinalIgnoreCase)) &&
              dataEntry.Value is string url &&
              (url.StartsWith ("https://", StringComparison.OrdinalIgnoreCase) || url.StartsWith ("http://", StringComparison.OrdinalIgnoreCase)))
          {
            return url;
          }
        }
      }
      catch (InvalidOperationException exceptionData)
      {
        DraritixTrace.WriteLine (owner, executionOptions,
          $"Reading a URL from the data of an exception for its JSON failed with: {exceptionData}. Continue with the next exception.",
          "itgenejs002", LoggingLevel.Warning, loggingTags: LoggingTags.ExceptionHandlingTags);
      }
    }

    return null;
  }

  /// <summary>
  /// The position object exists only when the line is present; column, offset and length are each
  /// added only when they parse as int.
  /// </summary>
  private static void WriteIntegerSqlPositionIfPresent (GlobalState owner, ExecutionOptions executionOptions, Utf8JsonWriter utf8JsonWriter, List<Exception> exceptions)
  {
    int? line = GetExceptionDataInteger (exceptions, "draritix-sql-error-line");

    if (line is null)
    {
      return;
    }

    utf8JsonWriter.WritePropertyName ("position");
    utf8JsonWriter.WriteStartObject ();

    utf8JsonWriter.WriteNumber ("line", (int)line);
    WriteNumberIfPresent (utf8JsonWriter, "column", GetExceptionDataInteger (exceptions, "draritix-sql-error-column"));
    WriteNumberIfPresent (utf8JsonWriter, "offset", GetExceptionDataInteger (exceptions, "draritix-sql-error-offset"));
    WriteNumberIfPresent (utf8JsonWriter, "length", GetExceptionDataInteger (exceptions, "draritix-sql-error-length"));

    utf8JsonWriter.WriteEndObject ();
  }

  /// <summary>
  /// Requires a syntax kind; the expected array is always written once the object exists, even
  /// empty. Expected tokens are split on '\n', so "a\nb" gives ["a", "b"], and tokens and context
  /// are written as read.
  /// </summary>
  private static void WriteSyntaxDetailsIfPresent (GlobalState owner, ExecutionOptions executionOptions, Utf8JsonWriter utf8JsonWriter, List<Exception> exceptions)
  {
    string kind = GetExceptionDataString (exceptions, "draritix-sql-syntax-kind");

    if (kind is null)
    {
      return;
    }

    utf8JsonWriter.WritePropertyName ("syntax");
    utf8JsonWriter.WriteStartObject ();

    utf8JsonWriter.WriteString ("kind", kind);

    utf8JsonWriter.WritePropertyName ("expected");
    utf8JsonWriter.WriteStartArray ();
    
    string expected = GetExceptionDataString (exceptions, "draritix-sql-syntax-expected");
    if (! string.IsNullOrEmpty (expected))
    {
      foreach (string expectedToken in expected.Split ('\n'))
      {
        utf8JsonWriter.WriteStringValue (expectedToken);
      }
    }

    utf8JsonWriter.WriteEndArray ();

    WriteMaskedStringIfProvided (utf8JsonWriter, "context", GetExceptionDataString (exceptions, "draritix-sql-syntax-context"));

    utf8JsonWriter.WriteEndObject ();
  }

  private static void WriteNumberIfPresent (Utf8JsonWriter utf8JsonWriter, string propertyName, int? value)
  {
    if (value != null)
    {
      utf8JsonWriter.WriteNumber (propertyName, (int)value);
    }
  }

  /// <summary>
  /// Searches from the innermost exception outwards and returns the first non-empty value.
  /// Non-string values are converted with the invariant culture, so a boxed 42 gives "42"; values
  /// that convert to an empty string are skipped.
  /// </summary>
  private static string GetExceptionDataString (List<Exception> exceptions, string key)
  {
    for (int exceptionIndex = exceptions.Count - 1; exceptionIndex >= 0; exceptionIndex--)
    {
      object dataValue = exceptions [exceptionIndex].Data [key];

      if (dataValue as string is string text && ! string.IsNullOrEmpty (text))
      {
        return text;
      }

      if (dataValue is not null
          && Convert.ToString (dataValue, CultureInfo.InvariantCulture) is string culturalText
          && ! string.IsNullOrEmpty (culturalText))
      {
        return culturalText;
      }
    }

    return null;
  }

  /// <summary>
  /// NumberStyles.Integer allows surrounding white space and a leading sign, so " -3 " gives -3,
  /// while "3.5" or an overflowing number gives null.
  /// </summary>
  private static int? GetExceptionDataInteger (List<Exception> exceptions, string key)
  {
    string text = GetExceptionDataString (exceptions, key);

    return text is not null
      && int.TryParse (text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result)
        ? result
        : null;
  }

  /// <summary>
  /// A non-empty validation message code wins over the data entry, which is used only when it is a
  /// string.
  /// </summary>
  private static string GetMessageCode (Exception exception)
  {
    if (exception is ValidationException validationException && ! string.IsNullOrEmpty (validationException.MessageCode))
    {
      return validationException.MessageCode;
    }

    return exception.Data ["draritix-exception-message-code"] as string;
  }

  /// <summary>
  /// Unlike the data lookups, this walks from the outermost exception, so the outermost code found
  /// wins.
  /// </summary>
  private static string GetMessageCode (List<Exception> exceptions)
  {
    foreach (Exception exception in exceptions)
    {
      string exceptionMessageCode = GetMessageCode (exception);

      if (! string.IsNullOrEmpty (exceptionMessageCode))
      {
        return exceptionMessageCode;
      }
    }

    return null;
  }

  /// <summary>
  /// A validation message wins when non-empty; a null exception gives null.
  /// </summary>
  private static string GetValidationMessage (Exception exception)
  {
    if (exception is ValidationException validationException && ! string.IsNullOrEmpty (validationException.ErrorMessage))
    {
      return validationException.ErrorMessage;
    }

    return exception?.Message;
  }

  /// <summary>
  /// Precedence is the context, then the GUI module name, then the application name; if that last
  /// lookup throws, a warning is traced and the product is left out.
  /// </summary>
  private static string GetProductName (GlobalState owner, ExecutionOptions executionOptions, ErrorJsonContext context)
  {
    if (! string.IsNullOrEmpty (context.ProductName))
    {
      return context.ProductName;
    }

    if (! string.IsNullOrEmpty (executionOptions.GuiModuleName))
    {
      return executionOptions.GuiModuleName;
    }

    try
    {
      return Application.GetApplicationName (owner, executionOptions, true, null);
    }
    catch (Exception exceptionDiscard)
    {
      DraritixTrace.WriteLine (owner, executionOptions,
        $"Determining the name of the application for the JSON of an error failed with: {exceptionDiscard}. Continue without it.",
        "itgenejs003", LoggingLevel.Warning, loggingTags: LoggingTags.ExceptionHandlingTags);

      return null;
    }
  }

  /// <summary>
  /// Same precedence and failure handling as GetProductName, applied to the version.
  /// </summary>
  private static string GetProductVersion (GlobalState owner, ExecutionOptions executionOptions, ErrorJsonContext context)
  {
    if (! string.IsNullOrEmpty (context.ProductVersion))
    {
      return context.ProductVersion;
    }

    if (! string.IsNullOrEmpty (executionOptions.GuiModuleVersion))
    {
      return executionOptions.GuiModuleVersion;
    }

    try
    {
      return Application.GetApplicationVersion (owner, executionOptions, true, null);
    }
    catch (Exception exceptionDiscard)
    {
      DraritixTrace.WriteLine (owner, executionOptions,
        $"Determining the version of the application for the JSON of an error failed with: {exceptionDiscard}. Continue without it.",
        "itgenejs004", LoggingLevel.Warning, loggingTags: LoggingTags.ExceptionHandlingTags);

      return null;
    }
  }

  /// <summary>
  /// Any null or empty preferred value falls through to the exception value, which may itself be
  /// null.
  /// </summary>
  private static string GetReplyValue (string value, string exceptionData)
  {
    return string.IsNullOrEmpty (value) ? exceptionData : value;
  }

  private static void WriteMaskedStringIfProvided (Utf8JsonWriter utf8JsonWriter, string propertyName, string value)
  {
    if (! string.IsNullOrEmpty (value))
    {
      utf8JsonWriter.WriteString (propertyName, value);
    }
  }

  /// <summary>
  /// The text is capped before masking, so masking works on at most the cap plus one ellipsis
  /// character.
  /// </summary>
  private static string Mask (GlobalState owner, ExecutionOptions executionOptions, string text)
  {
    return PersonalDataMasking.MaskText (owner, executionOptions, GetReplyValue (text));
  }

  private static string MaskStatement (GlobalState owner, ExecutionOptions executionOptions, string statement)
  {
    return PersonalDataMasking.MaskStatement (owner, executionOptions, GetReplyValue (statement));
  }

  /// <summary>
  /// Cuts an overlong value and appends an ellipsis. Example: a 60000-character value with white
  /// space at index 49900 scans down from 49999, stops there, and returns the first 49900
  /// characters plus the ellipsis, dropping the white space itself. Without white space in indices
  /// 49744 to 49999 the cut falls at exactly 50000.
  /// </summary>
  private static string GetReplyValue (string value)
  {
    if (value == null || value.Length <= JSON_PROPERTY_MAX_CHARACTERS)
    {
      return value;
    }

    int cutoff = JSON_PROPERTY_MAX_CHARACTERS;

    // Prefer to cut at a white space within the last 256 characters.
    int position = cutoff - 1;
    while (position > JSON_PROPERTY_MAX_CHARACTERS - 256 && !char.IsWhiteSpace (value [position]))
    {
      position--;
    }

    if (char.IsWhiteSpace (value [position]))
    {
      cutoff = position;
    }

    return value [..cutoff] + "…"; // This character is a single unicode character, occupying three bytes.
  }

  /// <summary>
  /// Only local times are converted; unspecified times are treated as already UTC.
  /// </summary>
  private static DateTime GetUtc (DateTime toUtc)
  {
    return toUtc.Kind == DateTimeKind.Local
      ? toUtc.ToUniversalTime ()
      : toUtc;
  }

  /// <summary>
  /// The quoted literals keep the separators independent of culture; the result has millisecond
  /// precision and a Z suffix.
  /// </summary>
  private static string FormatUtcAsIsoInstant (DateTime toUtc)
  {
    return GetUtc (toUtc).ToString ("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture);
  }
}
