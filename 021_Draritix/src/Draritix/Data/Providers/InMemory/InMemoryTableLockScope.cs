/*
 * Holds a ReaderWriterLockSlim and whether it was entered for writing, and on Dispose exits that
 * same mode, so a using block releases the table lock.
 */
using System.Threading;

namespace Draritix.Data.Providers.InMemory;

/// <summary>
/// Releases an in-memory table lock when disposed.
/// </summary>
public readonly struct InMemoryTableLockScope : System.IDisposable
{
    private readonly ReaderWriterLockSlim _lock;
    /// <summary>
    /// Must match the mode the caller entered; otherwise ReaderWriterLockSlim throws
    /// SynchronizationLockException.
    /// </summary>
    private readonly bool _writeLock;

    internal InMemoryTableLockScope(ReaderWriterLockSlim lockObject, bool writeLock)
    {
        _lock = lockObject;
        _writeLock = writeLock;
    }

    /// <summary>
    /// Releases the lock.
    /// </summary>
    public void Dispose()
    {
        // A default-constructed scope has no lock, so disposing it does nothing.
        if (_lock == null)
        {
            return;
        }

        if (_writeLock)
        {
            _lock.ExitWriteLock();
        }
        else
        {
            _lock.ExitReadLock();
        }
    }
}
