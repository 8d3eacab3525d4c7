/*
 * Collects JSON log lines from the log sink into a bounded queue and turns those at event level
 * into stored monitoring events, either as rows in the database events table or in a memory store
 * when there is no database. Offer is the producer side, and RunAsync is the long-running
 * consumer, which drains the queue about once a second. Both storage paths share the per-code
 * bucket dictionary, which limits how many events one message code may store per minute and counts
 * the rest as suppressed. Those counts are added later to the event that was stored for that code
 * and minute.
 */
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Threading.Channels;
using Draritix.Basics;

namespace Draritix.Web.Core.Monitoring;

public sealed class EventWriter
{
  /// <summary>
  /// A single WriteAvailableAsync call reads at most this many lines; any lines left over wait for
  /// the next loop pass.
  /// </summary>
  private const int EventBatchSize = 500;
  /// <summary>
  /// The length of one flood-control bucket, which is 600,000,000 ticks.
  /// </summary>
  private const long EventBucketSeconds = 60;

  private readonly IMonitoringHost _host;
  private readonly NodeIdentity _node;
  private readonly AdminMonitoringOptions _options;
  /// <summary>
  /// Stays null when the caller gives no memory store; in that case the no-database path does not
  /// run at all.
  /// </summary>
  private readonly MemoryMonitoringStore? _memory;

  // Bounded with drop-newest: a database that cannot be written anymore must
  // not be able to grow an unlimited backlog in memory.
  private readonly Channel<string> _queue = Channel.CreateBounded<string>(new BoundedChannelOptions(10000)
  {
    FullMode = BoundedChannelFullMode.Wait,
    SingleReader = true
  });

  // Per message code: current one-minute bucket, count, stored event id and suppressed count.
  private readonly Dictionary<string, (long Bucket, int Count, long? EventId, int Suppressed)> _buckets =
    new(StringComparer.Ordinal);

  /// <summary>
  /// While the current time is before this value, whole batches are discarded as failed, and no
  /// connection is opened.
  /// </summary>
  private DateTime _tableMissingUntilUtc = DateTime.MinValue;

  /// <summary>
  /// These counters are updated through Interlocked and read through the properties below. _queued
  /// goes down as lines are read from the queue.
  /// </summary>
  private long _queued;
  private long _written;
  private long _failed;
  private long _dropped;

  public EventWriter(IMonitoringHost host, NodeIdentity node, AdminMonitoringOptions options, MemoryMonitoringStore? memory = null)
  {
    _host = host;
    _node = node;
    _options = options;
    _memory = memory;
  }

  /// <summary>
  /// Static slot for a shared instance; nothing in this class sets it.
  /// </summary>
  public static EventWriter? Current { get; set; }

  public long Queued => Interlocked.Read(ref _queued);
  public long Written => Interlocked.Read(ref _written);
  public long Failed => Interlocked.Read(ref _failed);
  public long Dropped => Interlocked.Read(ref _dropped);

  /// <summary>
  /// The table name is rebuilt from the host prefix on each use.
  /// </summary>
  private string _table => _host.TablePrefix + "events";

  /// <summary>JSON log line from the log sink.</summary>
  public void Offer(string json)
  {
    // The sink's own messages about monitoring are skipped here, so they are not fed back into the
    // queue.
    if (_host.Messages.IsOwnLine(json))
    {
      return;
    }

    // TryWrite returns false when the 10000-line queue is full, so the line is counted as dropped
    // and not stored.
    if (_queue.Writer.TryWrite(json))
    {
      Interlocked.Increment(ref _queued);
    }
    else
    {
      Interlocked.Increment(ref _dropped);
    }
  }

  public async Task RunAsync(GlobalState owner, ExecutionOptions executionOptions, CancellationToken cancellationToken)
  {
    if (!_options.Enabled)
    {
      return;
    }

    // Without a database, queued lines go to the memory store. If there is no memory store either,
    // the loop never starts, and offered lines stay queued until the queue is full.
    if (!_host.HasDatabase)
    {
      // No database: keep the events in memory.
      if (_memory != null)
      {
        await KeepAvailableAsync(owner, executionOptions, cancellationToken).ConfigureAwait(false);
      }

      return;
    }

    try
    {
      // Writing waits until the node identity is ready, because every row needs its node id.
      await _node.WaitAsync(cancellationToken).ConfigureAwait(false);

      while (await _queue.Reader.WaitToReadAsync(cancellationToken).ConfigureAwait(false))
      {
        await WriteAvailableAsync(owner, executionOptions, cancellationToken).ConfigureAwait(false);

        // Short, continuous batches; no busy loop.
        await Task.Delay(TimeSpan.FromSeconds(1), cancellationToken).ConfigureAwait(false);
      }
    }
    catch (OperationCanceledException)
    {
      // On shutdown, one more batch of up to 500 lines is written. CancellationToken.None keeps
      // that final write from being cancelled by the same token.
      await WriteAvailableAsync(owner, executionOptions, CancellationToken.None).ConfigureAwait(false);
    }
  }

  public async Task WriteAvailableAsync(GlobalState owner, ExecutionOptions executionOptions, CancellationToken cancellationToken)
  {
    // With no node id yet, the method returns before reading, so the lines stay queued.
    if (!_host.HasDatabase || _node.NodeId is not { } nodeId)
    {
      return;
    }

    var batch = new List<string>();
    while (batch.Count < EventBatchSize && _queue.Reader.TryRead(out var line))
    {
      Interlocked.Decrement(ref _queued);
      batch.Add(line);
    }

    // Lines were already taken from the queue, so during the missing-table window they are counted
    // as failed and lost.
    if (batch.Count == 0 || DateTime.UtcNow < _tableMissingUntilUtc)
    {
      if (batch.Count > 0)
      {
        Interlocked.Add(ref _failed, batch.Count);
      }

      return;
    }

    try
    {
      await using var connection = await _host.OpenAsync(cancellationToken).ConfigureAwait(false);

      foreach (var json in batch)
      {
        var line = TraceLine.Parse(json);
        if (line is null || !TraceLine.IsEventLevel(line.Level))
        {
          // Only event levels get a row.
          continue;
        }

        await WriteLineAsync(owner, executionOptions, connection, nodeId, line, cancellationToken).ConfigureAwait(false);
      }

      // Runs after each batch, so suppressed counts of minutes that have passed reach their rows
      // even if that code sends no more lines.
      await FlushSuppressedAsync(connection, DateTime.UtcNow, cancellationToken).ConfigureAwait(false);
    }
    catch (Exception exception) when (MonitoringSql.IsUndefinedTable(exception))
    {
      // The whole batch is counted as failed, even the rows written before the error, and the next
      // 10 minutes of batches are skipped.
      Interlocked.Add(ref _failed, batch.Count);
      _tableMissingUntilUtc = DateTime.UtcNow.AddMinutes(10);
      _host.Messages.TableMissing(owner, executionOptions, _table, 10);
    }
    catch (Exception exception) when (exception is DbException or InvalidOperationException or TimeoutException)
    {
      Interlocked.Add(ref _failed, batch.Count);
      _host.Messages.EventsNotWritten(owner, executionOptions, batch.Count, exception.GetMessageWithData(owner, executionOptions));
    }
  }

  private async Task WriteLineAsync(
    GlobalState owner, ExecutionOptions executionOptions,
    DbConnection connection, long nodeId, TraceLine line, CancellationToken cancellationToken)
  {
    _ = owner;
    _ = executionOptions;
    const long BucketTicks = EventBucketSeconds * TimeSpan.TicksPerSecond;

    // An empty code becomes "unknown", and longer codes are cut to 30 characters, so codes that
    // share their first 30 characters share a bucket.
    var messageCode = line.MessageCode.Length == 0 ? "unknown" : MonitoringSql.Cut(line.MessageCode, 30);
    // Rounds the event time down to the start of its minute. For example, an event 45.3 seconds
    // into a minute gets that minute's start tick.
    var bucket = line.OccurredUtc.Ticks - (line.OccurredUtc.Ticks % BucketTicks);

    // Flood control: the same runaway message aggregates within a one-minute bucket.
    _buckets.TryGetValue(messageCode, out var state);
    // A new minute for this code (or a code not seen yet, whose default bucket is 0) first adds
    // the old bucket's suppressed count to its stored event and then starts counting again.
    if (state.Bucket != bucket)
    {
      if (state.Suppressed > 0 && state.EventId.HasValue)
      {
        await AddSuppressedAsync(connection, state.EventId.Value, state.Suppressed, cancellationToken).ConfigureAwait(false);
      }

      state = (bucket, 0, null, 0);
    }

    state.Count++;
    // The limit is at least 1, so the first line of each code and minute always gets a row. With a
    // limit of 3, the 5th line in a minute takes the count to 5 and Suppressed to 2.
    if (state.Count > Math.Max(1, _options.EventsPerCodePerMinute))
    {
      state.Suppressed++;
      _buckets[messageCode] = state;
      return;
    }

    // The table and column names come from the host, and the values are passed as parameters. The
    // insert returns the new row's key.
    await using var command = MonitoringSql.Command(connection,
      "insert into " + _table + " (occurred_at, " + _host.ProcessReferenceColumn + ", level, message_code, message, origin, path, request_id, trace_id, exception_id) " +
      "values (@at, @node, @level, @code, @message, @origin, @path, @request, @trace, @exception) returning " + _host.EventKeyColumn,
      ("at", line.OccurredUtc),
      ("node", nodeId),
      ("level", LevelOf(line.Level)),
      ("code", messageCode),
      ("message", MonitoringSql.Cut(line.Message ?? string.Empty, 4000)),
      ("origin", OriginOf(line)),
      ("path", Cut(line.GuiAction, 240)),
      ("request", Cut(line.RequestId, 60)),
      ("trace", Cut(line.TraceId, 60)),
      ("exception", Cut(line.MessageUid, 60)));

    var result = await command.ExecuteScalarAsync(cancellationToken).ConfigureAwait(false);
    // Suppressed counts are added only when EventId has a value, so a key that is not a long means
    // later counts for this bucket are not recorded.
    state.EventId = result is long id ? id : null;
    _buckets[messageCode] = state;

    Interlocked.Increment(ref _written);
  }

  private async Task AddSuppressedAsync(DbConnection connection, long eventId, int suppressed, CancellationToken cancellationToken)
  {
    await using var command = MonitoringSql.Command(connection,
      "update " + _table + " set suppressed = suppressed + @n where " + _host.EventKeyColumn + " = @id",
      ("n", suppressed),
      ("id", eventId));

    await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
  }

  /// <summary>Adds the suppressed counts of past buckets and forgets those buckets.</summary>
  private async Task FlushSuppressedAsync(DbConnection connection, DateTime nowUtc, CancellationToken cancellationToken)
  {
    const long BucketTicks = EventBucketSeconds * TimeSpan.TicksPerSecond;
    var currentBucket = nowUtc.Ticks - (nowUtc.Ticks % BucketTicks);

    // An entry in the current minute is kept, because more lines may still join it.
    foreach (var code in new List<string>(_buckets.Keys))
    {
      var entry = _buckets[code];
      if (entry.Bucket >= currentBucket)
      {
        continue;
      }

      if (entry.Suppressed > 0 && entry.EventId.HasValue)
      {
        await AddSuppressedAsync(connection, entry.EventId.Value, entry.Suppressed, cancellationToken).ConfigureAwait(false);
      }

      _buckets.Remove(code);
    }
  }

  /// <summary>
  /// Runs the same once-a-second loop as RunAsync, but stores lines through KeepAvailable. A last
  /// pass runs on cancellation.
  /// </summary>
  private async Task KeepAvailableAsync(GlobalState owner, ExecutionOptions executionOptions, CancellationToken cancellationToken)
  {
    try
    {
      while (await _queue.Reader.WaitToReadAsync(cancellationToken).ConfigureAwait(false))
      {
        KeepAvailable(owner, executionOptions, DateTime.UtcNow);

        await Task.Delay(TimeSpan.FromSeconds(1), cancellationToken).ConfigureAwait(false);
      }
    }
    catch (OperationCanceledException)
    {
      KeepAvailable(owner, executionOptions, DateTime.UtcNow);
    }
  }

  /// <summary>In-memory path without a database: keeps the queued events available in memory.</summary>
  public void KeepAvailable(GlobalState owner, ExecutionOptions executionOptions, DateTime nowUtc)
  {
    _ = owner;
    _ = executionOptions;
    if (_memory is null)
    {
      return;
    }

    // Drains the whole queue in one pass, with no batch limit. This path needs no node id or
    // connection.
    while (_queue.Reader.TryRead(out var json))
    {
      Interlocked.Decrement(ref _queued);

      var line = TraceLine.Parse(json);
      if (line is null || !TraceLine.IsEventLevel(line.Level))
      {
        continue;
      }

      const long BucketTicks = EventBucketSeconds * TimeSpan.TicksPerSecond;

      // The same flood control as WriteLineAsync, with _memory taking the place of the insert and
      // update statements.
      var messageCode = line.MessageCode.Length == 0 ? "unknown" : MonitoringSql.Cut(line.MessageCode, 30);
      var bucket = line.OccurredUtc.Ticks - (line.OccurredUtc.Ticks % BucketTicks);

      _buckets.TryGetValue(messageCode, out var state);
      if (state.Bucket != bucket)
      {
        if (state.Suppressed > 0 && state.EventId.HasValue)
        {
          _memory.AddSuppressed(state.EventId.Value, state.Suppressed);
        }

        state = (bucket, 0, null, 0);
      }

      state.Count++;
      if (state.Count > Math.Max(1, _options.EventsPerCodePerMinute))
      {
        state.Suppressed++;
        _buckets[messageCode] = state;
        continue;
      }

      state.EventId = _memory.AddEvent(
        line.OccurredUtc,
        LevelOf(line.Level),
        messageCode,
        MonitoringSql.Cut(line.Message ?? string.Empty, 4000),
        OriginOf(line),
        CutOrNull(line.GuiAction, 240),
        CutOrNull(line.RequestId, 60),
        CutOrNull(line.TraceId, 60),
        CutOrNull(line.MessageUid, 60));

      Interlocked.Increment(ref _written);
      _buckets[messageCode] = state;
    }

    // Flush old suppressed counts.
    const long FlushBucketTicks = EventBucketSeconds * TimeSpan.TicksPerSecond;
    // Like FlushSuppressedAsync, this adds counts from minutes that have passed to the stored
    // events and forgets those buckets.
    var currentBucket = nowUtc.Ticks - (nowUtc.Ticks % FlushBucketTicks);
    foreach (var code in new List<string>(_buckets.Keys))
    {
      var entry = _buckets[code];
      if (entry.Bucket >= currentBucket)
      {
        continue;
      }

      if (entry.Suppressed > 0 && entry.EventId.HasValue)
      {
        _memory.AddSuppressed(entry.EventId.Value, entry.Suppressed);
      }

      _buckets.Remove(code);
    }
  }

  // Maps the sink level to the stored event level.
  public static string LevelOf(string? level)
    => level switch
    {
      "Failure" => "critical",
      "Error" => "error",
      _ => "warning"
    };

  /// <summary>Lines with a request path are requests, regardless of the message code.</summary>
  public string OriginOf(TraceLine line)
    => !string.IsNullOrEmpty(line.GuiAction) && line.GuiAction.StartsWith('/') ? "request" : _host.OriginOf(line.MessageCode);

  /// <summary>
  /// The memory store gets null for empty values.
  /// </summary>
  private static string? CutOrNull(string? value, int length)
    => string.IsNullOrEmpty(value) ? null : MonitoringSql.Cut(value, length);

  /// <summary>
  /// The database path gets DBNull.Value for empty values, so the column is stored as SQL NULL.
  /// </summary>
  private static object Cut(string? value, int length)
    => string.IsNullOrEmpty(value) ? DBNull.Value : MonitoringSql.Cut(value, length);
}
