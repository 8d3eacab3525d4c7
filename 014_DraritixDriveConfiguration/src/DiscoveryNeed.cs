namespace Draritix.Drive.Configuration;

/// <summary>Whether a discovery is needed, and how.</summary>
public enum DiscoveryNeed
{
  /// <summary>
  /// The values are fixed numbers, so a stored need keeps its meaning.
  /// </summary>
  None = 0,
  Run = 1,
  AskThenRun = 2,
}
