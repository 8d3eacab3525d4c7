/*
 * One get connector in the metadata response, with an id and a description; the property names are
 * lowercase, as the JSON keys are.
 */
using System.Reflection;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.AfasOnline.Metainfo;

[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public class GetConnector
{
    [JsonProperty("id")]
    public string id
    {
        get; set;
    }

    [JsonProperty("description")]
    public string description
    {
        get; set;
    }
}
