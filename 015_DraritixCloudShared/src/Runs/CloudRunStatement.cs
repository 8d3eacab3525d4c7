using System;
using System.Text;
using System.Threading;



namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// The result of one statement within a run.
///
/// A statement moves from <see cref="CloudRunStatementState.Pending"/> via
/// <see cref="CloudRunStatementState.Running"/> to an ending state; a statement that was still pending when the
/// run ended becomes <see cref="CloudRunStatementState.Skipped"/>.
/// </summary>
public sealed class CloudRunStatement
{
    private DateTime? startedUtc;
    private DateTime? endedUtc;
    private long? rowCount;
    private object? result;
    private Exception? error;
    private readonly int ordinal;
    private readonly Guid statementId;
    private readonly string text;

    /// <summary>
    /// The first moment at which the result was delivered to the client.
    /// </summary>
    private DateTime? firstDeliveredUtc;
    private bool isResultReleased;
    /// <summary>
    /// Zero until claimed, then one for good; switched with Interlocked, not under stateLock.
    /// </summary>
    private int outcomeAccountingClaim;
    private readonly int startLineNumber;
    private readonly int lineCount;

    /// <summary>
    /// All changing attributes are only accessed behind this lock.
    /// </summary>
    private readonly object stateLock = new();

    /// <summary>
    /// The output written by the statement, in the order in which it appeared.
    /// </summary>
    private readonly StringBuilder writtenOutput = new();
    private CloudRunStatementState state = CloudRunStatementState.Pending;

    public CloudRunStatement(int ordinal, Guid statementId, string text, int startLineNumber, int lineCount)
    {
        this.ordinal = ordinal;
        this.statementId = statementId;
        this.text = text;
        this.startLineNumber = startLineNumber;
        this.lineCount = lineCount;
    }

    public int Ordinal => this.ordinal;

    public Guid StatementId => this.statementId;

    public string Text => this.text;

    public int StartLineNumber => this.startLineNumber;

    public int LineCount => this.lineCount;

    public CloudRunStatementState State
    {
        get
        {
            lock (this.stateLock)
            {
                return this.state;
            }
        }
    }

    public DateTime? StartedUtc
    {
        get
        {
            lock (this.stateLock)
            {
                return this.startedUtc;
            }
        }
    }

    public DateTime? EndedUtc
    {
        get
        {
            lock (this.stateLock)
            {
                return this.endedUtc;
            }
        }
    }

    /// <summary>
    /// The number of rows reported at the end of the statement, if any.
    /// </summary>
    public long? RowCount
    {
        get
        {
            lock (this.stateLock)
            {
                return this.rowCount;
            }
        }
    }

    public Exception? Error
    {
        get
        {
            lock (this.stateLock)
            {
                return this.error;
            }
        }
    }

    /// <summary>
    /// The output that the execution of the statement has written.
    /// </summary>
    public string Output
    {
        get
        {
            lock (this.stateLock)
            {
                return this.writtenOutput.ToString();
            }
        }
    }

    /// <summary>
    /// Whether the delivered result of the statement was already released by a sweep; the outcome
    /// (<see cref="State"/>, <see cref="StartedUtc"/>, <see cref="EndedUtc"/>, <see cref="RowCount"/>,
    /// <see cref="Error"/>, <see cref="Output"/>) remains even then.
    /// </summary>
    public bool IsResultReleased
    {
        get
        {
            lock (this.stateLock)
            {
                return this.isResultReleased;
            }
        }
    }

    /// <summary>
    /// The first moment at which the result was delivered to the client, <c>null</c> when not delivered yet.
    /// </summary>
    public DateTime? FirstDeliveredUtc
    {
        get
        {
            lock (this.stateLock)
            {
                return this.firstDeliveredUtc;
            }
        }
    }

    public bool HasEnded => IsEndState(this.State);

    public static bool IsEndState(CloudRunStatementState state) =>
        state is not CloudRunStatementState.Pending and not CloudRunStatementState.Running;

    public object? GetResult()
    {
        lock (this.stateLock)
        {
            return this.result;
        }
    }

    public void MarkDelivered(DateTime nowUtc)
    {
        lock (this.stateLock)
        {
            // Only the first delivery is kept, so later deliveries do not push back the moment at
            // which the result is released.
            this.firstDeliveredUtc ??= nowUtc;
        }
    }

    /// <summary>
    /// Whether this caller is the first to claim the accounting of the outcome of the statement; only the first
    /// call returns <c>true</c>.
    /// </summary>
    public bool TryClaimOutcomeAccounting()
    {
        // Example: two callers racing: the first exchange sees 0 and returns true, the second sees
        // 1 and returns false.
        return Interlocked.Exchange(ref this.outcomeAccountingClaim, 1) == 0;
    }

    internal void MarkStarted(DateTime utc)
    {
        lock (this.stateLock)
        {
            this.state = CloudRunStatementState.Running;
            this.startedUtc = utc;
        }
    }

    /// <summary>
    /// Ending sets state, time, row count, result and error together under the lock, so a reader
    /// sees them all or none.
    /// </summary>
    internal void MarkEnded(DateTime utc, CloudRunStatementState endState, long? rowCount, object? result, Exception? error)
    {
        lock (this.stateLock)
        {
            this.state = endState;
            this.endedUtc = utc;
            this.rowCount = rowCount;
            this.result = result;
            this.error = error;
        }
    }

    internal void AppendOutput(string message, bool isMessage)
    {
        lock (this.stateLock)
        {
            this.writtenOutput.Append(message);

            // Messages are completed with a line break; other output is appended exactly as
            // written.
            if (isMessage)
            {
                this.writtenOutput.AppendLine();
            }
        }
    }

    /// <summary>
    /// Releases the result of this statement when it was first delivered before the given moment; the outcome
    /// of the statement remains. Returns whether the result was released in this call.
    /// </summary>
    internal bool ReleaseDeliveredResult(DateTime releaseBeforeUtc)
    {
        lock (this.stateLock)
        {
            // A result that was never delivered stays, so a client that has not fetched it yet
            // does not lose it; a null result reports no release.
            if (this.result == null || this.firstDeliveredUtc == null || this.firstDeliveredUtc >= releaseBeforeUtc)
            {
                return false;
            }

            this.result = null;
            this.isResultReleased = true;

            return true;
        }
    }

    /// <summary>
    /// Marks the statement as skipped when it has not started yet.
    /// </summary>
    internal void MarkAbandonedIfPending()
    {
        // Only pending statements change; a running or ended statement keeps its state.
        lock (this.stateLock)
        {
            if (this.state == CloudRunStatementState.Pending)
            {
                this.state = CloudRunStatementState.Skipped;
            }
        }
    }
}
