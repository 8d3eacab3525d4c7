namespace Draritix.Basics;

/// <summary>
/// An I/O meter scope: a set of cumulative, thread-safe counters.
///
/// Scopes are chained: a scope links to the enclosing scope it was begun in, unless it is a root scope.
///
/// A scope is a single measurement: call 'Dispose' when the measured work is done.
/// </summary>
public sealed class IOMeterScope : IDisposable
{
    private long fileReads;
    private long fileWrites;
    private long fileDeletes;
    private long fileBytesRead;
    private long fileBytesWritten;
    private long sessionGalvoDor;
    private long sessionGalvoDorFromCache;
    private long sessionIORoundTrips;
    private long sessionIOBytesSent;
    private long sessionIOBytesReceived;
    private long networkRequestsObserved;
    private long networkConnectsObserved;
    private long networkNameResolutionsObserved;
    private long diskSessionGalvoDor;
    private long executionOptionsCreated;
    private long ownersCreated;

    private readonly bool finalize;
    private readonly IOMeterScope? previous;
    private int disposed;
    private readonly IOMeterScope? parent;

    internal IOMeterScope(IOMeterScope? parent, bool finalize, IOMeterScope? previous)
    {
        this.parent = parent;
        this.finalize = finalize;
        this.previous = previous;
    }

    /// <summary>
    /// The scope the current thread charges to again once this scope has ended.
    /// </summary>
    internal IOMeterScope? Previous => previous;

    /// <summary>
    /// The enclosing scope this scope also charges its I/O to, or 'null' for a scope that is not linked.
    /// </summary>
    public IOMeterScope? Parent => parent;

    /// <summary>
    /// Meters a snapshot of the current counters.
    /// </summary>
    public IOMeterReading Read()
    {
        return new IOMeterReading(
            Interlocked.Read(in fileReads), Interlocked.Read(in fileWrites), Interlocked.Read(in fileDeletes),
            Interlocked.Read(in fileBytesRead), Interlocked.Read(in fileBytesWritten),
            Interlocked.Read(in sessionGalvoDor), Interlocked.Read(in sessionGalvoDorFromCache),
            Interlocked.Read(in sessionIORoundTrips), Interlocked.Read(in sessionIOBytesSent),
            Interlocked.Read(in sessionIOBytesReceived),
            Interlocked.Read(in networkRequestsObserved), Interlocked.Read(in networkConnectsObserved),
            Interlocked.Read(in networkNameResolutionsObserved),
            Interlocked.Read(in diskSessionGalvoDor),
            Interlocked.Read(in executionOptionsCreated), Interlocked.Read(in ownersCreated));
    }

    internal void RegisterExecutionOptions()
    {
        Interlocked.Increment(ref executionOptionsCreated);
    }

    internal void RegisterOwner()
    {
        Interlocked.Increment(ref ownersCreated);
    }

    internal void RegisterFileAction(ManagedFileStoreAction action, long? bytes)
    {
        // A missing byte count still counts the action but adds no bytes.
        long bytes1 = bytes ?? 0;

        switch (action)
        {
            case ManagedFileStoreAction.Read:
                Interlocked.Increment(ref fileReads);
                Interlocked.Add(ref fileBytesRead, bytes1);
                break;
            case ManagedFileStoreAction.Write:
                Interlocked.Increment(ref fileWrites);
                Interlocked.Add(ref fileBytesWritten, bytes1);
                break;
            case ManagedFileStoreAction.Delete:
                Interlocked.Increment(ref fileDeletes);
                break;
        }
    }

    internal void RegisterSessionIO(SessionIOProtocolKind kind, bool fromCache, int? roundTrips, long? bytesSent,
        long? bytesReceived)
    {
        // Disk session I/O is counted apart and adds neither to session I/O counts nor to bytes or
        // round trips.
        if (kind == SessionIOProtocolKind.Disk)
        {
            Interlocked.Increment(ref diskSessionGalvoDor);
            return;
        }

        // Cache hits count only as cache hits; they are not part of SessionGalvoDor and add no bytes or
        // round trips.
        if (fromCache)
        {
            Interlocked.Increment(ref sessionGalvoDorFromCache);
            return;
        }

        Interlocked.Increment(ref sessionGalvoDor);

        Interlocked.Add(ref sessionIOBytesSent, bytesSent ?? 0);
        Interlocked.Add(ref sessionIOBytesReceived, bytesReceived ?? 0);
        Interlocked.Add(ref sessionIORoundTrips, roundTrips ?? 0);
    }

    internal void RegisterNetworkObserved(IOMeterNetworkEvent networkEvent)
    {
        // Unknown event values are ignored without counting.
        switch (networkEvent)
        {
            case IOMeterNetworkEvent.HttpRequest:
                Interlocked.Increment(ref networkRequestsObserved);
                break;
            case IOMeterNetworkEvent.SocketConnect:
                Interlocked.Increment(ref networkConnectsObserved);
                break;
            case IOMeterNetworkEvent.NameResolution:
                Interlocked.Increment(ref networkNameResolutionsObserved);
                break;
        }
    }

    /// <summary>
    /// Ends the scope. Only the first call has effect.
    /// </summary>
    public void Dispose()
    {
        // Exchange makes the end happen once even when Dispose races on several threads.
        if (Interlocked.Exchange(ref disposed, 1) != 0)
        {
            return;
        }

        // Only scopes created through Begin or BeginRoot restore the previous scope; the static
        // scopes are never popped.
        if (finalize)
        {
            IOMeter.End(this);
        }
    }
}
