/*
 * Collects runtime metrics into lock-free counters: Kestrel connections and TLS handshakes,
 * outbound HTTP connections, requests and queue waits, and DNS lookups. The constructor starts a
 * MeterListener that enables only the instruments IsTracked accepts. Long, int and double
 * measurements all go to Record, which either adds counter deltas or, for duration instruments,
 * bumps a count and adds the duration in whole microseconds. Per-host HTTP figures are keyed by
 * the server.address tag through HostFor, which caps how many hosts get their own entry. Snapshot
 * copies every counter into an immutable Totals, converting microseconds back to seconds, and
 * Dispose stops the listener.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Metrics;
using System.Threading;

namespace Draritix.Web.Core.Monitoring
{
    /// <summary>
    /// Counters fed by the runtime's own instruments, in three groups:
    ///
    /// Kestrel — active, queued and rejected connections, and TLS handshake count and duration.
    /// OutboundHttp — the calls this process makes out: open pooled connections and request count
    ///           and duration per host, plus the total time requests waited for a pool connection.
    /// Dns — name resolution count and duration.
    ///
    /// A MeterListener receives the measurements. The counters are updated with Interlocked and a
    /// snapshot reads them. Hosts beyond the cap are folded into a single "(other)" entry.
    /// </summary>
    internal sealed class RuntimeMeters : IDisposable
    {
        /// <summary>
        /// Cap on per-host entries, counting the shared "(other)" entry; see HostFor.
        /// </summary>
        public const int MaxHosts = 50;
        private const string OtherHost = "(other)";
        /// <summary>
        /// Running sums of the values reported by the Kestrel connection instruments; Snapshot
        /// clamps the active and queued sums at zero.
        /// </summary>
        private long kestrelActive;
        private long kestrelQueued;
        private long kestrelRejected;
        private long tlsHandshakes;
        /// <summary>
        /// Durations are summed as whole microseconds in a long so they can be updated with
        /// Interlocked, which has no Add for double.
        /// </summary>
        private long tlsHandshakeMicroseconds;
        private long httpQueued;
        private long httpQueueMicroseconds;
        private long dnsLookups;
        private long dnsMicroseconds;
        private readonly MeterListener listener = new MeterListener();
        /// <summary>
        /// Keys ignore case, so "Example.com" and "example.com" share one HostCounters.
        /// </summary>
        private readonly ConcurrentDictionary<string, HostCounters> perHost = new ConcurrentDictionary<string, HostCounters>(StringComparer.OrdinalIgnoreCase);

        public RuntimeMeters()
        {
            // Runs for each published instrument, including ones published before Start;
            // instruments that are not tracked never reach the measurement callbacks.
            listener.InstrumentPublished = (instrument, meterListener) =>
            {
                if (IsTracked(instrument.Meter.Name, instrument.Name))
                    meterListener.EnableMeasurementEvents(instrument, null);
            };
            // One callback per measurement type; all three widen the value to double and pass it
            // to Record.
            listener.SetMeasurementEventCallback<long>(OnMeasurement);
            listener.SetMeasurementEventCallback<int>(OnMeasurement);
            listener.SetMeasurementEventCallback<double>(OnMeasurement);
            listener.Start();
        }

        internal static bool IsTracked(string meter, string instrument) => meter switch
        {
            "Microsoft.AspNetCore.Server.Kestrel" => instrument == "kestrel.active_connections" || instrument == "kestrel.queued_connections" || instrument == "kestrel.rejected_connections" || instrument == "kestrel.tls_handshake.duration",
            "System.Net.Http" => instrument == "http.client.open_connections" || instrument == "http.client.request.duration" || instrument == "http.client.request.time_in_queue",
            "System.Net.NameResolution" => instrument == "dns.lookup.duration",
            _ => false,
        };

        /// <summary>
        /// Returns the first server.address tag whose value is a string; a missing tag or a
        /// non-string value gives null, which HostFor files under "(other)".
        /// </summary>
        private static string? ServerAddress(ReadOnlySpan<KeyValuePair<string, object?>> tags)
        {
            foreach (var item in tags)
                if (item.Key == "server.address")
                    return item.Value as string;
            return null;
        }

        private HostCounters HostFor(string? name)
        {
            var key = string.IsNullOrEmpty(name) ? OtherHost : name;
            // A host that already has an entry keeps it even after the cap is reached.
            if (perHost.TryGetValue(key, out var target))
                return target;
            // New names are folded into "(other)" once the dictionary holds MaxHosts - 1 = 49
            // entries, which keeps room for "(other)" itself. For example, with 49 named hosts
            // present, a 50th name creates "(other)", and every later new name reuses it.
            if (perHost.Count >= MaxHosts - 1)
                key = OtherHost;
            return perHost.GetOrAdd(key, _ => new HostCounters());
        }

        private static long ToMicroseconds(double seconds)
        {
            // Rounds to the nearest microsecond, e.g. 0.0123456 s gives 12345.6 and then 12346.
            return (long)Math.Round(seconds * 1000000);
        }

        internal void Record(string instrument, double value, string? host)
        {
            switch (instrument)
            {
                case "kestrel.active_connections":
                    // Values are added as running deltas; the cast drops any fractional part,
                    // which long and int measurements do not have.
                    Interlocked.Add(ref kestrelActive, (long)value);
                    break;
                case "kestrel.queued_connections":
                    Interlocked.Add(ref kestrelQueued, (long)value);
                    break;
                case "kestrel.rejected_connections":
                    Interlocked.Add(ref kestrelRejected, (long)value);
                    break;
                case "kestrel.tls_handshake.duration":
                    // Duration instruments count one event per measurement and add its length.
                    Interlocked.Increment(ref tlsHandshakes);
                    Interlocked.Add(ref tlsHandshakeMicroseconds, ToMicroseconds(value));
                    break;
                case "http.client.open_connections":
                    // Open connections are tracked per host, as a running sum of the reported
                    // values.
                    Interlocked.Add(ref HostFor(host).OpenConnections, (long)value);
                    break;
                case "http.client.request.duration":
                {
                    var target = HostFor(host);
                    Interlocked.Increment(ref target.Requests);
                    Interlocked.Add(ref target.Microseconds, ToMicroseconds(value));
                    break;
                }
                case "http.client.request.time_in_queue":
                    // Queue wait is kept as a process-wide total rather than per host, even though
                    // a host is passed in.
                    Interlocked.Increment(ref httpQueued);
                    Interlocked.Add(ref httpQueueMicroseconds, ToMicroseconds(value));
                    break;
                case "dns.lookup.duration":
                    Interlocked.Increment(ref dnsLookups);
                    Interlocked.Add(ref dnsMicroseconds, ToMicroseconds(value));
                    break;
                // Instruments not listed here are ignored.
                default:
                    break;
            }
        }

        public Totals Snapshot()
        {
            // Each counter is read on its own, so a snapshot taken during activity may mix values
            // from slightly different moments.
            var hosts = new Dictionary<string, HostTotals>(StringComparer.Ordinal);
            var connections = new Dictionary<string, long>(StringComparer.Ordinal);
            foreach (var item in perHost)
            {
                hosts[item.Key] = new HostTotals(Interlocked.Read(in item.Value.Requests), Interlocked.Read(in item.Value.Microseconds) / 1000000.0);
                // Clamped at zero so a running sum that dips below zero shows as 0.
                connections[item.Key] = Math.Max(0L, Interlocked.Read(in item.Value.OpenConnections));
            }

            // Microsecond totals become seconds, e.g. 2500000 becomes 2.5.
            return new Totals(Math.Max(0L, Interlocked.Read(in kestrelActive)), Math.Max(0L, Interlocked.Read(in kestrelQueued)), Interlocked.Read(in kestrelRejected), Interlocked.Read(in tlsHandshakes), Interlocked.Read(in tlsHandshakeMicroseconds) / 1000000.0, Interlocked.Read(in httpQueued), Interlocked.Read(in httpQueueMicroseconds) / 1000000.0, Interlocked.Read(in dnsLookups), Interlocked.Read(in dnsMicroseconds) / 1000000.0, hosts, connections);
        }

        public void Dispose()
        {
            listener.Dispose();
        }

        private void OnMeasurement(Instrument instrument, long measurement, ReadOnlySpan<KeyValuePair<string, object?>> tags, object? state)
        {
            Record(instrument.Name, measurement, ServerAddress(tags));
        }

        private void OnMeasurement(Instrument instrument, int measurement, ReadOnlySpan<KeyValuePair<string, object?>> tags, object? state)
        {
            Record(instrument.Name, measurement, ServerAddress(tags));
        }

        private void OnMeasurement(Instrument instrument, double measurement, ReadOnlySpan<KeyValuePair<string, object?>> tags, object? state)
        {
            Record(instrument.Name, measurement, ServerAddress(tags));
        }

        internal readonly record struct HostTotals(long Requests, double Seconds);

        internal sealed record Totals(long KestrelActive, long KestrelQueued, long KestrelRejected, long TlsHandshakes, double TlsHandshakeSeconds, long HttpQueued, double HttpQueueSeconds, long DnsLookups, double DnsSeconds, IReadOnlyDictionary<string, HostTotals> Hosts, IReadOnlyDictionary<string, long> HostConnections)
        {
            /// <summary>
            /// All-zero totals with empty host maps.
            /// </summary>
            public static readonly Totals Empty = new Totals(0L, 0L, 0L, 0L, 0.0, 0L, 0.0, 0L, 0.0, new Dictionary<string, HostTotals>(StringComparer.Ordinal), new Dictionary<string, long>(StringComparer.Ordinal));
        }

        /// <summary>
        /// Public fields rather than properties, so Record and Snapshot can pass them by reference
        /// to Interlocked.
        /// </summary>
        private sealed class HostCounters
        {
            public long Requests;
            public long Microseconds;
            public long OpenConnections;
        }
    }
}
