using System;
using System.Threading;

namespace Draritix.Data;

/// <summary>
/// The clock of a relation analysis, which waits for the allowances of the platform to renew.
/// </summary>
public interface IRelationAnalysisClock
{
    /// <summary>
    /// The current moment in UTC.
    /// </summary>
    DateTime UtcNow { get; }

    /// <summary>
    /// Waits for the duration, or until cancelled.
    /// </summary>
    void Sleep(TimeSpan duration, CancellationToken cancellationToken);
}

/// <summary>
/// The clock of the system.
/// </summary>
public sealed class RelationSystemClock : IRelationAnalysisClock
{
    /// <inheritdoc/>
    public DateTime UtcNow => DateTime.UtcNow;

    /// <inheritdoc/>
    public void Sleep(TimeSpan duration, CancellationToken cancellationToken)
    {
        // A cancellation ends the wait at once and is raised as such.
        cancellationToken.WaitHandle.WaitOne(duration);

        cancellationToken.ThrowIfCancellationRequested();
    }
}
