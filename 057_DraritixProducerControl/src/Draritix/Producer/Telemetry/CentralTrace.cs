/*
 * Keeps one shared, bounded, in-memory buffer of trace entries. Current lazily creates the single
 * instance. Add appends under a lock and drops the oldest entries past the limit. GetEnumerator
 * returns a snapshot taken under the same lock, so callers can iterate while other threads keep
 * adding.
 */
using System.Collections.Generic;

namespace Draritix.Producer.Telemetry;

/// <summary>
/// Keeps the most recent trace entries in memory.
/// </summary>
internal class
    CentralTrace
{
    /// <summary>
    /// Caps the queue size. Once Add pushes the count past this, the oldest entries go first: the
    /// 100001st add evicts the first entry.
    /// </summary>
    private const int MaximumEntries = 100000;

    private static readonly object guardCurrent = new();

    private static CentralTrace current;

    private readonly Queue<CentralTraceEntry> entries = new();

    private readonly object guardEntries = new();

    public CentralTrace()
    {
    }

    public static CentralTrace Current
    {
        get
        {
            // The outer check skips the lock after the instance exists. The inner check stops two
            // threads that both saw null from each creating an instance.
            if (current == null)
            {
                lock (guardCurrent)
                {
                    if (current == null)
                    {
                        current = new CentralTrace();
                    }
                }
            }

            return current;
        }
    }

    public void Add(
        CentralTraceEntry entry)
    {
        lock (guardEntries)
        {
            entries.Enqueue(entry);

            while (entries.Count > MaximumEntries)
            {
                entries.Dequeue();
            }
        }
    }

    public IEnumerator<CentralTraceEntry> GetEnumerator()
    {
        List<CentralTraceEntry> copy;

        lock (guardEntries)
        {
            // The entries are copied under the lock because an Enqueue or Dequeue during
            // enumeration would invalidate a live Queue enumerator.
            copy = new List<CentralTraceEntry>(entries);
        }

        return copy.GetEnumerator();
    }
}
