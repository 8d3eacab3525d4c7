namespace Draritix.Drive.Configuration;

/// <summary>The state of a synchronisation.</summary>
public enum SyncState
{
  /// <summary>
  /// Busy is 0, so a state not set counts as busy.
  /// </summary>
  Busy = 0,
  Done = 1,
  Failed = 2,
}
