/*
 * Models a grouped API catalog. The root holds results; each result has a name, a group and a list
 * of versions; and each version carries its openApi value, stage, descriptive text and a
 * Requirements object with one string each for marketing, sales, service and CMS. Both Json.NET
 * and System.Text.Json bind it through the paired attributes.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

using DateTime = System.DateTime;

namespace Draritix.Data.Providers.HubSpot.ApiCatalog2024
{
    public class Requirements
    {
        [JsonProperty("marketing")]
        [JsonPropertyName("marketing")]
        public string Marketing { get; set; }

        [JsonProperty("sales")]
        [JsonPropertyName("sales")]
        public string Sales { get; set; }

        [JsonProperty("service")]
        [JsonPropertyName("service")]
        public string Service { get; set; }

        [JsonProperty("cms")]
        [JsonPropertyName("cms")]
        public string Cms { get; set; }
    }

    public class ApiVersion
    {
        /// <summary>
        /// The C# name differs from the wire name "version", so code and JSON refer to this field
        /// differently, and only the attributes tie the two together.
        /// </summary>
        [JsonProperty("version")]
        [JsonPropertyName("version")]
        public string VersionNumber { get; set; }

        /// <summary>
        /// Unlike the 2023 catalog's "openAPI", the wire name here is "openApi". Under
        /// case-sensitive System.Text.Json matching, the two models are not interchangeable.
        /// </summary>
        [JsonProperty("openApi")]
        [JsonPropertyName("openApi")]
        public string OpenAPI { get; set; }

        [JsonProperty("stage")]
        [JsonPropertyName("stage")]
        public string Stage { get; set; }

        [JsonProperty("introduction")]
        [JsonPropertyName("introduction")]
        public string Introduction { get; set; }

        [JsonProperty("documentationBanner")]
        [JsonPropertyName("documentationBanner")]
        public string DocumentationBanner { get; set; }

        [JsonProperty("useCase")]
        [JsonPropertyName("useCase")]
        public string UseCase { get; set; }

        [JsonProperty("requirements")]
        [JsonPropertyName("requirements")]
        public Requirements Requirements { get; set; }
    }

    public class Result
    {
        [JsonProperty("name")]
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonProperty("group")]
        [JsonPropertyName("group")]
        public string Group { get; set; }

        [JsonProperty("versions")]
        [JsonPropertyName("versions")]
        public List<ApiVersion> ApiVersions { get; set; }
    }

    public class Root
    {
        [JsonProperty("results")]
        [JsonPropertyName("results")]
        public List<Result> Results { get; set; }
    }
}
