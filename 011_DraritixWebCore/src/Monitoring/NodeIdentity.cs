using System.Diagnostics;
using System.Reflection;
using System.Threading;

using Draritix.Web.Core.Monitoring;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// Identity and state of one process in the node registry.
/// </summary>
public sealed class NodeIdentity
{
    /// <summary>
    /// A writer process.
    /// </summary>
    public const string ROLE_WRITER = "writer";

    /// <summary>
    /// A reader process.
    /// </summary>
    public const string ROLE_READER = "reader";

    /// <summary>
    /// The web process.
    /// </summary>
    public const string ROLE_WEB = "web";

    /// <summary>
    /// Continuations run asynchronously, so producers woken by Register do not run inline on the
    /// registering thread.
    /// </summary>
    private readonly TaskCompletionSource<long> _assigned = new(TaskCreationOptions.RunContinuationsAsynchronously);
    /// <summary>
    /// Zero means unregistered, so an id of 0 from the store would read back as null.
    /// </summary>
    private long _nodeId;

    /// <summary>
    /// Identity of a process in the node registry.
    /// </summary>
    /// <param name="nodeName">the node's name.</param>
    /// <param name="role">the process role, one of the <c>ROLE_*</c> values.</param>
    /// <param name="version">release version.</param>
    public NodeIdentity(string nodeName, string role, string version)
    {
        NodeName = nodeName;
        Role = role;
        MachineName = Environment.MachineName;
        ProcessId = Environment.ProcessId;
        DateTime started;
        using (Process process = Process.GetCurrentProcess())
        {
            // StartTime is local time and is converted to UTC before truncation.
            started = process.StartTime.ToUniversalTime();
        }

        // microsecond precision, so the value is the same when read back from the store
        StartedUtc = new DateTime((started.Ticks / 10) * 10, DateTimeKind.Utc);
        Version = version;
    }

    /// <summary>
    /// Release version of the assembly: its informational version without the part after <c>+</c>.
    /// </summary>
    /// <param name="assembly">the version assembly.</param>
    /// <returns>the release version, or "0.0.0".</returns>
    public static string VersionOf(Assembly assembly)
    {
        string? informational = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;

        // "1.2.3+45" gives "1.2.3"; without the attribute the result is "0.0.0".
        return informational?.Split('+')[0] ?? "0.0.0";
    }

    /// <summary>
    /// The build number after the <c>+</c> of the informational version. Empty when the build
    /// carried none or it is not all digits.
    /// </summary>
    /// <param name="assembly">the version assembly.</param>
    /// <returns>the build number, or an empty string.</returns>
    public static string BuildOf(Assembly assembly)
    {
        string? informational = assembly?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
        int plus = informational?.IndexOf('+') ?? -1;
        // "1.2.3+" and "1.2.3+abc" both give empty, as does a version with no plus at all.
        if (informational == null || plus < 0 || plus == informational.Length - 1 ||
            !informational[(plus + 1)..].All(char.IsAsciiDigit))
        {
            return string.Empty;
        }

        return informational[(plus + 1)..];
    }

    /// <summary>
    /// The node's name.
    /// </summary>
    public string NodeName { get; }

    /// <summary>
    /// One of the <c>ROLE_*</c> values.
    /// </summary>
    public string Role { get; }

    /// <summary>
    /// Local machine name at startup.
    /// </summary>
    public string MachineName { get; }

    /// <summary>
    /// Operating-system process id.
    /// </summary>
    public int ProcessId { get; }

    /// <summary>
    /// Process start instant, truncated to microseconds, since the value comes back from a store.
    /// </summary>
    public DateTime StartedUtc { get; }

    /// <summary>
    /// Release version.
    /// </summary>
    public string Version { get; }

    /// <summary>
    /// The identifier the store assigned, null until registered.
    /// </summary>
    public long? NodeId
    {
        get
        {
            // Interlocked.Read keeps the 64-bit read atomic on 32-bit platforms, where a plain
            // read could tear.
            long current = Interlocked.Read(ref _nodeId);
            return current == 0 ? null : current;
        }
    }

    /// <summary>
    /// Records the assigned identifier and releases the producers waiting for it.
    /// </summary>
    /// <param name="id">the store identifier.</param>
    public void Register(long id)
    {
        // A second call overwrites the visible id, but the wait task keeps the first id because
        // TrySetResult ignores later results.
        Interlocked.Exchange(ref _nodeId, id);
        _assigned.TrySetResult(id);
    }

    /// <summary>
    /// Completes when the identifier is assigned, so the producers can start without polling
    /// for it.
    /// </summary>
    /// <param name="cancellationToken">stops the wait.</param>
    /// <returns>the identifier.</returns>
    public Task<long> WaitAsync(CancellationToken cancellationToken)
    {
        // Cancelling ends only this wait; the completion source stays pending for other waiters.
        return _assigned.Task.WaitAsync(cancellationToken);
    }
}
