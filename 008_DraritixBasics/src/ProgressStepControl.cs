namespace Draritix.Basics;

using System.Collections.Generic;
using System.Threading;

/// <summary>
/// The little remote control of one progress step: it sees the rows going by, may hold
/// them back, and may cut the step short.
/// </summary>
/// <remarks>
/// <para>
/// <b>Synchronisation.</b> <see cref="RowsToRelease"/> and <see cref="SharedRowsOut"/> are
/// read and written atomically (<see cref="Interlocked.Read(ref long)"/> and
/// <see cref="Interlocked.Exchange(ref long, long)"/>).
/// </para>
/// <para>
/// <b>Keeping rows.</b> Every row handed to
/// <see cref="KeepRow(GlobalState,ExecutionOptions,string[])"/> is kept up to an amount that
/// the control itself bounds; older rows are dropped first.
/// </para>
/// </remarks>
public sealed class ProgressStepControl
{
    /// <summary>The number of most recent rows kept for <see cref="GetRowsKept"/>.</summary>
    public const int MAX_ROWS_KEPT = 100;

    /// <summary>The cap on the estimated size of the kept rows, in bytes.</summary>
    public const long MAX_BYTES_KEPT = 1024L * 1024L;

    /// <summary>
    /// Guards _rowsKept and _estimatedBytesKept together so the byte estimate always matches the
    /// rows in the list.
    /// </summary>
    private readonly object _kept = new object();

    private readonly List<string[]> _rowsKept = new List<string[]>();

    private long _estimatedBytesKept;

    private ProgressPace _pace;

    /// <summary>
    /// Only values above 0 are counted down by PayOneRow; 0 and -1 stay as they are until set
    /// again.
    /// </summary>
    private long _rowsToRelease = -1L;

    /// <summary>How the step behaves after a row has been released.</summary>
    public ProgressPace Pace
    {
        get { return _pace; }
        set { _pace = value; }
    }

    /// <summary>
    /// The number of rows still to be released. -1 is the initial value.
    /// </summary>
    public long RowsToRelease
    {
        get { return Interlocked.Read(ref _rowsToRelease); }
        set { Interlocked.Exchange(ref _rowsToRelease, value); }
    }

    /// <summary>
    /// Pays one row of a release. Values of 0 or less are not touched, and the
    /// read-and-store is a single compare and swap, so a change made on another thread is
    /// neither lost nor set back.
    /// </summary>
    internal void PayOneRow()
    {
        // Lock-free decrement. Another thread may store a new value between the read and the swap;
        // the loop then retries against that value instead of overwriting it.
        long observedValue = Interlocked.Read(ref _rowsToRelease);

        while (observedValue > 0)
        {
            // CompareExchange returns the value it found; it equals observedValue only when our
            // decrement was stored.
            long readValue = Interlocked.CompareExchange(ref _rowsToRelease, observedValue - 1, observedValue);

            if (readValue == observedValue)
            {
                return;
            }

            // Lost the race: retry with the fresh value, which stops the loop if it has meanwhile
            // dropped to 0 or below.
            observedValue = readValue;
        }
    }

    private bool _isShared;

    /// <summary>
    /// Whether this control is shared with other statements.
    /// </summary>
    public bool IsShared
    {
        get { return _isShared; }
        internal set { _isShared = value; }
    }

    private long _sharedRowsOut;

    /// <summary>
    /// The rows of the statements this control is shared with, summed up.
    /// </summary>
    public long SharedRowsOut
    {
        get { return Interlocked.Read(ref _sharedRowsOut); }
    }

    internal long AddSharedRowsOut(long addition)
    {
        return Interlocked.Add(ref _sharedRowsOut, addition);
    }

    /// <summary>
    /// Sets the rows of the statements this control is shared with.
    /// </summary>
    internal void SetRowsOut(long rowsOut)
    {
        Interlocked.Exchange(ref _sharedRowsOut, rowsOut);
    }

    /// <summary>
    /// Counts rows that passed a shared control and returns the rows counted so far, which is the
    /// ordinal of the last of them.
    /// </summary>
    internal long RegisterRow(long count)
    {
        return AddSharedRowsOut(count);
    }

    /// <summary>
    /// A row starts to go by: it is paid out of the rows still to be released.
    /// </summary>
    internal void BeginPeek()
    {
        PayOneRow();
    }

    private long _releaseGeneration;

    /// <summary>
    /// The number of releases the step has been asked for so far — 0 before the first one.
    /// </summary>
    public long ReleaseGeneration
    {
        get { return _releaseGeneration; }
        set { _releaseGeneration = value; }
    }

    private long _freezeAfterRows = -1L;

    /// <summary>
    /// Holds the step back after that many further rows. -1 is off.
    /// </summary>
    public long FreezeAfterRows
    {
        get { return _freezeAfterRows; }
        set { _freezeAfterRows = value; }
    }

    private long _stopAfterRows = -1L;

    /// <summary>
    /// How many further rows the step goes on for before it is cut short. -1 is off.
    /// </summary>
    public long StopAfterRows
    {
        get { return _stopAfterRows; }
        set { _stopAfterRows = value; }
    }

    private int? _freezeOnColumn;

    private string? _freezeOnValue;

    private ProgressFreezeComparison _freezeComparison;

    /// <summary>The 0-based column a predicate freeze looks at; null if there is none.</summary>
    public int? FreezeOnColumn
    {
        get { return _freezeOnColumn; }
        set { _freezeOnColumn = value; }
    }

    /// <summary>The value a predicate freeze compares the column against; null if there is none.</summary>
    public string? FreezeOnValue
    {
        get { return _freezeOnValue; }
        set { _freezeOnValue = value; }
    }

    /// <summary>How <see cref="FreezeOnColumn"/> is compared with <see cref="FreezeOnValue"/>.</summary>
    public ProgressFreezeComparison FreezeComparison
    {
        get { return _freezeComparison; }
        set { _freezeComparison = value; }
    }

    private bool _isPeeking;

    /// <summary>
    /// Whether the step is being peeked at rather than driven hands-off.
    /// </summary>
    public bool IsPeeking
    {
        get { return _isPeeking; }
        set { _isPeeking = value; }
    }

    private string[]? _peekColumnNames;

    /// <summary>
    /// The column names used while the step <see cref="IsPeeking"/>; null when not set.
    /// </summary>
    public string[]? PeekColumnNames
    {
        get { return _peekColumnNames; }
        set { _peekColumnNames = value; }
    }

    /// <summary>
    /// The step's most recent rows in text form — at most <see cref="MAX_ROWS_KEPT"/> of
    /// them, the most recent at the end — or an empty list when none have been kept.
    /// </summary>
    public IReadOnlyList<string[]> GetRowsKept(GlobalState owner, ExecutionOptions executionOptions)
    {
        lock (_kept)
        {
            // A copy is returned so callers can enumerate it while KeepRow keeps changing the list
            // on other threads.
            return _rowsKept.ToArray();
        }
    }

    /// <summary>The estimated bytes currently held in the kept rows.</summary>
    public long EstimatedBytesKept
    {
        // Written under _kept but read here without it; Interlocked.Read keeps the 64-bit read
        // whole.
        get { return Interlocked.Read(ref _estimatedBytesKept); }
    }

    /// <summary>
    /// Keeps one row's values for <see cref="GetRowsKept"/>, dropping the oldest rows
    /// once more than <see cref="MAX_ROWS_KEPT"/> are on hand or everything kept
    /// exceeds <see cref="MAX_BYTES_KEPT"/>.
    /// </summary>
    public void KeepRow(GlobalState owner, ExecutionOptions executionOptions, string?[] values)
    {
        // The estimate counts two bytes per UTF-16 char and ignores array and string overhead;
        // null values count as 0. A row of "abc" and null estimates 6 bytes.
        long bytes = 0L;

        foreach (string? value in values)
        {
            bytes += (value?.Length ?? 0) * 2L;
        }

        lock (_kept)
        {
            // The caller's array is kept as is, not copied.
            _rowsKept.Add(values!);
            _estimatedBytesKept += bytes;

            // The newest row is never dropped for size alone: Count > 1 lets a single row bigger
            // than MAX_BYTES_KEPT stay on its own.
            while (_rowsKept.Count > MAX_ROWS_KEPT || (_estimatedBytesKept > MAX_BYTES_KEPT && _rowsKept.Count > 1))
            {
                string?[] removed = _rowsKept[0];
                long removedBytes = 0L;

                foreach (string? value in removed)
                {
                    // Recomputed the same way as when the row was added, so the running total
                    // returns to 0 once all rows are gone.
                    removedBytes += (value?.Length ?? 0) * 2L;
                }

                // RemoveAt(0) shifts the list, but with at most MAX_ROWS_KEPT + 1 rows that cost
                // is bounded.
                _rowsKept.RemoveAt(0);
                _estimatedBytesKept -= removedBytes;
            }
        }
    }

    /// <summary>
    /// Forgets the kept rows.
    /// </summary>
    public void ClearRowsKept(GlobalState owner, ExecutionOptions executionOptions)
    {
        lock (_kept)
        {
            _rowsKept.Clear();
            _estimatedBytesKept = 0L;
        }
    }
}
