/*
 * Environment details from the metadata response: the environment id, application name, group and
 * token expiry, each mapped from a shorter JSON key.
 */
using System.Reflection;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.AfasOnline.Metainfo;

[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public class Info
{
    [JsonProperty("envid")]
    public string EnvironmentId
    {
        get; set;
    }

    [JsonProperty("appName")]
    public string ApplicationName
    {
        get; set;
    }

    [JsonProperty("group")]
    public string Group
    {
        get; set;
    }

    /// <summary>
    /// The expiry is kept as a raw string and is not parsed as a date here.
    /// </summary>
    [JsonProperty("tokenExpiry")]
    public string TokenExpiry
    {
        get; set;
    }
}
