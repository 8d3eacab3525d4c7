/*
 * Reads only the "__count" number from a response's "d" object into RootObject.Data.Count. A
 * missing field leaves the count at 0.
 */
#nullable disable

namespace Exact.Web.Api.Models.SystemDivisionCountOnly;
using Newtonsoft.Json;

[System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers=true)]
public class Data
{
    [JsonProperty(PropertyName = "__count")]
    public int Count
    {
        get; set;
    }
}

[System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers=true)]
public class RootObject
{
    [JsonProperty(PropertyName = "d")]
    public Data Data
    {
        get; set;
    }

}
