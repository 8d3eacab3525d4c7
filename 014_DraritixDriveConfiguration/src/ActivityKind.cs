namespace Draritix.Drive.Configuration;

/// <summary>The kind of an activity of the engine.</summary>
public enum ActivityKind
{
  /// <summary>
  /// The values are fixed numbers, so a kind keeps its meaning across versions.
  /// </summary>
  Other = 0,
  Action = 1,
  Problem = 2,
  Continuation = 3,
}
