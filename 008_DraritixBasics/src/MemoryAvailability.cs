using System;
using System.Globalization;
using System.IO;
using static Draritix.Basics.BaseSystemHelper;

namespace Draritix.Basics;

/// <summary>
/// Describes the storage currently available to the application: physical memory and the
/// combined physical-plus-swap capacity, making a distinction between the machine as a whole
/// and the limits imposed by containers and the runtime.
/// </summary>
public sealed class MemoryAvailability
{
    /// <summary>
    /// The memory availability determined once for the process.
    /// </summary>
    private static MemoryAvailability? instance;

    public MemoryAvailability()
    {
    }

    /// <summary>
    /// Physical memory available to the application, giving priority to the container or job
    /// limit and in that case restricted to the host memory.
    /// </summary>
    public ulong? PhysicalBytes { get; private set; }

    /// <summary>
    /// Storage available for physical memory plus swap, restricted by the container limits
    /// and never less than the physical memory.
    /// </summary>
    public ulong? PhysicalPlusSwapBytes { get; private set; }

    /// <summary>
    /// Physical memory of the host.
    /// </summary>
    public ulong? HostPhysicalBytes { get; private set; }
    
    /// <summary>
    /// Physical plus swap of the host.
    /// </summary>
    public ulong? HostPhysicalPlusSwapBytes { get; private set; }

    /// <summary>
    /// The mechanism which governs the memory available to the application,
    /// e.g. "cgroup v2", "cgroup v1", "job object or runtime" or "none".
    /// </summary>
    public string Limit { get; private set; } = "none";

    /// <summary>
    /// Memory available to the .NET runtime as reported by the garbage collector.
    /// </summary>
    public ulong? RuntimeAvailableBytes { get; private set; }

    /// <summary>
    /// The hard heap limit configured for the .NET garbage collector; null when not set.
    /// </summary>
    public ulong? HeapHardLimitBytes { get; private set; }

    private const ulong Int64MaximumValue = 0x1000000000000000;
    
    /// <summary>
    /// Combines fields determined from system components.
    /// </summary>
    public static MemoryAvailability Combine(
        ulong? hostPhysicalBytes,
        ulong? hostSwapBytes,
        ulong? containerMemoryBytes,
        ulong? containerSwapBytes,
        ulong? containerMemoryPlusSwapBytes,
        string limit)
    {
        var result = new MemoryAvailability
        {
            HostPhysicalBytes = hostPhysicalBytes,
            Limit = limit
        };

        // Physical memory: the host physical memory is the upper bound, which the container memory limit
        // can lower.

        ulong? physical = hostPhysicalBytes;
        
        // The container limit can only lower the host value; without host data it stands alone.
        if (containerMemoryBytes != null)
        {
            physical = physical == null ? containerMemoryBytes : Math.Min(physical.Value, containerMemoryBytes.Value);
        }

        result.PhysicalBytes = physical;

        if (hostPhysicalBytes != null && hostSwapBytes != null)
        {
            result.HostPhysicalPlusSwapBytes = hostPhysicalBytes.Value + hostSwapBytes.Value;
        }

        // Memory and swap.

        if (physical == null)
        {
            return result;
        }

        // Missing host swap counts as zero, so the combined value falls back to the physical
        // value.
        var swap = hostSwapBytes ?? 0;

        if (containerSwapBytes != null)
        {
            swap = Math.Min(swap, containerSwapBytes.Value);
        }

        // Example: physical 8 GiB with swap 2 GiB gives 10 GiB, which a memory-plus-swap limit of
        // 9 GiB then lowers to 9 GiB.
        var combined = physical.Value + swap;

        if (containerMemoryPlusSwapBytes != null)
        {
            combined = Math.Min(combined, containerMemoryPlusSwapBytes.Value);
        }

        // A container swap limit lower than the physical limit could otherwise give a combined
        // value below physical memory; the maximum keeps PhysicalPlusSwapBytes at least
        // PhysicalBytes.
        result.PhysicalPlusSwapBytes = Math.Max(combined, physical.Value);

        return result;
    }

    /// <summary>
    /// Parses the value of a cgroup memory limit file in bytes.
    /// Returns null when the limit is removed, e.g. a "max" in cgroup v2 or a
    /// value like 9223372036854772000 which cgroup v1 uses for the same purpose.
    /// </summary>
    public static ulong? ParseCgroupLimit(
        string text)
    {
        var value = (text ?? String.Empty).Trim();

        // A missing file reaches this point as null text and, like "max", means no limit from this
        // source.
        if (value.Length == 0 ||
            String.Equals(value, "max", StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }

        // NumberStyles.None rejects signs, spaces and separators, so "-1" or "1,024" falls through
        // to null instead of being read as a limit.
        if (ulong.TryParse(value,
                NumberStyles.None,
                CultureInfo.InvariantCulture,
                out var bytes) &&
            bytes < Int64MaximumValue)
        {
            return bytes;
        }

        // Values of 2^60 and above are treated as no limit, such as the value
        // 9223372036854771712 used by cgroup v1.

        return null;
    }

    /// <summary>
    /// Extracts the memory and swap values from /proc/meminfo in bytes; null when
    /// no corresponding entry is available.
    /// </summary>
    public static void ParseMeminfo(
        string text,
        out ulong? physicalBytes,
        out ulong? swapBytes)
    {
        physicalBytes = null;
        swapBytes = null;

        var lines = (text ?? String.Empty).Split('\n');

        // When an entry repeats, the last parseable occurrence wins.
        foreach (var line in lines)
        {
            var isPhysical = line.StartsWith("MemTotal:", StringComparison.Ordinal);
            var isSwap = line.StartsWith("SwapTotal:", StringComparison.Ordinal);

            if (!isPhysical && !isSwap)
                continue;

            // A meminfo line looks like "MemTotal:  16384 kB"; the second token is the size in
            // KiB, so 16384 gives 16777216 bytes.
            var parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

            if (parts.Length >= 2 &&
                ulong.TryParse(parts[1],
                    NumberStyles.None,
                    CultureInfo.InvariantCulture,
                    out var kibibytes))
            {
                if (isPhysical)
                {
                    physicalBytes = kibibytes * 1024;
                }
                else
                {
                    swapBytes = kibibytes * 1024;
                }
            }
        }
    }

    public static MemoryAvailability DetermineOnce(
        GlobalState? owner,
        ExecutionOptions? executionOptions)
    {
        // The first result is cached for the process; later owner or options arguments are
        // ignored.
        return instance
            ?? (instance = Determine(owner, executionOptions));
    }

    /// <summary>
    /// Determines the memory currently available to the application, on the container,
    /// job and runtime level, with tracing.
    /// </summary>
    public static MemoryAvailability Determine(
        GlobalState? owner,
        ExecutionOptions? executionOptions)
    {
        try
        {
            var information =
                OsPlatformUtility.IsWindows()
                    ? DetermineOnMicrosoftWindows()
                    : OsPlatformUtility.IsLinux()
                        ? DetermineOnLinux()
                        : OsPlatformUtility.IsMacOS()
                            ? DetermineOnAppleMacOs()
                            : new MemoryAvailability();

            // The runtime's available memory already reflects container, job object and heap hard
            // limits it detects itself.
            var gcMemoryInformation = GC.GetGCMemoryInfo();

            // Zero means the runtime reports nothing, and the property stays null.
            if (gcMemoryInformation.TotalAvailableMemoryBytes > 0)
            {
                information.RuntimeAvailableBytes = (ulong)gcMemoryInformation.TotalAvailableMemoryBytes;
            }

            information.HeapHardLimitBytes = DetermineHeapHardLimitBytes();

            // When only the runtime limits the memory, its available memory is used as the container limit.

            if(IsLimitedByRuntimeOnly(
                information.Limit,
                information.HeapHardLimitBytes,
                information.RuntimeAvailableBytes,
                information.PhysicalBytes))
            {
                // Rebuilds the result with the runtime's available memory as the container memory,
                // so PhysicalBytes becomes min(host physical, runtime available); for example,
                // host 16 GiB and runtime 4 GiB give 4 GiB.
                information = Combine(
                    information.HostPhysicalBytes,
                    information.HostPhysicalPlusSwapBytes - information.HostPhysicalBytes,
                    information.RuntimeAvailableBytes,
                    null,
                    null,
                    "job object or runtime")
                    .WithRuntimeLimit(information.RuntimeAvailableBytes, information.HeapHardLimitBytes);
            }

            return information;
        }
        catch (Exception exceptionWhileDeterminingMemoryAvailability)
        {
            // Any failure is traced as a warning and yields an empty instance, so callers always
            // receive a value.
            DraritixTrace.WriteLine(owner, executionOptions,
                "Memory availability determination failed with error " +
                exceptionWhileDeterminingMemoryAvailability.GetAllMessages(owner, executionOptions),
                "itgenshr107",
                LoggingLevel.Warning);

            return new MemoryAvailability();
        }
    }

    /// <summary>
    /// Sets the runtime available memory and the heap hard limit on this instance.
    /// </summary>
    private MemoryAvailability WithRuntimeLimit(
        ulong? runtimeAvailableBytes,
        ulong? heapHardLimitBytes)
    {
        RuntimeAvailableBytes = runtimeAvailableBytes;
        HeapHardLimitBytes = heapHardLimitBytes;

        return this;
    }
    
    /// <summary>
    /// Whether only the runtime limits the memory: no container limit and no heap hard limit
    /// were found, while the runtime reports less available memory than the physical memory.
    /// </summary>
    public static bool IsLimitedByRuntimeOnly(
        string limit,
        ulong? heapHardLimitBytes,
        ulong? runtimeAvailableBytes,
        ulong? physicalBytes)
    {
        return
            StringComparer.Ordinal.Equals(limit, "none") &&
            heapHardLimitBytes == null &&
            runtimeAvailableBytes < physicalBytes;
    }

    private static MemoryAvailability DetermineOnMicrosoftWindows()
    {
        var memoryStatusEx = new NativeMethods.MEMORYSTATUSEX();
        
        if (!NativeMethods.GlobalMemoryStatusEx(memoryStatusEx))
        {
            return new MemoryAvailability();
        }

        // Swap is the part of the commit limit (page file total) beyond the physical memory.
        
        var hostSwap = memoryStatusEx.ullTotalPageFile > memoryStatusEx.ullTotalPhys
            ? memoryStatusEx.ullTotalPageFile - memoryStatusEx.ullTotalPhys
            : (ulong) 0;

        return Combine(
            memoryStatusEx.ullTotalPhys,
            hostSwap,
            null,
            null,
            null,
            "none");
    }

    /// <summary>
    /// Reads a file when it is available, otherwise returns null.
    /// </summary>
    private static string? ReadFirstAvailableFile(
        string path)
    {
        try
        {
            // A missing file, or one that cannot be read or accessed, gives null, which the
            // parsers treat as absent.
            return File.Exists(path)
                ? File.ReadAllText(path)
                : null;
        }
        catch (Exception readingFirstFileError) when (readingFirstFileError is IOException or UnauthorizedAccessException)
        {
            return null;
        }
    }
    
    private static MemoryAvailability DetermineOnLinux()
    {
        // Physical memory and swap from /proc/meminfo as the host values.
        
        ParseMeminfo(
            ReadFirstAvailableFile("/proc/meminfo"),
            out var hostPhysicalBytes,
            out var hostSwapBytes);

        // The files of the relevant control group version are read; in cgroup v1 the
        // file memory.memsw.limit_in_bytes holds the limit on memory plus swap.

        if (File.Exists("/sys/fs/cgroup/cgroup.controllers"))
        {
            // memory.max limits memory alone, and memory.swap.max limits swap alone, so they fill
            // the separate memory and swap arguments.
            var memoryMax = ParseCgroupLimit(ReadFirstAvailableFile("/sys/fs/cgroup/memory.max"));
            var memorySwapMax = ParseCgroupLimit(ReadFirstAvailableFile("/sys/fs/cgroup/memory.swap.max"));

            return Combine(
                hostPhysicalBytes,
                hostSwapBytes,
                memoryMax,
                memorySwapMax,
                null,
                memoryMax != null || memorySwapMax != null
                    ? "cgroup v2"
                    : "none");
        }

        var limitInBytes = ParseCgroupLimit(ReadFirstAvailableFile("/sys/fs/cgroup/memory/memory.limit_in_bytes"));
        // In cgroup v1 memsw is a limit on memory plus swap together, so it is passed as the
        // combined limit and not as swap.
        var memswLimitInBytes = ParseCgroupLimit(ReadFirstAvailableFile("/sys/fs/cgroup/memory/memory.memsw.limit_in_bytes"));

        return Combine(
            hostPhysicalBytes,
            hostSwapBytes,
            limitInBytes,
            null,
            memswLimitInBytes,
            limitInBytes != null || memswLimitInBytes != null
                ? "cgroup v1"
                : "none");
    }

    private static MemoryAvailability DetermineOnAppleMacOs()
    {
        // Physical memory and swap from the kernel state.

        var hostPhysicalText = ProcessorAvailability.TrySysctlString("hw.memsize");
        var hostSwapData = ProcessorAvailability.TrySysctlBytes("vm.swapusage");

        // A zero or unparsable size is treated as unknown.
        var hostPhysical =
            ulong.TryParse(hostPhysicalText, NumberStyles.None, CultureInfo.InvariantCulture, out var physicalBytes)
            && physicalBytes > 0
            ? physicalBytes
            : (ulong?)null;
        
        // Only the first eight bytes of the vm.swapusage data are read, as a total in the
        // machine's byte order; shorter data leaves swap unknown.
        var hostSwap =
            hostSwapData != null && hostSwapData.Length >= 8
            ? BitConverter.ToUInt64(hostSwapData, 0)
            : (ulong?) null;

        return Combine(
            hostPhysical,
            hostSwap,
            null,
            null,
            null,
            "none");
    }

    /// <summary>
    /// The hard maximum heap size imposed upon the memory usage of the process (set via the
    /// runtime configuration file or the DOTNET_GCHeapHardLimit environment variable), or
    /// null when not set explicitly. The garbage collector allocates no more memory for
    /// the heap than this size.
    /// </summary>
    private static ulong? DetermineHeapHardLimitBytes()
    {
        var value = AppContext.GetData("GCHeapHardLimit") ?? AppContext.GetData("System.GC.HeapHardLimit");

        // The setting may be stored as a number or a string, so it is converted to text before
        // parsing; zero counts as unset.
        if (value != null &&
            ulong.TryParse(
                Convert.ToString(value, CultureInfo.InvariantCulture),
                NumberStyles.None,
                CultureInfo.InvariantCulture,
                out var hardLimitBytes) &&
            hardLimitBytes > 0)
        {
            return hardLimitBytes;
        }

        return null;
    }

    private static string FormatMebibytes(ulong? bytes)
    {
        return bytes == null
            ? "unknown"
            : ((double)bytes.Value / (1024 * 1024)).ToString("N0", CultureInfo.InvariantCulture) + " MiB";
    }

    /// <summary>
    /// The distinct values suitable for tracing.
    /// </summary>
    public object?[] ToTraceParameters()
    {
        return
        [
            PhysicalBytes,
            PhysicalPlusSwapBytes,
            HostPhysicalBytes,
            HostPhysicalPlusSwapBytes,
            Limit,
            RuntimeAvailableBytes,
            HeapHardLimitBytes
        ];
    }

    /// <inheritdoc />
    public override string ToString()
    {
        return $"Memory available to the application: physical {FormatMebibytes(PhysicalBytes)}, physical plus swap {FormatMebibytes(PhysicalPlusSwapBytes)} (limit: {Limit}; host physical {FormatMebibytes(HostPhysicalBytes)}, host physical plus swap {FormatMebibytes(HostPhysicalPlusSwapBytes)};" +
               $" runtime available {FormatMebibytes(RuntimeAvailableBytes)}; heap hard limit {(HeapHardLimitBytes == null ? "none" : FormatMebibytes(HeapHardLimitBytes))}).";
    }
}
