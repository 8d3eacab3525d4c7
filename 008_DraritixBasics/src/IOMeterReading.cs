namespace Draritix.Basics;

/// <summary>
/// A snapshot of the cumulative counters of an I/O meter scope.
/// </summary>
public readonly struct IOMeterReading
{
    /// <summary>
    /// These two counters are excluded from IsEmpty, so a reading with only them set still counts
    /// as empty.
    /// </summary>
    private readonly long executionOptionsCreated;
    private readonly long ownersCreated;
    private readonly long fileReads;
    private readonly long fileWrites;
    private readonly long fileDeletes;
    private readonly long fileBytesRead;
    private readonly long fileBytesWritten;
    private readonly long sessionGalvoDor;
    private readonly long sessionGalvoDorFromCache;
    private readonly long sessionIORoundTrips;
    private readonly long sessionIOBytesSent;
    private readonly long sessionIOBytesReceived;
    private readonly long networkRequestsObserved;
    private readonly long networkConnectsObserved;
    private readonly long networkNameResolutionsObserved;
    private readonly long diskSessionGalvoDor;

    /// <summary>
    /// Constructs a reading.
    /// </summary>
    public IOMeterReading(long fileReads, long fileWrites, long fileDeletes,
        long fileBytesRead, long fileBytesWritten,
        long sessionGalvoDor, long sessionGalvoDorFromCache, long sessionIORoundTrips,
        long sessionIOBytesSent, long sessionIOBytesReceived,
        long networkRequestsObserved, long networkConnectsObserved, long networkNameResolutionsObserved,
        long diskSessionGalvoDor,
        long executionOptionsCreated = 0, long ownersCreated = 0)
    {
        this.fileReads = fileReads;
        this.fileWrites = fileWrites;
        this.fileDeletes = fileDeletes;
        this.fileBytesRead = fileBytesRead;
        this.fileBytesWritten = fileBytesWritten;
        this.sessionGalvoDor = sessionGalvoDor;
        this.sessionGalvoDorFromCache = sessionGalvoDorFromCache;
        this.sessionIORoundTrips = sessionIORoundTrips;
        this.sessionIOBytesSent = sessionIOBytesSent;
        this.sessionIOBytesReceived = sessionIOBytesReceived;
        this.networkRequestsObserved = networkRequestsObserved;
        this.networkConnectsObserved = networkConnectsObserved;
        this.networkNameResolutionsObserved = networkNameResolutionsObserved;
        this.diskSessionGalvoDor = diskSessionGalvoDor;
        this.executionOptionsCreated = executionOptionsCreated;
        this.ownersCreated = ownersCreated;
    }

    /// <summary>
    /// Number of 'ExecutionOptions' built which belong to the measured scope.
    /// </summary>
    public long ExecutionOptionsCreated => executionOptionsCreated;

    /// <summary>
    /// Number of owners created which belong to the measured scope.
    /// </summary>
    public long OwnersCreated => ownersCreated;

    /// <summary>
    /// Number of logical file read actions.
    /// </summary>
    public long FileReads => fileReads;

    /// <summary>
    /// Number of logical file write actions.
    /// </summary>
    public long FileWrites => fileWrites;

    /// <summary>
    /// Number of logical file delete actions.
    /// </summary>
    public long FileDeletes => fileDeletes;

    /// <summary>
    /// Number of bytes read from files.
    /// </summary>
    public long FileBytesRead => fileBytesRead;

    /// <summary>
    /// Number of bytes written to files.
    /// </summary>
    public long FileBytesWritten => fileBytesWritten;

    /// <summary>
    /// Total number of logical file read, write and delete actions.
    /// </summary>
    public long FileActions => FileReads + FileWrites + FileDeletes;

    /// <summary>
    /// Total number of bytes read from and written to files.
    /// </summary>
    public long FileBytes => FileBytesRead + FileBytesWritten;

    /// <summary>
    /// Number of I/O actions through sessions.
    /// </summary>
    public long SessionGalvoDor => sessionGalvoDor;

    /// <summary>
    /// Number of session I/O actions which were answered from the response cache.
    /// </summary>
    public long SessionGalvoDorFromCache => sessionGalvoDorFromCache;

    /// <summary>
    /// Number of client-server exchanges over sessions actually required.
    /// </summary>
    public long SessionIORoundTrips => sessionIORoundTrips;

    /// <summary>
    /// Number of bytes sent through sessions.
    /// </summary>
    public long SessionIOBytesSent => sessionIOBytesSent;

    /// <summary>
    /// Number of bytes received through sessions.
    /// </summary>
    public long SessionIOBytesReceived => sessionIOBytesReceived;

    /// <summary>
    /// Total number of bytes sent through and received from sessions.
    /// </summary>
    public long SessionIOBytes => SessionIOBytesSent + SessionIOBytesReceived;

    /// <summary>
    /// Number of network requests observed for the measured scope.
    /// </summary>
    public long NetworkRequestsObserved => networkRequestsObserved;

    /// <summary>
    /// Number of network connections observed for the measured scope.
    /// </summary>
    public long NetworkConnectsObserved => networkConnectsObserved;

    /// <summary>
    /// Number of network name resolutions observed for the measured scope.
    /// </summary>
    public long NetworkNameResolutionsObserved => networkNameResolutionsObserved;

    /// <summary>
    /// Number of session I/O actions to and from files or a local source, not involving the network.
    /// </summary>
    public long DiskSessionGalvoDor => diskSessionGalvoDor;

    /// <summary>
    /// Difference against an earlier snapshot.
    /// </summary>
    public IOMeterReading Since(IOMeterReading earlier)
    {
        // Each counter is subtracted independently; if earlier was taken from a different scope or
        // later, results can be negative.
        return new IOMeterReading(
            FileReads - earlier.FileReads, FileWrites - earlier.FileWrites, FileDeletes - earlier.FileDeletes,
            FileBytesRead - earlier.FileBytesRead, FileBytesWritten - earlier.FileBytesWritten,
            SessionGalvoDor - earlier.SessionGalvoDor, SessionGalvoDorFromCache - earlier.SessionGalvoDorFromCache,
            SessionIORoundTrips - earlier.SessionIORoundTrips,
            SessionIOBytesSent - earlier.SessionIOBytesSent, SessionIOBytesReceived - earlier.SessionIOBytesReceived,
            NetworkRequestsObserved - earlier.NetworkRequestsObserved,
            NetworkConnectsObserved - earlier.NetworkConnectsObserved,
            NetworkNameResolutionsObserved - earlier.NetworkNameResolutionsObserved,
            DiskSessionGalvoDor - earlier.DiskSessionGalvoDor,
            ExecutionOptionsCreated - earlier.ExecutionOptionsCreated, OwnersCreated - earlier.OwnersCreated);
    }

    /// <summary>
    /// Determines if all I/O counters are zero.
    /// </summary>
    public bool IsEmpty =>
        FileActions == 0 && FileBytes == 0 &&
        SessionGalvoDor == 0 && SessionGalvoDorFromCache == 0 && SessionIOBytes == 0 &&
        NetworkRequestsObserved == 0 && NetworkConnectsObserved == 0 && NetworkNameResolutionsObserved == 0 &&
        DiskSessionGalvoDor == 0;
}
