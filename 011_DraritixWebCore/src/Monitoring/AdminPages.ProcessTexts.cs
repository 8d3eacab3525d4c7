/*
 * Holds the localised texts of the process page as SiteText fields. Each field is built from a
 * lookup key and read for a language through In. ProcessTerms pairs each term name with its help
 * field and uses the Par fields as format patterns. For the patterns it fills, the number in the
 * field name equals the count of values it inserts, such as the four of CpuPar4. Four help fields
 * pass an English text beside their key.
 */
using System.Linq;
using Draritix.Basics;
using Draritix.Web.Core.Site;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.Monitoring;

public static partial class AdminPageKit
{
    /// <summary>
    /// The fields are nested so that callers name them as AdminPageKit.ProcessTexts, apart from the
    /// kit's other texts.
    /// </summary>
    public static class ProcessTexts
    {
        /// <summary>
        /// ProcessTerms shows the machine name under this title. The help field that follows
        /// becomes its hover text and its entry in the explanations map.
        /// </summary>
        public static readonly SiteText Machine = new("fenladex_web_adm_machine");
        public static readonly SiteText MachineHelp = new("fenladex_web_adm_machine_help");
        /// <summary>
        /// The process id is written with the invariant culture, so it has no group separators in
        /// any language.
        /// </summary>
        public static readonly SiteText ProcessId = new("fenladex_web_adm_process_id");
        public static readonly SiteText ProcessIdHelp = new("fenladex_web_adm_process_id_help");
        /// <summary>
        /// The title of the working set term. Its value comes from WorkingSetPar2 when the memory
        /// limit is known, and otherwise from ManagedHeapPar1.
        /// </summary>
        public static readonly SiteText WorkingSet = new("fenladex_web_adm_working_set");
        /// <summary>
        /// Filled with string.Format: {0} is the working set in whole MiB and {1} is the determined
        /// physical limit in whole MiB. A translation needs both placeholders and must not add
        /// other braces.
        /// </summary>
        public static readonly SiteText WorkingSetPar2 = new("fenladex_web_adm_working_set_par2");
        public static readonly SiteText WorkingSetHelp = new("fenladex_web_adm_working_set_help");
        public static readonly SiteText ManagedHeap = new("fenladex_web_adm_managed_heap");
        /// <summary>
        /// Filled by replacing "{0}" rather than with string.Format, so other braces in a
        /// translation pass through unchanged. ProcessTerms also uses it for the working set when
        /// no limit is known.
        /// </summary>
        public static readonly SiteText ManagedHeapPar1 = new("fenladex_web_adm_managed_heap_par1");
        public static readonly SiteText ManagedHeapHelp = new("fenladex_web_adm_managed_heap_help");
        /// <summary>
        /// The value of this term is the Limit text of the determined availability, or "-" when
        /// availability could not be determined.
        /// </summary>
        public static readonly SiteText MemoryLimit = new("fenladex_web_adm_memory_limit");
        public static readonly SiteText MemoryLimitHelp = new("fenladex_web_adm_memory_limit_help");
        /// <summary>
        /// The title of the CPU term, whose value comes from CpuPar4 or is "-" when no averages
        /// exist.
        /// </summary>
        public static readonly SiteText Cpu = new("fenladex_web_adm_cpu_1_5_15");
        /// <summary>
        /// Filled with string.Format. {0} to {2} are CPU averages with one decimal, padded with "-"
        /// to three, and {3} is the processor count.
        /// </summary>
        public static readonly SiteText CpuPar4 = new("fenladex_web_adm_cpu_1_5_15_par4");
        public static readonly SiteText CpuHelp = new("fenladex_web_adm_cpu_1_5_15_help");
        /// <summary>
        /// The title of the network term; its value always comes from NetworkPar2, even without
        /// averages.
        /// </summary>
        public static readonly SiteText Network = new("fenladex_web_adm_network_1_5_15");
        /// <summary>
        /// {0} holds the received rates and {1} the sent rates. Each is the averages joined with "
        /// / ", in KiB/s or from 1 MiB/s on in MiB/s, or "-" when there are none.
        /// </summary>
        public static readonly SiteText NetworkPar2 = new("fenladex_web_adm_network_1_5_15_par2");
        public static readonly SiteText NetworkHelp = new("fenladex_web_adm_network_1_5_15_help");
        /// <summary>
        /// The disk term's title. Its pattern DiskPar2 and its help DiskHelp come last in the
        /// class.
        /// </summary>
        public static readonly SiteText Disk = new("fenladex_web_adm_disk_1_5_15");
        public static readonly SiteText Horizon = new("fenladex_web_adm_horizon");
        public static readonly SiteText HorizonHelp = new("fenladex_web_adm_horizon_help");
        public static readonly SiteText Last15Minutes = new("fenladex_web_adm_last_15_minutes");
        public static readonly SiteText LastHour = new("fenladex_web_adm_last_hour");
        public static readonly SiteText Last24Hours = new("fenladex_web_adm_last_24_hours");
        public static readonly SiteText Last7Days = new("fenladex_web_adm_last_7_days");
        public static readonly SiteText Last30Days = new("fenladex_web_adm_last_30_days");
        public static readonly SiteText CpuChartPar1 = new("fenladex_web_adm_cpu_chart_par1");

        /// <summary>
        /// Unlike most fields here, this one gives an English text as a second constructor argument
        /// beside its key.
        /// </summary>
        public static readonly SiteText CpuChartHelp = new(
            "fenladex_web_adm_cpu_chart_help",
            "Processor time of this process per point, in per cent of all cores available to it. " +
            "Point at a moment to read its value; a lasting peak means the node is short of processor.");

        public static readonly SiteText CpuSeries = new("fenladex_web_adm_cpu_series");
        public static readonly SiteText MemoryChartPar1 = new("fenladex_web_adm_memory_chart_par1");
        public static readonly SiteText GroupProcess = new("fenladex_web_adm_group_process");
        public static readonly SiteText GroupRuntime = new("fenladex_web_adm_group_runtime");
        public static readonly SiteText GroupContainer = new("fenladex_web_adm_group_container");
        public static readonly SiteText GroupConnections = new("fenladex_web_adm_group_connections");
        public static readonly SiteText GroupNow = new("fenladex_web_adm_group_now");
        public static readonly SiteText HandlesChartPar1 = new("fenladex_web_adm_handles_chart_par1");
        public static readonly SiteText HandlesChartHelp = new("fenladex_web_adm_handles_chart_help");
        public static readonly SiteText Handles = new("fenladex_web_adm_handles");
        public static readonly SiteText Threads = new("fenladex_web_adm_threads");
        public static readonly SiteText CollectionsChartPar1 = new("fenladex_web_adm_collections_chart_par1");
        public static readonly SiteText CollectionsChartHelp = new("fenladex_web_adm_collections_chart_help");
        public static readonly SiteText Gen0 = new("fenladex_web_adm_gen0");
        public static readonly SiteText Gen1 = new("fenladex_web_adm_gen1");
        public static readonly SiteText Gen2 = new("fenladex_web_adm_gen2");
        public static readonly SiteText AllocatedMibPerSecond = new("fenladex_web_adm_allocated_mib_per_second");
        public static readonly SiteText HeapChartPar1 = new("fenladex_web_adm_heap_chart_par1");
        public static readonly SiteText HeapChartHelp = new("fenladex_web_adm_heap_chart_help");
        public static readonly SiteText LargeObjectHeap = new("fenladex_web_adm_large_object_heap");
        public static readonly SiteText PinnedObjectHeap = new("fenladex_web_adm_pinned_object_heap");
        public static readonly SiteText Fragmented = new("fenladex_web_adm_fragmented");
        public static readonly SiteText ThreadPoolChartPar1 = new("fenladex_web_adm_thread_pool_chart_par1");
        public static readonly SiteText ThreadPoolChartHelp = new("fenladex_web_adm_thread_pool_chart_help");
        public static readonly SiteText PoolThreads = new("fenladex_web_adm_pool_threads");
        public static readonly SiteText PoolQueue = new("fenladex_web_adm_pool_queue");
        public static readonly SiteText PoolCompletedPerSecond = new("fenladex_web_adm_pool_completed_per_second");
        public static readonly SiteText ExceptionsChartPar1 = new("fenladex_web_adm_exceptions_chart_par1");
        public static readonly SiteText ExceptionsChartHelp = new("fenladex_web_adm_exceptions_chart_help");
        public static readonly SiteText Exceptions = new("fenladex_web_adm_exceptions");
        public static readonly SiteText LockContentions = new("fenladex_web_adm_lock_contentions");
        public static readonly SiteText ThrottlingChartPar1 = new("fenladex_web_adm_throttling_chart_par1");
        public static readonly SiteText ThrottlingChartHelp = new("fenladex_web_adm_throttling_chart_help");
        public static readonly SiteText Throttled = new("fenladex_web_adm_throttled");
        public static readonly SiteText MemoryEventsChartPar1 = new("fenladex_web_adm_memory_events_chart_par1");
        public static readonly SiteText MemoryEventsChartHelp = new("fenladex_web_adm_memory_events_chart_help");
        public static readonly SiteText MemoryHigh = new("fenladex_web_adm_memory_high");
        public static readonly SiteText MemoryMax = new("fenladex_web_adm_memory_max");
        public static readonly SiteText OomKill = new("fenladex_web_adm_oom_kill");
        public static readonly SiteText KestrelChartPar1 = new("fenladex_web_adm_kestrel_chart_par1");
        public static readonly SiteText KestrelChartHelp = new("fenladex_web_adm_kestrel_chart_help");
        public static readonly SiteText KestrelActive = new("fenladex_web_adm_kestrel_active");
        public static readonly SiteText KestrelQueued = new("fenladex_web_adm_kestrel_queued");
        public static readonly SiteText KestrelRejected = new("fenladex_web_adm_kestrel_rejected");
        public static readonly SiteText TlsHandshakeMs = new("fenladex_web_adm_tls_handshake_ms");
        public static readonly SiteText HttpDurationChartPar1 = new("fenladex_web_adm_http_duration_chart_par1");
        public static readonly SiteText HttpDurationChartHelp = new("fenladex_web_adm_http_duration_chart_help");
        public static readonly SiteText HttpConnectionsChartPar1 = new("fenladex_web_adm_http_connections_chart_par1");
        public static readonly SiteText HttpConnectionsChartHelp = new("fenladex_web_adm_http_connections_chart_help");
        public static readonly SiteText HttpWaitChartPar1 = new("fenladex_web_adm_http_wait_chart_par1");
        public static readonly SiteText HttpWaitChartHelp = new("fenladex_web_adm_http_wait_chart_help");
        public static readonly SiteText ConnectionWait = new("fenladex_web_adm_connection_wait");
        public static readonly SiteText DnsLookup = new("fenladex_web_adm_dns_lookup");
        public static readonly SiteText FreeDiskSpace = new("fenladex_web_adm_free_disk_space");
        public static readonly SiteText FreeDiskSpaceHelp = new("fenladex_web_adm_free_disk_space_help");
        public static readonly SiteText TemporaryFolder = new("fenladex_web_adm_temporary_folder");
        public static readonly SiteText ApplicationFolder = new("fenladex_web_adm_application_folder");
        public static readonly SiteText WorkingFolder = new("fenladex_web_adm_working_folder");
        public static readonly SiteText Folder = new("fenladex_web_adm_folder");
        public static readonly SiteText Path = new("fenladex_web_adm_path");
        public static readonly SiteText Mount = new("fenladex_web_adm_mount");
        public static readonly SiteText FreeGib = new("fenladex_web_adm_free_gib");
        public static readonly SiteText SizeGib = new("fenladex_web_adm_size_gib");
        public static readonly SiteText FreePercent = new("fenladex_web_adm_free_percent");
        public static readonly SiteText ExceptionTypesPar1 = new("fenladex_web_adm_exception_types_par1");
        public static readonly SiteText ExceptionTypesHelp = new("fenladex_web_adm_exception_types_help");
        public static readonly SiteText ExceptionType = new("fenladex_web_adm_exception_type");
        public static readonly SiteText Count = new("fenladex_web_adm_count");
        public static readonly SiteText HeapLimitPar1 = new("fenladex_web_adm_heap_limit_par1");
        public static readonly SiteText MemoryChartHelp = new("fenladex_web_adm_memory_chart_help");
        public static readonly SiteText NetworkChartPar1 = new("fenladex_web_adm_network_chart_par1");

        /// <summary>
        /// Also built with an English text beside its key, like the CPU chart help above.
        /// </summary>
        public static readonly SiteText NetworkChartHelp = new(
            "fenladex_web_adm_network_chart_help",
            "KiB per second that the sockets of .NET in this process received and sent. Point at a moment to read its values.");

        public static readonly SiteText Received = new("fenladex_web_adm_received");
        public static readonly SiteText Sent = new("fenladex_web_adm_sent");
        public static readonly SiteText DiskChartPar1 = new("fenladex_web_adm_disk_chart_par1");

        /// <summary>
        /// Built with an English text beside its key.
        /// </summary>
        public static readonly SiteText DiskChartHelp = new(
            "fenladex_web_adm_disk_chart_help",
            "KiB per second this process read and wrote, from the I/O counters of the operating system " +
            "minus the network; an approximation. Point at a moment to read its values.");

        public static readonly SiteText Read = new("fenladex_web_adm_read");
        public static readonly SiteText Written = new("fenladex_web_adm_written");
        /// <summary>
        /// The title of the GC pause term, whose value comes from GcPausePar3 or is "-" when no
        /// averages exist.
        /// </summary>
        public static readonly SiteText GcPause = new("fenladex_web_adm_gc_pause_1_5_15");
        /// <summary>
        /// Filled with string.Format: {0} to {2} are GC pause averages with one decimal, padded
        /// with "-" to three. Unlike CpuPar4, no processor count follows.
        /// </summary>
        public static readonly SiteText GcPausePar3 = new("fenladex_web_adm_gc_pause_1_5_15_par3");
        public static readonly SiteText GcPauseHelp = new("fenladex_web_adm_gc_pause_1_5_15_help");
        public static readonly SiteText GcChartPar1 = new("fenladex_web_adm_gc_chart_par1");

        /// <summary>
        /// Built with an English text beside its key.
        /// </summary>
        public static readonly SiteText GcChartHelp = new(
            "fenladex_web_adm_gc_chart_help",
            "Share of the time all threads of this process stood still for garbage collection, from " +
            "GC.GetTotalPauseDuration of .NET; the time the collector threads spend besides is not " +
            "published. Point at a moment to read its value.");

        public static readonly SiteText GcSeries = new("fenladex_web_adm_gc_series");
        /// <summary>
        /// {0} holds the read rates and {1} the written rates, formatted and joined the same way as
        /// the network values.
        /// </summary>
        public static readonly SiteText DiskPar2 = new("fenladex_web_adm_disk_1_5_15_par2");
        /// <summary>
        /// Becomes the hover help of the disk term and its entry in the explanations map.
        /// </summary>
        public static readonly SiteText DiskHelp = new("fenladex_web_adm_disk_1_5_15_help");
    }
}
