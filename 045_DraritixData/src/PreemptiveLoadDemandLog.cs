using System.Collections.Concurrent;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Waarneming van de vraag: welke objecten werden gelezen, door wélk statement. Deze waarnemingen vormen de
/// empirie waarop <see cref="PreemptiveLoadJournal" /> zijn raming grondt.
/// </summary>
public sealed class PreemptiveLoadDemandLog
{
    /// <summary>
    /// Observations wait here until Drain empties the queue in one pass; the queue is bounded by
    /// MAXIMUM_HELD, not by time.
    /// </summary>
    private readonly ConcurrentQueue<PreemptiveLoadJournalEntry> _queue = new();
    /// <summary>
    /// Each set of full names is locked on its own instance, because a HashSet is not safe for
    /// concurrent Add and read.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, HashSet<string>> _objectsByStatement = new();
    private readonly ConcurrentQueue<Guid> _statementOrder = new();
    public const int MAXIMUM_STATEMENTS_REMEMBERED = 256;

    /// <summary>
    /// Maximale wachtrij-lengte. Daarboven worden waarnemingen overgeslagen en wordt het aantal overgeslagen
    /// waarnemingen bijgehouden.
    /// </summary>
    public const int MAXIMUM_HELD = 10_000;
    private long _droppedCount;

    /// <summary>
    /// Empty table names and reads by the pre-emptive loader itself are ignored; everything else is
    /// recorded, or counted as dropped once the queue is full.
    /// </summary>
    public void Notice(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string catalogName,
        string schemaName,
        string tableName,
        string partitionCode,
        bool isInternal)
    {
        if (string.IsNullOrEmpty(tableName))
        {
            return;
        }

        // Lezen door het pre-emptive laden zelf telt niet als vraag; anders voedt de levering haar eigen
        // waarneming.
        if (executionOptions.SessionIOOrigin == SessionIOOrigin.Preemptive)
        {
            return;
        }

        // De wachtrij wordt begrensd; een overgeslagen waarneming wordt geteld.
        if (_queue.Count >= MAXIMUM_HELD)
        {
            Interlocked.Increment(ref _droppedCount);
            return;
        }

        // The per-statement object set is updated even when the journal entry is later dropped by
        // nothing, so both views stay in step for accepted reads.
        AddStatementObject(executionOptions, catalogName, schemaName, tableName);

        _queue.Enqueue(
            new PreemptiveLoadJournalEntry(
                owner,
                executionOptions,
                catalogName,
                schemaName,
                tableName,
                partitionCode,
                DateTime.UtcNow,
                isInternal));
    }

    private void AddStatementObject(
        ExecutionOptions executionOptions,
        string catalogName,
        string schemaName,
        string tableName)
    {
        Guid? statementId = executionOptions.SqlStatementId;

        if (!statementId.HasValue)
        {
            return;
        }

        // GetOrAdd may run the factory more than once under contention, so a statement id can be
        // enqueued twice in the order queue and evicted early.
        HashSet<string> objects =
            _objectsByStatement.GetOrAdd(
                statementId.Value,
                _ =>
                {
                    _statementOrder.Enqueue(statementId.Value);

                    // Alleen de laatste statements worden onthouden; de oudste vervallen.
                    while (_statementOrder.Count > MAXIMUM_STATEMENTS_REMEMBERED &&
                           _statementOrder.TryDequeue(out Guid remembered))
                    {
                        _objectsByStatement.TryRemove(remembered, out HashSet<string>? _);
                    }

                    return new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                });

        // Names are compared ignoring case, so "Db.Sales.Orders" and "db.sales.orders" count as
        // one object.
        var fullName = $"{catalogName}.{schemaName}.{tableName}";

        lock (objects)
        {
            objects.Add(fullName);
        }
    }

    /// <summary>
    /// Objecten die het statement met het opgegeven id gelezen heeft, op hun volledige naam.
    /// </summary>
    public IReadOnlyList<string> GetObjectsReadByStatement(Guid? statementId)
    {
        if (!statementId.HasValue ||
            !_objectsByStatement.TryGetValue(statementId.Value, out HashSet<string>? objects))
        {
            return [];
        }

        lock (objects)
        {
            // A copy is returned under the lock, so the caller never sees later additions.
            return objects.ToList();
        }
    }

    /// <summary>
    /// The owner and executionOptions arguments are not used; the whole queue is taken, and entries
    /// arriving during the loop are included.
    /// </summary>
    public IReadOnlyList<PreemptiveLoadJournalEntry> Drain(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        var entries = new List<PreemptiveLoadJournalEntry>();

        while (_queue.TryDequeue(out PreemptiveLoadJournalEntry? entry))
        {
            entries.Add(entry);
        }

        return entries;
    }

    public int Count => _queue.Count;

    public long DroppedCount => Interlocked.Read(ref _droppedCount);
}
