using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Message from database which can be retrieved afterwards during execution of something against said database.
/// </summary>
public class DatabaseMessage
{
  /// <summary>
  /// When this one is added.
  /// </summary>
  public DateTime RegistrationUtc { get; private set; } = DateTime.UtcNow;

  /// <summary>
  /// Unique identifier of the message.
  /// </summary>
  public Guid Uid { get; } = Uuid7Utility.CreateNew();

  /// <summary>
  /// Type of message.
  /// </summary>
  public DatabaseMessageType DatabaseMessageType { get; private set; }

  /// <summary>
  /// Name of the source of this message.
  /// </summary>
  public string? SourceName { get; private set; }

  /// <summary>
  /// Name of the channel of this message, analogous to the IP port in http messages.
  /// </summary>
  public string? ChannelName { get; private set; }

  /// <summary>
  /// Message contents.
  /// </summary>
  public string? Payload { get; private set; }

  /// <summary>
  /// Both owner and executionOptions are accepted but never read here; only the four message fields
  /// are kept, and RegistrationUtc and Uid come from their initialisers.
  /// </summary>
  [ExcludeFromCodeCoverage]
  public DatabaseMessage(GlobalState                                owner, ExecutionOptions executionOptions,
                         DatabaseMessageType databaseMessageType, string?        sourceName, string? channelName,
                         string?             payload)

  {
    DatabaseMessageType = databaseMessageType;
    SourceName          = sourceName;
    ChannelName         = channelName;
    Payload             = payload;
  }

  [ExcludeFromCodeCoverage]
  public DatabaseMessage(GlobalState owner, ExecutionOptions executionOptions)

    : this(owner, executionOptions, DatabaseMessageType.Print, null, null, null)
  {
  }

  /// <inheritdoc />
  [ExcludeFromCodeCoverage]
  public override string ToString()
  {
    // Output is "Source#Channel: Payload", with absent parts dropped; e.g. only ChannelName "c"
    // and Payload "p" gives "#c: p".
    StringBuilder sb = new StringBuilder(128);

    if (!string.IsNullOrEmpty(SourceName))
    {
      sb.Append(SourceName);
    }

    if (!string.IsNullOrEmpty(ChannelName))
    {
      sb.Append('#');
      sb.Append(ChannelName);
    }

    // The separator is only written when a source or channel came first, so a bare payload prints
    // without a leading colon.
    if (sb.Length != 0)
    {
      sb.Append(": ");
    }

    // Appending a null Payload adds nothing, so a message with no parts gives an empty string.
    sb.Append(Payload);

    return sb.ToString();
  }

  /// <summary>
  /// Creates a copy in the new context.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <returns></returns>
  [ExcludeFromCodeCoverage]
  internal DatabaseMessage CopyInto(GlobalState owner, ExecutionOptions executionOptions)
  {
    // RegistrationUtc is carried over so the copy keeps the original moment; Uid is not copied, so
    // the copy gets its own identifier.
    return new DatabaseMessage(owner, executionOptions)
    {
      RegistrationUtc    = RegistrationUtc,
      DatabaseMessageType= DatabaseMessageType,
      Payload            = Payload,
      SourceName         = SourceName,
      ChannelName        = ChannelName
    };
  }
}
