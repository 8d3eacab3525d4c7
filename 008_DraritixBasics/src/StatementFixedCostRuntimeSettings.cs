namespace Draritix.Basics
{
  /// <summary>
  /// Which reductions of the fixed cost of a statement run.
  /// </summary>
  [JsonDocumentation (
  "Which reductions of the fixed cost of a statement run.",
  Title            = "Statement Fixed Cost Runtime Settings",
  AvailableSince   = "27.1")]
  public class StatementFixedCostRuntimeSettings
  {
    /// <summary>
    /// Whether a name which is not a key of the metadata of a data container is looked up
    /// through an index and not by a scan of every object definition.
    /// </summary>
    [JsonDocumentation(
    "Whether a name which is not a key of the metadata of a data container is looked up " +
    "through an index and not by a scan of every object definition.",
    Example        = "true",
    Default        = true,
    AvailableSince = "27.1")]
    public bool NameIndexEnabled { get; set; } = true;

    /// <summary>
    /// Whether a table read of one partition is read without a thread of its own for its reader.
    /// </summary>
    [JsonDocumentation(
    "Whether a table read of one partition is read without a thread of its own for its reader.",
    Example        = "true",
    Default        = true,
    AvailableSince = "27.1")]
    public bool SingleSourceOnConsumerEnabled { get; set; } = true;

    /// <summary>
    /// Whether the rows of a table read of one partition which the driver answered as a complete
    /// list are taken from that list and not asked of a sequence one by one.
    /// </summary>
    [JsonDocumentation(
    "Whether the rows of a table read of one partition which the driver answered as a complete " +
    "list are taken from that list and not asked of a sequence one by one.",
    Example        = "true",
    Default        = true,
    AvailableSince = "27.1")]
    public bool MaterializedRowsEnabled { get; set; } = true;
  }
}
