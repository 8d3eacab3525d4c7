/*
 * Maps JSON objects describing Jira fields onto plain classes, with both Newtonsoft.Json and
 * System.Text.Json attributes so either serializer binds the same keys. CustomFieldsRoot is the
 * outer object: it holds a Schema, which holds a Configuration, and a Scope, which holds a
 * Project. Nullable properties stay null when their key is absent, while plain bool properties
 * fall back to false.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace Draritix.Data.Providers.Atlassian.Jira.CustomFields {
    public class Configuration
    {
        [JsonProperty("customRenderer")]
        [JsonPropertyName("customRenderer")]
        public bool CustomRenderer { get; set; }

        [JsonProperty("readOnly")]
        [JsonPropertyName("readOnly")]
        public bool ReadOnly { get; set; }

        [JsonProperty("environment")]
        [JsonPropertyName("environment")]
        public string? Environment { get; set; }

        /// <summary>
        /// The key contains dots and a colon, so it can only be bound through these attribute
        /// names; being bool?, it stays null when the key is missing instead of reading as false.
        /// </summary>
        [JsonProperty("com.atlassian.jira.plugin.system.customfieldtypes:atlassian-team")]
        [JsonPropertyName("com.atlassian.jira.plugin.system.customfieldtypes:atlassian-team")]
        public bool? ComAtlassianJiraPluginSystemCustomfieldtypesAtlassianTeam { get; set; }
    }

    public class Project
    {
        [JsonProperty("id")]
        [JsonPropertyName("id")]
        public string? Id { get; set; }
    }

    /// <summary>
    /// Top-level object; its Schema and Scope are null whenever the JSON omits them, so callers
    /// must check before reading nested values.
    /// </summary>
    public class CustomFieldsRoot
    {
        [JsonProperty("id")]
        [JsonPropertyName("id")]
        public string? Id { get; set; }

        [JsonProperty("key")]
        [JsonPropertyName("key")]
        public string? Key { get; set; }

        [JsonProperty("name")]
        [JsonPropertyName("name")]
        public string? Name { get; set; }

        /// <summary>
        /// Plain bool, so a missing key leaves false and cannot be told apart from an explicit
        /// false; the same holds for Orderable, Navigable and Searchable.
        /// </summary>
        [JsonProperty("custom")]
        [JsonPropertyName("custom")]
        public bool Custom { get; set; }

        [JsonProperty("orderable")]
        [JsonPropertyName("orderable")]
        public bool Orderable { get; set; }

        [JsonProperty("navigable")]
        [JsonPropertyName("navigable")]
        public bool Navigable { get; set; }

        [JsonProperty("searchable")]
        [JsonPropertyName("searchable")]
        public bool Searchable { get; set; }

        [JsonProperty("clauseNames")]
        [JsonPropertyName("clauseNames")]
        public List<string>? ClauseNames { get; set; }

        [JsonProperty("schema")]
        [JsonPropertyName("schema")]
        public Schema? Schema { get; set; }

        [JsonProperty("untranslatedName")]
        [JsonPropertyName("untranslatedName")]
        public string? UntranslatedName { get; set; }

        [JsonProperty("scope")]
        [JsonPropertyName("scope")]
        public Scope? Scope { get; set; }
    }

    public class Schema
    {
        [JsonProperty("type")]
        [JsonPropertyName("type")]
        public string? Type { get; set; }

        [JsonProperty("system")]
        [JsonPropertyName("system")]
        public string? System { get; set; }

        [JsonProperty("items")]
        [JsonPropertyName("items")]
        public string? Items { get; set; }

        [JsonProperty("custom")]
        [JsonPropertyName("custom")]
        public string? Custom { get; set; }

        /// <summary>
        /// Declared as a nullable int rather than a string, unlike the other identifiers in these
        /// classes.
        /// </summary>
        [JsonProperty("customId")]
        [JsonPropertyName("customId")]
        public int? CustomId { get; set; }

        [JsonProperty("configuration")]
        [JsonPropertyName("configuration")]
        public Configuration? Configuration { get; set; }
    }

    public class Scope
    {
        [JsonProperty("type")]
        [JsonPropertyName("type")]
        public string? Type { get; set; }

        [JsonProperty("project")]
        [JsonPropertyName("project")]
        public Project? Project { get; set; }
    }
}
