namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Which drawer slots to populate. Single-document layouts pick one;
  /// the merged drawer pipeline uses <see cref="F:Draritix.Producer.Windows.Forms.ProgressDrawerKind.Merged"/>.
  /// </summary>
  public enum ProgressDrawerKind
  {
    /// <summary>
    /// None is zero and populates no drawer slot.
    /// </summary>
    None,
    Partitions,
    Peek,
    Calls,
    Merged,
  }
}
