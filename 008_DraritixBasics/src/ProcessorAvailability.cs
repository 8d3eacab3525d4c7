using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

using Microsoft.Win32;

namespace Draritix.Basics
{
    /// <summary>
    /// The processors available to the process, including how they split into different types.
    /// </summary>
    public sealed class ProcessorAvailability
    {
        /// <summary>
        /// The address width of the process, as a displayable name.
        /// </summary>
        public string Architecture { get; private set; } = "unknown";

        /// <summary>
        /// The platform, as a displayable name.
        /// </summary>
        public string Platform { get; private set; } = "unknown";

        /// <summary>
        /// The number of logical processors available to the process.
        /// </summary>
        public int LogicalProcessors { get; private set; }

        /// <summary>
        /// The number of logical processors available to the host, when known.
        /// </summary>
        public int? HostLogicalProcessors { get; private set; }

        /// <summary>
        /// The number of physical cores, when known.
        /// </summary>
        public int? PhysicalCores { get; private set; }

        /// <summary>
        /// The model name of the processor, when known.
        /// </summary>
        public string? ModelName { get; private set; }

        /// <summary>
        /// The processor types found, with the number of logical processors per type.
        /// </summary>
        public IReadOnlyList<KeyValuePair<string, int>> CountsPerType { get; private set; } = new List<KeyValuePair<string, int>>();

        /// <summary>
        /// The CPU limit on the container, when running within a limited cgroup (as a number of processors).
        /// </summary>
        public double? ContainerCpuLimit { get; private set; }

        /// <summary>
        /// Indication whether the process runs inside a container.
        /// </summary>
        public bool IsContainer { get; private set; }

        /// <summary>
        /// When known, the device model, as stated for example in the device tree (Raspberry Pi in particular).
        /// </summary>
        public string? DeviceModel { get; private set; }

        /// <summary>
        /// Indication whether the device is a Raspberry Pi.
        /// </summary>
        public bool IsRaspberryPi => DeviceModel != null
                                     && DeviceModel.StartsWith("Raspberry Pi", StringComparison.OrdinalIgnoreCase);

        private static readonly Dictionary<string, string> ArmPartLookup = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "0xd03", "Cortex-A53" },
            { "0xd04", "Cortex-A35" },
            { "0xd05", "Cortex-A55" },
            { "0xd07", "Cortex-A57" },
            { "0xd08", "Cortex-A72" },
            { "0xd09", "Cortex-A73" },
            { "0xd0a", "Cortex-A75" },
            { "0xd0b", "Cortex-A76" },
            { "0xd0c", "Neoverse-N1" },
            { "0xd0d", "Cortex-A77" },
            { "0xd41", "Cortex-A78" },
            { "0xd44", "Cortex-X1" },
            { "0xd46", "Cortex-A510" },
            { "0xd47", "Cortex-A710" },
            { "0xd48", "Cortex-X2" }
        };

        /// <summary>
        /// The counts per type as single text: "type=count;type=count".
        /// </summary>
        public string CountsPerTypeText => string.Join(";", CountsPerType.Select(c => c.Key + "=" + c.Value.ToString(CultureInfo.InvariantCulture)));

        /// <summary>
        /// The summary of a Linux cpuinfo text.
        /// </summary>
        public sealed class CpuinfoSummary
        {
            /// <summary>
            /// The number of logical processors (processor entries).
            /// </summary>
            public int Processors { get; set; }

            /// <summary>
            /// The number of physical cores (distinct physical id / core id pairs), when known.
            /// </summary>
            public int? PhysicalCores { get; set; }

            /// <summary>
            /// The model name, when known.
            /// </summary>
            public string? ModelName { get; set; }

            /// <summary>
            /// The 'Model' value, as used for example on a Raspberry Pi.
            /// </summary>
            public string? DeviceModel { get; set; }

            /// <summary>
            /// The processor types found, in order of appearance.
            /// </summary>
            public List<KeyValuePair<string, int>> Types { get; } = new List<KeyValuePair<string, int>>();
        }

        /// <summary>
        /// Parses a Linux cpuinfo text into a summary.
        /// Understands x86 (model name, physical and core id) and ARM (CPU implementer and CPU part)
        /// layouts, and Raspberry Pi style 'Model'/'Hardware' lines.
        /// </summary>
        /// <param name="text">The cpuinfo text.</param>
        /// <returns>The summary.</returns>
        public static CpuinfoSummary ParseCpuinfo(string? text)
        {
            CpuinfoSummary summary = new CpuinfoSummary();
            HashSet<string> cores = new HashSet<string>(StringComparer.Ordinal);
            Dictionary<string, int> typeCounts = new Dictionary<string, int>(StringComparer.Ordinal);
            List<string> typeOrder = new List<string>();

            string? physicalId = null;
            string? coreId = null;
            string? implementer = null;
            string? part = null;
            string? modelName = null;
            bool inProcessor = false;

            void EndProcessor()
            {
                // This is called on every blank line, on every new "processor" key and at the end
                // of the text. The flag makes repeated blank lines or trailing text count no extra
                // processors.
                if (!inProcessor)
                {
                    return;
                }

                summary.Processors++;

                if (coreId != null)
                {
                    // Cores are keyed as "physical/core", so the same core id on two sockets
                    // counts twice. A missing physical id is treated as "0". Entries without a
                    // core id do not count toward physical cores.
                    cores.Add((physicalId ?? "0") + "/" + coreId);
                }

                string type;
                // A known ARM part maps to its core name. An unknown part keeps its raw value.
                // Without a part, the model name is used, and "unknown" when that is missing too.
                if (part != null
                    && ArmPartLookup.TryGetValue(part, out var known))
                {
                    type = known;
                }
                else
                {
                    type = part != null
                        ? "ARM part " + part
                        : modelName ?? "unknown";
                }

                // The first time a type is seen, it is recorded in typeOrder, so the summary lists
                // types in order of appearance instead of dictionary order.
                if (!typeCounts.ContainsKey(type))
                {
                    typeCounts[type] = 0;
                    typeOrder.Add(type);
                }

                typeCounts[type]++;

                // The per-entry fields are reset, so values from one processor block never carry
                // over into the next.
                physicalId = null;
                coreId = null;
                implementer = null;
                part = null;
                modelName = null;
                inProcessor = false;
            }

            foreach (string rawLine in (text ?? string.Empty).Split('\n'))
            {
                string line = rawLine.TrimEnd('\r');

                // A blank line closes the current processor block. A new "processor" line does the
                // same, so both layouts are counted.
                if (line.Trim().Length == 0)
                {
                    EndProcessor();
                    continue;
                }

                int colon = line.IndexOf(':');
                if (colon < 0)
                {
                    continue;
                }

                string key = line.Substring(0, colon).Trim();
                string value = line.Substring(colon + 1).Trim();

                if (string.Equals(key, "processor", StringComparison.Ordinal))
                {
                    EndProcessor();
                    inProcessor = true;
                }
                else if (string.Equals(key, "physical id", StringComparison.Ordinal))
                {
                    physicalId = value;
                }
                else if (string.Equals(key, "core id", StringComparison.Ordinal))
                {
                    coreId = value;
                }
                else if (string.Equals(key, "CPU implementer", StringComparison.Ordinal))
                {
                    implementer = value;
                }
                else if (string.Equals(key, "CPU part", StringComparison.Ordinal))
                {
                    part = value;
                }
                else if (string.Equals(key, "model name", StringComparison.Ordinal))
                {
                    modelName = value;
                    // The summary keeps the first model name, while the per-entry value follows
                    // each block.
                    summary.ModelName ??= value;
                }
                else if (string.Equals(key, "Model", StringComparison.Ordinal))
                {
                    summary.DeviceModel = value;
                }
                else if (string.Equals(key, "Hardware", StringComparison.Ordinal))
                {
                    // "Hardware" fills in the model name only when no "model name" line came
                    // earlier in the text.
                    summary.ModelName ??= value;
                }
            }

            // The last block may not end in a blank line, so it is closed here.
            EndProcessor();

            // This stays null when no core ids were reported at all, rather than becoming 0.
            if (cores.Count > 0)
            {
                summary.PhysicalCores = cores.Count;
            }

            foreach (string type in typeOrder)
            {
                summary.Types.Add(new KeyValuePair<string, int>(type, typeCounts[type]));
            }

            return summary;
        }

        /// <summary>
        /// Parses a CPU range list ("0-1,4") into the number of values within the ranges.
        /// </summary>
        /// <param name="text">The range list text.</param>
        /// <returns>The number of values.</returns>
        public static int ParseCpuRangeCount(string? text)
        {
            int count = 0;

            foreach (string range in (text ?? string.Empty).Trim()
                                                           .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] limits = range.Trim().Split('-');

                // Values are parsed with NumberStyles.None, so signs, spaces inside ranges and
                // other malformed parts are skipped rather than counted. A reversed range such as
                // "5-3" adds nothing.
                if (limits.Length == 1
                    && int.TryParse(limits[0], NumberStyles.None, CultureInfo.InvariantCulture, out _))
                {
                    count++;
                }
                else if (limits.Length == 2
                         && int.TryParse(limits[0], NumberStyles.None, CultureInfo.InvariantCulture, out int from)
                         && int.TryParse(limits[1], NumberStyles.None, CultureInfo.InvariantCulture, out int to)
                         && to >= from)
                {
                    // Ranges include both ends: "0-3" gives 4, so "0-1,4" gives 3.
                    count += to - from + 1;
                }
            }

            return count;
        }

        /// <summary>
        /// Parses a cgroup CPU limit (cpu.max style, or the separate quota/period files) into
        /// the number of processors it allows.
        /// Returns null when there is no usable limit ("max" handling included).
        /// </summary>
        /// <param name="quotaText">The quota (or combined) text.</param>
        /// <param name="periodText">The period text, when separate.</param>
        /// <returns>The CPU limit in processors, or null.</returns>
        public static double? ParseCgroupCpuLimit(string? quotaText, string? periodText)
        {
            string quota = (quotaText ?? string.Empty).Trim();
            string period = (periodText ?? string.Empty).Trim();

            // Without a separate period, the quota text is read as cpu.max, "<quota> <period>".
            // For example, "150000 100000" gives 1.5.
            if (period.Length == 0)
            {
                // cpu.max style: "<quota> <period>"
                string[] parts = quota.Split(new[] { ' ', '\t', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length != 2)
                {
                    return null;
                }

                quota = parts[0];
                period = parts[1];
            }

            // "max" means no quota, so there is no limit to report.
            if (string.Equals(quota, "max", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            if (!double.TryParse(quota, NumberStyles.Float, CultureInfo.InvariantCulture, out double quotaValue)
                || !double.TryParse(period, NumberStyles.Float, CultureInfo.InvariantCulture, out double periodValue)
                || quotaValue <= 0
                || periodValue <= 0)
            {
                return null;
            }

            // The result is a fraction of processors. For example, 50000 over 100000 gives 0.5.
            return quotaValue / periodValue;
        }

        /// <summary>
        /// Checks whether a cgroup path reveals a container.
        /// </summary>
        /// <param name="text">The path text to examine, lower- or uppercase ignored.</param>
        /// <returns>Indication a container marker is found.</returns>
        public static bool ContainsContainerMarker(string? text)
        {
            string value = text ?? string.Empty;
            return value.IndexOf("docker", StringComparison.OrdinalIgnoreCase) >= 0
                   || value.IndexOf("containerd", StringComparison.OrdinalIgnoreCase) >= 0
                   || value.IndexOf("kubepods", StringComparison.OrdinalIgnoreCase) >= 0
                   || value.IndexOf("libpod", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Names efficiency classes found on Windows, highest class being the performance class.
        /// </summary>
        /// <param name="classes">The counts per generic efficiency class.</param>
        /// <returns>The counts with names applied.</returns>
        public static List<KeyValuePair<string, int>> NameEfficiencyClasses(IDictionary<int, int> classes)
        {
            List<int> orderedClasses = classes.Keys.OrderByDescending(c => c)
                                                   .ToList();

            List<KeyValuePair<string, int>> result = new List<KeyValuePair<string, int>>();

            for (int i = 0; i < orderedClasses.Count; i++)
            {
                // Classes are ordered from high to low. With one class the name is "Uniform".
                // Otherwise the highest class is "Performance", the lowest is "Efficiency", and
                // any in between keep their number, for example "Class 1".
                string name = orderedClasses.Count == 1
                    ? "Uniform"
                    : i == 0
                        ? "Performance"
                        : i == orderedClasses.Count - 1
                            ? "Efficiency"
                            : "Class " + orderedClasses[i].ToString(CultureInfo.InvariantCulture);

                result.Add(new KeyValuePair<string, int>(name, classes[orderedClasses[i]]));
            }

            return result;
        }

        /// <summary>
        /// Parses the payload of GetSystemCpuSetInformation into counts.
        /// </summary>
        /// <param name="buffer">The returned bytes.</param>
        /// <param name="length">The number of bytes returned.</param>
        /// <param name="logicalProcessors">The number of logical processors.</param>
        /// <param name="physicalCores">The number of physical cores.</param>
        /// <param name="classes">The counts per uncovered efficiency class.</param>
        public static void ParseWindowsCpuSets(byte[] buffer, int length,
                                               out int logicalProcessors, out int physicalCores,
                                               out Dictionary<int, int> classes)
        {
            logicalProcessors = 0;
            classes = new Dictionary<int, int>();

            HashSet<int> cores = new HashSet<int>();
            int offset = 0;

            // The field offsets in SYSTEM_CPU_SET_INFORMATION are 4 (payload type),
            // 12 (group), 15 (core index) and 18 (efficiency class).
            while (offset + 19 <= length && offset + 19 <= buffer.Length)
            {
                // Each record begins with its own size, so the walk moves by that size. A fixed
                // structure size is not assumed.
                int recordSize = BitConverter.ToInt32(buffer, offset);

                // A record size below the smallest offset that is read would leave the offset
                // standing still or moving backwards. Stopping here keeps the loop finite and
                // prevents reads from the middle of a record.
                if (recordSize < 19)
                {
                    break;
                }

                int payloadType = BitConverter.ToInt32(buffer, offset + 4);

                // Only records with payload type 0 are counted. Any other type is skipped by its
                // own size and never counted.
                if (payloadType == 0)
                {
                    int group = BitConverter.ToUInt16(buffer, offset + 12);
                    int coreIndex = buffer[offset + 15];
                    int efficiencyClass = buffer[offset + 18];

                    logicalProcessors++;
                    // The core index is a single byte, so multiplying the group by 256 keeps core
                    // indexes from different groups apart. For example, group 1 core 3 gives 259
                    // and group 0 core 3 gives 3.
                    cores.Add(group * 256 + coreIndex);
                    // Adds one to the running count for this efficiency class. A class seen for
                    // the first time starts from zero, so the dictionary only holds classes that
                    // appear in at least one record.
                    classes[efficiencyClass] = (classes.TryGetValue(efficiencyClass, out int current) ? current : 0) + 1;
                }

                offset += recordSize;
            }

            physicalCores = cores.Count;
        }

        private static ProcessorAvailability? cpuInfo;

        /// <summary>
        /// Determines the processor availability when this did not happen yet.
        /// </summary>
        /// <param name="owner">Global state owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <returns>The processor availability.</returns>
        public static ProcessorAvailability DetermineOnce(GlobalState owner,
                                                          ExecutionOptions executionOptions)
        {
            // The result is kept after the first call, so later calls never see changes. This
            // assignment has no locking.
            return cpuInfo ??= Determine(owner, executionOptions);
        }

        /// <summary>
        /// Determines the present processor availability.
        /// </summary>
        /// <param name="owner">Global state owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <returns>The processor availability.</returns>
        public static ProcessorAvailability Determine(GlobalState owner,
                                                      ExecutionOptions executionOptions)
        {
            // Fallback: Environment, affinity aware.
            ProcessorAvailability result = new ProcessorAvailability
            {
                LogicalProcessors = Environment.ProcessorCount
            };

            // Any failure in platform probing leaves the fallback values set so far and logs a
            // warning, so determination never throws to the caller.
            try
            {
                result.Architecture = RuntimeInformation.ProcessArchitecture.ToString();

                if (OsPlatformUtility.IsWindows())
                {
                    result.Platform = "windows";
                    result.DetermineWindows();
                }
                else if (OsPlatformUtility.IsMacOS())
                {
                    result.Platform = "macos";
                    result.DetermineMacOS();
                }
                else if (OsPlatformUtility.IsLinux())
                {
                    result.Platform = "linux";
                    result.DetermineLinux();
                }
            }
            catch (Exception exception)
            {
                DraritixTrace.WriteLine(owner,
                                         executionOptions,
                                         "Processor availability determination failed with error " + exception.GetAllMessages(owner, executionOptions),
                                         "itgenshr107",
                                         LoggingLevel.Warning);
            }

            return result;
        }

        private void DetermineWindows()
        {
            try
            {
                using (RegistryKey? key = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0"))
                {
                    // Only processor 0 is read for the name. A missing key or value leaves the
                    // name null.
                    ModelName = (key?.GetValue("ProcessorNameString") as string)?.Trim();
                }
            }
            catch (Exception exception) when (exception is System.Security.SecurityException
                                              || exception is UnauthorizedAccessException
                                              || exception is IOException)
            {
                ModelName = null;
            }

            IsContainer = string.Equals(Environment.GetEnvironmentVariable("DOTNET_RUNNING_IN_CONTAINER"),
                                        "true", StringComparison.OrdinalIgnoreCase);

            // Two calls: the first one returns the length required.
            BaseSystemHelper.GetSystemCpuSetInformation(IntPtr.Zero, 0, out uint bufferLength, IntPtr.Zero, 0);

            // A length of zero means there is nothing to allocate or parse, and the fallback
            // values stay as they are.
            if (bufferLength == 0)
            {
                return;
            }

            IntPtr information = Marshal.AllocHGlobal((int)bufferLength);

            try
            {
                if (!BaseSystemHelper.GetSystemCpuSetInformation(information, bufferLength,
                                                                 out uint returnedLength,
                                                                 IntPtr.Zero, 0))
                {
                    return;
                }

                byte[] buffer = new byte[returnedLength];
                Marshal.Copy(information, buffer, 0, (int)returnedLength);

                ParseWindowsCpuSets(buffer, (int)returnedLength,
                                    out int logicalProcessors, out int physicalCores, out Dictionary<int, int> classes);

                // Host counts and types are only replaced when at least one processor record was
                // parsed.
                if (logicalProcessors > 0)
                {
                    HostLogicalProcessors = logicalProcessors;
                    PhysicalCores = physicalCores;
                    CountsPerType = NameEfficiencyClasses(classes);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(information);
            }
        }

        private static string? ReadTextFile(string path)
        {
            try
            {
                return File.Exists(path) ? File.ReadAllText(path) : null;
            }
            catch (Exception exception) when (exception is IOException
                                              || exception is UnauthorizedAccessException)
            {
                return null;
            }
        }

        internal static byte[]? TrySysctlBytes(string name)
        {
            nuint length = UIntPtr.Zero;

            // The first call only asks for the size. A zero size is treated the same as a failure.
            if (BaseSystemHelper.sysctlbyname(name, IntPtr.Zero, ref length, IntPtr.Zero, UIntPtr.Zero) != 0
                || length == UIntPtr.Zero)
            {
                return null;
            }

            IntPtr value = Marshal.AllocHGlobal((int)length);

            try
            {
                if (BaseSystemHelper.sysctlbyname(name, value, ref length, IntPtr.Zero, UIntPtr.Zero) != 0)
                {
                    return null;
                }

                // The second call may report a smaller length than the first, so the copy uses the
                // updated length.
                byte[] result = new byte[(int)length];
                Marshal.Copy(value, result, 0, result.Length);
                return result;
            }
            finally
            {
                Marshal.FreeHGlobal(value);
            }
        }

        internal static string? TrySysctlString(string name)
        {
            byte[]? raw = TrySysctlBytes(name);

            if (raw == null)
            {
                return null;
            }

            // Numbers are reported as binary integers, strings are reported as nul terminated text.
            if (raw.Length == 4)
            {
                return BitConverter.ToInt32(raw, 0).ToString(CultureInfo.InvariantCulture);
            }

            if (raw.Length == 8)
            {
                return BitConverter.ToInt64(raw, 0).ToString(CultureInfo.InvariantCulture);
            }

            int nul = Array.IndexOf(raw, (byte)0);
            // Text stops at the first nul byte, or runs to the end when none is present.
            return Encoding.UTF8.GetString(raw, 0, nul < 0 ? raw.Length : nul)
                           .Trim();
        }

        private static int? TrySysctlInt(string name)
        {
            return int.TryParse(TrySysctlString(name),
                                NumberStyles.None,
                                CultureInfo.InvariantCulture,
                                out int value)
                ? value
                : (int?)null;
        }

        private void DetermineMacOS()
        {
            ModelName = TrySysctlString("machdep.cpu.brand_string");
            HostLogicalProcessors = TrySysctlInt("hw.logicalcpu");
            PhysicalCores = TrySysctlInt("hw.physicalcpu");

            List<KeyValuePair<string, int>> types = new List<KeyValuePair<string, int>>();

            // When hw.nperflevels is missing, the loop does not run and no types are set. Levels
            // that lack a name or a count are skipped.
            for (int level = 0; level < TrySysctlInt("hw.nperflevels").GetValueOrDefault(); level++)
            {
                string? name = TrySysctlString("hw.perflevel" + level.ToString(CultureInfo.InvariantCulture) + ".name");
                int? count = TrySysctlInt("hw.perflevel" + level.ToString(CultureInfo.InvariantCulture) + ".logicalcpu");

                if (name != null && count != null)
                {
                    types.Add(new KeyValuePair<string, int>(name, count.Value));
                }
            }

            CountsPerType = types;
        }

        /// <summary>
        /// Reads processor types from the hybrid cpus files of Linux.
        /// Empty when the system does not offer them.
        /// </summary>
        /// <returns>The counts per type.</returns>
        private static List<KeyValuePair<string, int>> ReadHybridTypes()
        {
            int performance = ParseCpuRangeCount(ReadTextFile("/sys/devices/cpu_core/cpus"));
            int efficiency = ParseCpuRangeCount(ReadTextFile("/sys/devices/cpu_atom/cpus"));

            List<KeyValuePair<string, int>> result = new List<KeyValuePair<string, int>>();

            // Both files must list processors. A system with only one of them reports no hybrid
            // types, and the cpuinfo types are used instead.
            if (performance > 0 && efficiency > 0)
            {
                result.Add(new KeyValuePair<string, int>("Performance", performance));
                result.Add(new KeyValuePair<string, int>("Efficiency", efficiency));
            }

            return result;
        }

        private void DetermineLinux()
        {
            CpuinfoSummary cpuinfo = ParseCpuinfo(ReadTextFile("/proc/cpuinfo"));

            ModelName = cpuinfo.ModelName;
            PhysicalCores = cpuinfo.PhysicalCores;
            // No processor entries means the host count is unknown, so it is set to null rather
            // than 0.
            HostLogicalProcessors = cpuinfo.Processors > 0
                ? cpuinfo.Processors
                : (int?)null;

            // The device tree model is preferred over the cpuinfo "Model" line. It usually ends in
            // a nul byte, which is trimmed away.
            string? treeModel = ReadTextFile("/proc/device-tree/model") ?? cpuinfo.DeviceModel;
            DeviceModel = treeModel?.Trim('\0', ' ', '\n');

            // Hybrid processors list their performance and efficiency cores separately; these take precedence over the CPU parts.
            List<KeyValuePair<string, int>> hybridTypes = ReadHybridTypes();
            CountsPerType = hybridTypes.Count > 0 ? hybridTypes : cpuinfo.Types;

            // On ARM, the logical processors count as physical cores when no core ids are reported.
            if (PhysicalCores == null && Architecture.StartsWith("Arm", StringComparison.OrdinalIgnoreCase))
            {
                PhysicalCores = HostLogicalProcessors;
            }

            // Container detection: several routes.
            IsContainer = string.Equals(Environment.GetEnvironmentVariable("DOTNET_RUNNING_IN_CONTAINER"),
                                        "true", StringComparison.OrdinalIgnoreCase)
                          || File.Exists("/.dockerenv")
                          || File.Exists("/run/.containerenv")
                          || ContainsContainerMarker(ReadTextFile("/proc/1/cgroup"));

            // cgroup v2: one file; v1: two files.
            ContainerCpuLimit = File.Exists("/sys/fs/cgroup/cgroup.controllers")
                ? ParseCgroupCpuLimit(ReadTextFile("/sys/fs/cgroup/cpu.max"), null)
                : ParseCgroupCpuLimit(
                    ReadTextFile("/sys/fs/cgroup/cpu/cpu.cfs_quota_us"),
                    ReadTextFile("/sys/fs/cgroup/cpu/cpu.cfs_period_us"));
        }

        /// <summary>
        /// The processor availability, as trace parameters for the analysis traces.
        /// </summary>
        /// <returns>The parameters.</returns>
        public object?[] ToTraceParameters()
        {
            return new object?[]
            {
                Architecture,
                LogicalProcessors,
                PhysicalCores,
                ModelName,
                CountsPerType.Count > 0 ? CountsPerTypeText : null,
                ContainerCpuLimit,
                HostLogicalProcessors,
                Platform,
                IsContainer,
                DeviceModel
            };
        }

        /// <summary>
        /// Text for startup.
        /// </summary>
        /// <returns>The text.</returns>
        public override string ToString()
        {
            StringBuilder text = new StringBuilder();

            text.Append($"Processors available to the application: {LogicalProcessors.ToString(CultureInfo.InvariantCulture)} logical on {Platform} {Architecture}");

            if (ModelName != null)
            {
                text.Append($", {ModelName}");
            }

            if (PhysicalCores != null)
            {
                text.Append($", {PhysicalCores.Value.ToString(CultureInfo.InvariantCulture)} physical cores");
            }

            if (CountsPerType.Count > 0)
            {
                text.Append($", per type {CountsPerTypeText}");
            }

            if (HostLogicalProcessors != null)
            {
                text.Append($", host {HostLogicalProcessors.Value.ToString(CultureInfo.InvariantCulture)} logical");
            }

            if (ContainerCpuLimit != null)
            {
                // The limit is shown with at most two decimals, for example 1.5 or 0.33.
                text.Append($", container limit {ContainerCpuLimit.Value.ToString("0.##", CultureInfo.InvariantCulture)}");
            }

            if (IsContainer)
            {
                text.Append(", in a container");
            }

            if (DeviceModel != null)
            {
                text.Append($", device {DeviceModel}");
            }

            text.Append('.');

            return text.ToString();
        }
    }
}
