using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Draritix.Data.Providers.FileManagement
{
    /// <summary>
    /// A read of a platform which returns its result page per page, the rows read so far
    /// being available while the rest is still read in the background.
    /// </summary>
    /// <typeparam name="T">Type of a row of the result.</typeparam>
    public sealed class FileTreePagedRead<T>
    {
        private readonly object _padlock = new object();

        private readonly List<T> _items = new List<T>();

        private string _nextToken;

        private bool _finished;

        private bool _reading;

        /// <summary>
        /// This is set once a page has been stored or reading has ended, and it is never cleared.
        /// WaitForFirstPage waits on it.
        /// </summary>
        private bool _photographed;

        private string _lastError;

        /// <summary>
        /// Error of the last read, when one occurred; otherwise null.
        /// </summary>
        public string LastError
        {
            get { return _lastError; }

            private set { _lastError = value; }
        }

        /// <summary>
        /// The rows which can be read so far, together with whether all have been read.
        /// </summary>
        public (IReadOnlyList<T> Items, bool Finished) Snapshot()
        {
            lock (_padlock)
            {
                // A copy is returned, so the caller can enumerate it while Read keeps appending.
                return (_items.ToList(), _finished);
            }
        }

        /// <summary>
        /// Starts reading the further pages, when the read is not already running.
        /// </summary>
        /// <returns>Whether the read was started by this call.</returns>
        public bool TryBegin()
        {
            lock (_padlock)
            {
                // A finished read never starts again. A read that failed or was cancelled leaves
                // _finished false, so it can be begun again and continues from the stored token.
                if (_finished || _reading)
                {
                    return false;
                }

                // The caller that gets true must go on to call Read, because only its finally
                // block clears this flag.
                _reading = true;

                return true;
            }
        }

        /// <summary>
        /// Reads the pages with <paramref name="readPage" />, continuing from the token of
        /// the next page, until all rows are read, the read is aborted by
        /// <paramref name="token" /> or an error occurs.
        /// </summary>
        /// <param name="readPage">
        /// Reads the page of a token, returning its rows together with the token of the next
        /// page, or null when the page is the last.
        /// </param>
        /// <param name="token">Signals the cancellation of the read.</param>
        public void Read(Func<string, (IReadOnlyList<T> Items, string NextToken)> readPage, CancellationToken token)
        {
            try
            {
                while (!token.IsCancellationRequested)
                {
                    string startingToken;

                    lock (_padlock)
                    {
                        startingToken = _nextToken;
                    }

                    // The page is read outside the lock, so Snapshot and WaitForFirstPage are not
                    // held up by a slow platform. The first call receives a null token.
                    var (items, nextToken) = readPage(startingToken);

                    lock (_padlock)
                    {
                        // Rows and the next token change under one lock, so a snapshot never sees
                        // the token run ahead of its rows.
                        _items.AddRange(items);

                        _nextToken = nextToken;

                        // Only a null token ends the read. An empty page that carries a token
                        // leads to another request.
                        _finished = nextToken == null;

                        _photographed = true;

                        Monitor.PulseAll(_padlock);
                    }

                    if (nextToken == null)
                    {
                        break;
                    }
                }

                LastError = null;
            }
            catch (Exception exception)
            {
                // A failing page adds no rows and does not advance the token, so a restarted read
                // asks for that page again. Rows stored before the error stay.
                LastError = exception.Message;
            }
            finally
            {
                lock (_padlock)
                {
                    _reading = false;

                    // This is also set when reading ended before any page, so a waiter returns at
                    // once instead of waiting out its limit.
                    _photographed = true;

                    Monitor.PulseAll(_padlock);
                }
            }
        }

        /// <summary>
        /// Waits until the first page could be read or reading ended without a page,
        /// for at most <paramref name="limit" />.
        /// </summary>
        /// <param name="limit">Longest time to wait.</param>
        /// <returns>Whether a page was read or reading ended within the limit.</returns>
        public bool WaitForFirstPage(TimeSpan limit)
        {
            var stopwatch = Stopwatch.StartNew();

            lock (_padlock)
            {
                while (!_photographed)
                {
                    var remaining = limit - stopwatch.Elapsed;

                    // The remaining time is recomputed each round, so the total wait stays within
                    // the limit. A zero or negative limit returns the current state without
                    // waiting, and no negative timeout reaches Monitor.Wait, which would take
                    // minus one millisecond as infinite.
                    if (remaining <= TimeSpan.Zero || !Monitor.Wait(_padlock, remaining))
                    {
                        break;
                    }
                }

                // This is true also when reading ended with an error or cancellation and no rows.
                // Snapshot and LastError tell these cases apart.
                return _photographed;
            }
        }
    }
}
