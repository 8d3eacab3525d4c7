namespace Draritix.Data;


/// <summary>
///   How strongly a preemptive-load request pushes all others away.
/// </summary>
public enum PreemptiveLoadPriority
{
  /// <summary>
  ///   Taken together or not at all, and together with the common query that it is
  ///   protecting — never taken unless the common query is taken.
  /// </summary>
  Always,

  /// <summary>For pulling back what a pass of file import itself would take, e.g. the sources.</summary>
  Normal,

  /// <summary>For pulling back everything else. Allowed to take as much as the background permits.</summary>
  Spare
}
