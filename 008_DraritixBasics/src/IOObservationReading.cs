namespace Draritix.Basics;

/// <summary>
/// A snapshot of the network I/O and the I/O of the process as observed.
/// </summary>
public sealed class IOObservationReading
{
    private readonly long httpRequests;
    private readonly long socketConnects;
    private readonly long nameResolutions;
    private readonly IReadOnlyDictionary<string, long> httpRequestsByHost;
    private readonly IReadOnlyDictionary<string, long> backgroundHttpRequestsByHost;
    private readonly ProcessIOCounters? process;
    private readonly bool networkAvailable;

    /// <summary>
    /// Constructs a reading.
    /// </summary>
    public IOObservationReading(long httpRequests, long socketConnects, long nameResolutions,
        IReadOnlyDictionary<string, long> httpRequestsByHost,
        IReadOnlyDictionary<string, long> backgroundHttpRequestsByHost, ProcessIOCounters? process,
        bool networkAvailable)
    {
        this.httpRequests = httpRequests;
        this.socketConnects = socketConnects;
        this.nameResolutions = nameResolutions;
        this.httpRequestsByHost = httpRequestsByHost;
        this.backgroundHttpRequestsByHost = backgroundHttpRequestsByHost;
        this.process = process;
        this.networkAvailable = networkAvailable;
    }

    /// <summary>
    /// Number of HTTP requests registered since the start of the observation.
    /// </summary>
    public long HttpRequests => httpRequests;

    /// <summary>
    /// Number of socket connections since the start of the observation.
    /// </summary>
    public long SocketConnects => socketConnects;

    /// <summary>
    /// Number of name resolutions since the start of the observation.
    /// </summary>
    public long NameResolutions => nameResolutions;

    /// <summary>
    /// Number of HTTP requests per host since the start of the observation.
    /// </summary>
    public IReadOnlyDictionary<string, long> HttpRequestsByHost => httpRequestsByHost;

    /// <summary>
    /// Number of HTTP requests per host made while charging to <see cref="IOMeter.Background"/>.
    /// </summary>
    public IReadOnlyDictionary<string, long> BackgroundHttpRequestsByHost => backgroundHttpRequestsByHost;

    /// <summary>
    /// The I/O of the process since the start of the observation, or 'null' when unavailable.
    /// </summary>
    public ProcessIOCounters? Process => process;

    /// <summary>
    /// Determines if a network observation is available.
    /// </summary>
    public bool NetworkAvailable => networkAvailable;

    /// <summary>
    /// The difference between two snapshots of the same observation.
    /// </summary>
    public IOObservationReading Since(IOObservationReading? earlier)
    {
        // Without an earlier snapshot, the whole reading since observation start is the
        // difference.
        if (earlier == null)
        {
            return this;
        }

        return new IOObservationReading(
            HttpRequests - earlier.HttpRequests,
            SocketConnects - earlier.SocketConnects,
            NameResolutions - earlier.NameResolutions,
            ReadOut(HttpRequestsByHost, earlier.HttpRequestsByHost),
            ReadOut(BackgroundHttpRequestsByHost, earlier.BackgroundHttpRequestsByHost),
            Process == null || earlier.Process == null ? Process : Process!.Value.Since(earlier.Process!.Value),
            NetworkAvailable);
    }

    private static IReadOnlyDictionary<string, long> ReadOut(IReadOnlyDictionary<string, long> take,
        IReadOnlyDictionary<string, long> subject)
    {
        Dictionary<string, long> result = new Dictionary<string, long>(StringComparer.Ordinal);

        foreach (KeyValuePair<string, long> entry in take)
        {
            // Hosts missing in the earlier snapshot count from zero; hosts only in the earlier one
            // are left out.
            long difference = entry.Value - (subject.TryGetValue(entry.Key, out long earlier)
                ? earlier
                : 0);

            // Hosts with no new requests are dropped, e.g. 5 now and 5 before gives no entry.
            if (difference > 0)
            {
                result[entry.Key] = difference;
            }
        }

        return result;
    }
}
