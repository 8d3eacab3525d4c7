/*
 * Maps a JSON error response with a description and a list of Error entries; Errors stays null
 * when the errors key is absent.
 */
using System.Collections.Generic;
using System.Reflection;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.AfasOnline.Errors;

[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public class Message
{
    [JsonProperty("description")]
    public string Description
    {
        get; set;
    }

    [JsonProperty("errors")]
    public List<Error> Errors
    {
        get; set;
    }
}
