using System;
using System.Threading;

namespace Draritix.Data.Providers.FileManagement
{
    /// <summary>
    /// Admission lane of the reads of a file tree provider, transfers of the files
    /// included, in which background work stands aside for foreground requests.
    /// </summary>
    public sealed class FileTreeReadLane
    {
        /// <summary>
        /// Longest a background read waits before testing again whether it may continue.
        /// </summary>
        public static readonly TimeSpan StandAside = TimeSpan.FromMilliseconds(250);

        /// <summary>
        /// The lock is created with the default no-recursion policy, so a read that enters the lane
        /// again on the same thread throws LockRecursionException.
        /// </summary>
        private readonly ReaderWriterLockSlim _lane = new ReaderWriterLockSlim();

        private int _waited;

        /// <summary>
        /// Number of threads which wait to read or are reading in the foreground, which
        /// gives a background read its opportunity to stand aside.
        /// </summary>
        public int WaitedFor => Volatile.Read(ref _waited);

        /// <summary>
        /// Runs <paramref name="read" /> in the lane of the provider.
        /// </summary>
        /// <typeparam name="T">Type of the result.</typeparam>
        /// <param name="alone">Whether the read must run alone in the lane.</param>
        /// <param name="read">Function to run.</param>
        /// <returns>The result of <paramref name="read" />.</returns>
        public T Read<T>(bool alone, Func<T> read)
        {
            // The read is counted before the lock is entered, so background reads stand aside as
            // soon as a foreground read is queued, not only once it runs.
            Interlocked.Increment(ref _waited);

            try
            {
                if (alone)
                {
                    // A read that runs alone excludes every other read, background reads included.
                    _lane.EnterWriteLock();
                }
                else
                {
                    _lane.EnterReadLock();
                }

                try
                {
                    return read();
                }
                finally
                {
                    if (alone)
                    {
                        _lane.ExitWriteLock();
                    }
                    else
                    {
                        _lane.ExitReadLock();
                    }
                }
            }
            finally
            {
                // The count is decremented in the outer finally, so it drops even when entering
                // the lock or the read throws.
                Interlocked.Decrement(ref _waited);
            }
        }

        /// <summary>
        /// Runs <paramref name="read" /> in the lane of the provider, standing aside while
        /// foreground requests wait or <paramref name="hasRoom" /> tells it to.
        /// </summary>
        /// <typeparam name="T">Type of the result.</typeparam>
        /// <param name="hasRoom">Whether the background work may read another object.</param>
        /// <param name="read">Function to run.</param>
        /// <param name="token">Signals the cancellation of the work.</param>
        /// <returns>The result of <paramref name="read" />.</returns>
        public T ReadInBackground<T>(Func<bool> hasRoom, Func<T> read, CancellationToken token)
        {
            // Background reads are not counted in _waited, so they never make one another stand
            // aside. hasRoom is asked only while no foreground read is counted.
            while (true)
            {
                token.ThrowIfCancellationRequested();

                if (WaitedFor == 0 && hasRoom())
                {
                    _lane.EnterReadLock();

                    try
                    {
                        // This is tested again inside the lock, because a foreground read may have
                        // arrived while this one waited to enter. The lock is then released and
                        // the loop stands aside.
                        if (WaitedFor == 0)
                        {
                            return read();
                        }
                    }
                    finally
                    {
                        _lane.ExitReadLock();
                    }
                }

                // This waits at most StandAside and wakes early on cancellation, which the next
                // round raises as OperationCanceledException.
                token.WaitHandle.WaitOne(StandAside);
            }
        }
    }
}
