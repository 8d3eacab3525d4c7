/*
 * Describes a JSON catalog as nested objects: Root holds a list of Result entries, and each Result
 * maps string keys to Api objects with two string values. Each property carries a Newtonsoft.Json
 * and a System.Text.Json name attribute with the same key, so either serializer reads and writes
 * the same JSON shape.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.HubSpot.ApiCatalog;

public class Api
{
    private string openApi;

    private string stage;

    [JsonProperty("openAPI")]
    [System.Text.Json.Serialization.JsonPropertyName("openAPI")]
    public string OpenAPI
    {
        get { return openApi; }
        set { openApi = value; }
    }

    [JsonProperty("stage")]
    [System.Text.Json.Serialization.JsonPropertyName("stage")]
    public string Stage
    {
        get { return stage; }
        set { stage = value; }
    }
}

public class Result
{
    private string name;

    private Dictionary<string, Api> features;

    [JsonProperty("name")]
    [System.Text.Json.Serialization.JsonPropertyName("name")]
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    /// <summary>
    /// Each property name inside the JSON "features" object becomes a dictionary key; there is no
    /// initializer, so a missing key leaves this null rather than an empty dictionary.
    /// </summary>
    [JsonProperty("features")]
    [System.Text.Json.Serialization.JsonPropertyName("features")]
    public Dictionary<string, Api> Features
    {
        get { return features; }
        set { features = value; }
    }
}

public class Root
{
    private List<Result> results;

    [JsonProperty("results")]
    [System.Text.Json.Serialization.JsonPropertyName("results")]
    public List<Result> Results
    {
        get { return results; }
        set { results = value; }
    }
}
