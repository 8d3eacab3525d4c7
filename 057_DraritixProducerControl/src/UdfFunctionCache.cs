using Draritix.Basics;
using Draritix.Producer.Office;

namespace Draritix.Producer.Control;

/// <summary>
/// Contains cached function results for table valued functions.
/// </summary>
public class UdfFunctionCache
    : StorageEntryCollection<string, StorageEntry<UdfFunctionCacheEntryValue>, UdfFunctionCacheEntryValue>
{
    private static readonly object Guard = new();

    private static UdfFunctionCache? current;

    /// <summary>
    /// Lazy singleton with double-checked locking; both store and lookup are switched on before the
    /// instance is published.
    /// </summary>
    public static UdfFunctionCache Current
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
                        current = new UdfFunctionCache();
                        current.StoreEnabled = true;
                        current.LookupEnabled = true;
                    }
                }
            }

            return current;
        }
    }

    /// <summary>
    /// The numbers are seconds: 86400 is one day and 3600 one hour; 1000 is passed as the count
    /// argument.
    /// </summary>
    public UdfFunctionCache()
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
