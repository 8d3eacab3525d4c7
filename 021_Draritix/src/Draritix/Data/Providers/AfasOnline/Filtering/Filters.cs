/*
 * Holds the Filter list under the Filter key; the list starts empty, so callers can fill
 * AfasFilterObject.Filters without null checks.
 */
using System.Collections.Generic;
using System.Reflection;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.AfasOnline.Filtering;

[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public class Filters
{
    [JsonProperty("Filter")]
    public List<Filter> Filter { get; set; } = new List<Filter>();
}
