
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using System.Text.Json.Serialization;

namespace Draritix.Basics;

/// <summary>
/// A key identifying which application, product, brand and edition an agreement licenses.
/// </summary>
[JsonDocumentation(
    "A key identifying which application, product, brand and edition an agreement licenses.",
    Title = "Application Agreement Key",
    AvailableSince = "17.32")]
public class ApplicationAgreementKey
{
    /// <summary>
    /// Technical application the key applies to.
    /// </summary>
    [JsonDocumentation(
        "Technical application the key applies to.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonConverter(typeof(StringEnumConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(JsonStringEnumConverter))]
    [JsonProperty("Application")]
    [JsonPropertyName("Application")]
    public KnownApplication KnownApplication { get; set; }

    /// <summary>
    /// Product brand the key applies to.
    /// </summary>
    [JsonDocumentation(
        "Product brand the key applies to.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonConverter(typeof(StringEnumConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(JsonStringEnumConverter))]
    [JsonProperty("ProductBrand")]
    [JsonPropertyName("ProductBrand")]
    public KnownProductBrand KnownProductBrand { get; set; }

    /// <summary>
    /// Licence edition the key applies to.
    /// </summary>
    [JsonDocumentation(
        "Licence edition the key applies to.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonConverter(typeof(StringEnumConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(JsonStringEnumConverter))]
    [JsonProperty("Edition")]
    [JsonPropertyName("Edition")]
    public LicenseEdition Edition { get; set; }

    /// <summary>
    /// Value of the key within its application, brand, edition and product scope.
    /// </summary>
    [JsonDocumentation(
        "Value of the key within its application, brand, edition and product scope.",
        AvailableSince = "17.32")]
    [JsonProperty("Key")]
    [JsonPropertyName("Key")]
    public string Key { get; set; }

    /// <summary>
    /// Product the key applies to.
    /// </summary>
    [JsonDocumentation(
        "Product the key applies to.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonConverter(typeof(StringEnumConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(JsonStringEnumConverter))]
    [JsonProperty("Product")]
    [JsonPropertyName("Product")]
    public KnownProduct Product { get; set; }

    /// <summary>
    /// Code of the agreement the key belongs to.
    /// </summary>
    [JsonDocumentation(
        "Code of the agreement the key belongs to.",
        AvailableSince = "17.32")]
    [JsonProperty("AgreementCode")]
    [JsonPropertyName("AgreementCode")]
    public string AgreementCode { get; set; }

    /// <summary>
    /// This property has only a getter and always holds the full type name; neither serializer gets
    /// a setter, so it is written to the JSON but a value found there is never taken back in.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Basics.ApplicationAgreementKey, which tells a reader what shape the JSON has.",
        AvailableSince = "24.0",
        Example = "Draritix.Basics.ApplicationAgreementKey")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(ApplicationAgreementKey).FullName;
}
