using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The data the host's preemptive load is known to hold completely, which a
/// coordinator that tracks no traffic consults instead of its own tally.
///
/// <para>
/// A predictor holds the traffic the host passed to it, so it can count how
/// often a partition has been served: asked that often, the whole partition is
/// worth getting. A coordinator that tracks no traffic keeps no such record, so
/// it cannot see that a container has loaded an object's whole partition and
/// every read of that container is answered without a call.
/// </para>
///
/// <para>
/// The sets are keyed by the chain the host told the coordinator about: every
/// coordinator in one chain shares one instance, registers what any of its
/// containers completes, and answers from the lot. A coordinator without a
/// provider chain keeps a record of its own instead.
/// </para>
///
/// <para>
/// What is recorded must be correct, because an answer served from it returns
/// whatever cache held; the object definitions and the data container's
/// provider are therefore stable over the container's life, and an object's go
/// through the data container, whence the preemption acts come.
/// </para>
///
/// <para>
/// Remembers when each set was written and how many rows made it up, so that
/// one unfit for the current moment is passed by rather than forgotten and
/// rebuilt: a partition is replaced as a whole, so a set written before a
/// partition of it went complete must not disqualify the set written after it.
/// </para>
/// </summary>
public sealed class PreemptiveLoadCompleteSets
  {
  /// <summary>
  /// Keys are compared ignoring case, so container IDs, catalog, schema, table and partition codes
  /// that differ only in case name the same set.
  /// </summary>
  private readonly ConcurrentDictionary<string, Item>
    _sets = new(StringComparer.OrdinalIgnoreCase);

  public int Count
    {
    get
      {
      return _sets.Count;
      }
    }

  /// <summary>
  /// Register that a container holds this object's partition; winning the
  /// key swaps one entity for another, since a later registration for the
  /// same key replaces the earlier one.
  /// </summary>
  public void Register(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string dataContainerId,
    ObjectDefinition objectDefinition,
    string partitionCode,
    long rowCnt)
    {
    // A null object definition is ignored without any error so that callers without an object need
    // no extra check; Forget and IsComplete treat it the same way.
    if (objectDefinition is null)
      {
      return;
      }

    // The indexer assignment replaces any earlier entry for the same key, resetting both its
    // timestamp and its row count.
    _sets[
      Key(
        owner,
        executionOptions,
        dataContainerId,
        objectDefinition,
        partitionCode)] = new(DateTime.UtcNow, rowCnt);
    }

  /// <summary>
  /// Drop the record of this object's partition, where a container counted it
  /// complete that was not.
  /// </summary>
  public void Forget(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string dataContainerId,
    ObjectDefinition objectDefinition,
    string partitionCode)
    {
    if (objectDefinition is null)
      {
      return;
      }

    _sets.TryRemove(
      Key(
        owner,
        executionOptions,
        dataContainerId,
        objectDefinition,
        partitionCode),
      out _);
    }

  /// <summary>
  /// Whether the record holds, for every named partition, a set written within
  /// <paramref name="maxAgeSec"/> seconds when given, and does so in at most
  /// <paramref name="maxRowCnt"/> rows together; the row count of the sets that
  /// last held is returned regardless of the answer.
  /// </summary>
  public bool IsComplete(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string dataContainerId,
    ObjectDefinition objectDefinition,
    IEnumerable<string> partitionCodes,
    int? maxAgeSec,
    long maxRowCnt,
    out long rowCnt)
    {
    rowCnt = 0;

    if (objectDefinition is null)
      {
      return false;
      }

    DateTime now = DateTime.UtcNow;
    bool anyPartition = false;

    // A null partition list is treated as empty, and an empty list counts as not complete.
    foreach (string partitionCode in partitionCodes ?? [])
      {
      anyPartition = true;

      if (!_sets.TryGetValue(
            Key(
              owner,
              executionOptions,
              dataContainerId,
              objectDefinition,
              partitionCode),
            out Item item))
        {
        // Any missing partition fails the whole check, so rowCnt then holds only the rows of the
        // partitions seen before it.
        return false;
        }

      if (maxAgeSec.HasValue)
        {
        // An entry older than maxAgeSec is passed by but not removed. For example, with maxAgeSec
        // 60, a set registered 61 seconds ago fails the check and stays in the record.
        if ((now - item.RegisteredAtUtc).TotalSeconds > maxAgeSec.Value)
          {
          return false;
          }
        }

      // The row counts are summed across partitions, and the limit is applied only to this total;
      // for example 400 + 700 against a maxRowCnt of 1000 gives false with rowCnt 1100.
      rowCnt += item.RowCnt;
      }

    if (!anyPartition)
      {
      return false;
      }

    return rowCnt <= maxRowCnt;
    }

  private static string Key(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string dataContainerId,
    ObjectDefinition objectDefinition,
    string partitionCode)
    {
    // The key has the form container/catalog.schema.table/partition, so a whole-object
    // registration with an empty code keeps a trailing "/". The owner and options arguments do not
    // affect the key.
    return
      $"{dataContainerId}/"
      + $"{objectDefinition.CatalogName}."
      + $"{objectDefinition.SchemaName}."
      + $"{objectDefinition.TableName}/"
      + $"{(string.IsNullOrEmpty(partitionCode) ? string.Empty : partitionCode)}";
    }

  /// <summary>When a container registered the set, and how many rows it made up.</summary>
  private readonly struct Item(
    DateTime registeredAtUtc,
    long rowCnt)
    {
    public DateTime RegisteredAtUtc
      {
      get
        {
        return registeredAtUtc;
        }
      }

    public long RowCnt
      {
      get
        {
        return rowCnt;
        }
      }
    }
  }
