/*
 * Holds one entry of a JSON error response: the field, message and code keys map to strings, and
 * Message collects these entries in its Errors list.
 */
using System.Reflection;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.AfasOnline.Errors;

[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public class Error
{
    [JsonProperty("field")]
    public string Field
    {
        get; set;
    }

    [JsonProperty("message")]
    public string Message
    {
        get; set;
    }

    [JsonProperty("code")]
    public string Code
    {
        get; set;
    }
}
