using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// The recorded sleeps of one SQL execution.
/// </summary>
[JsonDocumentation("The collection of sleeps measured within a SQL execution, with its running count.", Title = "Sql Execution Sleeps", AvailableSince = "25.0")]
public sealed class SqlExecutionSleeps : ICollection<SqlExecutionSleep>
{
    /// <summary>
    /// Guarded by _lockSleeps in every member except the constructor that takes a sequence of
    /// sleeps.
    /// </summary>
    private readonly List<SqlExecutionSleep> _sleeps = new List<SqlExecutionSleep>();
    
    /// <summary>
    /// Lock for the collection: recording a sleep and reporting the count are done from
    /// multi-threaded code.
    /// </summary>
    private readonly object _lockSleeps = new object();

    /// <summary>
    /// Full name of the .NET type of this object, <c>Draritix.Basics.SqlExecutionSleeps</c>.
    ///
    /// Available in JSON output to tell a reader what the object is.
    /// </summary>
    private readonly string _metadataType = typeof(SqlExecutionSleeps).FullName;
    
    /// <summary>
    /// Full name of the .NET type of this object, <c>Draritix.Basics.SqlExecutionSleeps</c>,
    /// which tells a reader what shape the JSON has.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]        
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.SqlExecutionSleeps, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.SqlExecutionSleeps", AvailableSince = "25.0")]
    public string MetadataType
    {
        get
        {
            return _metadataType;
        }
    }
    
    /// <summary>
    /// Constructs a deserializable collection of sleeps.
    /// </summary>
    public SqlExecutionSleeps()
    {
    }
    
    /// <summary>
    /// Constructs a collection from the given sleeps.
    /// </summary>
    public SqlExecutionSleeps(
        GlobalState                 owner,
        ExecutionOptions            executionOptions,
        IEnumerable<SqlExecutionSleep> sleeps)
    {
        // No lock is needed here because the instance is not yet visible to other threads.
        _sleeps.AddRange(sleeps);
    }
    
    /// <summary>
    /// Adds a sleep.
    /// </summary>
    public void Add(SqlExecutionSleep sleep)
    {
        lock (_lockSleeps)
        {
            _sleeps.Add(sleep);
        }
    }

    /// <summary>
    /// Adds the given sleeps.
    /// </summary>
    public void AddRange(IEnumerable<SqlExecutionSleep> sleeps)
    {
        lock (_lockSleeps)
        {
            // The source is enumerated while the lock is held, so a slow or lazy sequence blocks
            // every other caller until it finishes.
            _sleeps.AddRange(sleeps);
        }
    }
    
    /// <summary>
    /// Adds a sleep.
    /// </summary>
    public void Add(
        GlobalState     owner,
        ExecutionOptions executionOptions,
        double          expectedDurationMs,
        double          actualDurationMs,
        string?         messageCodeOrigin,
        string?         descriptionOrigin,
        string?         partitionCode,
        string?         tableName,
        DateTime        startUtc,
        DateTime        endUtc)
    {
        lock (_lockSleeps)
        {
            // The sleep is built inside the lock, so ids follow the order in which sleeps are
            // added to this collection.
            SqlExecutionSleep sleep = new SqlExecutionSleep(owner, executionOptions,
                messageCodeOrigin, descriptionOrigin, partitionCode, tableName,
                expectedDurationMs,
                actualDurationMs,
                startUtc,
                endUtc);
        
            _sleeps.Add(sleep);
        }
    }
    
    /// <summary>
    /// Gets the sleeps of this collection.
    /// </summary>
    public IReadOnlyList<SqlExecutionSleep> GetList()
    {
        lock (_lockSleeps)
        {
            // Returns a snapshot copy, so callers can enumerate it while other threads keep adding
            // sleeps.
            SqlExecutionSleep[] result  = _sleeps.ToArray();

            return result;
        }
    }

    /// <summary>
    /// Number of sleeps currently in the collection.
    /// </summary>
    [JsonProperty("Count", Order = 10)]
    [JsonPropertyOrder(10)]
    [JsonPropertyName("Count")]
    [JsonDocumentation("Number of sleeps currently in the collection.", AvailableSince = "25.0")]
    public int Count
    {
        get
        {
            lock (_lockSleeps)
            {
                return _sleeps.Count;
            }
        }
    }

    public bool IsReadOnly => false;

    /// <summary>
    /// Enumerates the snapshot, so changes made during a foreach neither throw nor show up in it.
    /// </summary>
    public IEnumerator<SqlExecutionSleep> GetEnumerator() => GetList().GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public void Clear()
    {
        lock (_lockSleeps)
        {
            _sleeps.Clear();
        }
    }

    public bool Contains(SqlExecutionSleep item)
    {
        lock (_lockSleeps)
        {
            // Uses reference equality because SqlExecutionSleep does not override Equals, so a
            // clone is not found even though it carries the same Id.
            return _sleeps.Contains(item);
        }
    }

    public void CopyTo(SqlExecutionSleep[] array, int arrayIndex)
    {
        lock (_lockSleeps)
        {
            _sleeps.CopyTo(array, arrayIndex);
        }
    }

    public bool Remove(SqlExecutionSleep item)
    {
        lock (_lockSleeps)
        {
            return _sleeps.Remove(item);
        }
    }

    /// <summary>
    /// Description of this collection, for reporting.
    /// </summary>
    public override string ToString()
    {
        int     count;
        double  totalActual     = 0;
        double  totalExpected   = 0;

        // The totals are summed under the lock so count and sums describe the same moment; the
        // string is formatted after the lock is released.
        lock (_lockSleeps)
        {
            count = _sleeps.Count;

            if (count == 0)
            {
                return "none";
            }
            
            for (int i = 0; i < count; i++)
            {
                SqlExecutionSleep sleep = _sleeps[i];
                totalActual     += sleep.ActualDurationMs;
                totalExpected   += sleep.ExpectedDurationMs;
            }
        }
        
        StringBuilder sb = new StringBuilder(128);
        sb.Append(count);
        sb.Append(": actual ");
        // Unlike the single-sleep text, these totals are printed unrounded with default double
        // formatting; for example, 1.5 + 2.25 prints 3.75.
        sb.Append(totalActual);
        sb.Append(" ms, expected ");
        sb.Append(totalExpected);
        sb.Append(" ms.");
        return sb.ToString();
    }
}
