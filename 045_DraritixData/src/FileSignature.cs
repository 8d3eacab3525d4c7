/*
 * Describes one cached file by its MD5 checksum, path, content length and optional creation and
 * modification times, and adds who created the signature, when, under which format version and
 * with what new identifier. The full constructor fills the file facts from its arguments and
 * stamps the bookkeeping values itself. The parameterless constructor runs the same stamping with
 * empty file facts, so that a JSON reader can fill the properties afterwards. Each stored property
 * carries matching name and order attributes for Newtonsoft.Json and System.Text.Json, so both
 * libraries write the same field names in the same sequence. IsFormatVersionDepreciated and
 * ToString are computed from the stored properties and keep no state of their own.
 */
using System;
using System.Text;

using Draritix.Basics;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

using JsonIgnoreAttributeNewtonsoft = Newtonsoft.Json.JsonIgnoreAttribute;

namespace Draritix.Data;

/// <summary>
/// Unique file signature based on checksum and file name.
/// </summary>
[JsonDocumentation("Identity of a cached file: its checksum, path and content length, the moments it was created and last modified, and who and when this signature was written.", Title = "File Signature", AvailableSince = "22.0")]
public class FileSignature
{
    /// <summary>
    /// Format identifier.
    /// </summary>
    public const int FILE_SIGNATURE_FORMAT_VERSION = 1;

    /// <summary>
    /// Empty constructor for serialization/deserialization.
    /// </summary>
    public FileSignature() : this(null, null, 0, null, null)
    {
    }

    /// <summary>
    /// Metadata type for unambiguous deserialization.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Data.FileSignature, which tells a reader what shape the JSON has.", Example = "Draritix.Data.FileSignature", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(FileSignature).FullName;

    /// <summary>
    /// No argument is checked: a null checksum or path, a zero or negative length, or missing dates
    /// are stored as they are.
    /// </summary>
    public FileSignature(
        string md5Checksum,
        string fileNamePath,
        int contentLength,
        DateTime? creationDateTimeUtc,
        DateTime? lastModifiedDateTimeUtc
    )
    {
        // The first five assignments copy the caller's file facts unchanged, and the dates keep
        // whatever DateTimeKind the caller passed.
        Md5Checksum = md5Checksum;
        FileNamePath = fileNamePath;
        ContentLength = contentLength;
        CreationDateTimeUtc = creationDateTimeUtc;
        LastModifiedDateTimeUtc = lastModifiedDateTimeUtc;
        // This is the moment the signature object was built, not any time taken from the file
        // itself.
        DateCreatedUtc = DateTime.UtcNow;

        // The log-on name is read when the object is constructed, so it records the user running
        // the process at that point.
        UserLogonCodeWithDomain = DeviceInfoUtility.UserLogonCodeWithDomain;

        // Every new signature is stamped with the current format version. A deserialized one can
        // hold an older value, which IsFormatVersionDepreciated then reports.
        FormatVersion = FILE_SIGNATURE_FORMAT_VERSION;

        // Each construction draws a fresh Guid, so two signatures built from identical file facts
        // still differ in ObjectId and in ToString.
        ObjectId = Guid.NewGuid();
    }

    /// <summary>
    /// Unique identifier.
    /// </summary>
    [JsonDocumentation("Unique identifier of this signature.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "22.0")]
    [JsonProperty("ObjectId", Order = 90)]
    [System.Text.Json.Serialization.JsonPropertyName("ObjectId")]
    [System.Text.Json.Serialization.JsonPropertyOrder(90)]
    public Guid ObjectId { get; set; }

    /// <summary>
    /// UTC creation date of this instance.
    /// </summary>
    [JsonDocumentation("Moment this signature was written, in UTC.", AvailableSince = "22.0")]
    [JsonProperty("CreatedUtc", Order = 70)]
    [System.Text.Json.Serialization.JsonPropertyName("CreatedUtc")]
    [System.Text.Json.Serialization.JsonPropertyOrder(70)]
    public DateTime DateCreatedUtc { get; set; }

    /// <summary>
    /// Login of user under which program executes.
    /// </summary>
    [JsonDocumentation("Log-on name, with domain, of the user this signature was written under.", AvailableSince = "22.0")]
    [JsonProperty("UserLogonCodeWithDomain", Order = 80)]
    [System.Text.Json.Serialization.JsonPropertyName("UserLogonCodeWithDomain")]
    [System.Text.Json.Serialization.JsonPropertyOrder(80)]
    public string UserLogonCodeWithDomain { get; set; }

    /// <summary>
    /// Format version of this signature.
    /// </summary>
    [JsonDocumentation("Version of the storage format this signature was written in; a signature older than the current format is deprecated (see 'IsFormatVersionDepreciated').", Example = "1", AvailableSince = "22.0")]
    [JsonProperty("FormatVersion", Order = 10)]
    [System.Text.Json.Serialization.JsonPropertyName("FormatVersion")]
    [System.Text.Json.Serialization.JsonPropertyOrder(10)]
    public int FormatVersion { get; set; }

    /// <summary>
    /// MD5 checksum of the file content.
    /// </summary>
    [JsonDocumentation("MD5 checksum of the file's content.", AvailableSince = "22.0")]
    [JsonProperty("Md5Checksum", Order = 20)]
    [System.Text.Json.Serialization.JsonPropertyName("Md5Checksum")]
    [System.Text.Json.Serialization.JsonPropertyOrder(20)]
    public string Md5Checksum { get; set; }

    /// <summary>
    /// Name or path of the file.
    /// </summary>
    [JsonDocumentation("Name or path of the file this signature identifies.", AvailableSince = "22.0")]
    [JsonProperty("FileNamePath", Order = 30)]
    [System.Text.Json.Serialization.JsonPropertyName("FileNamePath")]
    [System.Text.Json.Serialization.JsonPropertyOrder(30)]
    public string FileNamePath { get; set; }

    /// <summary>
    /// Length of file content.
    /// </summary>
    [JsonDocumentation("Length of the file's content, in bytes.", Example = "1024", AvailableSince = "22.0")]
    [JsonProperty("ContentLength", Order = 40)]
    [System.Text.Json.Serialization.JsonPropertyName("ContentLength")]
    [System.Text.Json.Serialization.JsonPropertyOrder(40)]
    public int ContentLength { get; set; }

    /// <summary>
    /// Creation date and time of cached file, UTC.
    /// </summary>
    [JsonDocumentation("Moment the file was created, in UTC. Absent when unknown.", AvailableSince = "22.0")]
    [JsonProperty("CreationDateTimeUtc", Order = 50)]
    [System.Text.Json.Serialization.JsonPropertyName("CreationDateTimeUtc")]
    [System.Text.Json.Serialization.JsonPropertyOrder(50)]
    public DateTime? CreationDateTimeUtc { get; set; }

    /// <summary>
    /// Last modified date and time of cached file, UTC.
    /// </summary>
    [JsonDocumentation("Moment the file was last modified, in UTC. Absent when unknown.", AvailableSince = "22.0")]
    [JsonProperty("LastModifiedDateTimeUtc", Order = 60)]
    [System.Text.Json.Serialization.JsonPropertyName("LastModifiedDateTimeUtc")]
    [System.Text.Json.Serialization.JsonPropertyOrder(60)]
    public DateTime? LastModifiedDateTimeUtc { get; set; }

    /// <summary>
    /// Whether the format version is older than the current format version.
    /// </summary>
    [JsonDocumentation("Whether 'FormatVersion' is older than the storage format this build writes. Excluded from JSON: derived from 'FormatVersion'.", AvailableSince = "22.0")]
    [JsonIgnoreAttributeNewtonsoft]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsFormatVersionDepreciated
    {
        get
        {
            // For example, a stored version 0 gives true and the current version 1 gives false. A
            // version above the current one also gives false.
            return FormatVersion < FILE_SIGNATURE_FORMAT_VERSION;
        }
    }

    /// <summary>
    /// Prints the unique signature.
    /// </summary>
    public override string ToString()
    {
        // The capacity of 512 characters only sizes the first buffer; the builder grows if the
        // path is longer.
        StringBuilder uniqueRepresentationBuilder = new StringBuilder(512);

        // The fixed tags separate the fields in a set order: checksum, version, ObjectId, then
        // path. For example, checksum "abc" at version 1 with no dates gives "MD5-abc-v-1-object-"
        // followed by the Guid, "-path-" and the path.
        uniqueRepresentationBuilder.Append("MD5-");
        uniqueRepresentationBuilder.Append(Md5Checksum);
        uniqueRepresentationBuilder.Append("-v-");
        uniqueRepresentationBuilder.Append(FormatVersion);
        uniqueRepresentationBuilder.Append("-object-");
        uniqueRepresentationBuilder.Append(ObjectId);
        uniqueRepresentationBuilder.Append("-path-");
        uniqueRepresentationBuilder.Append(FileNamePath);

        // The created and modified sections are added only when their values are present, so a
        // signature without dates ends right after the path.
        if (CreationDateTimeUtc != null)
        {
            uniqueRepresentationBuilder.Append("-created-");
            // The pattern writes day, month and four-digit year separated by hyphens, then a space
            // and a 24-hour time to the second. Fractions of a second are dropped.
            uniqueRepresentationBuilder.Append(((DateTime)CreationDateTimeUtc).ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss"));
        }

        // This follows the same rule as the created section: it is left out entirely when no
        // modification time is known.
        if (LastModifiedDateTimeUtc != null)
        {
            uniqueRepresentationBuilder.Append("-modified-");
            uniqueRepresentationBuilder.Append(((DateTime)LastModifiedDateTimeUtc).ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss"));
        }

        // Because ObjectId is part of the text, the result differs between two signature objects
        // even when every file fact matches.
        return uniqueRepresentationBuilder.ToString();
    }
}
