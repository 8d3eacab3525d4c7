namespace Draritix.Basics
{
  /// <summary>
  /// Settings of the drivers of Draritix UniversalSQL.
  /// </summary>
  [JsonDocumentation (
  "Settings of the drivers of Draritix UniversalSQL.",
  Title          = "Draritix Data Providers Runtime Settings",
  AvailableSince = "27.1")]
  public class ProvidersRuntimeSettings
  {
    /// <summary>
    /// Settings of the driver of Exact Online.
    /// </summary>
    [JsonDocumentation (
    "Settings of the driver of Exact Online.",
    AvailableSince = "27.1")]
    public ExactOnlineRuntimeSettings ExactOnline { get; set; } =
      new ExactOnlineRuntimeSettings ();

    /// <summary>
    /// Settings of the estate driver, which reads the metadata of an installation.
    /// </summary>
    [JsonDocumentation (
    "Settings of the estate driver, which reads the metadata of an installation.",
    AvailableSince = "27.1")]
    public EstateRuntimeSettings Estate { get; set; } =
      new EstateRuntimeSettings ();

    /// <summary>
    /// Settings of the recording of database statements which run long or fail.
    /// </summary>
    [JsonDocumentation (
    "Settings of the recording of database statements which run long or fail.",
    AvailableSince = "27.1")]
    public SlowStatementRuntimeSettings SlowStatement { get; set; } =
      new SlowStatementRuntimeSettings ();

    /// <summary>
    /// Settings of the drivers which build their data model from an OpenAPI or Swagger specification.
    /// </summary>
    [JsonDocumentation (
    "Settings of the drivers which build their data model from an OpenAPI or Swagger specification.",
    AvailableSince = "27.1")]
    public SwaggerRuntimeSettings Swagger { get; set; } =
      new SwaggerRuntimeSettings ();
  }
}
