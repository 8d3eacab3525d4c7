using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Basics.CustomerService.Models.ErrorsAlt;

/// <summary>
/// The root JSON object in Customer Service's OData-style alternate error contract, holding
/// the error being reported.
/// </summary>
[JsonDocumentation(
    "The root envelope of the OData-style alternate error contract of Draritix Customer Service: the single error being reported.",
    Title = "Error Root Object",
    AvailableSince = "27.0")]
public class RootObject
{
    /// <summary>
    /// Full name of the .NET type of this object, <see cref="RootObject"/>, which tells a reader what shape the
    /// JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.CustomerService.Models.ErrorsAlt.RootObject, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.CustomerService.Models.ErrorsAlt.RootObject", AvailableSince="27.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType => metadataType;

    /// <summary>
    /// Error.
    /// </summary>
    [JsonDocumentation("Error being reported.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "error")]
    [JsonPropertyName("error")]
    public Error Error 
    { 
        get => error; 
        set => error = value; 
    }

    /// <summary>
    /// Set from the type, never from input, so a deserialised envelope always reports this class's
    /// name whatever the JSON carried.
    /// </summary>
    private readonly string metadataType = typeof(RootObject).FullName;
    /// <summary>
    /// Null when the JSON has no "error" member; nothing here requires one.
    /// </summary>
    private Error error;
}
