/*
 * Keeps the outcome of successive fetch attempts as one immutable FetchState that FetchTracker
 * swaps whole under a lock, so a reader never sees fields from two different attempts.
 */
namespace Draritix.Web.Core;

/// <summary>
/// State of a fetch from an API Server, also for external consumers.
/// </summary>
public sealed record FetchState(
    String Source,
    DateTime? LastAttemptUtc,
    DateTime? LastSuccessUtc,
    DateTime? LastChangeUtc,
    Int32? LastStatus,
    String LastError,
    Int64 Successes,
    Int64 FailuresInARow);

/// <summary>
/// Thread safe tracker of the outcome of successive fetch attempts.
/// </summary>
public sealed class FetchTracker {
#pragma warning disable IDE0330
    private readonly object cLock = new();

    /// <summary>
    /// Starts with no source, no moments, no status or error, and both counters at zero.
    /// </summary>
    private FetchState cState = new(null, null, null, null, null, null, 0, 0);
#pragma warning restore IDE0330

    public FetchState State {
        get {
            lock (cLock) {
                return cState;
            }
        }
    }

    /// <summary>
    /// Clears LastError and resets FailuresInARow; LastChangeUtc moves only when changed is set.
    /// For example, after three failures a success gives FailuresInARow 0 and Successes plus one.
    /// </summary>
    public void Succeeded(String source, Int32 status, Boolean changed, DateTime utcNow) {
        lock (cLock) {
            cState = cState with {
                Source = source,
                LastAttemptUtc = utcNow,
                LastSuccessUtc = utcNow,
                LastChangeUtc = changed ? utcNow : cState.LastChangeUtc,
                LastStatus = status,
                LastError = null,
                Successes = cState.Successes + 1,
                FailuresInARow = 0,
            };
        }
    }

    /// <summary>
    /// Leaves LastSuccessUtc, LastChangeUtc and Successes untouched, and a null source keeps the
    /// previous one.
    /// </summary>
    public void Failed(String source, Int32? status, String error, DateTime utcNow) {
        lock (cLock) {
            cState = cState with {
                Source = source ?? cState.Source,
                LastAttemptUtc = utcNow,
                LastStatus = status,
                LastError = error,
                FailuresInARow = cState.FailuresInARow + 1,
            };
        }
    }

    /// <summary>
    /// Testing support.
    /// </summary>
    internal void TestingReset() {
        lock (cLock) {
            // Matches the initial state of cState.
            cState = new FetchState(null, null, null, null, null, null, 0, 0);
        }
    }
}
