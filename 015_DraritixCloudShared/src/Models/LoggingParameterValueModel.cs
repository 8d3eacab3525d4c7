using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Model mapping a single named parameter value attached to a logging message.
/// </summary>
[JsonDocumentation(
    "A single named parameter value attached to a logging message.",
    Title = "Logging Parameter Value",
    AvailableSince = "20.0")]
public class LoggingParameterValueModel
{
    /// <summary>
    /// Message identifier.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the logging message this parameter value belongs to.",
        Example = "12345",
        AvailableSince = "20.0")]
    [Draritix.Data.ObtaRelbaseColumnName("id")]
    [JsonProperty(PropertyName = "Id")]
    [JsonPropertyName("Id")]
    public long? Id
    {
        // Null when the value has not yet been tied to a stored message; the column name "id" maps
        // this property to the message identifier.
        get;
        set;
    }

    /// <summary>
    /// Parameter code.
    /// </summary>
    [JsonDocumentation(
        "Code of this parameter.",
        Example = "user_id",
        AvailableSince = "20.0")]
    [Draritix.Data.ObtaRelbaseColumnName("code")]
    [JsonProperty(PropertyName = "Code")]
    [JsonPropertyName("Code")]
    public string Code
    {
        // Both JSON serializers are pinned to the same name "Code", so output matches whichever
        // library writes it.
        get;
        set;
    }

    /// <summary>
    /// Parameter value.
    /// </summary>
    [JsonDocumentation(
        "Value of this parameter.",
        AvailableSince = "20.0")]
    [Draritix.Data.ObtaRelbaseColumnName("value")]
    [JsonProperty(PropertyName = "Value")]
    [JsonPropertyName("Value")]
    public string? Value
    {
        // Nullable, so a parameter can be recorded with no value; both serializers then write null
        // rather than drop the code.
        get;
        set;
    }

    /// <summary>
    /// Full name of the .NET type of this object, <c>Draritix.Cloud.Shared.Models.LoggingParameterValueModel</c>, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.LoggingParameterValueModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.LoggingParameterValueModel",
        AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(LoggingParameterValueModel).FullName!;
}
