namespace Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The global registry translating a SQL statement's identifier into its live progress view.
/// </summary>
/// <remarks>
/// A statement is registered while its view is open and deregistered when the view closes.
/// The registry keeps a bounded set of weak references, so a lookup succeeds for the most
/// recently registered statements only while their view is still alive.
/// </remarks>
public static class ProgressStatementRegistry
{
    /// <summary>
    /// The number of statement identifiers of which the registry retains views before the
    /// oldest ones are forgotten.
    /// </summary>
    public const int MAX_STATEMENTS = 200;

    /// <summary>
    /// One lock guards both All and OpenOrder, so the dictionary and the queue always hold the same
    /// set of identifiers.
    /// </summary>
    private static readonly object Sync = new object();

    private static readonly Dictionary<Guid, WeakReference<IProgressStatementViewer>> All =
        new Dictionary<Guid, WeakReference<IProgressStatementViewer>>();

    /// <summary>
    /// Identifiers in first-registration order; the front is the oldest and is the first to be
    /// forgotten once more than MAX_STATEMENTS are held.
    /// </summary>
    private static readonly Queue<Guid> OpenOrder = new Queue<Guid>();

    /// <summary>
    /// Registers a view for a statement. Re-registering the same identifier with another
    /// view replaces it.
    /// </summary>
    public static void Register(GlobalState owner, ExecutionOptions executionOptions, Guid sqlStatementId, IProgressStatementViewer viewer)
    {
        lock (Sync)
        {
            // Only a new identifier is queued, so re-registering keeps its place in the order and
            // no identifier is ever queued twice.
            if (!All.ContainsKey(sqlStatementId))
            {
                OpenOrder.Enqueue(sqlStatementId);
            }

            All[sqlStatementId] = new WeakReference<IProgressStatementViewer>(viewer);

            // Trims from the oldest end. With 200 held, registering a 201st identifier drops the
            // first one even if its view is still alive.
            while (OpenOrder.Count > MAX_STATEMENTS)
            {
                All.Remove(OpenOrder.Dequeue());
            }
        }
    }

    /// <summary>
    /// Removes every registration of a view, no matter under which identifier, together with
    /// every registration whose view is no longer alive.
    /// </summary>
    public static void Deregister(GlobalState owner, ExecutionOptions executionOptions, IProgressStatementViewer viewer)
    {
        lock (Sync)
        {
            // Keys are gathered first and removed afterwards, because a Dictionary must not change
            // while it is being enumerated.
            List<Guid> gone = new List<Guid>();

            foreach (KeyValuePair<Guid, WeakReference<IProgressStatementViewer>> pair in All)
            {
                // Dead references are swept here too, so Deregister also prunes entries whose
                // views were collected without deregistering.
                if (!pair.Value.TryGetTarget(out IProgressStatementViewer? found) || ReferenceEquals(found, viewer))
                {
                    gone.Add(pair.Key);
                }
            }

            foreach (Guid id in gone)
            {
                All.Remove(id);
            }

            if (gone.Count > 0)
            {
                HashSet<Guid> goneSet = new HashSet<Guid>(gone);
                // The queue is rebuilt without the removed identifiers; leaving them would count
                // them against MAX_STATEMENTS and let them evict live ones later.
                Guid[] keep = OpenOrder.Where(id => !goneSet.Contains(id)).ToArray();
                OpenOrder.Clear();
                foreach (Guid id in keep)
                {
                    OpenOrder.Enqueue(id);
                }
            }
        }
    }

    /// <summary>Whether a view is registered for a statement and still alive.</summary>
    public static bool CanShow(GlobalState owner, ExecutionOptions executionOptions, Guid sqlStatementId)
    {
        lock (Sync)
        {
            // An entry whose view was collected counts as absent, the same as an unknown
            // identifier.
            return All.TryGetValue(sqlStatementId, out WeakReference<IProgressStatementViewer>? reference)
                   && reference.TryGetTarget(out _);
        }
    }

    /// <summary>
    /// Opens the progress view of a statement; no-op when no live view is registered.
    /// </summary>
    /// <returns><c>true</c> when a live view was found and shown; <c>false</c> otherwise.</returns>
    public static bool Show(GlobalState owner, ExecutionOptions executionOptions, Guid sqlStatementId)
    {
        IProgressStatementViewer? viewer;

        // The strong reference is taken under the lock, so the view cannot be collected between
        // lookup and call.
        lock (Sync)
        {
            if (!All.TryGetValue(sqlStatementId, out WeakReference<IProgressStatementViewer>? reference) || !reference.TryGetTarget(out viewer))
            {
                return false;
            }
        }

        // ShowStatement runs outside the lock so that a viewer calling back into Register or
        // Deregister cannot block the registry for its whole duration.
        return viewer!.ShowStatement(owner, executionOptions, sqlStatementId);
    }
}
