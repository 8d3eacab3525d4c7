/*
 * A request body for a page call, made of an email, the page string and a free-form properties
 * map; it has the same shape as the link request except for the "page" key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Sendinblue.Tracker;

public class TrackPageRequestModel
{
    private string email;

    /// <summary>
    /// Held as plain text; no format or URL check happens here.
    /// </summary>
    private string page;

    private Dictionary<string, object> properties;

    [JsonProperty("email")]
    [System.Text.Json.Serialization.JsonPropertyName("email")]
    public string Email
    {
        get { return email; }
        set { email = value; }
    }

    [JsonProperty("page")]
    [System.Text.Json.Serialization.JsonPropertyName("page")]
    public string Page
    {
        get { return page; }
        set { page = value; }
    }

    [JsonProperty("properties")]
    [System.Text.Json.Serialization.JsonPropertyName("properties")]
    public Dictionary<string, object> Properties
    {
        get { return properties; }
        set { properties = value; }
    }
}
