using System.Collections.Concurrent;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// What a provider tells of its session: the totals of its I/O and bulk inserts, the rows it changed, its
/// parallel native calls, its discretion and the labels of its partitions; and the pre-emptive load of an object.
/// </summary>
public abstract partial class GenericProvider
{
  private readonly object bulkInsertLock = new object();

  #region Session statistics
  /// <inheritdoc/>
  public SessionIOStatistic SessionIOStatistic { get; } = new SessionIOStatistic();

  /// <inheritdoc/>
  public SessionIOStatistic SessionIOStatisticRead { get; } = new SessionIOStatistic();

  /// <inheritdoc/>
  public SessionIOStatistic SessionIOStatisticWrite { get; } = new SessionIOStatistic();

  /// <inheritdoc/>
  public SessionIOStatistic SessionIOStatisticOther { get; } = new SessionIOStatistic();

  /// <summary>
  /// Adds a completed I/O of the provider to its totals, overall and per partition, and to those of its kind:
  /// READ, WRITE or other.
  /// </summary>
  internal void RegisterSessionIOStatistic(GlobalState owner, ExecutionOptions executionOptions, LoggedSessionIO sessionIO)
  {
    if (sessionIO == null)
    {
      return;
    }

    (SessionIOStatistic total, ConcurrentDictionary<string, SessionIOStatistic> byPartition) = sessionIO.Action switch
    {
      "READ" => (SessionIOStatisticRead, SessionIOStatisticReadByPartition),
      "WRITE" => (SessionIOStatisticWrite, SessionIOStatisticWriteByPartition),
      _ => (SessionIOStatisticOther, SessionIOStatisticOtherByPartition)
    };

    var statistics = new List<SessionIOStatistic> { SessionIOStatistic, total };

    if (!string.IsNullOrEmpty(sessionIO.Partition))
    {
      statistics.Add(SessionIOStatisticByPartition.GetOrAdd(sessionIO.Partition, _ => new SessionIOStatistic()));
      statistics.Add(byPartition.GetOrAdd(sessionIO.Partition, _ => new SessionIOStatistic()));
    }

    foreach (SessionIOStatistic statistic in statistics)
    {
      lock (statistic)
      {
        statistic.Register(owner, executionOptions, sessionIO.ExecutionDateUtc, sessionIO.DurationOnClockMs ?? 0, sessionIO.BytesReceived, sessionIO.BytesSent, sessionIO.RoundTrips ?? 0, sessionIO.RowCount);
      }
    }
  }

  /// <inheritdoc/>
  public int BulkInsertCount { get; private set; }

  /// <inheritdoc/>
  public int BulkInsertPageCount { get; private set; }

  /// <inheritdoc/>
  public long BulkInsertRowCount { get; private set; }

  /// <inheritdoc/>
  public long BulkInsertDurationTotalMs { get; private set; }

  /// <inheritdoc/>
  public long BulkInsertDurationMaxMs { get; private set; }

  /// <summary>
  /// Adds a bulk insert into the provider to the totals of the session.
  /// </summary>
  /// <param name="rowCount">Rows inserted.</param>
  /// <param name="pageCount">Batches the rows were sent in.</param>
  /// <param name="durationMs">Duration of the bulk insert in milliseconds.</param>
  public void RegisterBulkInsert(long rowCount, int pageCount, long durationMs)
  {
    lock (bulkInsertLock)
    {
      BulkInsertCount++;
      BulkInsertPageCount += pageCount;
      BulkInsertRowCount += rowCount;
      BulkInsertDurationTotalMs += durationMs;
      BulkInsertDurationMaxMs = Math.Max(BulkInsertDurationMaxMs, durationMs);
    }
  }

  /// <inheritdoc/>
  public List<SessionChangedRow> SessionChangedRows { get; } = new List<SessionChangedRow>();
  #endregion

  #region Parallel native calls, discretion and labels
  /// <inheritdoc/>
  /// <remarks>The second of <see cref="GetMaximumNumberPartitionWorkers"/>: the native calls that may run at once.</remarks>
  public virtual int GetDefaultMaximumNumberOfParallelNativeCallRequests(GlobalState owner, ExecutionOptions executionOptions) => GetMaximumNumberPartitionWorkers(owner, executionOptions).Item2;

  /// <inheritdoc/>
  /// <remarks>The default, unless a provider lowers it while its source pushes back.</remarks>
  public virtual int GetCurrentMaximumNumberOfParallelNativeCallRequests(GlobalState owner, ExecutionOptions executionOptions) => GetDefaultMaximumNumberOfParallelNativeCallRequests(owner, executionOptions);

  /// <inheritdoc/>
  public virtual DateTime? DriverLastDiscretionReviewOn => null;

  /// <inheritdoc/>
  /// <remarks>Only the level of <see cref="GetMaximumDiscretionLevel"/>, set by nobody, unless a provider knows more.</remarks>
  public virtual DiscretionSettings GetDiscretionSettings(ExecutionOptions executionOptions)
  {
    return new DiscretionSettings(GetMaximumDiscretionLevel(executionOptions), DiscretionSetBy.Nobody, null, null, null, null, false, null, false, false);
  }

  /// <inheritdoc/>
  public virtual SimpleFilterToTableFunctionParameterMapping GetFilterToTableFunctionParameterMapping(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => null;

  /// <inheritdoc/>
  /// <remarks>The label of the partitions of the provider, else the general one.</remarks>
  public virtual string GetPreferredUiLabelSingular(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetPartitionsLabelSingular(owner, executionOptions) ?? Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_partition");
  }

  /// <inheritdoc/>
  /// <remarks>The plural label of the partitions of the provider, else the general one.</remarks>
  public virtual string GetPreferredUiLabelPlural(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetPartitionsLabelPlural(owner, executionOptions) ?? Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_partitions");
  }

  /// <inheritdoc/>
  /// <remarks>The selector lists the partitions, so it carries their plural label.</remarks>
  public virtual string GetPreferredUiLabelSelector(GlobalState owner, ExecutionOptions executionOptions) => GetPreferredUiLabelPlural(owner, executionOptions);
  #endregion

  #region Pre-emptive load
  /// <summary>
  /// Reads the rows of the object of a pre-emptive load through the provider, so that they land in its caches.
  /// </summary>
  /// <param name="owner">Owner.</param>
  /// <param name="executionOptions">Execution options of the loader, with the partition of the work item.</param>
  /// <param name="sqlExecutionStep">SQL execution step; null for none.</param>
  /// <param name="workItem">What to load; its <see cref="PreemptiveLoadWorkItem.RowsLoaded"/> grows by one a row read.</param>
  /// <param name="continueAfterRow">Asked after each row; false stops the load.</param>
  /// <param name="cancellationToken">Cancels the load.</param>
  /// <returns>True when all rows were read; false when stopped, what was read stays cached.</returns>
  public virtual async Task<bool> ExecutePreemptiveLoadAsync(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, PreemptiveLoadWorkItem workItem, Func<bool> continueAfterRow, CancellationToken cancellationToken)
  {
    ObjectDefinition objectDefinition = workItem.Candidate.ObjectDefinition;

    var entityFields = new DynamicEntityFieldCollection(owner, executionOptions, sqlExecutionStep, objectDefinition);

    (ActionResultStatus status, YieldedResultSet result) = await FetchYieldUnfilteredAsync(owner, executionOptions, sqlExecutionStep, entityFields, new QueryObject(), null, false, false, 0, false).ConfigureAwait(false);

    if (!status.IsSuccessState() || result?.Data == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgengpr420", $"The provider '{Name}' can not read the rows of '{workItem}' (status {status}).");
    }

    foreach (PartitionData partitionData in result.Data)
    {
      if (partitionData?.Data == null)
      {
        continue;
      }

      await foreach (ISparseArray _ in partitionData.Data.WithCancellation(cancellationToken).ConfigureAwait(false))
      {
        workItem.RowsLoaded++;

        if (!continueAfterRow())
        {
          return false;
        }
      }
    }

    return true;
  }
  #endregion
}
