using Draritix.Basics;
using Draritix.Producer.Office;

namespace Draritix.Producer.Control;

/// <summary>
/// Contains cached function results for all rows of a table valued functions.
/// </summary>
public class UdfFunctionRowsCache
    : StorageEntryCollection<string, StorageEntry<UdfFunctionRowsCacheEntryValue>, UdfFunctionRowsCacheEntryValue>
{
    private static readonly object Guard = new();

    private static UdfFunctionRowsCache? current;

    /// <summary>
    /// Lazy singleton created once under Guard, with store and lookup enabled at creation.
    /// </summary>
    public static UdfFunctionRowsCache Current
    {
        get
        {
            // Watch out for lock(this), even with AddUpdate... you need double-checking/locking.
            if (current == null)
            {
                lock (Guard)
                {
                    if (current == null)
                    {
                        current = new UdfFunctionRowsCache();
                        current.StoreEnabled = true;
                        current.LookupEnabled = true;
                    }
                }
            }

            return current;
        }
    }

    /// <summary>
    /// Built with the same arguments as UdfFunctionCache: 86400 seconds (one day), true, 1000 and
    /// 3600 seconds (one hour).
    /// </summary>
    public UdfFunctionRowsCache()
        : base(
            60 * 60 * 24,
            true,
            1000,
            60 * 60)
    {
    }

    /// <summary>
    /// Removes the entries past their lifetime or, with purgeAll (as when a database is opened), all entries: the
    /// cache then starts anew (written from its caller, UdfUtilities.ClearUdfCache).
    /// </summary>
    /// <returns>Number of entries removed.</returns>
    public int Purge(GlobalState owner, ExecutionOptions executionOptions, bool purgeAll)
    {
        if (!purgeAll)
        {
            return Purge(owner, executionOptions);
        }

        lock (Guard)
        {
            if (ReferenceEquals(current, this))
            {
                current = null;
            }
        }

        return Count;
    }
}
