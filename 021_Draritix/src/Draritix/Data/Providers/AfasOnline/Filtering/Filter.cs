/*
 * A filter with an id that groups Field conditions; the list starts empty, so with no conditions
 * it serializes as an empty array rather than null.
 */
using System.Collections.Generic;
using System.Reflection;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.AfasOnline.Filtering;

[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public class Filter
{
    [JsonProperty("@FilterId")]
    public string FilterId
    {
        get; set;
    }

    [JsonProperty("Field")]
    public List<Field> Field { get; set; } = new List<Field>();
}
