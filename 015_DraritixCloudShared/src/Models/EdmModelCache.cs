using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Model cache: the cached and serialized model that exposes the data through OData or other data exchange formats.
    /// Used for quick responses and short response times as the model is not always and from scratch reconstructed.
    /// </summary>
    [JsonDocumentation("Cached Entity Data Model (EDM): the entities exposed through OData, each with its properties and its container entity set.", Title = "EDM Model Cache", AvailableSince = "26.0")]
    public class EdmModelCache
    {
        /// <summary>
        /// Current metadata format version understood by this implementation.
        /// </summary>
        public const int CurrentFileVersion = 6;

        /// <summary>
        /// Entities.
        /// </summary>
        [JsonDocumentation("Entities.", AvailableSince = "26.0")]
        [JsonPropertyName("Entities")]
        public List<EdmModelCacheEntity> Entities { get { return _entities; } }

        /// <summary>
        /// The list is created once and exposed only through a getter-only property. Callers add to
        /// it and remove from it in place, but cannot replace it, so Entities is never null.
        /// System.Text.Json fills a getter-only collection property only when the property is
        /// marked to populate or replace; the code shown does neither. Without that, deserializing
        /// a cache can leave Entities empty even when the JSON lists entities.
        /// </summary>
        private readonly List<EdmModelCacheEntity> _entities = new List<EdmModelCacheEntity>();
    }
}
