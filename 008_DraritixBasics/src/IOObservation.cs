/*
 * Watches network signals of the .NET runtime once per process and keeps static running counts of
 * HTTP requests, socket connects and name resolutions. HTTP requests come from the measurement
 * callback of a MeterListener. Connects and resolutions come from EventListener events. Each count
 * is also passed to IOMeter.RegisterNetworkObserved, which charges the scope chain current on the
 * thread running the callback. EnsureStarted must run first: until then Read returns null and
 * nothing is counted. Read combines the counters, per-host copies and process I/O since the
 * baseline into an IOObservationReading.
 */
using System.Collections.Concurrent;
using System.Diagnostics.Metrics;
using System.Diagnostics.Tracing;

namespace Draritix.Basics;

/// <summary>
/// Observes the network I/O of the process through signals of the .NET runtime: the 'ConnectStart' and
/// 'ResolutionStart' events of the socket and name resolution event sources and the 'http.client.active_requests'
/// instrument of the HTTP client.
/// </summary>
public static class IOObservation
{
    /// <summary>
    /// A non-null value marks the observation as started. It is assigned only under StartLock but
    /// read without it by IsObservingNetwork, EnsureStarted and Read.
    /// </summary>
    private static NetworkListener? networkListener;
    /// <summary>
    /// Running totals since start, changed only through Interlocked and never reset; readings get
    /// deltas by subtracting two snapshots.
    /// </summary>
    private static long httpRequests;
    private static long socketConnects;
    private static long nameResolutions;

    // Host -> number of HTTP requests.
    private static readonly ConcurrentDictionary<string, long[]> HttpRequestsByHost =
        new ConcurrentDictionary<string, long[]>(StringComparer.Ordinal);

    /// <summary>
    /// Same keys as HttpRequestsByHost, but counted only while the current scope is
    /// IOMeter.Background. Each value is a one-element array, so a count is incremented in place
    /// without replacing the dictionary entry.
    /// </summary>
    private static readonly ConcurrentDictionary<string, long[]> BackgroundHttpRequestsByHost =
        new ConcurrentDictionary<string, long[]>(StringComparer.Ordinal);

    private static readonly object StartLock = new object();
    /// <summary>
    /// Taken when the observation starts and subtracted in Read; while null, readings carry no
    /// process I/O.
    /// </summary>
    private static ProcessIOCounters? processBaseline;

    /// <summary>
    /// Gets or sets an action called with the host of every observed HTTP request.
    /// </summary>
    public static Action<string?>? HttpRequestStarted { get; set; }

    /// <summary>
    /// Determines whether the observation has been started.
    /// </summary>
    public static bool IsObservingNetwork => networkListener != null;

    private static void RegisterHttpRequest(string? host)
    {
        Interlocked.Increment(ref httpRequests);

        // A null or empty host maps to the empty key, and other hosts are lowercased, so
        // "Api.Host" and "api.host" share one count.
        string hostKey = string.IsNullOrEmpty(host)
            ? string.Empty
            : host!.ToLowerInvariant();

        // GetOrAdd may run the factory twice under contention, but every caller gets the one
        // stored array, so no increment is lost.
        long[] count = HttpRequestsByHost.GetOrAdd(hostKey, _ => new long[1]);
        Interlocked.Increment(ref count[0]);

        // Requests made while charging to the background scope are also counted per host separately.
        if (IOMeter.Current == IOMeter.Background)
        {
            long[] backgroundCount = BackgroundHttpRequestsByHost.GetOrAdd(hostKey, _ => new long[1]);
            Interlocked.Increment(ref backgroundCount[0]);
        }

        IOMeter.RegisterNetworkObserved(IOMeterNetworkEvent.HttpRequest);
        // Receives the raw host rather than the lowercased key; an exception it throws is
        // swallowed by the measurement callback's catch.
        HttpRequestStarted?.Invoke(host);
    }

    /// <summary>
    /// Determines whether the licensing requires checking the I/O of the process, and starts the observation if so.
    ///
    /// Returns whether the check is needed.
    /// </summary>
    public static bool EnsureStartedWhenChecked(GlobalState owner, ExecutionOptions executionOptions)
    {
        // When no check is needed, the observation is left unstarted.
        if (!LicenseUtility.IsCheckNeeded(owner, executionOptions, "itgeniom001"))
        {
            return false;
        }

        EnsureStarted(owner, executionOptions);
        return true;
    }

    /// <summary>
    /// Initializes the observation.
    /// </summary>
    public static void EnsureStarted(GlobalState owner, ExecutionOptions? executionOptions)
    {
        // Double-checked start: the unlocked test skips the lock once started, and the second test
        // inside stops two threads from both creating a listener.
        if (networkListener != null)
        {
            return;
        }

        lock (StartLock)
        {
            if (networkListener != null)
            {
                return;
            }

            // Taken before the listener is built. If construction throws, networkListener stays
            // null, so a later call takes a fresh baseline and tries again.
            processBaseline = ProcessIOCounters.Read();

            try
            {
                networkListener = new NetworkListener();

                DraritixTrace.WriteLine(owner, executionOptions,
                    "Started the observation of the I/O of the process by the runtime and the operating system.",
                    "itgeniom002", LoggingLevel.Debug);
            }
            catch (Exception e)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"The observation of the I/O of the process could not be started: {e.Message}",
                    "itgeniom006", LoggingLevel.Warning);
            }
        }
    }

    /// <summary>
    /// Reads the current counters.
    ///
    /// Returns 'null' when the observation has not been started.
    /// </summary>
    public static IOObservationReading? Read()
    {
        if (networkListener == null)
        {
            return null;
        }

        ProcessIOCounters? process = ProcessIOCounters.Read();
        // Null when either the current counters or the baseline is unavailable.
        ProcessIOCounters? since = process == null || processBaseline == null
            ? null
            : process.Value.Since(processBaseline.Value);

        // Each count is read separately, so totals and per-host maps can differ slightly under
        // concurrent requests.
        Dictionary<string, long> hosts = HttpRequestsByHost.ToDictionary(e => e.Key, e => Interlocked.Read(ref e.Value[0]),
            StringComparer.Ordinal);

        Dictionary<string, long> backgroundHosts = BackgroundHttpRequestsByHost.ToDictionary(e => e.Key,
            e => Interlocked.Read(ref e.Value[0]),
            StringComparer.Ordinal);

        // Always true here, because reaching this line requires a started listener.
        return new IOObservationReading(
            Interlocked.Read(ref httpRequests), Interlocked.Read(ref socketConnects),
            Interlocked.Read(ref nameResolutions), hosts, backgroundHosts, since, networkAvailable: true);
    }

    private sealed class NetworkListener : EventListener
    {
        private readonly MeterListener listener;

        public NetworkListener()
        {
            listener = new MeterListener();

            listener.InstrumentPublished = (instrument, meterListener) =>
            {
                if (instrument.Meter.Name == "System.Net.Http"
                    && instrument.Name == "http.client.active_requests")
                {
                    meterListener.EnableMeasurementEvents(instrument);
                }
            };

            listener.SetMeasurementEventCallback<long>(
                delegate (Instrument instrument, long measurement, ReadOnlySpan<KeyValuePair<string, object?>> tags, object? state)
                {
                    // Only positive measurements count as a started request; a negative
                    // measurement such as -1 is skipped.
                    if (measurement <= 0)
                    {
                        return;
                    }

                    try
                    {
                        string? host = null;

                        // If several server.address tags appear, the last one wins; a non-string
                        // value leaves host null.
                        foreach (KeyValuePair<string, object?> tag in tags)
                        {
                            if (tag.Key == "server.address")
                            {
                                host = tag.Value as string;
                            }
                        }

                        RegisterHttpRequest(host);
                    }
                    catch (Exception)
                    {
                        // A telemetry callback shall never tear down the environment.
                    }
                });

            // The filter and callback are set before Start, so instruments reported by Start are
            // already filtered.
            listener.Start();
        }

        /// <summary>
        /// The base EventListener constructor may already call this for existing sources, so it
        /// must not rely on fields set in the constructor body.
        /// </summary>
        protected override void OnEventSourceCreated(EventSource eventSource)
        {
            base.OnEventSourceCreated(eventSource);

            string name = eventSource.Name;

            if (name == "System.Net.Sockets" || name == "System.Net.NameResolution")
            {
                EnableEvents(eventSource, EventLevel.Informational, EventKeywords.None);
            }
        }

        protected override void OnEventWritten(EventWrittenEventArgs eventData)
        {
            try
            {
                switch (eventData.EventName)
                {
                    case "ConnectStart":
                        // The source name is checked as well because the switch matches only on
                        // event name.
                        if (eventData.EventSource.Name == "System.Net.Sockets")
                        {
                            Interlocked.Increment(ref socketConnects);
                            IOMeter.RegisterNetworkObserved(IOMeterNetworkEvent.SocketConnect);
                        }

                        break;

                    case "ResolutionStart":
                        if (eventData.EventSource.Name == "System.Net.NameResolution")
                        {
                            Interlocked.Increment(ref nameResolutions);
                            IOMeter.RegisterNetworkObserved(IOMeterNetworkEvent.NameResolution);
                        }

                        break;
                }
            }
            catch (Exception)
            {
                // A telemetry callback shall never tear down the environment.
            }
        }
    }
}
