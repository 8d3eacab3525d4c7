namespace Draritix.Data.DataModel;

/// <summary>
/// Per-entry decision codes recorded in the change-set manifest.
/// </summary>
public static class DataModelChangeSetDecision
{
  /// <summary>The change set runs.</summary>
  public const string Run = "run";

  /// <summary>The change set is recorded as already applied.</summary>
  public const string Applied = "applied";

  /// <summary>The change set is skipped on install.</summary>
  public const string SkippedOnInstall = "skipped_on_install";

  /// <summary>The version is outside the change set's range.</summary>
  public const string OutsideRange = "outside_range";

  /// <summary>The change set's checksum changed.</summary>
  public const string ChecksumChanged = "checksum_changed";

  /// <summary>The change set runs on demand.</summary>
  public const string OnDemand = "on_demand";
}
