using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data;

namespace App.Explain;

/// <summary>
/// Keeps the first and last rows of a query result as text, so that row counts, byte sizes and the result fingerprint
/// can be computed in one pass while rows arrive from the provider.
/// </summary>
internal sealed class ResultSetBuffer
{
  private readonly GlobalState owner;
  private readonly ExecutionOptions executionOptions;
  private readonly long maxRows;
  private readonly long maxBytes;
  private readonly int maxCellWidth;
  private readonly long stopReadAfterRows;
  private readonly bool keepRowArrays;
  private readonly ToggleState format;

  private List<string?[]>? headRows = [];
  private long headBytes;

  private ulong rowFingerprint;

  private readonly IList<DatabaseColumn> columns;

  public IList<DatabaseColumn> Columns => columns;

  private List<string?[]> completeResult = [];
  public List<string?[]> HeadRows
  {
    get => completeResult;
    private set => completeResult = value;
  }

  private readonly Queue<string?[]> lastRows = new();

  public Queue<string?[]> TailRows => lastRows;

  /// <summary>
  /// Raw rows as the provider returned them. Only kept when requested.
  /// </summary>
  private List<ISparseArray>? sparseArrays;
  public List<ISparseArray>? SparseArrays
  {
    get => sparseArrays;
    private set => sparseArrays = value;
  }

  /// <summary>
  /// The number of rows read from the result set.
  /// </summary>
  private long resultRowCount;
  public long RowCount
  {
    get => resultRowCount;
    private set => resultRowCount = value;
  }

  /// <summary>
  /// If not every row of the result is kept. <see cref="RowCount"/> still holds the total.
  /// </summary>
  private bool rowsWereLeftOut;
  public bool IsTruncated
  {
    get => rowsWereLeftOut;
    private set => rowsWereLeftOut = value;
  }

  /// <summary>
  /// If the result was cut off by the byte limit instead of the row limit.
  /// </summary>
  private bool stopReadBecauseBytes;
  public bool IsRowLimited
  {
    get => stopReadBecauseBytes;
    private set => stopReadBecauseBytes = value;
  }

  /// <summary>
  /// If reading stopped before the end of the result.
  /// </summary>
  private bool stopReadScript;
  public bool IsReadStopped
  {
    get => stopReadScript;
    private set => stopReadScript = value;
  }

  /// <summary>
  /// Fingerprint of all read rows, as 16 hexadecimal digits.
  /// </summary>
  public string HashHex => rowFingerprint.ToString("x16", CultureInfo.InvariantCulture);

  /// <summary>
  /// The number of rows between the first and the last kept rows.
  /// </summary>
  public long OmittedRowCount => RowCount - HeadRows.Count - TailRows.Count;

  /// <summary>
  /// The options that lift the limits which cut off the result.
  /// </summary>
  public string OptionsString
  {
    get
    {
      // A limit of 0 means no limit, so it can never count as exceeded.
      bool exceededMaxRows = maxRows > 0 && RowCount > maxRows;
      bool exceededMaxBytes = IsRowLimited || (maxBytes > 0 && IsReadStopped);

      var options = new List<string>();

      // The row option is also offered when no byte limit was hit, so the text always names at
      // least one option.
      if (exceededMaxRows || !exceededMaxBytes)
        options.Add(string.Concat("/", ResultTableSettings.MaxRowsOption, ":0"));

      if (exceededMaxBytes)
        options.Add(string.Concat("/", ResultTableSettings.MaxBytesOption, ":0"));

      return string.Join(" ", options);
    }
  }

  public ResultSetBuffer(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IList<DatabaseColumn> columns,
    ToggleState format,
    long maxRows,
    long maxBytes,
    int maxCellWidth,
    long stopReadAfterRows,
    bool keepRowArrays)
  {
    this.owner = owner;
    this.executionOptions = executionOptions;
    this.columns = columns;
    this.format = format;
    this.maxRows = maxRows;
    this.maxBytes = maxBytes;
    this.maxCellWidth = maxCellWidth;
    this.stopReadAfterRows = stopReadAfterRows;
    this.keepRowArrays = keepRowArrays;
  }

  /// <summary>
  /// Reads rows one by one, so that the complete result never has to be gathered with ToArray().
  /// </summary>
  public void AddRows(IEnumerable<ISparseArray> rowsEnumeration)
  {
    // Raw rows are kept only on request, because they hold the whole result in memory.
    if (keepRowArrays)
      SparseArrays = new List<ISparseArray>();

    long rowsSinceResultWasCut = 0;

    foreach (ISparseArray sparseArray in rowsEnumeration)
    {
      SparseArrays?.Add(sparseArray);

      var resultRowAsString = SparseArrayToStringArray(sparseArray);

      RowCount++;

      // The fingerprint is a sum that may wrap; since addition does not depend on order, the same
      // rows in any order give the same value.
      unchecked
      {
        rowFingerprint += HashRow(resultRowAsString);
      }

      if (headRows != null)
      {
        headRows.Add(resultRowAsString);
        headBytes += RowBytes(resultRowAsString);

        bool exceededMaxRows = maxRows > 0 && headRows.Count > maxRows;
        // The byte limit only cuts once more than 40 rows are kept, so a few wide rows are still
        // shown whole.
        bool exceededMaxBytes = maxBytes > 0 && headBytes > maxBytes && headRows.Count > 40;

        if (exceededMaxRows || exceededMaxBytes)
        {
          IsTruncated = true;

          // When both limits are exceeded at once, the row limit counts as the cause.
          IsRowLimited = !exceededMaxRows;

          int headCount = HeadCount();

          HeadRows = headRows.GetRange(0, headCount);

          // The tail starts no earlier than the end of the head, so no row is kept twice. With
          // maxRows 40, 41 rows arrive: head is rows 0-19, tail rows 21-40.
          foreach (string?[] row in headRows.Skip(Math.Max(headCount, headRows.Count - headCount)))
            TailRows.Enqueue(row);

          // A null head list marks the result as cut; from here on rows only go to the tail queue.
          headRows = null;
        }

        continue;
      }

      TailRows.Enqueue(resultRowAsString);

      // The tail keeps as many rows as the head, always the most recent ones.
      if (TailRows.Count > HeadCount())
        TailRows.Dequeue();

      rowsSinceResultWasCut++;

      // stopReadAfterRows counts only rows after the cut, so the head is never affected; 0 reads
      // to the end.
      if (stopReadAfterRows > 0 && rowsSinceResultWasCut >= stopReadAfterRows)
      {
        IsReadStopped = true;

        // The kept tail would not be the real end of the result, so it is dropped together with
        // the raw rows.
        TailRows.Clear();
        SparseArrays = null;

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Stopped reading the result set after {RowCount:N0} rows, {rowsSinceResultWasCut:N0} past the limit.",
          "itgendhb322");
        break;
      }
    }

    // A result that never reached a limit keeps every row as its head.
    if (headRows != null)
    {
      HeadRows = headRows;
      headRows = null;
    }
  }

  /// <summary>
  /// The number of rows worth keeping individually for a result that was cut off.
  /// </summary>
  private int HeadCount()
  {
    if (maxRows <= 0)
      return 20;

    // Half the row limit, between 1 and 20: maxRows 40 gives 20, maxRows 7 gives 3, maxRows 1
    // gives 1.
    return (int)Math.Max(1, Math.Min(20, maxRows / 2));
  }

  /// <summary>
  /// Converts a row to the text values used for counting, shortening and display.
  /// </summary>
  private string?[] SparseArrayToStringArray(ISparseArray sparseArray)
  {
    var valuesAsString = new string?[Columns.Count];

    for (int index = 0; index < valuesAsString.Length; index++)
    {
      object? value = sparseArray[index];

      string? valueAsString;

      // DBNull and null both become null, which counts as "NULL" in sizes and hashes apart from
      // the text "NULL".
      if (value is null || value is DBNull)
        valueAsString = null;
      else if (value is byte[])
        valueAsString = "[BLOB]";
      else if (value is byte)
        valueAsString = "[BYTE]";
      else
        valueAsString = DataBasicUtility.ConvertToString(owner, executionOptions, value);

      valuesAsString[index] = valueAsString is null ? null : TableFormatter.EscapeAndTruncate(valueAsString, maxCellWidth, format);
    }

    return valuesAsString;
  }

  /// <summary>
  /// The approximate number of bytes a row takes in the output.
  /// </summary>
  private long RowBytes(string?[] values)
  {
    // Two bytes for the row frame and three per cell for separators and padding. A row of "ab" and
    // null takes 2 + (3+2) + (3+4) = 14.
    long bytes = 2;

    foreach (string? value in values)
      bytes += 3 + (value is null ? "NULL".Length : Encoding.UTF8.GetByteCount(value));

    return bytes;
  }

  /// <summary>
  /// Hashes a row, so that the sum over all rows does not depend on their order.
  /// </summary>
  private static ulong HashRow(string?[] values)
  {
    unchecked
    {
      // FNV-1a 64-bit offset basis and prime; the 0 or 1 marker keeps null apart from an empty
      // string.
      ulong hash = 0xcbf29ce484222325;

      foreach (string? value in values)
      {
        if (value is null)
          hash = (hash ^ 0UL) * 0x100000001B3;
        else
        {
          hash = (hash ^ 1UL) * 0x100000001B3;

          foreach (char character in value)
            hash = (hash ^ character) * 0x100000001B3;
        }

        // A fixed separator after each cell keeps ["ab",""] and ["a","b"] from hashing the same.
        hash = (hash ^ 31UL) * 0x100000001B3;
      }

      // A final mixing step spreads the bits, so summed row hashes do not cancel in simple
      // patterns.
      hash = (hash ^ (hash >> 30)) * 13787848793156543929UL;
      hash = (hash ^ (hash >> 27)) * 10723151780598845931UL;

      return hash ^ (hash >> 31);
    }
  }
}
