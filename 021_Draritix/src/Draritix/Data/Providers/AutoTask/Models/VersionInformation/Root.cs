/*
 * Maps a JSON object's major version, minor version and build, each kept as a string. Because they
 * are strings, comparing them as text orders "10" before "9".
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.AutoTask.Models.VersionInformation;

public class Root
{
    [JsonProperty(PropertyName = "majorVersion")]
    [JsonPropertyName("majorVersion")]
    public string MajorVersion { get; set; }

    [JsonProperty(PropertyName = "minorVersion")]
    [JsonPropertyName("minorVersion")]
    public string MinorVersion { get; set; }

    [JsonProperty(PropertyName = "build")]
    [JsonPropertyName("build")]
    public string Build { get; set; }
}
