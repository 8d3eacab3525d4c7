using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Basics.CustomerService.Models.Errors;

/// <summary>
/// The error response body of Customer Service's legacy error contract, carrying the exception's message,
/// stack trace and message code, and what request produced the error.
/// </summary>
[JsonDocumentation(
    "The error response body of Draritix Customer Service's legacy error contract: the exception's message, stack trace and message code, and what request produced it.",
    Title = "Error Root Object",
    AvailableSince = "27.0")]
public class RootObject
{
    /// <summary>
    /// Full name of the .NET type of this object, <see cref="RootObject"/>, which tells a reader what shape the
    /// JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.CustomerService.Models.Errors.RootObject, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.CustomerService.Models.Errors.RootObject", AvailableSince="27.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(RootObject).FullName;

    /// <summary>
    /// Stack trace of the raised exception.
    /// </summary>
    [JsonDocumentation("Stack trace of the exception.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "StackTrace")]
    [JsonPropertyName("StackTrace")]
    public string StackTrace { get; set; }

    /// <summary>
    /// Error message.
    /// </summary>
    [JsonDocumentation("Message of the error.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "ErrorMessage")]
    [JsonPropertyName("ErrorMessage")]
    public string ErrorMessage { get; set; }

    /// <summary>
    /// Kind of request that produced this error.
    /// </summary>
    [JsonDocumentation("Kind of request that produced the error.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "KindRequest")]
    [JsonPropertyName("KindRequest")]
    public string KindRequest { get; set; }

    /// <summary>
    /// Code of the error message.
    /// </summary>
    [JsonDocumentation("Code of the error message.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "MessageCode")]
    [JsonPropertyName("MessageCode")]
    public string MessageCode { get; set; }

    /// <summary>
    /// Natural key of the error.
    /// </summary>
    [JsonDocumentation("Natural key of the record the error concerns.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "NaturalKey")]
    [JsonPropertyName("NaturalKey")]
    public string NaturalKey { get; set; }

    /// <summary>
    /// Exception type.
    /// </summary>
    [JsonDocumentation("Type of the exception: DraritixSystem, Validation or Other.", Example="Validation", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "ExceptionType")]
    [JsonPropertyName("ExceptionType")]
    public string ExceptionType { get; set; }
}
