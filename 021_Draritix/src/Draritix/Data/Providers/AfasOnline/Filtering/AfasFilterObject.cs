/*
 * Root of a filter request, written under a Filters key; it starts empty so that callers can add
 * Filter entries straight away.
 */
using System.Reflection;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.AfasOnline.Filtering;

[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public class AfasFilterObject
{
    [JsonProperty("Filters")]
    public Filters Filters { get; set; } = new Filters();
}
