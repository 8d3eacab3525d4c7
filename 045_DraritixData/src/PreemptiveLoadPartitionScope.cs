namespace Draritix.Data;


/// <summary>
///   How many partitions a preemptive-load candidate takes together.
/// </summary>
public enum PreemptiveLoadPartitionScope
{
  /// <summary>One partition or a single sufficient one.</summary>
  One,

  /// <summary>A group of partitions.</summary>
  Selected,

  /// <summary>Every partition, as with an incremental refresh candidate.</summary>
  All
}
