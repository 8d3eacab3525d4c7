/*
 * Models the top-level JSON listing of objects: an encoding name, a maximum batch size, and one
 * Sobject for each element of the sobjects array, all filled by Json.NET in a single
 * deserialization.
 */
namespace Draritix.Data.Providers.Salesforce.Metadata.Objects
{
    using System.Collections.Generic;
    using System.Reflection;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class RootObject
    {
        [JsonProperty("encoding")]
        public string encoding { get; set; }

        /// <summary>
        /// A JSON null here makes deserialization throw, because int is not nullable.
        /// </summary>
        [JsonProperty("maxBatchSize")]
        public int maxBatchSize { get; set; }

        [JsonProperty("sobjects")]
        public List<Sobject> sobjects { get; set; }
    }
}
