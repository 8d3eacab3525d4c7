using Microsoft.OData.Edm;
using System.Text.Json.Serialization;
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models
{
	/// <summary>
	/// Single property of an EDM entity type, as cached for OData.
	/// </summary>
	[JsonDocumentation("Single property of an EDM entity type, as cached for OData.", Title="EDM Model Cache Property", AvailableSince="26.0")]
    public class EdmModelCacheProperty
    {
        /// <summary>
        /// Name.
        /// </summary>
        [JsonDocumentation("Name.", AvailableSince="26.0")]
        [JsonPropertyName("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Original name.
        /// </summary>
        [JsonDocumentation("Original name.", AvailableSince="26.0")]
        [JsonPropertyName("OriginalName")]
        public string OriginalName { get; set; }

        /// <summary>
        /// EDM primitive type kind.
        /// </summary>
        [JsonDocumentation("EDM primitive type kind.", AvailableSince="26.0")]
        [JsonPropertyName("Type")]
        public EdmPrimitiveTypeKind Type { get; set; }

        /// <summary>
        /// Whether the property is nullable.
        /// </summary>
        [JsonDocumentation("Whether the property is nullable.", AvailableSince="26.0")]
        [JsonPropertyName("Nullable")]
        public bool Nullable { get; set; }

        /// <summary>
        /// Maximum length.
        /// </summary>
        [JsonDocumentation("Maximum length.", AvailableSince="26.0")]
        [JsonPropertyName("MaxLength")]
        public int? MaxLength { get; set; }

        /// <summary>
        /// Precision.
        /// </summary>
        [JsonDocumentation("Precision.", AvailableSince="26.0")]
        [JsonPropertyName("Precision")]
        public int? Precision { get; set; }

        /// <summary>
        /// Scale.
        /// </summary>
        [JsonDocumentation("Scale.", AvailableSince="26.0")]
        [JsonPropertyName("Scale")]
        public int? Scale { get; set; }

        /// <summary>
        /// Documentation.
        /// </summary>
        [JsonDocumentation("Documentation.", AvailableSince="26.0")]
        [JsonPropertyName("Documentation")]
        public string Documentation { get; set; }
    }
}
