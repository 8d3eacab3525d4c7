/*
 * Describes the JSON envelope that carries business-rule messages, so Newtonsoft.Json can
 * deserialize it into typed objects. Error holds paging counters, a Version and an array of
 * Message entries. Each property binds by its JsonProperty key rather than by its C# name.
 */
using System;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.LoketNlRest.BusinessRuleError
{
    using global::System;
    using global::Newtonsoft.Json;

    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Error
    {
        [JsonProperty("totalSize")]
        public long TotalSize { get; set; }

        [JsonProperty("pageSize")]
        public long PageSize { get; set; }

        [JsonProperty("totalPages")]
        public long TotalPages { get; set; }

        [JsonProperty("currentPage")]
        public long CurrentPage { get; set; }

        /// <summary>
        /// This resolves to the Version class below, not System.Version, because types declared in
        /// the enclosing namespace take precedence over using directives.
        /// </summary>
        [JsonProperty("version")]
        public Version Version { get; set; }

        [JsonProperty("messages")]
        public Message[] Messages { get; set; }

        [JsonProperty("_embedded")]
        public object[] Embedded { get; set; }
    }

    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Message
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Code is a non-nullable long, so a missing key leaves 0, while an explicit JSON null
        /// makes deserialization throw.
        /// </summary>
        [JsonProperty("code")]
        public long Code { get; set; }

        [JsonProperty("properties")]
        public object Properties { get; set; }
    }

    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Version
    {
        [JsonProperty("obsoleteDate")]
        public object ObsoleteDate { get; set; }

        [JsonProperty("resourceVersion")]
        public DateTimeOffset ResourceVersion { get; set; }
    }
}
