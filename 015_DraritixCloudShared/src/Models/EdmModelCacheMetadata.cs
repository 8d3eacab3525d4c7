using System;
using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Metadata describing the cached Entity Data Model (EDM): the entities exposed through it,
    /// and how reusable the cached model is, by recording the database and SQL engine version it was built from.
    /// </summary>
    [JsonDocumentation("Metadata of a cached Entity Data Model (EDM), used to detect whether the cached model is still valid for the database and SQL engine version it was built from.", Title = "EDM Model Cache Metadata", AvailableSince = "26.0")]
    public class EdmModelCacheMetadata
    {
        /// <summary>
        /// Metdata Version.
        /// </summary>
        [JsonDocumentation("Metadata file format version.", AvailableSince = "26.0")]
        [JsonPropertyName("Version")]
        public int MetadataVersion { get; set; }

        /// <summary>
        /// Version of the SQL engine.
        /// </summary>
        [JsonDocumentation("SQL engine version.", AvailableSince = "26.0")]
        [JsonPropertyName("SqlVersion")]
        public string SqlVersion { get; set; }

        /// <summary>
        /// Fingerprint of the session definition (startup SQL and data containers) the cached model was built from.
        /// </summary>
        [JsonDocumentation("Fingerprint of the session definition (startup SQL and data containers) the model was built from.", AvailableSince = "26.0")]
        [JsonPropertyName("SessionDefinitionFingerprint")]
        public string SessionDefinitionFingerprint { get; set; }

        /// <summary>
        /// Session ID.
        /// </summary>
        [JsonDocumentation("ID of the session that created the entry.", AvailableSince = "26.0")]
        [JsonPropertyName("SessionIdCreated")]
        public string SessionIdCreated { get; set; }

        /// <summary>
        /// OS user full name.
        /// </summary>
        [JsonDocumentation("OS user name.", AvailableSince = "26.0")]
        [JsonPropertyName("OsUserFullName")]
        public string OsUserFullName { get; set; }

        /// <summary>
        /// Machine full name.
        /// </summary>
        [JsonDocumentation("Machine full name.", AvailableSince = "26.0")]
        [JsonPropertyName("MachineFullName")]
        public string MachineFullName { get; set; }

        /// <summary>
        /// Unique ID of the application user.
        /// </summary>
        [JsonDocumentation("Unique ID of the application user.", AvailableSince = "26.0")]
        [JsonPropertyName("ApplicationUserId")]
        public string ApplicationUserId { get; set; }

        /// <summary>
        /// External IP address of the application user.
        /// </summary>
        [JsonDocumentation("External IP address of the application user.", AvailableSince = "26.0")]
        [JsonPropertyName("ApplicationUserIpAddressExternal")]
        public string ApplicationUserIpAddressExternal { get; set; }

        /// <summary>
        /// External IP port of the application user.
        /// </summary>
        [JsonDocumentation("External IP port of the application user.", AvailableSince = "26.0")]
        [JsonPropertyName("ApplicationUserIpPortExternal")]
        public ushort? ApplicationUserIpPortExternal { get; set; }

        /// <summary>
        /// Xor checksum.
        /// </summary>
        [JsonDocumentation("XOR checksum.", AvailableSince = "26.0")]
        [JsonPropertyName("ByteXorChecksum")]
        public byte ByteXorChecksum { get; set; }

        /// <summary>
        /// Cache key.
        /// </summary>
        [JsonDocumentation("Cache key used to address the model cache.", AvailableSince = "26.0")]
        [JsonPropertyName("CacheKey")]
        public string CacheKey { get; set; }

        /// <summary>
        /// Cache folder.
        /// </summary>
        [JsonDocumentation("Original cache folder.", AvailableSince = "26.0")]
        [JsonPropertyName("CacheFolder")]
        public string CacheFolder { get; set; }

        /// <summary>
        /// Cache file path.
        /// </summary>
        [JsonDocumentation("File path of the EDM cache.", AvailableSince = "26.0")]
        [JsonPropertyName("CacheFilePath")]
        public string CacheFilePath { get; set; }

        /// <summary>
        /// Cache metadata file path.
        /// </summary>
        [JsonDocumentation("File path of the metadata of the EDM cache.", AvailableSince = "26.0")]
        [JsonPropertyName("CacheMetadataFilePath")]
        public string CacheMetadataFilePath { get; set; }

        /// <summary>
        /// Count of entities.
        /// </summary>
        [JsonDocumentation("Number of entities.", AvailableSince = "26.0")]
        [JsonPropertyName("EntityCount")]
        public int EntityCount { get; set; }

        /// <summary>
        /// Database description.
        /// </summary>
        [JsonDocumentation("Description of the database.", AvailableSince = "26.0")]
        [JsonPropertyName("DatabaseDescription")]
        public string DatabaseDescription { get; set; }

        /// <summary>
        /// Database URL segment.
        /// </summary>
        [JsonDocumentation("Bridge Online URL segment of the database.", AvailableSince = "26.0")]
        [JsonPropertyName("DatabaseUrlSegment")]
        public string DatabaseUrlSegment { get; set; }

        /// <summary>
        /// Database name.
        /// </summary>
        [JsonDocumentation("Name of the database.", AvailableSince = "26.0")]
        [JsonPropertyName("DatabaseName")]
        public string DatabaseName { get; set; }

        /// <summary>
        /// Database party name.
        /// </summary>
        [JsonDocumentation("Party name of the database.", AvailableSince = "26.0")]
        [JsonPropertyName("DatabasePartyName")]
        public string DatabasePartyName { get; set; }

        /// <summary>
        /// Database ID.
        /// </summary>
        [JsonDocumentation("ID of the database.", AvailableSince = "26.0")]
        [JsonPropertyName("DatabaseId")]
        public long DatabaseId { get; set; }

        /// <summary>
        /// Database UID.
        /// </summary>
        [JsonDocumentation("UID of the database.", AvailableSince = "26.0")]
        [JsonPropertyName("DatabaseUid")]
        public Guid? DatabaseUid { get; set; }

        /// <summary>
        /// Date cache item was created.
        /// </summary>
        [JsonDocumentation("Date the cache item was created.", AvailableSince = "26.0")]
        [JsonPropertyName("DateCreatedUtc")]
        public DateTime DateCreatedUtc { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Date cache item expires.
        /// </summary>
        [JsonDocumentation("Date the cache item expires.", AvailableSince = "26.0")]
        [JsonPropertyName("DateExpiryUtc")]
        public DateTime DateExpiryUtc { get; set; } = DateTime.MinValue;
    }
}
