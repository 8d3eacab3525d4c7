using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;
using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data;

/// <summary>
/// Captured information about sleeps during execution.
/// </summary>
public sealed class SqlExecutionSleeps : ICollection<SqlExecutionSleep>
{
  /// <summary>
  /// Every access to this list should hold _sync. Only the enumerable constructor does not take the
  /// lock, as no other thread can reach the instance before construction completes.
  /// </summary>
  private readonly List<SqlExecutionSleep> _sleeps = new();
  private readonly object _sync = new object();

  private readonly string _metadataType = typeof(SqlExecutionSleeps).FullName;

  /// <summary>
  /// JSON Constructor.
  /// </summary>
  public SqlExecutionSleeps()
  {
  }
  
  /// <summary>
  /// Constructor for non-JSON.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sleeps">List of sleep events.</param>
  public SqlExecutionSleeps(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IEnumerable<SqlExecutionSleep> sleeps)
  {
    // Copies the given sleeps as they are, keeping their existing Ids; passing null throws from
    // AddRange.
    _sleeps.AddRange(sleeps);
  }
  
  /// <summary>
  /// Add a sleep.
  /// </summary>
  /// <param name="sleep">Sleep to add.</param>
  public void Add(SqlExecutionSleep sleep)
  {
    lock (_sync)
    {
      _sleeps.Add(sleep);
    }
  }

  /// <summary>
  /// Add a collection of sleeps.
  /// </summary>
  /// <param name="sleeps">Sleeps to add.</param>
  public void AddRange(IEnumerable<SqlExecutionSleep> sleeps)
  {
    lock (_sync)
    {
      _sleeps.AddRange(sleeps);
    }
  }

  /// <summary>
  /// Add a sleep.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="expectedDurationMs">Expected sleep.</param>
  /// <param name="actualDurationMs">Actual sleep.</param>
  /// <param name="messageCodeOrigin">Message code which probably gave rise to the sleep.</param>
  /// <param name="descriptionOrigin">Description which probably gave rise to sleep.</param>
  /// <param name="partitionCode">Partition code.</param>
  /// <param name="tableName">Name of the table.</param>
  /// <param name="startUtc">UTC starting time for this sleep.</param>
  /// <param name="endUtc">UTC ending time for this sleep.</param>
  public void Add(
    GlobalState owner,
    ExecutionOptions executionOptions,
    long expectedDurationMs,
    long actualDurationMs,
    string messageCodeOrigin,
    string descriptionOrigin,
    string partitionCode,
    string tableName,
    DateTime startUtc,
    DateTime endUtc)
  {
    // Building the sleep inside the lock means the order of Ids matches the order in which entries
    // are added to this collection.
    lock (_sync)
    {
      var createInfo = new SqlExecutionSleep(
        owner,
        executionOptions,
        messageCodeOrigin,
        descriptionOrigin,
        partitionCode,
        tableName,
        expectedDurationMs,
        actualDurationMs,
        startUtc,
        endUtc
      );

      _sleeps.Add(createInfo);
    }
  }

  /// <summary>
  /// Get read-only list of sleeps.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <returns>Read-only list of sleeps.</returns>
  public IReadOnlyList<SqlExecutionSleep> GetList(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    lock (_sync)
    {
      // Returns a snapshot array, so callers can enumerate it while other threads keep adding or
      // clearing without getting a collection-modified error.
      return _sleeps.ToArray();
    }
  }

  /// <summary>
  /// JSON serialization metadata type.
  /// </summary>
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType
  {
    get { return _metadataType; }
  }
  
  /// <summary>
  /// Number of sleeps.
  /// </summary>
  [JsonProperty("Count", Order = 10)]
  [JsonPropertyName("Count")]
  [JsonPropertyOrder(10)]
  public int Count
  {
    get
    {
      lock (_sync)
      {
        return _sleeps.Count;
      }
    }
  }

  /// <summary>
  /// Is this collection read-only? No.
  /// </summary>
  public bool IsReadOnly
  {
    get
    {
      return false;
    }
  }

  /// <summary>
  /// Access to the individual sleeps.
  /// </summary>
  /// <returns>Enumerator for sleeps.</returns>
  public IEnumerator<SqlExecutionSleep> GetEnumerator()
  {
    // Enumeration goes through GetList, so a foreach sees the sleeps as they were when it started,
    // and later changes do not show up in it.
    var owner = GlobalState.ForAuto(null, nameof(GetEnumerator));
    ExecutionOptions executionOptions = null;

    return GetList(owner, executionOptions).GetEnumerator();
  }

  /// <summary>
  /// Access to the individual sleeps.
  /// </summary>
  /// <returns>Enumerator for sleeps.</returns>
  IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }

  /// <summary>
  /// Clears all sleeps in this collection.
  /// </summary>
  public void Clear()
  {
    lock (_sync)
    {
      _sleeps.Clear();
    }
  }

  /// <summary>
  /// Indicates whether the item is present.
  /// </summary>
  /// <param name="item">Item to evaluate the presence for.</param>
  /// <returns><c>true</c> if present; <c>false</c> otherwise.</returns>
  public bool Contains(SqlExecutionSleep item)
  {
    lock (_sync)
    {
      // Contains and Remove match by reference, because SqlExecutionSleep does not override
      // Equals; a clone or a deserialized copy will not match its source.
      return _sleeps.Contains(item);
    }
  }

  /// <summary>
  /// Copies the events to another array.
  /// </summary>
  /// <param name="array">Array to copy the events to.</param>
  /// <param name="arrayIndex">Index to start with copying.</param>
  public void CopyTo(
    SqlExecutionSleep[] array,
    int arrayIndex)
  {
    lock (_sync)
    {
      _sleeps.CopyTo(array, arrayIndex);
    }
  }

  /// <summary>
  /// Remove a sleep from the collection.
  /// </summary>
  /// <param name="item">Sleep to remove.</param>
  /// <returns><c>true</c> if removed; <c>false</c> otherwise.</returns>
  public bool Remove(SqlExecutionSleep item)
  {
    lock (_sync)
    {
      return _sleeps.Remove(item);
    }
  }

  /// <summary>
  /// Human readable form.
  /// </summary>
  /// <returns>Representation of this object as a human readable string.</returns>
  public override string ToString()
  {
    // An empty collection prints "none". Otherwise it prints the count and the summed durations,
    // for example two sleeps of 100 and 250 ms against an expected 100 and 200 give "2: actual 350
    // ms, expected 300 ms."
    lock (_sync)
    {
      if (_sleeps.Count == 0)
      {
        return "none";
      }
      
      var result = new StringBuilder(128);
      result.Append(_sleeps.Count);
      result.Append(": actual ");
      // A long sum throws OverflowException if the combined durations exceed long.MaxValue.
      result.Append(_sleeps.Select(b => b.ActualDurationMs).Sum());
      result.Append(" ms, expected ");
      result.Append(_sleeps.Select(b => b.ExpectedDurationMs).Sum());
      result.Append(" ms.");

      return result.ToString();
    }
  }
}
