using Draritix.Basics;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace Draritix.Web.Core.Configuration;

/// <summary>
/// The keys must be shared across nodes because a cookie protected on one node has to be read back
/// on another.
/// </summary>
[JsonDocumentation("Where the ASP.NET Core data protection keys are kept, " +
  "which protect among others the authentication cookies and must be shared by all nodes " +
  "of the web application.",
  Title = "Key Storage Settings",
  AvailableSince = "26.0"
)]
public class KeyStorageConfig
{
  /// <summary>
  /// Full name of the .NET type of this object, which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Web.Core.Configuration.KeyStorageConfig, which tells a reader what shape the JSON has.",
    Example = "Draritix.Web.Core.Configuration.KeyStorageConfig",
    AvailableSince = "26.0"
  )]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public String MetadataType { get; } = typeof(KeyStorageConfig).FullName;

  /// <summary>
  /// Directory in which the data protection keys are kept as files; it must exist and be writable.
  /// Takes precedence over 'AwsSsmApplicationName'; one of both is required.
  /// </summary>
  [JsonDocumentation("Directory in which the data protection keys are kept as files; " +
    "it must exist and be writable. Takes precedence over AwsSsmApplicationName; one of both is required.",
    AvailableSince = "26.0"
  )]
  [JsonProperty("PersistentKeyStorageDirectory")]
  [JsonPropertyName("PersistentKeyStorageDirectory")]
  [ConfigurationKeyName("PersistentKeyStorageDirectory")]
  public String? PersistentKeyStorageDirectory { get; set; } = null;

  /// <summary>
  /// Name under which the data protection keys are kept in the AWS Systems Manager Parameter Store,
  /// used when no directory is configured. One of both is required.
  /// </summary>
  [JsonDocumentation("Name under which the data protection keys are kept in the AWS Systems Manager Parameter Store, " +
    "used when no directory is configured. One of both is required.",
    Example = "/example-app",
    AvailableSince = "26.0"
  )]
  [JsonProperty("AwsSsmApplicationName")]
  [JsonPropertyName("AwsSsmApplicationName")]
  [ConfigurationKeyName("AwsSsmApplicationName")]
  public String? AwsSsmApplicationName { get; set; } = null;
}
