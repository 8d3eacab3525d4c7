/*
 * A request body for an event call, made of an email, an event name and two separate free-form
 * maps, written under keys that match in both serializers' attributes.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Sendinblue.Tracker;

public class TrackEventRequestModel
{
    private string email;

    private string eventName;

    private Dictionary<string, object> properties;

    private Dictionary<string, object> eventData;

    [JsonProperty("email")]
    [System.Text.Json.Serialization.JsonPropertyName("email")]
    public string Email
    {
        get { return email; }
        set { email = value; }
    }

    /// <summary>
    /// The field eventName is exposed as Event and written under the JSON key "event".
    /// </summary>
    [JsonProperty("event")]
    [System.Text.Json.Serialization.JsonPropertyName("event")]
    public string Event
    {
        get { return eventName; }
        set { eventName = value; }
    }

    [JsonProperty("properties")]
    [System.Text.Json.Serialization.JsonPropertyName("properties")]
    public Dictionary<string, object> Properties
    {
        get { return properties; }
        set { properties = value; }
    }

    /// <summary>
    /// Written under the all-lower-case key "eventdata", unlike the camel-cased keys around it.
    /// </summary>
    [JsonProperty("eventdata")]
    [System.Text.Json.Serialization.JsonPropertyName("eventdata")]
    public Dictionary<string, object> EventData
    {
        get { return eventData; }
        set { eventData = value; }
    }
}
