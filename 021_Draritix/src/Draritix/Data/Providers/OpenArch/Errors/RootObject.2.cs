/*
 * Maps a JSON body holding a numeric error code and a text description, bound by Newtonsoft
 * through the JsonProperty names.
 */
using Newtonsoft.Json;
using System.Reflection;

namespace Draritix.Data.Providers.OpenArch.Errors {
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true )]
    public class RootObject
    {
        [JsonProperty("error_code")]
        public int error_code { get; set; }
        [JsonProperty("error_description")]
        public string error_description { get; set; }
    }
}
