using System;

using Draritix.Basics;

using Newtonsoft.Json;

using JsonDoc = Draritix.Basics.JsonDocumentationAttribute;
using JsonExample = System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A data container of the user organisation bound to a requirement, as the runtime opens it.
/// </summary>
[JsonDoc(title: "Store runtime binding", availableSince: "27.1")]
public class StoreRuntimeBindingModel
{
    /// <summary>
    /// Alias of the requirement; the data container is opened under it, whatever its own alias.
    /// </summary>
    [JsonDoc(availableSince: "27.1")]
    [JsonProperty("Alias")]
    [JsonExample("Alias")]
    public string? Alias
    {
        // Null when not set. The runtime opens the data container under this requirement alias, so
        // the alias need not match the container's own alias.
        get;
        set;
    }

    /// <summary>
    /// Connector code of the data container.
    /// </summary>
    [JsonDoc(availableSince: "27.1")]
    [JsonProperty("ProviderCode")]
    [JsonExample("ProviderCode")]
    public string? ProviderCode
    {
        get;
        set;
    }

    /// <summary>
    /// Identifier of the database holding the data container.
    /// </summary>
    [JsonDoc(availableSince: "27.1")]
    [JsonProperty("DatabaseId")]
    [JsonExample("DatabaseId")]
    public long DatabaseId
    {
        // This is a plain long rather than a nullable, so an unset value reads and serializes as
        // zero, not null.
        get;
        set;
    }

    /// <summary>
    /// Unique identifier of the database holding the data container.
    /// </summary>
    [JsonDoc(availableSince: "27.1")]
    [JsonProperty("DatabaseUid")]
    [JsonExample("DatabaseUid")]
    public Guid? DatabaseUid
    {
        // Unlike DatabaseId this is nullable, so a missing identifier serializes as null.
        get;
        set;
    }

    /// <summary>
    /// Name of the database holding the data container.
    /// </summary>
    [JsonDoc(availableSince: "27.1")]
    [JsonProperty("DatabaseName")]
    [JsonExample("DatabaseName")]
    public string? DatabaseName
    {
        get;
        set;
    }

    /// <summary>
    /// Identifier of the data container in its database.
    /// </summary>
    [JsonDoc(availableSince: "27.1")]
    [JsonProperty("DataContainerKey")]
    [JsonExample("DataContainerKey")]
    public long DataContainerKey
    {
        // As with DatabaseId, this is zero when not set. DataContainerId below holds the
        // connector's own string form separately.
        get;
        set;
    }

    /// <summary>
    /// Data container ID as the connector reported it.
    /// </summary>
    [JsonDoc(availableSince: "27.1")]
    [JsonProperty("DataContainerId")]
    [JsonExample("DataContainerId")]
    public string? DataContainerId
    {
        // This is the connector's value kept as it came, so its format is not checked here.
        get;
        set;
    }

    /// <summary>
    /// Full name of the .NET type of this object, <see cref="StoreRuntimeBindingModel"/>, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDoc(availableSince: "27.1")]
    [JsonProperty("MetadataType")]
    [JsonExample("MetadataType")]
    public string MetadataType { get; } = typeof(StoreRuntimeBindingModel).FullName!;
}
