namespace Draritix.Basics;

/// <summary>
/// Process-wide access to the I/O meter scopes I/O is charged to.
///
/// Scopes are chained: every scope links to the enclosing scope it was begun in, so a nested scope charges its I/O to
/// the enclosing scopes too. The scope a thread is charging to is carried in the async flow.
/// </summary>
public static class IOMeter
{
    /// <summary>
    /// The holder is an AsyncLocal, so a scope set here flows into tasks and continuations started
    /// afterwards, and setting it inside awaited work does not change the caller's value.
    /// </summary>
    private static readonly AsyncLocal<IOMeterScope?> CurrentHolder =
        new AsyncLocal<IOMeterScope?>();

    /// <summary>
    /// Unscoped and background scopes are never finalized, so disposing them never changes the
    /// current scope.
    /// </summary>
    private static readonly IOMeterScope UnscopedScope =
        new IOMeterScope(parent: null, finalize: false, previous: null);

    private static readonly IOMeterScope BackgroundScope =
        new IOMeterScope(parent: null, finalize: false, previous: null);

    /// <summary>
    /// The scope which receives otherwise unattributed I/O work.
    /// </summary>
    public static IOMeterScope Unscoped => UnscopedScope;

    /// <summary>
    /// The scope which receives work of the environment itself, i.e. work done outside any user session.
    /// </summary>
    public static IOMeterScope Background => BackgroundScope;

    /// <summary>
    /// The scope the current thread is charging to, or 'null' when no scope has been begun.
    /// </summary>
    public static IOMeterScope? Current => CurrentHolder.Value;

    /// <summary>
    /// Begins a scope which links to the scope it is begun in.
    ///
    /// I/O of the current thread is charged to the new scope and to the scopes it is linked to until the scope is
    /// ended by disposing it.
    /// </summary>
    public static IOMeterScope Begin()
    {
        IOMeterScope? current = CurrentHolder.Value;
        // The enclosing scope serves both as parent, for charging, and as previous, for restoring
        // on end.
        IOMeterScope scope = new IOMeterScope(current, finalize: true, previous: current);
        CurrentHolder.Value = scope;
        return scope;
    }

    /// <summary>
    /// Begins a scope which is not linked to the scope it is begun in.
    ///
    /// I/O of the current thread is charged to the new scope, but not to the scope it was begun in. Use this to
    /// establish a separate measurement, e.g. for one execution in its own thread.
    /// </summary>
    public static IOMeterScope BeginRoot()
    {
        // A root scope charges nowhere else but still remembers the enclosing scope, so ending it
        // restores that scope.
        IOMeterScope scope = new IOMeterScope(parent: null, finalize: true, previous: CurrentHolder.Value);
        CurrentHolder.Value = scope;
        return scope;
    }

    /// <summary>
    /// Makes the current thread charge its I/O to the environment itself instead of a user session.
    ///
    /// Do this at the entry of work which is not started by a user, e.g. a central scheduler.
    /// </summary>
    public static void EnterBackground()
    {
        // This replaces the current scope without a way back; a later End of an earlier scope no
        // longer matches and leaves the background scope in place.
        CurrentHolder.Value = Background;
    }

    internal static void End(IOMeterScope scope)
    {
        // Only the scope that is current is popped, so disposing scopes out of order leaves the
        // current scope unchanged.
        if (CurrentHolder.Value == scope)
        {
            CurrentHolder.Value = scope.Previous;
        }
    }

    internal static void RegisterFileAction(ManagedFileStoreAction action, long? bytes)
    {
        IOMeterScope? scope = Current;

        // With no scope begun, I/O goes to the unscoped scope only; once a scope exists, the
        // unscoped scope receives nothing.
        if (scope == null)
        {
            Unscoped.RegisterFileAction(action, bytes);
            return;
        }

        // Walks the parent chain up to a root, so each linked ancestor receives the same action
        // and byte count.
        while (scope != null)
        {
            scope.RegisterFileAction(action, bytes);
            scope = scope.Parent;
        }
    }

    internal static void RegisterSessionIO(LoggedSessionIO sessionIO)
    {
        IOMeterScope? scope = Current;

        if (scope == null)
        {
            Unscoped.RegisterSessionIO(sessionIO.ProtocolKind, sessionIO.FromCache, sessionIO.RoundTrips, sessionIO.BytesSent, sessionIO.BytesReceived);
            return;
        }

        while (scope != null)
        {
            scope.RegisterSessionIO(
                sessionIO.ProtocolKind, sessionIO.FromCache, sessionIO.RoundTrips, sessionIO.BytesSent, sessionIO.BytesReceived);

            scope = scope.Parent;
        }
    }

    internal static void RegisterExecutionOptions()
    {
        // Unlike file and session I/O, these counts are dropped when no scope has been begun.
        for (IOMeterScope? scope = Current; scope != null; scope = scope.Parent)
        {
            scope.RegisterExecutionOptions();
        }
    }

    internal static void RegisterOwner()
    {
        for (IOMeterScope? scope = Current; scope != null; scope = scope.Parent)
        {
            scope.RegisterOwner();
        }
    }

    /// <summary>
    /// Registers one observed network event on the scope the current thread is charging to and the scopes it is
    /// linked to, or on the unscoped scope when no scope has been begun.
    /// </summary>
    public static void RegisterNetworkObserved(IOMeterNetworkEvent networkEvent)
    {
        IOMeterScope? scope = Current;

        if (scope == null)
        {
            Unscoped.RegisterNetworkObserved(networkEvent);
            return;
        }

        while (scope != null)
        {
            scope.RegisterNetworkObserved(networkEvent);
            scope = scope.Parent;
        }
    }
}
