namespace Draritix.Data;

/// <summary>
/// Outcome of a read-estimate probe.
/// </summary>
public enum ReadEstimateProbeOutcome
{
  /// <summary>No probe result has been recorded yet.</summary>
  None,

  /// <summary>Engine conditions were not met.</summary>
  EngineCondition,

  /// <summary>The probe was switched off.</summary>
  Off,

  /// <summary>No bound was available.</summary>
  NoBound,

  /// <summary>The probe completed with a measured count.</summary>
  Measured,

  /// <summary>The probe returned a full page.</summary>
  FullPage,

  /// <summary>The probe failed.</summary>
  Failed,
}
