namespace Draritix.Basics
{
  /// <summary>
  /// How the image of an incremental table of Exact Online is written.
  /// </summary>
  [JsonDocumentation (
  "How the image of an incremental table of Exact Online is written.",
  Title          = "Exact Online Incremental Write Runtime Settings",
  AvailableSince = "27.1")]
  public class ExactOnlineIncrementalWriteRuntimeSettings
  {
    /// <summary>
    /// Whether an incremental image is written in the compact binary format of the driver, and not
    /// as JSON.
    /// </summary>
    [JsonDocumentation (
    "Whether an incremental image is written in the compact binary format of the driver, and not " +
    "as JSON.",
    Example        = "true",
    Default        = true,
    AvailableSince = "27.1")]
    public bool BinaryFormatEnabled { get; set; } = true;
  }
}
