/*
 * A request body that pairs an email with a free-form attribute map. Each dictionary key becomes a
 * JSON property name and each value is serialized by its runtime type, so numbers, strings and
 * nested objects can be mixed.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Sendinblue.Tracker;

public class IdentifyRequestModel
{
    private string email;

    private Dictionary<string, object> attributes;

    [JsonProperty("email")]
    [System.Text.Json.Serialization.JsonPropertyName("email")]
    public string Email
    {
        get { return email; }
        set { email = value; }
    }

    [JsonProperty("attributes")]
    [System.Text.Json.Serialization.JsonPropertyName("attributes")]
    public Dictionary<string, object> Attributes
    {
        get { return attributes; }
        set { attributes = value; }
    }
}
