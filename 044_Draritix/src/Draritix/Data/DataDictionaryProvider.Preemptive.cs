/*
 * Exposes the preemptive loader's candidate queue, hint table and work items as row sets for
 * queries, one pooled sparse array per entry. Each method is a lazy iterator, so the manager and
 * its loader are looked up only when the caller starts enumerating, not when the method is called.
 * Rows come back only when the provider's manager is a ConnectionManager with a loader attached;
 * otherwise the result is empty. The three methods share the same shape and differ only in the
 * collection walked and the values placed in each row.
 */
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data;

public partial class DataDictionaryProvider
{
  #region Preemptive data loading — introspection

  /// <summary>
  /// Snapshot of the current candidate queue.
  ///
  /// Columns:
  /// - id, data_container_alias, catalog_name, schema_name, table_name
  /// - kind
  /// - partition_scope
  /// - partition_code
  /// - advisor
  /// - advisor_context
  /// - priority
  /// - include_on_first_use
  /// - maximum_number_of_rows
  /// - estimated_row_count, estimated_call_count
  /// - freshness_age_sec
  /// - score, score_from_prior, score_from_hint, score_from_journal
  /// - interest_until_utc
  /// </summary>
  /// <example><code>
  /// select *
  /// from   grdd_candidates;
  /// </code></example>
  public IEnumerable<ISparseArray> grdd_candidates(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
  {
    // Matching on the runtime type means any other manager, or a null one, falls to the default
    // branch and returns no rows.
    switch(Manager)
    {
      case ConnectionManager manager:
      {
        // The loader is optional, so a connection manager without one is treated as having nothing
        // queued.
        PreemptiveLoader? loader = manager.PreemptiveLoader;

        if(loader is null)
        {
          // Ends the sequence with zero rows rather than failing.
          yield break;
        }

        // One row is produced per candidate, in the order the loader's collection enumerates them.
        foreach(PreemptiveLoadCandidate c in loader.Candidates)
        {
          // The width argument must equal the number of values that follow: here 21. Their order
          // must match the documented column list, since columns are bound by position.
          // Enum-valued fields are turned into their names with ToString so the row holds text,
          // not numbers.
          yield return
            SparseArray.CreateWithPooling
            (
              owner,
              executionOptions,
              21,
              sparseArrayPool,
              [
                c.Id,
                c.DataContainerAlias,
                c.ObjectDefinition.CatalogName,
                c.ObjectDefinition.SchemaName,
                c.ObjectDefinition.TableName,
                c.Kind.ToString(),
                c.PartitionScope.ToString(),
                c.PartitionCode,
                c.Advisor.ToString(),
                c.AdvisorContext,
                c.Priority.ToString(),
                c.IncludeOnFirstUse,
                c.MaximumNumberOfRows,
                c.EstimatedRowCount,
                c.EstimatedCallCount,
                c.FreshnessAgeSec,
                c.Score,
                c.ScoreFromPrior,
                c.ScoreFromHint,
                c.ScoreFromJournal,
                c.InterestUntilUtc
              ]
            );
        }
      }
        break;
      
      // Covers every manager type other than ConnectionManager, including null.
      default:
        yield break;
    }
  }

  /// <summary>
  /// Snapshot of the active hint table.
  ///
  /// Columns:
  /// - data_container_alias, catalog_name, schema_name, table_name
  /// - partition_code, partition_scope
  /// - within_sec
  /// - maximum_number_of_rows
  /// - received_utc
  /// - expired_utc
  /// - context
  /// - honoured
  /// - candidate_id
  /// - last_action
  /// - last_action_message_code
  /// - last_action_utc
  /// - uid
  /// </summary>
  /// <example><code>
  /// select *
  /// from   grdd_hints;
  /// </code></example>
  public IEnumerable<ISparseArray> grdd_hints(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
  {
    switch(Manager)
    {
      case ConnectionManager manager:
      {
        // A missing loader yields an empty hint table, the same as for candidates.
        PreemptiveLoader? loader = manager.PreemptiveLoader;

        if(loader is null)
        {
          yield break;
        }

        foreach(PreemptiveLoadHint h in loader.Hints)
        {
          // The width is 17, one per hint value below. Partition code comes before partition scope
          // here, which is the reverse of the candidate rows.
          yield return
            SparseArray.CreateWithPooling
            (
              owner,
              executionOptions,
              17,
              sparseArrayPool,
              [
                h.DataContainerAlias,
                h.CatalogName,
                h.SchemaName,
                h.TableName,
                h.PartitionCode,
                h.PartitionScope.ToString(),
                h.WithinSec,
                h.MaximumNumberOfRows,
                h.ReceivedUtc,
                h.ExpiredUtc,
                h.Context,
                h.Honoured,
                h.CandidateId,
                h.LastAction,
                h.LastActionMessageCode,
                h.LastActionUtc,
                h.Uid
              ]
            );
        }
      }
        break;
      
      default:
        yield break;
    }
  }

  /// <summary>
  /// Snapshot of the per-execution work items.
  ///
  /// Columns:
  /// - id
  /// - data_container_alias, catalog_name, schema_name, table_name
  /// - partition_code
  /// - state
  /// - rows_loaded
  /// - calls_spent
  /// - bytes_written
  /// - pause_count, failure_count
  /// - estimated_row_count
  /// - started_utc, finished_utc
  /// - last_reason
  /// </summary>
  /// <example><code>
  /// select *
  /// from   grdd_work_items;
  /// </code></example>
  public IEnumerable<ISparseArray> grdd_work_items(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
  {
    switch(Manager)
    {
      case ConnectionManager manager:
      {
        PreemptiveLoader? loader = manager.PreemptiveLoader;

        if(loader is null)
        {
          yield break;
        }

        // Work items carry no table identity or row estimate of their own. Those columns are read
        // through each item's Candidate, so the id column repeats the candidate's id.
        foreach(PreemptiveLoadWorkItem w in loader.WorkItems)
        {
          // The width is 16. If a value is added or removed, both this count and the documented
          // column list must change with it.
          yield return
            SparseArray.CreateWithPooling
            (
              owner,
              executionOptions,
              16,
              sparseArrayPool,
              [
                w.Candidate.Id,
                w.Candidate.DataContainerAlias,
                w.Candidate.ObjectDefinition.CatalogName,
                w.Candidate.ObjectDefinition.SchemaName,
                w.Candidate.ObjectDefinition.TableName,
                w.PartitionCode,
                w.State.ToString(),
                w.RowsLoaded,
                w.CallsSpent,
                w.BytesWritten,
                w.PauseCount,
                w.FailureCount,
                w.Candidate.EstimatedRowCount,
                w.StartedUtc,
                w.FinishedUtc,
                w.LastReason
              ]
            );
        }
      }
        break;
      
      default:
        // As in the other two methods, an unsupported manager produces an empty result rather than
        // an error.
        yield break;
    }
  }

  #endregion
}
