using Draritix.Basics;
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// A row of the administration screen Container Images.
    /// </summary>
    [JsonDocumentation("A row of the administration screen Container Images.", Title = "Container Images", AvailableSince = "27.1")]
    public class ContainerImageModel
    {
        /// <summary>
        /// Identifier of the row..
        /// </summary>
        [Data.ObtaRelbaseColumnName("id")]
        [JsonProperty($"{nameof(Id)}")]
        [JsonPropertyName($"{nameof(Id)}")]
        [JsonDocumentation("Identifier of the row..", AvailableSince = "27.1")]
        public long? Id { get; set; }

        /// <summary>
        /// Unique ID.
        /// </summary>
        [Data.ObtaRelbaseColumnName("uid")]
        [JsonProperty($"{nameof(Uid)}")]
        [JsonPropertyName($"{nameof(Uid)}")]
        [JsonDocumentation("Unique ID.", AvailableSince = "27.1")]
        public Guid? Uid { get; set; }

        /// <summary>
        /// Code.
        /// </summary>
        [Data.ObtaRelbaseColumnName("code")]
        [JsonProperty($"{nameof(Code)}")]
        [JsonPropertyName($"{nameof(Code)}")]
        [JsonDocumentation("Code.", AvailableSince = "27.1")]
        public string Code { get; set; }

        /// <summary>
        /// Container Registry.
        /// </summary>
        [Data.ObtaRelbaseColumnName("registry_host")]
        [JsonProperty($"{nameof(RegistryHost)}")]
        [JsonPropertyName($"{nameof(RegistryHost)}")]
        [JsonDocumentation("Container Registry.", AvailableSince = "27.1")]
        public string RegistryHost { get; set; }

        /// <summary>
        /// Repository.
        /// </summary>
        [Data.ObtaRelbaseColumnName("repository_name")]
        [JsonProperty($"{nameof(RepositoryName)}")]
        [JsonPropertyName($"{nameof(RepositoryName)}")]
        [JsonDocumentation("Repository.", AvailableSince = "27.1")]
        public string RepositoryName { get; set; }

        /// <summary>
        /// Tag.
        /// </summary>
        [Data.ObtaRelbaseColumnName("tag")]
        [JsonProperty($"{nameof(Tag)}")]
        [JsonPropertyName($"{nameof(Tag)}")]
        [JsonDocumentation("Tag.", AvailableSince = "27.1")]
        public string Tag { get; set; }

        /// <summary>
        /// Architecture.
        /// </summary>
        [Data.ObtaRelbaseColumnName("architecture")]
        [JsonProperty($"{nameof(Architecture)}")]
        [JsonPropertyName($"{nameof(Architecture)}")]
        [JsonDocumentation("Architecture.", AvailableSince = "27.1")]
        public string Architecture { get; set; }

        /// <summary>
        /// Content Type.
        /// </summary>
        [Data.ObtaRelbaseColumnName("media_type")]
        [JsonProperty($"{nameof(MediaType)}")]
        [JsonPropertyName($"{nameof(MediaType)}")]
        [JsonDocumentation("Content Type.", AvailableSince = "27.1")]
        public string MediaType { get; set; }

        /// <summary>
        /// Digest.
        /// </summary>
        [Data.ObtaRelbaseColumnName("digest")]
        [JsonProperty($"{nameof(Digest)}")]
        [JsonPropertyName($"{nameof(Digest)}")]
        [JsonDocumentation("Digest.", AvailableSince = "27.1")]
        public string Digest { get; set; }

        /// <summary>
        /// Size.
        /// </summary>
        [Data.ObtaRelbaseColumnName("size_bytes")]
        [JsonProperty($"{nameof(SizeBytes)}")]
        [JsonPropertyName($"{nameof(SizeBytes)}")]
        [JsonDocumentation("Size.", AvailableSince = "27.1")]
        public long? SizeBytes { get; set; }

        /// <summary>
        /// Publication.
        /// </summary>
        [Data.ObtaRelbaseColumnName("publication_state")]
        [JsonProperty($"{nameof(PublicationState)}")]
        [JsonPropertyName($"{nameof(PublicationState)}")]
        [JsonDocumentation("Publication.", AvailableSince = "27.1")]
        public string PublicationState { get; set; }

        /// <summary>
        /// Published.
        /// </summary>
        [Data.ObtaRelbaseColumnName("date_published")]
        [JsonProperty($"{nameof(DatePublishedUtc)}")]
        [JsonPropertyName($"{nameof(DatePublishedUtc)}")]
        [JsonDocumentation("Published.", AvailableSince = "27.1")]
        public DateTime? DatePublishedUtc { get; set; }

        /// <summary>
        /// Removed (UTC).
        /// </summary>
        [Data.ObtaRelbaseColumnName("date_removed")]
        [JsonProperty($"{nameof(DateRemovedUtc)}")]
        [JsonPropertyName($"{nameof(DateRemovedUtc)}")]
        [JsonDocumentation("Removed (UTC).", AvailableSince = "27.1")]
        public DateTime? DateRemovedUtc { get; set; }

        /// <summary>
        /// Error Message.
        /// </summary>
        [Data.ObtaRelbaseColumnName("last_exception_message")]
        [JsonProperty($"{nameof(LastExceptionMessage)}")]
        [JsonPropertyName($"{nameof(LastExceptionMessage)}")]
        [JsonDocumentation("Error Message.", AvailableSince = "27.1")]
        public string LastExceptionMessage { get; set; }

        /// <summary>
        /// Full name of the .NET type of this object.
        /// </summary>
        [JsonProperty($"{nameof(MetadataType)}")]
        [JsonPropertyName($"{nameof(MetadataType)}")]
        [JsonDocumentation("Full name of the .NET type of this object.", AvailableSince = "27.1", Example = "Draritix.Cloud.Shared.Models.ContainerImageModel")]
        public string MetadataType { get; } = typeof(ContainerImageModel).FullName;
    }
}
