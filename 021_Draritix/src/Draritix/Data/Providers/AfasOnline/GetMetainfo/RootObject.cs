/*
 * Top level of a connector's metadata response, with its name, its description and its list of
 * field descriptions; Fields is null when the fields key is absent.
 */
using System.Collections.Generic;
using System.Reflection;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.AfasOnline.GetMetainfo;

[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public class RootObject
{
    [JsonProperty("name")]
    public string Name
    {
        get; set;
    }

    [JsonProperty("description")]
    public string Description
    {
        get; set;
    }

    [JsonProperty("fields")]
    public List<Field> Fields
    {
        get; set;
    }
}
