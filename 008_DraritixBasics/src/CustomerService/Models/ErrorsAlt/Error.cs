using System.Collections.Generic;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Basics.CustomerService.Models.ErrorsAlt;

/// <summary>
/// An error in Customer Service's OData-style alternate error contract: a code, a message and a
/// target, with any number of additional details and an optional inner error.
/// </summary>
[JsonDocumentation(
    "An error in the OData-style alternate error contract of Draritix Customer Service: a code, message and target, with nested detail and inner errors.",
    Title = "Error",
    AvailableSince = "27.0")]
public class Error
{
    /// <summary>
    /// Full name of the .NET type of this object, <see cref="Error"/>, which tells a reader what shape the
    /// JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.CustomerService.Models.ErrorsAlt.Error, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.CustomerService.Models.ErrorsAlt.Error", AvailableSince="27.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType => metadataType;

    /// <summary>
    /// Code.
    /// </summary>
    [JsonDocumentation("Code of the error.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "code")]
    [JsonPropertyName("code")]
    public string Code 
    { 
        get => code; 
        set => code = value; 
    }

    /// <summary>
    /// Message.
    /// </summary>
    [JsonDocumentation("Message of the error.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "message")]
    [JsonPropertyName("message")]
    public string Message 
    { 
        get => message; 
        set => message = value; 
    }

    /// <summary>
    /// Target.
    /// </summary>
    [JsonDocumentation("Target the error refers to, such as the name of the field that failed validation.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "target")]
    [JsonPropertyName("target")]
    public string Target 
    { 
        get => target; 
        set => target = value; 
    }

    /// <summary>
    /// Details.
    /// </summary>
    [JsonDocumentation("Additional details of the error.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "details")]
    [JsonPropertyName("details")]
    public List<Detail> Details 
    { 
        get => details; 
        set => details = value; 
    }

    /// <summary>
    /// Inner error.
    /// </summary>
    [JsonDocumentation("Inner error nested under this error, when the server reports more detail.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "innererror")]
    [JsonPropertyName("innererror")]
    public Error InnerError 
    { 
        get => innerError; 
        set => innerError = value; 
    }

    /// <summary>
    /// Initialised from the type rather than from input, and no setter writes it, so serialising
    /// always emits this class's full name and an incoming "MetadataType" value is never stored.
    /// </summary>
    private readonly string metadataType = typeof(Error).FullName;
    /// <summary>
    /// Each stays null when its JSON member is absent.
    /// </summary>
    private string code, message, target;
    /// <summary>
    /// No initializer, so this stays null when the JSON has no "details" member; readers must check
    /// for null rather than expect an empty list.
    /// </summary>
    private List<Detail> details;
    /// <summary>
    /// Self-referencing, so inner errors nest as deep as the JSON does, limited only by the
    /// serializer's maximum depth.
    /// </summary>
    private Error innerError;
}
