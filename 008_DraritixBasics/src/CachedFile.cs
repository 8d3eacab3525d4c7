namespace Draritix.Basics;

/// <summary>
/// One part of a trace file written by a <see cref="CachedFileAppender"/>: the name it is written
/// under, the name it gets when closed, and the trace records written to it.
/// </summary>
public class CachedFile
{
    /// <param name="fileNameWriting">Name of the file while it is written.</param>
    /// <param name="fileNameClosed">Name of the file once it is closed.</param>
    /// <param name="part">Number of the part.</param>
    public CachedFile(GlobalState owner, ExecutionOptions executionOptions, string fileNameWriting, string fileNameClosed, long part)
    {
        FileNameWriting = fileNameWriting;
        FileNameClosed = fileNameClosed;
        Part = part;
        MachineNameFull = DeviceInfoUtility.MachineNameFull;
        UserLogonCodeWithDomain = DeviceInfoUtility.UserLogonCodeWithDomain;
        ProcessId = BaseSystemHelper.GetCurrentProcessId(owner, executionOptions);

        Initialize(owner, executionOptions);
    }

    /// <summary>
    /// Identifier of this part, stamped on each trace record written to it.
    /// </summary>
    public Guid Uid { get; } = Guid.NewGuid();

    public string FileNameWriting { get; }

    public string FileNameClosed { get; }

    public long Part { get; }

    public string MachineNameFull { get; }

    public string UserLogonCodeWithDomain { get; }

    public uint? ProcessId { get; }

    /// <summary>
    /// Moment (UTC) writing started, or the part was renamed to its closed name.
    /// </summary>
    public DateTime StartDateUtc { get; private set; }

    /// <summary>
    /// Moment (UTC) the part was closed; null while open.
    /// </summary>
    public DateTime? EndDateUtc { get; private set; }

    /// <summary>
    /// Number of trace records registered for this part.
    /// </summary>
    public long TraceContextCounter => Interlocked.Read(ref traceContextCounter);

    private long traceContextCounter;

    /// <summary>
    /// Starts the part anew: no records counted and not closed.
    /// </summary>
    public void Initialize(GlobalState owner, ExecutionOptions executionOptions)
    {
        StartDateUtc = DateTime.UtcNow;
        EndDateUtc = null;
        Interlocked.Exchange(ref traceContextCounter, 0);
    }

    /// <summary>
    /// Registers the end of writing to the part.
    /// </summary>
    public void Close(GlobalState owner, ExecutionOptions executionOptions)
    {
        EndDateUtc = DateTime.UtcNow;
    }

    /// <summary>
    /// Counts a trace record written to this part.
    /// </summary>
    public void RegisterTraceContextForStatus(GlobalState owner, ExecutionOptions executionOptions, TraceContext traceContext)
    {
        Interlocked.Increment(ref traceContextCounter);
    }

    public override string ToString() => $"{FileNameWriting} (part {Part:N0}, {TraceContextCounter:N0} records)";
}
