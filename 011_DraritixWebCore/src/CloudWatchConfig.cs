using System.Text.Json.Serialization;

using Draritix.Basics;

using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

// ReSharper disable once CheckNamespace
namespace Draritix.Web.Core;

/// <summary>
/// Amazon CloudWatch Settings
///
/// Settings for logging requests to Amazon CloudWatch Logs.
/// </summary>
[JsonDocumentation("Settings of the logging of the requests handled by the web application to Amazon CloudWatch Logs.", AvailableSince = "23.0", Title = "Amazon CloudWatch Settings")]
public class CloudWatchConfig
{
    /// <summary>
    /// DataApi.CloudWatch.Enable
    ///
    /// Whether the requests are logged to Amazon CloudWatch Logs.
    /// </summary>
    [JsonDocumentation("Whether the requests are logged to Amazon CloudWatch Logs.", AvailableSince = "23.0")]
    [JsonProperty("Enable")]
    [JsonPropertyName("Enable")]
    [ConfigurationKeyName("Enable")]
    public bool Enable { get; set; }

    /// <summary>
    /// DataApi.CloudWatch.Region
    ///
    /// Code of the AWS region of the CloudWatch Logs service. For example eu-west-1.
    /// </summary>
    /// <example>eu-west-1</example>
    [JsonDocumentation("Code of the AWS region of the CloudWatch Logs service. Required when logging is enabled.", Example = "eu-west-1", AvailableSince = "23.0")]
    [JsonProperty("Region")]
    [JsonPropertyName("Region")]
    [ConfigurationKeyName("Region")]
    public string Region { get; set; }

    /// <summary>
    /// DataApi.CloudWatch.MaxQueuedMessages
    ///
    /// Number of queued messages at which they are sent to CloudWatch Logs; beyond it the logging library reports a full buffer. Default 100000.
    /// </summary>
    [JsonDocumentation("Number of queued messages at which they are sent to CloudWatch Logs; beyond it the logging library reports a full buffer.", Default = 100000, AvailableSince = "23.0")]
    [JsonProperty("MaxQueuedMessages")]
    [JsonPropertyName("MaxQueuedMessages")]
    [ConfigurationKeyName("MaxQueuedMessages")]
    public int? MaxQueuedMessages { get; set; }

    /// <summary>
    /// DataApi.CloudWatch.BatchSizeInBytes
    ///
    /// Size in bytes of the queued messages at which they are sent to CloudWatch Logs as one batch. Default 950000.
    /// </summary>
    [JsonDocumentation("Size in bytes of the queued messages at which they are sent to CloudWatch Logs as one batch.", Default = 950000, AvailableSince = "23.0")]
    [JsonProperty("BatchSizeInBytes")]
    [JsonPropertyName("BatchSizeInBytes")]
    [ConfigurationKeyName("BatchSizeInBytes")]
    public int? BatchSizeInBytes { get; set; }

    /// <summary>
    /// DataApi.CloudWatch.BatchPushIntervalSec
    ///
    /// Interval in seconds after which the queued messages are sent to CloudWatch Logs. Default 15 seconds.
    /// </summary>
    [JsonDocumentation("Interval in seconds after which the queued messages are sent to CloudWatch Logs.", Default = 15, AvailableSince = "23.0")]
    [JsonProperty("BatchPushIntervalSec")]
    [JsonPropertyName("BatchPushIntervalSec")]
    [ConfigurationKeyName("BatchPushIntervalSec")]
    public int? BatchPushIntervalSec { get; set; }

    /// <summary>
    /// DataApi.CloudWatch.AccessKey
    ///
    /// AWS access key ID of the identity which writes to CloudWatch Logs.
    /// </summary>
    [JsonDocumentation("AWS access key ID of the identity which writes to CloudWatch Logs. Required when logging is enabled.", AvailableSince = "23.0")]
    [JsonProperty("AccessKey")]
    [JsonPropertyName("AccessKey")]
    [ConfigurationKeyName("AccessKey")]
    public string AccessKey { get; set; }

    /// <summary>
    /// DataApi.CloudWatch.SecretKey
    ///
    /// AWS secret access key belonging to the access key ID.
    /// </summary>
    [JsonDocumentation("AWS secret access key belonging to the access key ID. Required when logging is enabled.", Format = "password", AvailableSince = "23.0")]
    [JsonProperty("SecretKey")]
    [JsonPropertyName("SecretKey")]
    [ConfigurationKeyName("SecretKey")]
    public string SecretKey { get; set; }

    /// <summary>
    /// DataApi.CloudWatch.LogGroup
    ///
    /// Name of the CloudWatch Logs log group written to. When absent, a log group named after the product is used.
    /// </summary>
    [JsonDocumentation("Name of the CloudWatch Logs log group written to. When absent, a log group named after the product is used.", AvailableSince = "23.0")]
    [JsonProperty("LogGroup")]
    [JsonPropertyName("LogGroup")]
    [ConfigurationKeyName("LogGroup")]
    public string LogGroup { get; set; }

    /// <summary>
    /// DataApi.CloudWatch.MetadataType
    ///
    /// Full name of the .NET type of this object, Draritix.Web.Core.CloudWatchConfig, hence defines the shape of the JSON for a user of this documentation.
    /// </summary>
    /// <example>Draritix.Web.Core.CloudWatchConfig</example>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Web.Core.CloudWatchConfig, which tells a reader what shape the JSON has.", Example = "Draritix.Web.Core.CloudWatchConfig", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(CloudWatchConfig).FullName;

    /// <summary>
    /// DataApi.CloudWatch.LibraryLogFileNamePath
    ///
    /// File name and path of the file in which the AWS logging library writes its own errors, such as a failure to deliver messages. Default aws-errors.txt.
    /// </summary>
    [JsonDocumentation("File name and path of the file in which the AWS logging library writes its own errors, such as a failure to deliver messages.", Default = "aws-errors.txt", AvailableSince = "24.0")]
    [JsonProperty("LibraryLogFileNamePath")]
    [JsonPropertyName("LibraryLogFileNamePath")]
    [ConfigurationKeyName("LibraryLogFileNamePath")]
    public string LibraryLogFileNamePath { get; set; } = "aws-errors.txt";
}
