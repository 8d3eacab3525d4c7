/*
 * Holds the "uri" and "type" strings that Newtonsoft.Json reads from each record's "__metadata"
 * object in the response models.
 */
#nullable disable

namespace Exact.Web.Api.Models;
using System;
using Newtonsoft.Json;

[System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers=true)]
public class Metadata
{
    [JsonProperty(PropertyName = "uri")]
    public string Uri
    {
        get; set;
    }

    [JsonProperty(PropertyName = "type")]
    public string Type
    {
        get; set;
    }
}
