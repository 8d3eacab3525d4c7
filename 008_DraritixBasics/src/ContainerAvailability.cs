/*
 * Detects whether the current process runs inside a container and gathers what it can about that
 * container. Determine picks a Windows or Linux probe by platform and turns any exception into a
 * warning trace. On Linux, DetermineLinux reads cgroup, mount and marker files plus environment
 * variables, feeds the text to the static parsers and ClassifyRuntime, and returns early when no
 * runtime indicator is found. The parsers treat null text as empty, so they work on missing files
 * and can be called on their own. ToString and ToTraceParameters then render the gathered
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace Draritix.Basics;

/// <summary>
/// Describes whether the application runs in a container and, when it does, 
/// the properties of that container.
/// </summary>
public sealed class ContainerAvailability
{
    #region Fields

        /// <summary>
        /// Matches a container id of 64 hexadecimal characters.
        /// </summary>
        private static readonly Regex ContainerIdRegex = new Regex("(?<![0-9a-f])[0-9a-f]{64}(?![0-9a-f])", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Matches a container id within a container storage path of the mounts.
        /// </summary>
        private static readonly Regex MountsContainerIdRegex = new Regex("/containers/(?:overlay-containers/)?([0-9a-f]{64})/", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    #endregion Fields

    #region Constructors

        /// <summary>
        /// Instantiates a new instance of the <see cref="ContainerAvailability" /> class.
        /// </summary>
        public ContainerAvailability()
        {
        }

    #endregion Constructors

    #region Properties

        /// <summary>
        /// Gets a value indicating whether the application runs in a container.
        /// </summary>
        public bool IsContainer { get; private set; }

        /// <summary>
        /// Gets the container runtime, or an empty string when unknown.
        /// </summary>
        public string Runtime { get; private set; } = string.Empty;

        /// <summary>
        /// Gets the container id.
        /// </summary>
        public string ContainerId { get; private set; }

        /// <summary>
        /// Gets the container name.
        /// </summary>
        public string ContainerName { get; private set; }

        /// <summary>
        /// Gets the image name.
        /// </summary>
        public string ImageName { get; private set; }

        /// <summary>
        /// Gets the host name.
        /// </summary>
        public string HostName { get; private set; }

        /// <summary>
        /// Gets the operating system of the image.
        /// </summary>
        public string ImageOperatingSystem { get; private set; }

        /// <summary>
        /// Gets the control group version.
        /// </summary>
        public int? CgroupVersion { get; private set; }

        /// <summary>
        /// Gets the maximum number of processes.
        /// </summary>
        public long? ProcessesLimit { get; private set; }

        /// <summary>
        /// Gets the Kubernetes namespace.
        /// </summary>
        public string KubernetesNamespace { get; private set; }

        /// <summary>
        /// Gets the Kubernetes pod.
        /// </summary>
        public string KubernetesPod { get; private set; }

    #endregion Properties

    #region Methods

        /// <summary>
        /// Parses the key/value lines of a container environment file.
        /// </summary>
        public static Dictionary<string, string> ParseContainerEnv(string text)
        {
            // The ordinal comparer makes keys case sensitive, so "ID" and "id" are different keys,
            // and a repeated key keeps the value from its last line.
            Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.Ordinal);

            // Null text becomes a single empty line and yields an empty dictionary; a trailing
            // '\r' on Windows line endings is removed by the Trim below.
            foreach (string rawLine in (text ?? string.Empty).Split('\n', StringSplitOptions.None))
            {
                string line = rawLine.Trim();
                int separatorPosition = line.IndexOf('=');

                // Requiring a position above zero skips lines without '=' and lines that start
                // with '=', which would give an empty key. For example, name="web" yields key
                // "name" and value "web", with every leading and trailing double quote trimmed.
                if (separatorPosition > 0)
                {
                    result[line.Substring(0, separatorPosition)] = line.Substring(separatorPosition + 1).Trim('"');
                }
            }

            return result;
        }

        /// <summary>
        /// Parses the container id from control group text.
        /// </summary>
        public static string ParseContainerId(string text)
        {
            // The lookarounds reject a 64-character run that is part of a longer lowercase hex
            // run, and uppercase hex never matches. Only the first qualifying run in the text is
            // returned.
            Match match = ContainerIdRegex.Match(text ?? string.Empty);

            if (!match.Success)
            {
                return null;
            }

            return match.Value;
        }

        /// <summary>
        /// Parses the container id from mount information text.
        /// </summary>
        public static string ParseContainerIdFromMounts(string text)
        {
            // Group 1 holds just the id, with an optional overlay-containers segment. For example,
            // a mount path like /var/lib/docker/containers/<64 hex>/hostname yields the
            // 64-character id.
            Match match = MountsContainerIdRegex.Match(text ?? string.Empty);

            if (!match.Success)
            {
                return null;
            }

            return match.Groups[1].Value;
        }

        /// <summary>
        /// Parses the pretty name of the operating system from os-release text.
        /// </summary>
        public static string ParseOsRelease(string text)
        {
            // Only the first PRETTY_NAME line counts: if its value is empty after quote trimming,
            // the method returns null without scanning later lines.
            foreach (string rawLine in (text ?? string.Empty).Split('\n', StringSplitOptions.None))
            {
                string line = rawLine.Trim();

                if (line.StartsWith("PRETTY_NAME=", StringComparison.Ordinal))
                {
                    // Both quote styles are trimmed from either end, so PRETTY_NAME='Alpine Linux'
                    // and PRETTY_NAME="Alpine Linux" both give Alpine Linux.
                    string prettyName = line.Substring("PRETTY_NAME=".Length).Trim(new char[] { '"', '\'' });

                    if (prettyName.Length != 0)
                    {
                        return prettyName;
                    }

                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Classifies the container runtime from the available indicators.
        /// </summary>
        public static string ClassifyRuntime(string cgroupText, bool hasDockerEnvFile, bool hasContainerEnvFile, bool hasKubernetesService)
        {
            string text = cgroupText ?? string.Empty;

            // The order of checks sets precedence. Cgroup text that contains both "kubepods" and
            // "docker" classifies as kubernetes, and a container environment file wins over a
            // Docker marker file. All substring checks ignore case.
            if (hasKubernetesService || text.IndexOf("kubepods", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return "kubernetes";
            }

            if (hasContainerEnvFile || text.IndexOf("libpod", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return "podman";
            }

            if (hasDockerEnvFile || text.IndexOf("docker", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return "docker";
            }

            if (text.IndexOf("containerd", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return "containerd";
            }

            // An empty result means no indicator matched; DetermineLinux then falls back to
            // environment variables.
            return string.Empty;
        }

        /// <summary>
        /// Determines the container properties of the current process.
        /// </summary>
        public static ContainerAvailability Determine(GlobalState owner, ExecutionOptions executionOptions)
        {
            ContainerAvailability result = new ContainerAvailability();

            try
            {
                // On any other platform the instance keeps its defaults, with IsContainer false
                // and Runtime empty.
                if (OsPlatformUtility.IsWindows())
                {
                    result.DetermineWindows();
                }
                else if (OsPlatformUtility.IsLinux())
                {
                    result.DetermineLinux();
                }
            }
            catch (Exception ex)
            {
                // The exception is only traced, so properties assigned before the failure stay on
                // the returned instance and callers may get partial data.
                DraritixTrace.WriteLine(owner, executionOptions, "Container properties determination failed with error " + ExtensionMethods.GetAllMessages(ex, owner, executionOptions, false, null, true, true, true, true), "itgenshr107", LoggingLevel.Warning, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, (IPAddress)null, null, false, null, null);
            }

            return result;
        }

        /// <summary>
        /// Determines the container properties on Windows.
        /// </summary>
        private void DetermineWindows()
        {
            try
            {
                using (RegistryKey controlKey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control"))
                {
                    // Either a ContainerType value under the Control key or
                    // DOTNET_RUNNING_IN_CONTAINER equal to "true", in any case, marks a container.
                    // The null-conditional call covers a missing registry key.
                    if (controlKey?.GetValue("ContainerType") != null || string.Equals(Environment.GetEnvironmentVariable("DOTNET_RUNNING_IN_CONTAINER"), "true", StringComparison.OrdinalIgnoreCase))
                    {
                        IsContainer = true;
                        Runtime = "windows";
                        HostName = Environment.MachineName;
                    }
                }
            }
            catch (Exception ex) when (ex is SecurityException || ex is UnauthorizedAccessException || ex is IOException)
            {
                // Access or I/O failures while reading the registry are reported as not running in
                // a container.
                IsContainer = false;
            }
        }

        /// <summary>
        /// Reads the text of a file, or returns <see langword="null"/> when it 
        /// does not exist or cannot be read.
        /// </summary>
        private static string ReadFileOrNull(string path)
        {
            try
            {
                // A file that disappears between the existence check and the read throws
                // FileNotFoundException, which is an IOException and so also yields null.
                return File.Exists(path) ? File.ReadAllText(path) : null;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return null;
            }
        }

        /// <summary>
        /// Determines the container properties on Linux.
        /// </summary>
        private void DetermineLinux()
        {
            // Both the process's own cgroup and that of process 1 are read, so an indicator in
            // either one counts during classification.
            string selfCgroup = ReadFileOrNull("/proc/self/cgroup");
            string initCgroup = ReadFileOrNull("/proc/1/cgroup");
            bool hasDockerEnvFile = File.Exists("/.dockerenv");
            bool hasContainerEnvFile = File.Exists("/run/.containerenv");
            bool hasKubernetesService = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("KUBERNETES_SERVICE_HOST"));
            bool dotnetInContainer = string.Equals(Environment.GetEnvironmentVariable("DOTNET_RUNNING_IN_CONTAINER"), "true", StringComparison.OrdinalIgnoreCase);

            // Concatenating a null string gives an empty string, so missing cgroup files simply
            // contribute nothing to the combined text.
            string runtime = ClassifyRuntime(selfCgroup + "\n" + initCgroup, hasDockerEnvFile, hasContainerEnvFile, hasKubernetesService);
            // Any non-empty value of the container variable becomes the runtime name in lowercase,
            // for example container=Podman gives "podman", but only when classification found
            // nothing.
            string containerVariable = (Environment.GetEnvironmentVariable("container") ?? string.Empty).Trim().ToLowerInvariant();

            if (runtime.Length == 0 && containerVariable.Length > 0)
            {
                runtime = containerVariable;
            }

            if (runtime.Length == 0 && dotnetInContainer)
            {
                runtime = "container";
            }

            // With no indicator at all, the method leaves IsContainer false and skips every other
            // probe.
            if (runtime.Length == 0)
            {
                return;
            }

            IsContainer = true;
            Runtime = runtime;
            HostName = Environment.MachineName;
            // The id is taken from the own cgroup first, because the init cgroup is not searched;
            // mountinfo is the fallback.
            ContainerId = ParseContainerId(selfCgroup) ?? ParseContainerIdFromMounts(ReadFileOrNull("/proc/self/mountinfo"));

            if (hasContainerEnvFile)
            {
                Dictionary<string, string> containerEnv = ParseContainerEnv(ReadFileOrNull("/run/.containerenv"));

                if (ContainerId == null)
                {
                    // The container environment id is used only when both earlier sources failed.
                    // Empty values here and below become null, so ToString omits them.
                    ContainerId = containerEnv.TryGetValue("id", out string id) && id.Length > 0 ? id : null;
                }

                ContainerName = containerEnv.TryGetValue("name", out string name) && name.Length > 0 ? name : null;
                ImageName = containerEnv.TryGetValue("image", out string image) && image.Length > 0 ? image : null;
            }

            ImageOperatingSystem = ParseOsRelease(ReadFileOrNull("/etc/os-release"));

            // A cgroup.controllers file at the root marks the unified version 2 hierarchy, while
            // the memory controller file marks version 1.
            if (File.Exists("/sys/fs/cgroup/cgroup.controllers"))
            {
                CgroupVersion = 2;
            }
            else if (File.Exists("/sys/fs/cgroup/memory/memory.limit_in_bytes"))
            {
                CgroupVersion = 1;
            }
            else
            {
                CgroupVersion = null;
            }

            // When the version is null or 1, GetValueOrDefault gives 0 or 1, so the version 1 pids
            // path is read.
            string pidsText = ReadFileOrNull(CgroupVersion.GetValueOrDefault() == 2 ? "/sys/fs/cgroup/pids.max" : "/sys/fs/cgroup/pids/pids.max");

            // NumberStyles.None rejects signs and separators. The value "max" fails to parse and
            // zero is excluded, so both leave the limit null. For example, "4096\n" trims to 4096.
            if (long.TryParse((pidsText ?? string.Empty).Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out long processesLimit) && processesLimit > 0L)
            {
                ProcessesLimit = processesLimit;
            }
            else
            {
                ProcessesLimit = null;
            }

            if (runtime == "kubernetes")
            {
                // The namespace stays null when the service account file is missing. The pod name
                // falls back from HOSTNAME to the machine name.
                KubernetesNamespace = ReadFileOrNull("/var/run/secrets/kubernetes.io/serviceaccount/namespace")?.Trim();
                KubernetesPod = Environment.GetEnvironmentVariable("HOSTNAME") ?? HostName;
            }
        }

        /// <summary>
        /// Gets the container properties as trace parameters.
        /// </summary>
        public object[] ToTraceParameters()
        {
            // The ten values have a fixed position that callers depend on. An empty runtime is
            // passed as null so that absent values are uniformly null.
            return new object[] { Runtime.Length == 0 ? null : Runtime, ContainerId, ImageName, ContainerName, HostName, ImageOperatingSystem, CgroupVersion, ProcessesLimit, KubernetesNamespace, KubernetesPod };
        }

        /// <inheritdoc />
        public override string ToString()
        {
            if (!IsContainer)
            {
                return "The application does not run in a container.";
            }

            StringBuilder text = new StringBuilder();
            text.Append($"The application runs in a {Runtime} container");

            if (ContainerId != null)
            {
                // Only the first twelve characters of the id are shown, or the whole id when it is
                // shorter.
                text.Append($" {ContainerId.Substring(0, Math.Min(12, ContainerId.Length))}");
            }

            if (ImageName != null)
            {
                text.Append($", image {ImageName}");
            }

            if (ContainerName != null)
            {
                text.Append($", name {ContainerName}");
            }

            if (ImageOperatingSystem != null)
            {
                text.Append($", on {ImageOperatingSystem}");
            }

            if (CgroupVersion.HasValue)
            {
                text.Append($", cgroup v{CgroupVersion.Value.ToString(CultureInfo.InvariantCulture)}");
            }

            if (ProcessesLimit.HasValue)
            {
                // The "N0" format with the invariant culture adds thousands separators, so 32768
                // prints as 32,768.
                text.Append($", at most {ProcessesLimit.Value.ToString("N0", CultureInfo.InvariantCulture)} processes");
            }

            if (KubernetesPod != null)
            {
                // A null namespace still prints its slash, giving ", pod /name".
                text.Append($", pod {KubernetesNamespace}/{KubernetesPod}");
            }

            text.Append('.');
            return text.ToString();
        }

    #endregion Methods
}
