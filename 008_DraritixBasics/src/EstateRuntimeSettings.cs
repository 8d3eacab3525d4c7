namespace Draritix.Basics
{
  /// <summary>
  /// Settings of the estate driver, which reads the metadata of an installation.
  /// </summary>
  [JsonDocumentation (
  "Settings of the estate driver, which reads the metadata of an installation.",
  Title          = "Estate Runtime Settings",
  AvailableSince = "27.1")]
  public class EstateRuntimeSettings
  {
    /// <summary>
    /// Whether the failure to interpret the definition of a view is raised, and not answered with
    /// no rows.
    ///
    /// For the development of the views.
    /// </summary>
    [JsonDocumentation (
    "Whether the failure to interpret the definition of a view is raised, and not answered with " +
    "no rows. For the development of the views.",
    Example        = "false",
    AvailableSince = "27.1")]
    public  bool SqlDebugEnabled { get; set; }
  }
}
