namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// An immutable record of an external call: a request made by this process to an external system.
/// </summary>
public sealed record ExternalCall(DateTime StartedUtc, string Subject, string Outcome, bool Failed, double DurationMs);
