/*
 * Maps parts of a user profile JSON document, such as address, activity counts, influence, status
 * and following counts, onto classes that both Newtonsoft.Json and System.Text.Json can fill. Each
 * class is a passive holder that the deserializer fills through its setters. CurrentStatus nests a
 * Body, and the remaining classes stand alone in this part of the namespace.
 */
using Draritix.Data.Providers.Salesforce.Users;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using JsonPropertyAttribute = Newtonsoft.Json.JsonPropertyAttribute;

namespace Draritix.Data.Providers.Salesforce.Users;

/// <summary>
/// Only country is typed as string. City, state, street and zip are object, so each arrives as a
/// JsonElement or a JToken/primitive, depending on the serializer, and needs conversion before use
/// as text.
/// </summary>
public class Address
{
    [JsonPropertyAttribute("city")]
    [System.Text.Json.Serialization.JsonPropertyName("city")]
    public object city { get; set; }
    [JsonPropertyAttribute("country")]
    [System.Text.Json.Serialization.JsonPropertyName("country")]
    public string country { get; set; }
    [JsonPropertyAttribute("state")]
    [System.Text.Json.Serialization.JsonPropertyName("state")]
    public object state { get; set; }
    [JsonPropertyAttribute("street")]
    [System.Text.Json.Serialization.JsonPropertyName("street")]
    public object street { get; set; }
    [JsonPropertyAttribute("zip")]
    [System.Text.Json.Serialization.JsonPropertyName("zip")]
    public object zip { get; set; }
}

public class ChatterActivity
{
    [JsonPropertyAttribute("commentCount")]
    [System.Text.Json.Serialization.JsonPropertyName("commentCount")]
    public int commentCount { get; set; }
    [JsonPropertyAttribute("commentReceivedCount")]
    [System.Text.Json.Serialization.JsonPropertyName("commentReceivedCount")]
    public int commentReceivedCount { get; set; }
    [JsonPropertyAttribute("likeReceivedCount")]
    [System.Text.Json.Serialization.JsonPropertyName("likeReceivedCount")]
    public int likeReceivedCount { get; set; }
    [JsonPropertyAttribute("postCount")]
    [System.Text.Json.Serialization.JsonPropertyName("postCount")]
    public int postCount { get; set; }
}

public class ChatterInfluence
{
    /// <summary>
    /// Kept as a string with no numeric parsing, while rank is an int that reads as 0 when absent.
    /// </summary>
    [JsonPropertyAttribute("percentile")]
    [System.Text.Json.Serialization.JsonPropertyName("percentile")]
    public string percentile { get; set; }
    [JsonPropertyAttribute("rank")]
    [System.Text.Json.Serialization.JsonPropertyName("rank")]
    public int rank { get; set; }
}

/// <summary>
/// Holds the message content of a CurrentStatus. The segments stay untyped elements, and text is
/// object, so a JSON null and a string both load.
/// </summary>
public class Body
{
    [JsonPropertyAttribute("messageSegments")]
    [System.Text.Json.Serialization.JsonPropertyName("messageSegments")]
    public List<object> messageSegments { get; set; }
    [JsonPropertyAttribute("text")]
    [System.Text.Json.Serialization.JsonPropertyName("text")]
    public object text { get; set; }
}

public class CurrentStatus
{
    [JsonPropertyAttribute("body")]
    [System.Text.Json.Serialization.JsonPropertyName("body")]
    public Body body { get; set; }
    [JsonPropertyAttribute("parentId")]
    [System.Text.Json.Serialization.JsonPropertyName("parentId")]
    public string parentId { get; set; }
    [JsonPropertyAttribute("url")]
    [System.Text.Json.Serialization.JsonPropertyName("url")]
    public string url { get; set; }
}

public class FollowingCounts
{
    [JsonPropertyAttribute("people")]
    [System.Text.Json.Serialization.JsonPropertyName("people")]
    public int people { get; set; }
    [JsonPropertyAttribute("records")]
    [System.Text.Json.Serialization.JsonPropertyName("records")]
    public int records { get; set; }
    /// <summary>
    /// Stored as read, not derived. With "people": 3, "records": 4 and "total": 9, the property
    /// holds 9; nothing checks that it equals people plus records.
    /// </summary>
    [JsonPropertyAttribute("total")]
    [System.Text.Json.Serialization.JsonPropertyName("total")]
    public int total { get; set; }
}
