using System;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The use of a database or one of its data containers by one client application in the last 31 days and today,
/// from the I/O records of Draritix Cloud; only use under a contract of the organisation of the database counts.
/// </summary>
/// <since>27.1</since>
[JsonDocumentation("The use of a database or one of its data containers by one client application in the last 31 days and today, from the I/O records of Draritix Cloud; only use under a contract of the organisation of the database counts.", Title = "Store recent use", AvailableSince = "27.1")]
public class StoreRecentUseModel
{
    /// <summary>
    /// ID of the database.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("ID of the database.", Example = "1234", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("pde_id")]
    [JsonProperty(propertyName: "DatabaseId")]
    [JsonPropertyName(name: "DatabaseId")]
    public long DatabaseId { get; set; }

    /// <summary>
    /// ID of the data container; empty for the use of the whole database.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("ID of the data container; empty for the use of the whole database.", Example = "5678", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("pcr_id")]
    [JsonProperty(propertyName: "DataContainerId")]
    [JsonPropertyName(name: "DataContainerId")]
    public long? DataContainerId { get; set; }

    /// <summary>
    /// Name of the client application as it reported itself, such as Draritix Bridge Online or Draritix Query Tool;
    /// empty when it reported none.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Name of the client application as it reported itself, such as Draritix Bridge Online or Draritix Query Tool; empty when it reported none.", Example = "Draritix Bridge Online", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("application_name")]
    [JsonProperty(propertyName: "ApplicationName")]
    [JsonPropertyName(name: "ApplicationName")]
    public string ApplicationName { get; set; }

    /// <summary>
    /// Moment in UTC of the last use; a day without time for the days before today.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Moment in UTC of the last use; a day without time for the days before today.", Example = "2026-11-16T09:30:00", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("date_last_use")]
    [JsonProperty(propertyName: "DateLastUse")]
    [JsonPropertyName(name: "DateLastUse")]
    public DateTime? DateLastUse { get; set; }

    /// <summary>
    /// Number of different users in the last 31 days and today.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Number of different users in the last 31 days and today.", Example = "3", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("user_count")]
    [JsonProperty(propertyName: "UserCount")]
    [JsonPropertyName(name: "UserCount")]
    public long UserCount { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.StoreRecentUseModel, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonProperty(propertyName: "MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.StoreRecentUseModel, which tells a reader what shape the JSON has.", AvailableSince = "27.1")]
    public string MetadataType { get; } = typeof(StoreRecentUseModel).FullName;
}
