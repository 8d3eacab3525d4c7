namespace Draritix.Data;

/// <summary>
/// The outcome of a probe.
/// </summary>
/// <param name="Status">The status of the probe.</param>
/// <param name="Text">The text describing the outcome.</param>
public readonly record struct ProbeOutcome(ProbeStatus Status, string Text);
