/*
 * A request body for a link call, made of an email, the link string and a free-form properties map
 * whose values are serialized by their runtime type.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Sendinblue.Tracker;

public class TrackLinkRequestModel
{
    private string email;

    private string link;

    private Dictionary<string, object> properties;

    [JsonProperty("email")]
    [System.Text.Json.Serialization.JsonPropertyName("email")]
    public string Email
    {
        get { return email; }
        set { email = value; }
    }

    [JsonProperty("link")]
    [System.Text.Json.Serialization.JsonPropertyName("link")]
    public string Link
    {
        get { return link; }
        set { link = value; }
    }

    /// <summary>
    /// Left null when not set, and with default settings both serializers then write "properties":
    /// null rather than leaving the key out.
    /// </summary>
    [JsonProperty("properties")]
    [System.Text.Json.Serialization.JsonPropertyName("properties")]
    public Dictionary<string, object> Properties
    {
        get { return properties; }
        set { properties = value; }
    }
}
