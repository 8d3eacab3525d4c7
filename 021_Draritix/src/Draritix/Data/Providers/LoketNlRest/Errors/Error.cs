/*
 * Holds a plain error reply with two string fields. The properties are lowercase to match the JSON
 * keys error and message, which JsonProperty also names explicitly.
 */
using Newtonsoft.Json;

namespace Draritix.Data.Providers.LoketNlRest.Errors
{
    using global::System;
    using global::System.Collections.Generic;

    using global::Newtonsoft.Json;

    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Error
    {
        [JsonProperty("error")]
        public string error { get; set; }

        [JsonProperty("message")]
        public string message { get; set; }
    }
}
