namespace Draritix.Basics
{
  /// <summary>
  /// Settings of the drivers which build their data model from an OpenAPI or Swagger specification.
  /// </summary>
  [JsonDocumentation (
  "Settings of the drivers which build their data model from an OpenAPI or Swagger specification.",
  Title          = "Swagger Runtime Settings",
  AvailableSince = "27.1")]
  public class SwaggerRuntimeSettings
  {
    /// <summary>
    /// Settings of the cache which keeps parsed specifications for every connection of the process.
    /// </summary>
    [JsonDocumentation (
    "Settings of the cache which keeps parsed specifications for every connection of the process.",
    Title          = "Parsed Specification Cache Runtime Settings",
    AvailableSince = "27.1")]
    public ParsedSpecificationCacheRuntimeSettings ParsedSpecificationCache { get; set; } =
      new ParsedSpecificationCacheRuntimeSettings ();
  }

  /// <summary>
  /// Settings of the cache which keeps parsed specifications for every connection of the process.
  /// </summary>
  [JsonDocumentation (
  "Settings of the cache which keeps parsed specifications for every connection of the process.",
  Title          = "Parsed Specification Cache Runtime Settings",
  AvailableSince = "27.1")]
  public class ParsedSpecificationCacheRuntimeSettings
  {
    /// <summary>
    /// The number of parsed specifications above which the least recently used is removed, in a
    /// product which runs for a single user.
    ///
    /// A parsed specification takes about 7 bytes per character of its text: a median of 0.4 MB
    /// and 74 MB at most.
    ///
    /// A value below 1 keeps the default.
    /// </summary>
    [JsonDocumentation (
    "The number of parsed specifications above which the least recently used is removed, in a " +
    "product which runs for a single user. A parsed specification takes about 7 bytes per " +
    "character of its text: a median of 0.4 MB and 74 MB at most. A value below 1 keeps " +
    "the default.",
    Example        = "100",
    Default        = 100,
    AvailableSince = "27.1")]
    public int MaximumEntriesSingleUser { get; set; } = 100;

    /// <summary>
    /// The number of parsed specifications above which the least recently used is removed, on a
    /// shared or multi-user host such as Draritix Cloud.
    ///
    /// A parsed specification takes about 7 bytes per character of its text: a median of 0.4 MB
    /// and 74 MB at most.
    ///
    /// A value below 1 keeps the default.
    /// </summary>
    [JsonDocumentation (
    "The number of parsed specifications above which the least recently used is removed, on a " +
    "shared or multi-user host such as Draritix Cloud. A parsed specification takes about 7 " +
    "bytes per character of its text: a median of 0.4 MB and 74 MB at most. A value below 1 keeps " +
    "the default.",
    Example        = "500",
    Default        = 500,
    AvailableSince = "27.1")]
    public int MaximumEntriesSharedHost { get; set; } = 500;
  }
}
