using System;
using System.Threading;

namespace Draritix.Sql.V1;

/// <summary>
/// The moment of the statement for which a provider builds its result, in scope while the
/// provider fetches, so that the rows are taken as of the moment the statement started.
/// </summary>
internal sealed class PreemptiveLoadResultMoment : IDisposable
{
    /// <summary>
    /// Moment in scope on this flow of execution; null outside a fetch.
    /// </summary>
    private static readonly AsyncLocal<DateTime?> current = new();

    private readonly DateTime? previous;

    private bool disposed;

    private PreemptiveLoadResultMoment(DateTime? momentUtc)
    {
        previous      = current.Value;
        current.Value = momentUtc;
    }

    /// <summary>
    /// Puts the moment of the statement in scope until the result is disposed.
    /// </summary>
    /// <param name="statementMomentUtc">Moment the statement started, in UTC; null when not known.</param>
    internal static PreemptiveLoadResultMoment Create(DateTime? statementMomentUtc)
        => new(statementMomentUtc);

    /// <summary>
    /// Puts back the moment that was in scope before.
    /// </summary>
    public void Dispose()
    {
        if (disposed)
        {
            return;
        }

        disposed      = true;
        current.Value = previous;
    }
}
