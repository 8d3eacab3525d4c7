using System.Collections.Generic;
using System.Text.Json.Serialization;
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models
{
	/// <summary>
	/// EDM entity type (name and properties) combined with its container entity set (entity set name, path and originating table).
	/// </summary>
	[JsonDocumentation("EDM entity type (name and properties) combined with its container entity set (entity set name, path and originating table).", Title="EDM Model Cache Entity", AvailableSince="26.0")]
    public class EdmModelCacheEntity
    {
        /// <summary>
        /// Name of the EDM entity type.
        /// </summary>
        [JsonDocumentation("Name of the EDM entity type.", AvailableSince="26.0")]
        [JsonPropertyName("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Entity set name.
        /// </summary>
        [JsonDocumentation("Entity set name.", AvailableSince="26.0")]
        [JsonPropertyName("EntitySetName")]
        public string EntitySetName { get; set; }

        /// <summary>
        /// Entity set path.
        /// </summary>
        [JsonDocumentation("Entity set path.", AvailableSince="26.0")]
        [JsonPropertyName("EntitySetPath")]
        public string EntitySetPath { get; set; }

        /// <summary>
        /// Table full qualified name (which is the same as the EDM entity set name before replacing).
        /// </summary>
        [JsonDocumentation("Table full qualified name (which is the same as the EDM entity set name before replacing).", AvailableSince="26.0")]
        [JsonPropertyName("TableFullQualifiedName")]
        public string TableFullQualifiedName { get; set; }

        /// <summary>
        /// Documentation.
        /// </summary>
        [JsonDocumentation("Documentation.", AvailableSince="26.0")]
        [JsonPropertyName("Documentation")]
        public string Documentation { get; set; }

        /// <summary>
        /// Properties.
        /// </summary>
        [JsonDocumentation("Properties.", AvailableSince="26.0")]
        [JsonPropertyName("Fields")]
        public List<EdmModelCacheProperty> Properties
        {
            // The list is read-only as a reference, so callers and deserializers fill it in place;
            // it is never null, and an entity with no fields yields an empty list.
            get { return m_Properties; }
        }

        /// <summary>
        /// Created once per instance, so every reader of Properties sees the same list and
        /// additions made through one reference show up through all others.
        /// </summary>
        private readonly List<EdmModelCacheProperty> m_Properties = new List<EdmModelCacheProperty>();
 }
}
