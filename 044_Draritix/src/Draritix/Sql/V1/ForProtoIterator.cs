/*
 * Encodes each passed row as protocol buffers bytes. Render walks the rows and their columns, and
 * WriteField picks a wire format from each value's runtime type. WriteTag, WriteBytes and
 * WriteVarint then write the key, the length prefix and the varints. A timestamp is built in its
 * own stream and embedded as a length-delimited field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Settings of FOR PROTO.
/// </summary>
internal sealed class ForProtoOptions : ForClauseSettings
{
}

/// <summary>
/// Renders each row of a select with FOR PROTO as a protocol buffers message: the column at
/// position n is field n + 1. Integers and booleans are varints, floating point numbers fixed 32
/// or 64 bits, moments a timestamp message (seconds and nanoseconds since 1970 UTC), text, binary
/// data and other values length-delimited; null values are left out.
/// </summary>
internal class ForProtoIterator : ForClauseIterator
{
  /// <summary>
  /// When null, the plan parameters fall back to the alias of Source.
  /// </summary>
  private readonly SelectStatementTree.SelectExpression.DataSource? primaryDataSource;

  protected override string GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
    => "For proto";

  /// <summary>
  /// The message is named after the source of the rows.
  /// </summary>
  protected override string GetPlanParameters(GlobalState owner, ExecutionOptions executionOptions)
    => primaryDataSource?.ActualAlias ?? Source.Alias;

  /// <summary>
  /// One message per row.
  /// </summary>
  protected override long? RowsPerDocument => 1;

  public ForProtoIterator(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    FirehoseResultSet sourceFirehoseResultSet,
    ForProtoOptions options,
    SelectStatementTree.SelectExpression.DataSource? primaryDataSource)
    : base(owner, executionOptions, manager, sourceFirehoseResultSet, "proto", typeof(byte[]))
  {
    this.primaryDataSource = primaryDataSource;
  }

  protected override object Render(GlobalState owner, ExecutionOptions executionOptions, IReadOnlyList<ISparseArray> rows)
  {
    using var message = new MemoryStream();

    foreach (ISparseArray row in rows)
    {
      for (int i = 0; i < Source.FieldCount; i++)
      {
        // Field numbers start at 1 because protocol buffers does not allow field number 0.
        WriteField(owner, executionOptions, message, i + 1, row[i]);
      }
    }

    // All rows in the list are written into one stream, so several rows would end up as one
    // concatenated message.
    return message.ToArray();
  }

  private static void WriteField(GlobalState owner, ExecutionOptions executionOptions, Stream message, int fieldNumber, object value)
  {
    switch (value)
    {
      case null:
      case DBNull:
        return;
      case bool boolean:
        WriteTag(message, fieldNumber, 0);
        WriteVarint(message, boolean ? 1UL : 0UL);
        return;
      case sbyte or short or int or long:
        WriteTag(message, fieldNumber, 0);
        // Negative values are encoded as two's complement without zigzag, so -1 becomes 2^64-1 and
        // takes ten bytes.
        WriteVarint(message, unchecked((ulong)Convert.ToInt64(value, CultureInfo.InvariantCulture)));
        return;
      case byte or ushort or uint or ulong:
        WriteTag(message, fieldNumber, 0);
        WriteVarint(message, Convert.ToUInt64(value, CultureInfo.InvariantCulture));
        return;
      case float single:
        WriteTag(message, fieldNumber, 5);
        message.Write(BitConverter.GetBytes(single));
        return;
      case double number:
        WriteTag(message, fieldNumber, 1);
        message.Write(BitConverter.GetBytes(number));
        return;
      case DateTime or DateTimeOffset:
        // A DateTime of unspecified kind is read as UTC, while a local one is placed at its local
        // offset.
        DateTimeOffset moment = value is DateTime dateTime
          ? new DateTimeOffset(dateTime.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(dateTime, DateTimeKind.Utc) : dateTime)
          : (DateTimeOffset)value;
        long ticks = moment.UtcTicks - DateTimeOffset.UnixEpoch.UtcTicks;
        // DivRem truncates toward zero, so a moment before 1970 gets a negative remainder that is
        // corrected below.
        long seconds = Math.DivRem(ticks, TimeSpan.TicksPerSecond, out long remainder);

        // For example, ticks -5 first gives seconds 0 and remainder -5, which becomes seconds -1
        // and remainder 9,999,995.
        if (remainder < 0)
        {
          seconds--;
          remainder += TimeSpan.TicksPerSecond;
        }

        using (var timestamp = new MemoryStream())
        {
          WriteField(owner, executionOptions, timestamp, 1, seconds);
          // A tick is 100 ns, so this gives nanoseconds of at most 999,999,900, which fits an int.
          // A zero value is still written, because only null values are skipped.
          WriteField(owner, executionOptions, timestamp, 2, (int)(remainder * 100));
          WriteBytes(message, fieldNumber, timestamp.ToArray());
        }

        return;
      case byte[] bytes:
        WriteBytes(message, fieldNumber, bytes);
        return;
      case string text:
        WriteBytes(message, fieldNumber, Encoding.UTF8.GetBytes(text));
        return;
      default:
        // Any other type, such as decimal, is written as its UTF-8 text, and a null conversion
        // becomes an empty string.
        WriteBytes(message, fieldNumber, Encoding.UTF8.GetBytes(DataBasicUtility.ConvertToString(owner, executionOptions, value) ?? string.Empty));
        return;
    }
  }

  private static void WriteTag(Stream message, int fieldNumber, int wireType)
    => WriteVarint(message, ((ulong)fieldNumber << 3) | (uint)wireType);

  private static void WriteBytes(Stream message, int fieldNumber, byte[] bytes)
  {
    WriteTag(message, fieldNumber, 2);
    // The length prefix counts bytes, not characters.
    WriteVarint(message, (ulong)bytes.Length);
    message.Write(bytes);
  }

  private static void WriteVarint(Stream message, ulong value)
  {
    // Each byte carries seven bits, low bits first, with 0x80 marking that more bytes follow; for
    // example, 300 is written as 0xAC 0x02.
    while (value >= 0x80)
    {
      message.WriteByte((byte)(value | 0x80));
      value >>= 7;
    }

    message.WriteByte((byte)value);
  }
}
