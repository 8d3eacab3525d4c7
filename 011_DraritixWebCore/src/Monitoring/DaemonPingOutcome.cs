namespace Draritix.Web.Core.Monitoring;

/// <summary>Outcome of a daemon ping.</summary>
public enum DaemonPingOutcome
{
    /// <summary>The ping was sent.</summary>
    Sent,

    /// <summary>The ping failed.</summary>
    Failed,

    /// <summary>The ping was skipped.</summary>
    Skipped,
}
