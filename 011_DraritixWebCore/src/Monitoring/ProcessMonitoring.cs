/*
 * Builds the process's monitoring parts from one options object and wires them together: a bounded
 * trace ring, an event writer, request counters, a node heartbeat and a trace listener. The
 * listener always feeds the ring, and feeds the event writer only when monitoring is enabled. An
 * in-memory store is created only when the host has no database; it is handed to the writer and
 * the heartbeat, which get null otherwise. Activate publishes this instance, its ring and its
 * writer through static Current properties, and Deactivate undoes that. StartAsync runs the
 * heartbeat and event writer loops side by side until both finish.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Microsoft.AspNetCore.Builder;

namespace Draritix.Web.Core.Monitoring
{
    /// <summary>
    /// Process-level monitoring. It owns the trace ring, the event writer, the node heartbeat,
    /// the request counters and the trace listener, and can register itself as the current
    /// instance.
    /// </summary>
    public sealed class ProcessMonitoring
    {
        /// <summary>
        /// Process-wide instance set by Activate and cleared by Deactivate; it is null until some
        /// instance is activated.
        /// </summary>
        private static ProcessMonitoring current;
        private readonly NodeIdentity node;
        private readonly TraceRing ring;
        private readonly MemoryMonitoringStore memory;
        private readonly EventWriter events;
        private readonly RequestCounters counters;
        private readonly NodeMonitor heartbeat;
        private readonly AdminTraceListener listener;

        public ProcessMonitoring(IMonitoringHost host, NodeIdentity node, AdminMonitoringOptions options, Func<System.Collections.Generic.IEnumerable<WriterState>> extraWriters = null)
        {
            this.node = node;
            DatabaseDependencyListener.Start();
            // Order matters here: later components are built from the Node, Memory, Counters,
            // Events and Ring properties, which read these fields, so moving a line above the
            // field it depends on passes null. The megabyte option is converted to bytes, e.g. 4
            // becomes 4 * 1024 * 1024 = 4194304.
            ring      = new TraceRing(options.TraceRingLines, options.TraceRingMegabytes * 1024L * 1024L);
            memory    = host.HasDatabase ? null : new MemoryMonitoringStore(options.MinuteBucketsHours, options.HourBucketsDays, options.EventsInMemory);
            events    = new EventWriter(host, Node, options, Memory);
            counters  = new RequestCounters(host.KindOf);
            heartbeat = new NodeMonitor(host, Node, Counters, Events, options, extraWriters, Memory);
            // With monitoring disabled the listener still fills the ring but is given no event
            // writer.
            listener  = new AdminTraceListener(Ring, options.Enabled ? Events : null);
        }

        public static ProcessMonitoring Current
        {
            get
            {
                return current;
            }
            private set
            {
                current = value;
            }
        }

        public NodeIdentity Node
        {
            get
            {
                return node;
            }
        }

        public TraceRing Ring
        {
            get
            {
                return ring;
            }
        }

        public MemoryMonitoringStore Memory
        {
            get
            {
                return memory;
            }
        }

        public EventWriter Events
        {
            get
            {
                return events;
            }
        }

        public RequestCounters Counters
        {
            get
            {
                return counters;
            }
        }

        public NodeMonitor Heartbeat
        {
            get
            {
                return heartbeat;
            }
        }

        public AdminTraceListener Listener
        {
            get
            {
                return listener;
            }
        }

        /// <summary>Make this instance current and register its trace listener.</summary>
        public void Activate()
        {
            Current             = this;
            TraceRing.Current   = Ring;
            EventWriter.Current = Events;
            AdminTraceListener.Register(Listener);
        }

        public void Deactivate()
        {
            // The listener is removed on every call, but the static references are cleared only
            // while this instance is still current, so deactivating an older instance leaves a
            // newer one's registration in place.
            Trace.Listeners.Remove(Listener);
            if (ReferenceEquals(Current, this))
            {
                Current             = null;
                TraceRing.Current   = null;
                EventWriter.Current = null;
            }
        }

        public void UseCounters(IApplicationBuilder app)
        {
            Counters.Use(app);
        }

        public Task StartAsync(GlobalState owner, ExecutionOptions executionOptions, CancellationToken stopping)
        {
            // CancellationToken.None lets both loops start even if stopping is already cancelled,
            // and each loop receives stopping itself. WhenAll completes once both loops end and
            // carries the exceptions of any loop that faults.
            var tasks = new[]
            {
                Task.Run(async () => await Heartbeat.RunAsync(owner, executionOptions, stopping), CancellationToken.None),
                Task.Run(async () => await Events.RunAsync(owner, executionOptions, stopping), CancellationToken.None),
            };
            return Task.WhenAll(tasks);
        }
    }
}
