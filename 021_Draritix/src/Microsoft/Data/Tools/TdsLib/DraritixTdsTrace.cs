/*
 * Sends each protocol trace event to the console and to the shared trace log, filtering separately
 * for each. The public WriteLine overloads wrap a string, exception, token, message, packet or
 * byte buffer in a trace context with whichever ids apply. They then hand it to WriteLineAsync.
 * WriteLineAsync holds a one-slot semaphore while it resolves the contents type to a name,
 * category and color, applies the console and trace-log filters, and writes. The synchronous Write
 * and WriteLine only do the console output, optionally colored, and are called from inside that
 * lock.
 */
using System.Security.Authentication;
using System.Text;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Messages;
using Microsoft.Data.Tools.TdsLib.Packets;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColInfo;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Done;
using Microsoft.Data.Tools.TdsLib.Tokens.DoneInProc;
using Microsoft.Data.Tools.TdsLib.Tokens.DoneProc;
using Microsoft.Data.Tools.TdsLib.Tokens.EnvChange;
using Microsoft.Data.Tools.TdsLib.Tokens.Error;
using Microsoft.Data.Tools.TdsLib.Tokens.Info;
using Microsoft.Data.Tools.TdsLib.Tokens.LoginAck;
using Microsoft.Data.Tools.TdsLib.Tokens.ReturnStatus;
using Microsoft.Data.Tools.TdsLib.Tokens.ReturnValue;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using Microsoft.Data.Tools.TdsLib.Tokens.TabName;
using DraritixTdsTraceContext = Microsoft.Data.Tools.TdsLib.InvantiveTdsTraceContext;

namespace Microsoft.Data.Tools.TdsLib;

/// <summary>
/// Redirect protocol trace information to proper logging construct.
/// </summary>
public class DraritixTdsTrace
{
  /// <summary>
  /// Maximum amount of characters of the TDS trace contents to show in console.
  /// </summary>
  public static int MaxTdsTraceContentsLength { get; set; }
  
  /// <summary>
  /// Whether or not to output TDS /Tabular Data Stream data as NDJSON.
  /// </summary>
  public static bool TdsTraceAsNdJson { get; set; } = false;
  
  /// <summary>
  /// Per contents type: short name, category, color when not sending (Item3) and color when sending
  /// (Item4). Lookup is by exact Type, so a subclass of a listed type is not found and takes the
  /// unsupported branch. Each category used here must also appear in the two category settings
  /// dictionaries to be switchable.
  /// </summary>
  private static readonly Dictionary<Type, (string, string, ConsoleColor, ConsoleColor)> TdsTraceContextToNameAndColor =
    new()
    {
      {typeof(AuthenticationException), ("AuthenticationException", "Error", ConsoleColor.DarkRed, ConsoleColor.Red)},
      {typeof(BeginTransactionEnvChangeToken), ("BeginTransactionEnvChangeToken", "Protocol", ConsoleColor.DarkGray, ConsoleColor.Gray)},
      {typeof(ByteBuffer), ("ByteBuffer", "Wire", ConsoleColor.DarkCyan, ConsoleColor.Cyan)},
      {typeof(ColInfoToken), ("ColInfoToken", "Protocol", ConsoleColor.DarkGray, ConsoleColor.Gray)},
      {typeof(ColMetadataToken), ("ColMetadataToken", "RowMetadata", ConsoleColor.DarkBlue, ConsoleColor.Blue)},
      {typeof(DatabaseEnvChangeToken), ("DatabaseEnvChangeToken", "Protocol", ConsoleColor.DarkBlue, ConsoleColor.Blue)},
      {typeof(DatabaseMirroringPartnerEnvChangeToken), ("DatabaseMirroringPartnerEnvChangeToken", "Protocol", ConsoleColor.DarkBlue, ConsoleColor.Blue)},
      {typeof(DoneInProcToken), ("DoneInProcToken", "Protocol", ConsoleColor.DarkGray, ConsoleColor.Gray)},
      {typeof(DoneProcToken), ("DoneProcToken", "Protocol", ConsoleColor.DarkGray, ConsoleColor.Gray)},
      {typeof(DoneToken), ("DoneToken", "Protocol", ConsoleColor.DarkGray, ConsoleColor.Gray)},
      {typeof(EnvChangeToken), ("EnvChangeToken", "Protocol", ConsoleColor.DarkBlue, ConsoleColor.Blue)},
      {typeof(ErrorToken), ("ErrorToken", "Error", ConsoleColor.DarkRed, ConsoleColor.Red)},
      {typeof(InfoToken), ("InfoToken", "Protocol", ConsoleColor.DarkGray, ConsoleColor.Gray)},
      {typeof(DraritixLicenceException), ("DraritixLicenceException", "Error", ConsoleColor.DarkRed, ConsoleColor.Red)},
      {typeof(DraritixSqlException), ("DraritixSqlException", "Error", ConsoleColor.DarkRed, ConsoleColor.Red)},
      {typeof(DraritixSystemException), ("DraritixSystemException", "Error", ConsoleColor.DarkRed, ConsoleColor.Red)},
      {typeof(DraritixTdsException), ("DraritixTdsException", "Error", ConsoleColor.DarkRed, ConsoleColor.Red)},
      {typeof(IOException), ("IOException", "Error", ConsoleColor.DarkRed, ConsoleColor.Red)},
      {typeof(LanguageEnvChangeToken), ("LanguageEnvChangeToken", "Protocol", ConsoleColor.DarkBlue, ConsoleColor.Blue)},
      {typeof(LoginAckToken), ("LoginAckToken", "Protocol", ConsoleColor.DarkGreen, ConsoleColor.Green)},
      {typeof(Message), ("Message", "Wire", ConsoleColor.DarkYellow, ConsoleColor.Yellow)},
      {typeof(PacketSizeEnvChangeToken), ("PacketSizeEnvChangeToken", "Protocol", ConsoleColor.DarkBlue, ConsoleColor.Blue)},
      {typeof(ReturnStatusToken), ("ReturnStatusToken", "Protocol", ConsoleColor.DarkGray, ConsoleColor.Gray)},
      {typeof(ReturnValueToken), ("ReturnValueToken", "Protocol", ConsoleColor.DarkGray, ConsoleColor.Gray)},
      {typeof(RowToken), ("RowToken", "RowData", ConsoleColor.DarkGreen, ConsoleColor.Green)},
      {typeof(SqlCollationEnvChangeToken), ("SqlCollationEnvChangeToken", "Protocol", ConsoleColor.DarkBlue, ConsoleColor.Blue)},
      {typeof(String), ("String", "Text", ConsoleColor.DarkGreen, ConsoleColor.Green)},
      {typeof(TabNameToken), ("TabNameToken", "Protocol", ConsoleColor.DarkGray, ConsoleColor.Gray)},
      {typeof(TaskCanceledException), ("TaskCanceledException", "Error", ConsoleColor.DarkRed, ConsoleColor.Red)},
      {typeof(ValidationException), ("ValidationException", "Error", ConsoleColor.DarkRed, ConsoleColor.Red)},
      {typeof(TransactionManagerAddressEnvChangeToken), ("TransactionManagerAddressEnvChangeToken", "Protocol", ConsoleColor.DarkGray, ConsoleColor.Gray)},
    };

  /// <summary>
  /// Prefix written before the console line. A null value, or a type not listed, writes no prefix,
  /// so only environment changes, errors and info tokens get one.
  /// </summary>
  private static readonly Dictionary<Type, string> TokenTypeToTraceLabels =
    new()
    {
      {typeof(ColMetadataToken), null}, // Too many and too much info to write this.
      {typeof(DoneToken), null}, // Not too informative.
      {typeof(EnvChangeToken), "Environment change:"},
      {typeof(ErrorToken), "Error:"},
      {typeof(InfoToken), "Informational:"},
      {typeof(LoginAckToken), null}, // Not much informative value.
      {typeof(RowToken), null}, // Too many and too much info to write this.
    };

  /// <summary>
  /// Configuration to let a message category pass to console as trace message. Default all active.
  /// </summary>
  public static Dictionary<string, bool> CategoryNameConsoleLogSettings =
    new()
    {  
      { "Error", true },
      { "Protocol", true },
      { "RowData", true },
      { "RowMetadata", true },
      { "Text", true },
      { "Wire", true },
    };

  /// <summary>
  /// Configuration to let a TDS packet type pass to console as trace message. Default all active.
  /// </summary>
  public static Dictionary<PacketType, bool> PacketTypeConsoleLogSettings =
    new()
    {
      {PacketType.Attention, true},
      {PacketType.BulkLoad, true},
      {PacketType.FederatedAuthenticationToken, true},
      {PacketType.Login7, true},
      {PacketType.PreLogin, true},
      {PacketType.Rpc, true},
      {PacketType.Sql, true},
      {PacketType.SecurityToken, true},    
      {PacketType.TabularResult, true},
      {PacketType.TransactionManager, true},    
      {PacketType.UnknownPacketMessage, true}
    };
  
  /// <summary>
  /// Configuration to let a message category pass to trace log as trace message. Default all active.
  /// </summary>
  public static Dictionary<string, bool> CategoryNameTraceLogSettings =
    new()
    {  
      { "Error", true },
      { "Protocol", true },
      { "RowData", true },
      { "RowMetadata", true },
      { "Text", true },
      { "Wire", true },
    };

  /// <summary>
  /// Configuration to let a TDS packet type pass to trace log as trace message. Default all active.
  /// </summary>
  public static Dictionary<PacketType, bool> PacketTypeTraceLogSettings =
    new()
    {
      {PacketType.Attention, true},
      {PacketType.BulkLoad, true},
      {PacketType.FederatedAuthenticationToken, true},
      {PacketType.Login7, true},
      {PacketType.PreLogin, true},
      {PacketType.Rpc, true},
      {PacketType.Sql, true},
      {PacketType.SecurityToken, true},    
      {PacketType.TabularResult, true},
      {PacketType.TransactionManager, true},    
      {PacketType.UnknownPacketMessage, true}
    };

  /// <summary>
  /// Single-slot gate so a label prefix and its trace line reach the console together, without
  /// lines from other calls in between. SemaphoreSlim is not reentrant, so nothing called while it
  /// is held may wait on it again.
  /// </summary>
  private static readonly SemaphoreSlim ConsoleWriterIoSemaphore = new(1, 1);
  
  /// <summary>
  /// Writes without a line break. When a color is given, it applies only for this write and is then
  /// restored.
  /// </summary>
  public static void Write(
    GlobalState     owner,
    ExecutionOptions executionOptions,
    string          txt,
    string          messageCode,
    ConsoleColor?   consoleColor = null)
  {
    if (consoleColor == null)
    {
      Console.Write(txt);
    }
    else
    {
      using (new DraritixConsoleColorChanger(consoleColor.Value))
      {
        Console.Write(txt);
      }
    }
  }

  /// <summary>
  /// Same as Write but ends the line. It does not take the semaphore, which is why WriteLineAsync
  /// can call it while holding it.
  /// </summary>
  public static void WriteLine(
    GlobalState     owner,
    ExecutionOptions executionOptions,
    string          txt,
    string          messageCode,
    ConsoleColor?   consoleColor = null)
  {
    if (consoleColor == null)
    {
      Console.WriteLine(txt);
    }
    else
    {
      using (new DraritixConsoleColorChanger(consoleColor.Value))
      {
        Console.WriteLine(txt);
      }
    }
  }

  /// <summary>
  /// Plain text carries only the connection id. The message, packet and row ids stay null, so the
  /// console line shows none of them.
  /// </summary>
  public static async Task WriteLine(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    MessageDirection direction,
    string            txt,
    string            messageCode,
    Guid              connectionId,
    ConsoleColor?     consoleColor = null)
  {
    await WriteLineAsync(
      owner,
      executionOptions,
      new DraritixTdsTraceContext(
        direction,
        messageCode,
        connectionId,
        null,
        null,
        null,
        txt
      ),
      consoleColor)
      .ConfigureAwait(false);
  }

  public static async Task WriteLine(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    MessageDirection direction,
    Exception        exception,
    string           messageCode,
    Guid             connectionId,
    ConsoleColor?    consoleColor = null)
  {
    await WriteLineAsync(
        owner,
        executionOptions,
        new DraritixTdsTraceContext(direction,
          messageCode,
          connectionId,
          null,
          null,
          null,
          exception
        ), consoleColor)
      .ConfigureAwait(false);
  }

  /// <summary>
  /// Only token traces carry a row id, which lets row tokens be numbered within a result.
  /// </summary>
  public static async Task WriteLine(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    MessageDirection direction,
    Token            token,
    string           messageCode,
    Guid             connectionId,
    long?            rowId   = default,
    ConsoleColor?    consoleColor = null)
  {
    await WriteLineAsync(
        owner,
        executionOptions,
        new DraritixTdsTraceContext(
          direction,
          messageCode,
          connectionId,
          null,
          null,
          rowId,
          token
      ), consoleColor)
      .ConfigureAwait(false);
  }

  /// <summary>
  /// Message id comes from the message itself. Because the contents are a Message, the filters use
  /// its packet type instead of a category.
  /// </summary>
  public static async Task WriteLine(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    MessageDirection direction,
    Message          message,
    string           messageCode,
    Guid             connectionId,
    ConsoleColor?    consoleColor = null)
  {
    await WriteLineAsync(
        owner,
        executionOptions,
        new DraritixTdsTraceContext(
          direction,
          messageCode,
          connectionId,
          message.MessageId,
          null,
          null,
          message
        ), consoleColor)
      .ConfigureAwait(false);
  }
  
  /// <summary>
  /// A packet as the server's dispatcher receives it; as for a message, the message id is taken
  /// from it and packet and row ids stay null.
  /// </summary>
  public static async Task WriteLine(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    MessageDirection direction,
    Packet           packet,
    string           messageCode,
    Guid             connectionId,
    ConsoleColor?    consoleColor = null)
  {
    await WriteLineAsync(
        owner,
        executionOptions,
        new DraritixTdsTraceContext(
          direction,
          messageCode,
          connectionId,
          packet.MessageId,
          null,
          null,
          packet
        ), consoleColor)
      .ConfigureAwait(false);
  }

  /// <summary>
  /// Raw buffers are the only contents for which the caller supplies both the message id and the
  /// packet id.
  /// </summary>
  public static async Task WriteLine(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    MessageDirection direction,
    ByteBuffer       byteBuffer,
    string           messageCode,
    Guid             connectionId,
    long             messageId,
    long             packetId,
    ConsoleColor?    consoleColor = null)
  {
    await WriteLineAsync(
        owner,
        executionOptions,
        new DraritixTdsTraceContext(
          direction,
          messageCode,
          connectionId,
          messageId,
          packetId,
          null,
          byteBuffer
        ), consoleColor)
      .ConfigureAwait(false);
  }

  /// <summary>
  /// Resolves the name, category and color, then checks the console filter and writes there, then
  /// checks the trace-log filter and writes there. The two filters are independent, so an event can
  /// go to either, both or neither. The whole body runs under the semaphore, and the finally block
  /// releases it even when a write throws.
  /// </summary>
  private static async Task WriteLineAsync(
    GlobalState               owner,
    ExecutionOptions          executionOptions,
    DraritixTdsTraceContext  tdsTraceContext,
    ConsoleColor?             consoleColor = null)
  {
    // Waits asynchronously, so a busy console does not block a thread pool thread.
    await ConsoleWriterIoSemaphore.WaitAsync().ConfigureAwait(false);
    
    try
    {
      string specializationShortName;
      string categoryName;

      var contentsType = tdsTraceContext.ContentsType;

      if (contentsType != null && TdsTraceContextToNameAndColor.TryGetValue(contentsType, out var nameAndColor))
      {
        specializationShortName = nameAndColor.Item1;
        categoryName            = nameAndColor.Item2;

        // A color passed by the caller wins. Otherwise sending picks the brighter Item4, for
        // example Red instead of DarkRed for an ErrorToken.
        consoleColor ??= tdsTraceContext.Direction == MessageDirection.Sending
          ? nameAndColor.Item4
          : nameAndColor.Item3;
      }
      else
      {
        // Falls back to the short type name or "undeftype" when the type is null. The category
        // "unknown" is not a key in any settings dictionary, so such events pass both filters by
        // default.
        var contentsTypeFullName = contentsType?.Name ?? "undeftype";
        specializationShortName = contentsTypeFullName;
        categoryName            = "unknown";

        // For debugging.

        var errorMessage = $"Unsupported trace token type '{contentsType?.FullName ?? "undeftype"}'";

        // Reports the unmapped type on the console in red. The line that follows is the event
        // itself.
        WriteLine(owner,
          executionOptions,
          errorMessage + ":",
          "itgentte038",
          ConsoleColor.Red);

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          errorMessage,
          "itgentte015",
          LoggingLevel.Warning,
          null,
          null,
          null,
          null,
          LoggingTags.UniversalSqlServerTags
        );

        // Here the caller's color is always overwritten: exceptions get DarkRed and everything
        // else gets Yellow.
        if (tdsTraceContext.Contents is Exception)
        {
          consoleColor = ConsoleColor.DarkRed;
        }
        else
        {
          consoleColor = ConsoleColor.Yellow;
        }
      }

      bool inConsoleLogCategory;

      // Message contents are filtered by packet type; all other contents are filtered by category.
      // A key missing from the settings counts as enabled.
      if (tdsTraceContext.Contents is Message message)
      {
        if (!PacketTypeConsoleLogSettings.TryGetValue(message.PacketType, out inConsoleLogCategory))
          inConsoleLogCategory = true;
      }
      else
      {
        if (!CategoryNameConsoleLogSettings.TryGetValue(categoryName, out inConsoleLogCategory))
          inConsoleLogCategory = true;
      }

      if (inConsoleLogCategory)
      {
        // This is costly. Check to write.

        if (TdsTraceAsNdJson)
        {
          // Building JSON costs more than a text line, which is why this runs only after the
          // filter check.
          var txt = tdsTraceContext.ToJson(owner, executionOptions);

          WriteLine(
            owner,
            executionOptions,
            txt,
            tdsTraceContext.MessageCode);

          // Clearing the short name leaves that slot empty in the trace-log line below, for
          // example "… Protocol  itgen… Sending.".
          specializationShortName = null;
        }
        else
        {
          // Write the specialization and its name and color at once while holding
          // the semaphore to prevent interleaving results on console.
          
          if (tdsTraceContext.Contents != null
           && contentsType         != null
           && TokenTypeToTraceLabels.TryGetValue(contentsType, out var tokenTypeTraceLabel)
           && !string.IsNullOrEmpty(tokenTypeTraceLabel))
          {
            Write(owner, executionOptions, tokenTypeTraceLabel, "itgentte039", consoleColor);
          }

          var traceLine = new StringBuilder(512);
          
          // The timestamp is 17 digits, from year down to milliseconds, with no separators, so
          // text lines sort by time.
          traceLine.Append(tdsTraceContext.OccurredUtc.ToString("yyyyMMddHHmmssfff"));
          traceLine.Append(" ");
          traceLine.Append(tdsTraceContext.DirectionTxt);
          traceLine.Append(" ");
          traceLine.Append($"connection #{tdsTraceContext.ConnectionId}");
          
          if (tdsTraceContext.MessageId.HasValue)
          {
            // N0 adds group separators from the current culture, for example message 12345 shows
            // as "12,345" under en-US.
            traceLine.Append($", message #{tdsTraceContext.MessageId:N0}");
          }
          
          if (tdsTraceContext.PacketId.HasValue)
          {
            traceLine.Append($", packet #{tdsTraceContext.PacketId:N0}");
          }
          
          if (tdsTraceContext.RowId.HasValue)
          {
            traceLine.Append($", row #{tdsTraceContext.RowId:N0}");
          }

          // Always true at this point, because categoryName comes either from the map or from the
          // "unknown" fallback.
          if (!string.IsNullOrEmpty(categoryName))
          {
            traceLine.Append($", category {categoryName}");
          }

          traceLine.Append(": ");
          traceLine.Append(tdsTraceContext.MessageCode);
          traceLine.Append(" ");

          // Null contents give a null string. The length comparison below is then false, and
          // Append adds nothing.
          var tdsTraceContextContentsString = tdsTraceContext.Contents?.ToString();

          // An unset static int is 0, so unless the limit is configured, any non-empty contents
          // are passed to CutOutWithEllipsis.
          var maxTextLength = MaxTdsTraceContentsLength;
          
          if (tdsTraceContextContentsString?.Length > maxTextLength)
          {
            tdsTraceContextContentsString = tdsTraceContextContentsString.CutOutWithEllipsis(maxTextLength);
          }

          traceLine.Append(tdsTraceContextContentsString);
          
          WriteLine(
            owner,
            executionOptions,
            traceLine.ToString(),
            tdsTraceContext.MessageCode,
            consoleColor
            );
        }
      }

      // Decided independently of the console result, using the trace-log copies of the settings.
      bool inTraceLogCategory;

      if (tdsTraceContext.Contents is Message messageForTracingLog)
      {
        if (!PacketTypeTraceLogSettings.TryGetValue(messageForTracingLog.PacketType, out inTraceLogCategory))
          inTraceLogCategory = true;
      }
      else
      {
        if (!CategoryNameTraceLogSettings.TryGetValue(categoryName, out inTraceLogCategory))
          inTraceLogCategory = true;
      }

      if (inTraceLogCategory)
      {
        // Null ids print as empty text between the dots. For example, message 3 with no packet and
        // row 7 gives "<connection>.3..7".
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"TDS trace: {tdsTraceContext.ConnectionId}.{tdsTraceContext.MessageId}.{tdsTraceContext.PacketId}.{tdsTraceContext.RowId}: {categoryName} {specializationShortName} {tdsTraceContext.MessageCode} {tdsTraceContext.Direction}.",
          "itgentte016",
          LoggingLevel.Debug,
          null,
          null,
          null,
          null,
          LoggingTags.UniversalSqlServerTags
        );
      }
    }
    finally
    {
      ConsoleWriterIoSemaphore.Release();
    }
  }

  /// <summary>
  /// Writes an empty console line in the default color, with no trace context and no semaphore.
  /// </summary>
  public static void WriteLine(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           messageCode)
  {
    WriteLine(
      owner,
      executionOptions,
      string.Empty,
      messageCode,
      null);
  }
}
