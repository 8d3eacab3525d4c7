/*
 * Holds an error body with PascalCase exception fields, all nullable strings, mapped identically
 * for Newtonsoft.Json and System.Text.Json.
 */
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.VismaNet.Errors;

public class Error2
{
    [JsonProperty(PropertyName = "ExceptionType")]
    [JsonPropertyName("ExceptionType")]
    public string? ExceptionType
    {
        get; set;
    }

    [JsonProperty(PropertyName = "ExceptionMessage")]
    [JsonPropertyName("ExceptionMessage")]
    public string? ExceptionMessage
    {
        get; set;
    }

    [JsonProperty(PropertyName = "ExceptionFaultCode")]
    [JsonPropertyName("ExceptionFaultCode")]
    public string? ExceptionFaultCode
    {
        get; set;
    }

    /// <summary>
    /// The C# name ends in Id while the JSON name keeps uppercase ID. The attributes carry the
    /// mapping, so renaming the property leaves the wire name unchanged.
    /// </summary>
    [JsonProperty(PropertyName = "ExceptionMessageID")]
    [JsonPropertyName("ExceptionMessageID")]
    public string? ExceptionMessageId
    {
        get; set;
    }

    [JsonProperty(PropertyName = "ExceptionDetails")]
    [JsonPropertyName("ExceptionDetails")]
    public string? ExceptionDetails
    {
        get; set;
    }
}
