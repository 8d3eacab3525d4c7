/*
 * Top level of the metadata response, with a list of update connectors, a list of get connectors
 * and an Info block; each stays null when its key is missing from the JSON.
 */
using System.Collections.Generic;
using System.Reflection;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.AfasOnline.Metainfo;

[Obfuscation(Feature = "renaming", Exclude=true, ApplyToMembers = true)]
public class RootObject
{
    [JsonProperty("updateConnectors")]
    public List<UpdateConnector> UpdateConnectors
    {
        get; set;
    }

    [JsonProperty("getConnectors")]
    public List<GetConnector> GetConnectors
    {
        get; set;
    }

    [JsonProperty("info")]
    public Info Info
    {
        get; set;
    }
}
