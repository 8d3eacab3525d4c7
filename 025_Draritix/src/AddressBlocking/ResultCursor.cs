using Draritix.Basics;
using Draritix.Data;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace AddressBlocking;

/// <summary>
///   Cursor run-time support.
///
///   <strong>
///     This class should not be called by clients, cf.
///     CA1724:TypeNamesShouldNotMatchNamespaces.
///   </strong>
/// </summary>
internal class ResultCursor
{
  /// <summary>
  ///   The validated yielded result set to iterate over.
  /// </summary>
  private IEnumerable<ISparseArray> items;

  /// <summary>
  ///   Enumerator over the rows in the result set.
  /// </summary>
  private IEnumerator<ISparseArray>?
    enumerator;

  /// <summary>
  ///   Cancellation token source for this cursor.
  /// </summary>
  private readonly CancellationTokenSource cancellationTokenSource;

  /// <summary>
  ///   Handle identifier to uniquely identify this instance; typically this is
  ///   a non-decreasing number.
  /// </summary>
  private readonly int handleId;

  /// <summary>
  ///   Cursor identifier to uniquely identify this cursor instance in this
  ///   session; typically this is a non-decreasing number.
  /// </summary>
  private readonly int cursorId;

  /// <summary>
  ///   The result set to iterate over.
  /// </summary>
  private readonly YieldedResultSet resultSet;

  private ISparseArray? current;

  /// <summary>
  ///   1 offset into <see cref="cache" />.
  /// </summary>
  private int cacheOffset;

  /// <summary>
  ///   Cache over the rows in the result set or <c>null</c> if there is no
  ///   caching to provide fetch and seek next functionality.
  /// </summary>
  private List<ISparseArray>?
    cache;

  /// <summary>
  ///   The catalog for the prepared SQL text.
  /// </summary>
  private string catalog = string.Empty;

  /// <summary>
  ///   The schema for the prepared SQL text.
  /// </summary>
  private string schema = string.Empty;

  /// <summary>
  ///   The table names in the prepared SQL text.
  /// </summary>
  private IReadOnlyList<string> tableNames = Array.Empty<string>();

  /// <summary>
  ///   The current zero offset.
  /// </summary>
  private int rowIndex = -1;

  /// <summary>
  ///   The prepared SQL text to run and cache.
  /// </summary>
  private readonly string sqlStatement;

  private readonly
    TableValuedParameters parameters;

  private readonly int fetchSize;

  /// <summary>
  ///   Colum metadata token.
  /// </summary>
  private readonly
    ColMetadataToken colMetadata;

  private readonly bool allColumnsMatch;

  /// <summary>
  ///   Column ordinal map exposed to client versus provider.
  /// </summary>
  private readonly Dictionary<int, int> columnMap;

  private readonly bool schemaMatched;

  /// <param name="handleId">Identifier of the cursor handle.</param>
  /// <param name="cursorId">Identifier of the cursor.</param>
  public ResultCursor(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    int handleId,
    int cursorId,
    YieldedResultSet resultSet,
    string sqlStatement,
    TableValuedParameters parameters,
    int fetchSize,
    ColMetadataToken colMetadata,
    bool allColumnsMatch,
    Dictionary<int, int> columnMap,
    bool schemaMatched
    )
  {
    this.handleId = handleId;
    this.cursorId = cursorId;
    this.resultSet = resultSet;
    this.sqlStatement = sqlStatement;
    this.parameters = parameters;
    this.fetchSize = fetchSize;
    this.colMetadata = colMetadata;
    this.allColumnsMatch = allColumnsMatch;
    this.columnMap = columnMap;
    this.schemaMatched = schemaMatched;

    cancellationTokenSource = new CancellationTokenSource();

    // The rows are produced lazily; the shared token lets Close cancel the producer even while it
    // is still running.
    items = this.ResultSet.SelectManyParallel(
      owner,
      executionOptions,
      sqlExecutionStep,
      false,
      cancellationTokenSource.Token
      );

    enumerator = items.GetEnumerator();

    // A positive fetch size turns on the chunk buffer. With 0 or less the cursor is forward-only,
    // and MoveBack, MoveToEnd and FetchBatch throw.
    if (fetchSize > 0)
        cache = new List<ISparseArray>(fetchSize);
    else
        cache = null;
  }

  /// <summary>
  ///   Identifier of the cursor handle.
  /// </summary>
  public int HandleId
  {
    get { return handleId; }
  }

  /// <summary>
  ///   Identifier of the cursor.
  /// </summary>
  public int CursorId
  {
    get { return cursorId; }
  }

  /// <summary>
  ///   The result set to iterate over.
  /// </summary>
  public YieldedResultSet ResultSet
  {
    get { return resultSet; }
  }

  public ISparseArray? Current
  {
    get { return current; }
    private set { current = value; }
  }

  /// <summary>
  ///   Size of the cache.
  /// </summary>
  public int BufferedCount
  {
    // This is the number of rows in the current chunk. It is 0 when buffering is off.
    get { return cache?. Count ?? 0; }
  }

  /// <summary>
  ///   The catalog for the prepared SQL text.
  /// </summary>
  public string CursorName
  {
    get { return catalog; }
    set { catalog = value; }
  }

  /// <summary>
  ///   The schema for the prepared SQL text.
  /// </summary>
  public string CursorDescription
  {
    get { return schema; }
    set { schema = value; }
  }

  /// <summary>
  ///   The table names in the prepared SQL text.
  /// </summary>
  public IReadOnlyList<string> ColumnNames
  {
    get { return tableNames; }
    set { tableNames = value; }
  }

  /// <summary>
  ///   Provides the row at the specified index if <paramref name="index" />
  ///   is at least 1; if <paramref name="index" /> is beyond the cached rows
  ///   or less than 1 <c>null</c> is returned.
  /// </summary>
  /// <param name="index">
  ///   Requested row index to return starting at 1.
  /// </param>
  /// <returns>
  ///   Row at the specified <paramref name="index" /> index.
  /// </returns>
  public ISparseArray? GetRow(int index)
  {
    // The index is 1-based, so index 1 returns cache[0]. A missing cache or an out-of-range index
    // gives null rather than throwing.
    if (cache == null)
        return null;

    if (index < 1)
        return null;

    if (index > cache. Count)
        return null;

    return cache[index - 1];
  }

  /// <summary>
  ///   Restart iteration over the result set.
  /// </summary>
  public void Restart
    (
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep
    )
  {
    // Disposing the old enumerator first frees its pass before a new pass over the same result set
    // starts with the same token.
    enumerator?.Dispose();

    items = ResultSet.SelectManyParallel
      (owner,
       executionOptions,
       sqlExecutionStep,
       false,
       cancellationTokenSource.Token);

    enumerator = items.GetEnumerator();

    // All position state goes back to "before the first row", so the next MoveNext returns row 0
    // again.
    cache = FetchSize > 0 ? new List<ISparseArray>(FetchSize) : null;
    cacheOffset = 0;
    RowIndex = -1;
    Current = null;
  }

  /// <summary>
  ///   Moves cursor forward for <paramref name="count" /> positions.
  /// </summary>
  public int Advance(int count)
  {
    var moved = 0;

    // This stops early at the end of the rows, so the return value can be less than count.
    for (; moved < count && MoveNext(); moved++)
      ;

    return moved;
  }

  /// <summary>
  ///   Number of rows in the result set once the end has been read, -1 before.
  /// </summary>
  public int RowCount { get; private set; } = -1;

  /// <summary>
  ///   Reads forward up to row <paramref name="maxRows" /> and provides the
  ///   number of the last row read; when the result set ends first, that is
  ///   its number of rows.
  /// </summary>
  public int EstimateTotalRowsAvailable(int maxRows)
  {
    var total = RowNumber + Advance(maxRows - RowNumber);

    if (total < maxRows)
        RowCount = total;

    return total;
  }

  /// <summary>
  ///   Moves cursor to the next position.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.MemberNotNullWhen(true, "Current")]
  public bool MoveNext()
  {
    // A local copy keeps the null check and its later use on the same enumerator.
    var itemsEnumerator = enumerator;

    if (itemsEnumerator == null)
      {
      Current = null;

      return false;
      }

    if (cache != null)
      {
      // The buffered chunk is used up, so a new chunk of up to FetchSize rows is read before a row
      // is returned.
      if (cacheOffset >= cache. Count)
        {
        // Load the next chunk of records.

        var localItems = new List<ISparseArray>(FetchSize);

        for (var i = 0; i < FetchSize; i++)
          {
          if (!itemsEnumerator. MoveNext())
            {
            // Sometimes there is not enough rows to fill a full chunk.

            if (localItems. Count > 0)
              {
              // For a short final chunk, the tail of the previous chunk is kept so the buffer
              // stays FetchSize long and MoveBack can still reach earlier rows. Example: FetchSize
              // 10 with 4 new rows gives overlap 6, the buffer holds the last 6 old rows plus the
              // 4 new ones, and the offset is 6, so the next row returned is the first new one.
              var overlap = FetchSize - localItems. Count;

              cache = cache. TakeLast(overlap). Concat(localItems). ToList();
              cacheOffset = overlap;

              break;
              }
            else
              {
              // No further rows were found. The old buffer is left as is, so MoveBack still works
              // after reaching the end.
              Current = null;

              return false;
              }
            }

          localItems. Add(itemsEnumerator. Current);
          }

        cache = localItems;
        cacheOffset = 0;
        }

      if (cacheOffset < cache. Count)
        {
        Current = cache[cacheOffset];
        cacheOffset++;
        // RowIndex starts at -1, so the first row returned has index 0.
        RowIndex++;

        return true;
        }

      Current = null;

      return false;
      }
    else
      {
      // In unbuffered mode each row comes straight from the enumerator and is never kept.
      if (itemsEnumerator. MoveNext())
        {
        Current = itemsEnumerator. Current;
        RowIndex++;

        return true;
        }
      else
        {
        Current = null;

        return false;
        }
      }
  }

  /// <summary>
  ///   Moves cursor back for <paramref name="count" /> positions.
  /// </summary>
  /// <param name="owner">GlobalState.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution steps. Default is empty,;
  ///                                <strong>WARNING:</strong> will never be
  ///                                <c>null</c>.
  /// </param>
  public void MoveBack(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, int count)
  {
    if (cache == null)
        throw new
          DraritixTdsException(
            owner,
            executionOptions,
            "itgentsr217",
            Helpers.Translations.
            GetTranslationOfKey(owner, executionOptions, "fenladex_uss_tsr217_msg")
            );

    if (count <= 0)
        return;

    // Stepping back is only possible inside the buffered chunk. Example: offset 5 and count 3 give
    // offset 2 and RowIndex 3 lower. A count larger than the offset throws.
    if (cacheOffset >= count)
      {
      cacheOffset -= count;
      RowIndex -= count;

      return;
      }

    throw new
      DraritixTdsException(
        owner,
        executionOptions,
        "itgentsr216",
        Helpers.Translations.GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_uss_tsr216_msg")
        );
  }

  /// <param name="owner">GlobalState.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution steps. Default is empty,;
  ///                                <strong>WARNING:</strong> will never be
  ///                                <c>null</c>.
  /// </param>
  public void MoveToEnd(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
  {
    if (cache == null)
        throw new InvalidOperationException();

    // Example: Count 10 and offset 4 give a delta of 6. Setting the offset to Count makes the next
    // MoveNext read a fresh chunk. This only reaches the end of the buffered chunk, not the end of
    // the result.
    var deltaToLast = cache. Count - cacheOffset;
    cacheOffset = cache. Count;
    RowIndex += deltaToLast;
  }

  /// <summary>
  ///   Fetch forward.
  /// </summary>
  /// <param name="owner">GlobalState.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution steps. Default is empty,;
  ///                                <strong>WARNING:</strong> will never be
  ///                                <c>null</c>.
  /// </param>
  public int FetchBatch
    (GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
  {
    // This returns how many rows were read in this call. It is 0 when the rows were already
    // exhausted, and then the cache is unchanged.
    var returned = 0;

    var itemsEnumerator = enumerator;

    if (itemsEnumerator == null)
        throw new InvalidOperationException();

    if (cache == null)
        throw new InvalidOperationException();

    var localItems = new List<ISparseArray>(FetchSize);

    // Sometimes there is not enough rows to fill a full chunk.

    for (var i = 0; i < FetchSize; i++)
      {
      if (itemsEnumerator. MoveNext())
        {
        localItems. Add(itemsEnumerator. Current);
        returned++;
        }
      else
        {
        if (localItems. Count > 0)
          {
          if (cache. Count > 0)
            {
            var overlap = FetchSize - localItems. Count;

            // The previous chunk can hold fewer rows than the overlap, and TakeLast then yields
            // fewer. Min keeps the offset pointing at the first new row.
            cacheOffset = Math.Min(overlap, cache. Count);

            cache = cache. TakeLast(overlap). Concat(localItems). ToList();
            }
          else
            {
            // When there is no earlier chunk to keep, the short final chunk becomes the whole
            // buffer.
            cacheOffset = 0;
            cache = localItems;
            }
          }

        return returned;
        }
      }

    // Full array provided; no last record detected yet.

    cache = localItems;
    cacheOffset = 0;

    return returned;
  }

  /// <summary>
  ///   Iteration over the result set completed?
  /// </summary>
  public bool IsClosed
  {
    get { return enumerator == null; }
  }

  /// <summary>
  ///   Zero offset starting at -1.
  /// </summary>
  public int RowIndex
  {
    get { return rowIndex; }
    private set { rowIndex = value; }
  }

  /// <summary>
  ///   One offset starting at 0.
  /// </summary>
  public int RowNumber
  {
    get { return RowIndex + 1; }
  }

  /// <summary>
  ///   The prepared SQL text to run and cache.
  /// </summary>
  public string SqlStatement
  {
    get { return sqlStatement; }
  }

  /// <summary>
  ///   Parameters as asked from the client.
  /// </summary>
  public TableValuedParameters Parameters
  {
    get { return parameters; }
  }

  /// <summary>
  ///   Number of records to buffer or 0 if not buffering.
  /// </summary>
  public int FetchSize
  {
    get { return fetchSize; }
  }

  /// <summary>
  ///   The column metadata the client expects.
  /// </summary>
  public ColMetadataToken ColMetadata
  {
    get { return colMetadata; }
  }

  /// <summary>
  ///   Indicates whether the metadata needs to match, so
  ///   <see cref="ColumnMap" /> needs to map from provider to client.
  /// </summary>
  public bool AllColumnsMatch
  {
    get { return allColumnsMatch; }
  }

  /// <summary>
  ///   The Column ordinal map exposed to client versus provider,
  /// </summary>
  public Dictionary<int, int> ColumnMap
  {
    get { return columnMap; }
  }

  /// <summary>
  ///   Requested minimal number of columns in any non-error
  ///   result set.
  /// </summary>
  public bool SchemaMatched
  {
    get { return schemaMatched; }
  }

  /// <summary>
  ///   Frees resources held by this cursor.
  /// </summary>
  public void Close(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
  {
    if (enumerator != null)
      {
      // Cancelling before disposing stops the producer first. The enumerator != null guard makes a
      // second Close do nothing, so the token source is disposed only once.
      cancellationTokenSource.Cancel();
      cancellationTokenSource.Dispose();

      enumerator?.Dispose();
      enumerator = null;

      if (items is IDisposable disposable)
        {
        disposable.Dispose();
        }

      items = null;
      }
  }

  /// <summary>
  ///   Enriches the <see cref="Exception" /> in case of cache problems with
  ///   information about the cache.
  /// </summary>
  /// <param name="owner">
  ///   Caller glob al state
  /// </param>
  /// <param name="executionOptions">
  ///   Caller execution options
  /// </param>
  /// <param name="exception">
  ///   The exception to enrich with diagnostics and other debugging
  ///   information.
  /// </param>
  internal void AddErrorContext
    (
    GlobalState owner,
    ExecutionOptions executionOptions,
    Exception exception
    )
  {
    // Any failure while enriching is traced and swallowed, so it never replaces the exception
    // being reported.
    try
      {
      exception. Data. AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-tds-odbc-cursor-handle-id",
        HandleId,
        false);

      exception. Data. AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-tds-odbc-cursor-cursor-id",
        CursorId,
        false);

      exception. Data. AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-tds-odbc-cursor-sql-statement",
        SqlStatement,
        false);

      exception. Data. AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-tds-odbc-cursor-parameters",
        Parameters. ToString(),
        false);

      exception. Data. AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-tds-odbc-cursor-col-metadata-token",
        ColMetadata. ToString(),
        false);

      exception. Data. AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-tds-odbc-cursor-all-columns-match",
        AllColumnsMatch,
        false);
      }
    catch (Exception exception1)
      {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Ignore exception {exception1}.",
        "itgentsr215",
        LoggingLevel.Info);
      }
  }
}
