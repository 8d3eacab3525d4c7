namespace Draritix.Drive.Configuration;

/// <summary>
/// The cancellation of the work the app runs on the engine for the current case; it is cancelled when the case ends
/// and replaced when a new case begins.
/// </summary>
public sealed class EngineLife
{
    /// <summary>
    /// Replaced as a whole on Begin; read with Volatile so every thread sees the latest source.
    /// </summary>
    private CancellationTokenSource _current = new();

    /// <summary>
    /// The cancellation of the current case.
    /// </summary>
    public CancellationToken Token => Volatile.Read(ref _current).Token;

    /// <summary>
    /// A new case starts: a fresh cancellation takes the place of the previous one, which is cancelled.
    /// </summary>
    public void Begin() => Interlocked.Exchange(ref _current, new CancellationTokenSource()).Cancel();

    /// <summary>
    /// The current case ended: its work on the engine is cancelled.
    /// </summary>
    public void End() => Volatile.Read(ref _current).Cancel();

    /// <summary>
    /// Ends the current case unless <paramref name="isRunning"/> says the engine still runs.
    /// </summary>
    public void EndUnless(Func<bool> isRunning)
    {
        // Read before the check, so a Begin during the check leaves the new case uncancelled.
        var current = Volatile.Read(ref _current);

        if (!isRunning())
            current.Cancel();
    }

    /// <summary>
    /// Runs <paramref name="ask"/>, cancelled by either <paramref name="cancellationToken"/> or the end of the current
    /// case; when only the case ended, the default value is returned instead of the cancellation.
    /// </summary>
    public async Task<T> AskAsync<T>(Func<CancellationToken, Task<T>> ask, CancellationToken cancellationToken)
    {
        // Captured once, so a Begin during the call does not change which case this ask belongs
        // to.
        var life = Token;
        using var asking = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, life);

        try
        {
            return await ask(asking.Token);
        }
        catch (OperationCanceledException) when (life.IsCancellationRequested && !cancellationToken.IsCancellationRequested)
        {
            return default!;
        }
    }
}
