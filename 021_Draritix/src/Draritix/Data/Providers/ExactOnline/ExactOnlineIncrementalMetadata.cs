using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Serialization;


using Newtonsoft.Json;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
  /// <summary>
  /// Every member carries the same name and order for both Newtonsoft.Json and System.Text.Json, so
  /// either serializer writes the same layout. Renaming a JSON name stops existing files from
  /// filling that member. Output order follows the Order values, not the declaration order.
  /// </summary>
  internal class ExactOnlineIncrementalMetadata
  {
    /// <summary>
    /// Version of <see cref="ExactOnlineIncrementalMetadata"/> and corresponding structures.
    /// </summary>
    [JsonProperty("Version", Order = 10)]
    [JsonPropertyName("Version")]
    [JsonPropertyOrder(10)]
    public int? Version { get; set; }

    /// <summary>
    /// Not nullable, so a file without this key reads as 0.
    /// </summary>
    [JsonProperty("AlgorithmVersion", Order = 20)]
    [JsonPropertyName("AlgorithmVersion")]
    [JsonPropertyOrder(20)]
    public int AlgorithmVersion { get; set; }
    
    /// <summary>
    /// Uid v7 to uniquely identify this load operation also as logged in the Event Log.
    /// </summary>
    [JsonProperty("Uid", Order = 30)]
    [JsonPropertyName("Uid")]
    [JsonPropertyOrder(30)]
    public Guid Uid { get; set; } = Uuid7Utility.CreateNew();
    
    static readonly string GenerationSeparator = "-g";
    
    static readonly string ChunkSeparator = "-chunk-";
    
    static readonly string FileExtension = ".cache";

    /// <summary>
    /// Must stay equal to the characters kept in NewChunkGeneration. Files written with another
    /// length are no longer recognised as generated chunks.
    /// </summary>
    static readonly int GenerationLength = 12;

    /// <summary>
    /// Two hex characters per hash byte, so 16 stands for 8 bytes.
    /// </summary>
    static readonly int LogOnCodePathPartLength = 16;

    /// <summary>
    /// Timestamp of the last time stamp in the Exact environment (EFS0,EFS1) from the latest load operation.
    /// 
    /// Timestamp are retrieved from entities containing a timestamp field. They are retrieved in chunks, with a TOP-count and a filter setting on &gt; the maximum timestamp of the latest chunk. Timestamps are login-specific.
    /// </summary>
    [JsonProperty("TimestampEnvironment", Order = 40)]
    [JsonPropertyName("TimestampEnvironment")]
    [JsonPropertyOrder(40)]
    public string TimestampEnvironment { get; set; }
    
    /// <summary>
    /// Maximum timestamp in Exact environment seen in latest load operation.
    /// </summary>
    [JsonProperty("MaxSeenTimestampCurrent", Order = 50)]
    [JsonPropertyName("MaxSeenTimestampCurrent")]
    [JsonPropertyOrder(50)]
    public long? MaxSeenTimestampCurrentLong { get; set; }

    /// <summary>
    /// Maximum timestamp in Exact environment seen in latest load operation, converted to UTC based on environment timezone.
    /// </summary>
    [JsonProperty("MaxSeenTimestampCurrentDateTime", Order = 60)]
    [JsonPropertyName("MaxSeenTimestampCurrentDateTime")]
    [JsonPropertyOrder(60)]
    public DateTime? MaxSeenTimestampCurrentDateTime { get; set; }

    /// <summary>
    /// Maximum timestamp in Exact environment seen in previous load operation.
    /// </summary>
    [JsonProperty("MaxSeenTimestampPrevious", Order = 70)]
    [JsonPropertyName("MaxSeenTimestampPrevious")]
    [JsonPropertyOrder(70)]
    public long? MaxSeenTimestampPreviousLong { get; set; }

    /// <summary>
    /// Maximum timestamp in Exact environment seen in previous load operation. converted to UTC based on environment timezone.
    /// </summary>
    [JsonProperty("MaxSeenTimestampPreviousDateTime", Order = 80)]
    [JsonPropertyName("MaxSeenTimestampPreviousDateTime")]
    [JsonPropertyOrder(80)]
    public DateTime? MaxSeenTimestampPreviousDateTime { get; set; }

    /// <summary>
    /// Number of deleted rows in cumulative frame since start requested history.
    /// 
    /// Note: Exact has no divisions for deletion. So there's no way to return only rows deleted here.
    /// </summary>
    [JsonProperty("DeletedRowsFoundCountTotal", Order = 90)]
    [JsonPropertyName("DeletedRowsFoundCountTotal")]
    [JsonPropertyOrder(90)]
    public long? DeletedRowsFoundCountTotal { get; set; }

    /// <summary>
    /// Rows changed, not rows in end position. Setting it as number of changes will get confused with getting a final set after an earlier call that had deleted and modified rows beyond the original modification request.
    /// </summary>
    [JsonProperty("DeletedRowsFoundCountLast", Order = 100)]
    [JsonPropertyName("DeletedRowsFoundCountLast")]
    [JsonPropertyOrder(100)]
    public long? DeletedRowsFoundCountLast { get; set; }

    /// <summary>
    /// Rows in end position after reconstructing deletions and modifications since start of load, not the number of modification. Setting it as number of changes will get confused with getting a final set after an earlier call that had only deletions.
    /// </summary>
    [JsonProperty("RowCount", Order = 110)]
    [JsonPropertyName("RowCount")]
    [JsonPropertyOrder(110)]
    public long? RowCount { get; set; }

    /// <summary>
    /// Number of rows in same position after load, excluding new ones since load.
    /// </summary>
    [JsonProperty("RowCountPrevious", Order = 120)]
    [JsonPropertyName("RowCountPrevious")]
    [JsonPropertyOrder(120)]
    public long? RowCountPrevious { get; set; }

    /// <summary>
    /// Timestamp of creation of the file.
    /// </summary>
    [JsonProperty("CreatedUtc", Order = 130)]
    [JsonPropertyName("CreatedUtc")]
    [JsonPropertyOrder(130)]
    public DateTime CreatedUtc { get; set; }

    /// <summary>
    /// Timestamp of creation or last update of the file.
    /// </summary>
    [JsonProperty("LastModifiedUtc", Order = 140)]
    [JsonPropertyName("LastModifiedUtc")]
    [JsonPropertyOrder(140)]
    public DateTime LastModifiedUtc 
    { 
      get
      {
        // Falls back to CreatedUtc until a value is set, so the serialized value is never empty.
        return lastModifiedUtc ?? CreatedUtc;
      }
      set
      {
        lastModifiedUtc = value;
      }
    }
    private DateTime? lastModifiedUtc;
    
    [JsonProperty("DownloadDurationDeletedRowsLast", Order = 150)]
    [JsonPropertyName("DownloadDurationDeletedRowsLast")]
    [JsonPropertyOrder(150)]
    public TimeSpan? DownloadDurationDeletedRowsLast { get; set; }

    [JsonProperty("DownloadDurationDeletedRowsTotal", Order = 160)]
    [JsonPropertyName("DownloadDurationDeletedRowsTotal")]
    [JsonPropertyOrder(160)]
    public TimeSpan? DownloadDurationDeletedRowsTotal { get; set; }

    [JsonProperty("DownloadDurationModifiedRowsLast", Order = 170)]
    [JsonPropertyName("DownloadDurationModifiedRowsLast")]
    [JsonPropertyOrder(170)]
    public TimeSpan? DownloadDurationModifiedRowsLast { get; set; }

    [JsonProperty("DownloadDurationModifiedRowsTotal", Order = 180)]
    [JsonPropertyName("DownloadDurationModifiedRowsTotal")]
    [JsonPropertyOrder(180)]
    public TimeSpan? DownloadDurationModifiedRowsTotal { get; set; }

    [JsonProperty("DownloadDurationPreviousRowsLast", Order = 190)]
    [JsonPropertyName("DownloadDurationPreviousRowsLast")]
    [JsonPropertyOrder(190)]
    public TimeSpan? DownloadDurationPreviousRowsLast { get; set; }

    [JsonProperty("DownloadDurationPreviousRowsTotal", Order = 200)]
    [JsonPropertyName("DownloadDurationPreviousRowsTotal")]
    [JsonPropertyOrder(200)]
    public TimeSpan? DownloadDurationPreviousRowsTotal { get; set; }

    /// <summary>
    /// Table name that was requested to be loaded at start of data frame generation.
    /// </summary>
    [JsonProperty("TableNameRequested", Order = 210)]
    [JsonPropertyName("TableNameRequested")]
    [JsonPropertyOrder(210)]
    public string TableNameRequested { get; set; }

    /// <summary>
    /// Service URL that was requested to be loaded at start of data frame generation.
    /// </summary>
    [JsonProperty("ServiceUrlRequested", Order = 220)]
    [JsonPropertyName("ServiceUrlRequested")]
    [JsonPropertyOrder(220)]
    public string ServiceUrlRequested { get; set; }

    /// <summary>
    /// The DIVISION requested.
    ///
    /// Note: Set to 0 if not relevant.
    /// </summary>
    [JsonProperty("PartitionCode", Order = 230)]
    [JsonPropertyName("PartitionCode")]
    [JsonPropertyOrder(230)]
    public string PartitionCode { get; set; }

    /// <summary>
    /// The partition activated which is the One Brand (Exact) or Administration (AFAS) name. Users set partition access and can activate only one as current as of today.
    ///
    /// https://support.exactonline.com/community/s/knowledge-base#Exact%20Online%20Best%20Practices-Administraties%20en%20Licenties-Een%20administratie%20toevoegen
    /// https://support.exactonline.com/community/s/knowledge-base#Exact-Securitygroepen%20%26%20Organisatieautorisaties-Administraties%20koppelen%20aan%20gebruikers
    /// https://support.afas.nl/v-igqpm0PHcSFm_i9Hp5IVQ/help/nl-NL/Open_Support/Administraties-instellen_23623.htm
    /// </summary>
    [JsonProperty("PartitionName", Order = 370)]
    [JsonPropertyName("PartitionName")]
    [JsonPropertyOrder(370)]
    public string PartitionName { get; set; }

    /// <summary>
    /// Timestamp of creation of the active partition.
    /// </summary>
    [JsonProperty("PartitionCreatedUtc", Order = 360)]
    [JsonPropertyName("PartitionCreatedUtc")]
    [JsonPropertyOrder(360)]
    public DateTime? PartitionCreatedUtc { get; set; }

    /// <summary>
    /// Full name of the partition, which includes the name of the owner company for subscriptions.
    /// </summary>
    [JsonProperty("PartitionCompanyName", Order = 240)]
    [JsonPropertyName("PartitionCompanyName")]
    [JsonPropertyOrder(240)]
    public string PartitionCompanyName { get; set; }

    [JsonProperty("PartitionCompanyAddressLine1", Order = 250)]
    [JsonPropertyName("PartitionCompanyAddressLine1")]
    [JsonPropertyOrder(250)]
    public string PartitionCompanyAddressLine1 { get; set; }

    [JsonProperty("PartitionCompanyAddressLine2", Order = 260)]
    [JsonPropertyName("PartitionCompanyAddressLine2")]
    [JsonPropertyOrder(260)]
    public string PartitionCompanyAddressLine2 { get; set; }

    [JsonProperty("PartitionCompanyAddressLine3", Order = 270)]
    [JsonPropertyName("PartitionCompanyAddressLine3")]
    [JsonPropertyOrder(270)]
    public string PartitionCompanyAddressLine3 { get; set; }

    [JsonProperty("PartitionCompanyCoCNumber", Order = 280)]
    [JsonPropertyName("PartitionCompanyCoCNumber")]
    [JsonPropertyOrder(280)]
    public string PartitionCompanyCoCNumber { get; set; }

    [JsonProperty("PartitionCompanyVatNumber", Order = 290)]
    [JsonPropertyName("PartitionCompanyVatNumber")]
    [JsonPropertyOrder(290)]
    public string PartitionCompanyVatNumber { get; set; }

    [JsonProperty("PartitionCompanyWebSite", Order = 300)]
    [JsonPropertyName("PartitionCompanyWebSite")]
    [JsonPropertyOrder(300)]
    public string PartitionCompanyWebSite { get; set; }

    [JsonProperty("PartitionCompanyPostalCode", Order = 310)]
    [JsonPropertyName("PartitionCompanyPostalCode")]
    [JsonPropertyOrder(310)]
    public string PartitionCompanyPostalCode { get; set; }

    [JsonProperty("PartitionCompanyPhone", Order = 320)]
    [JsonPropertyName("PartitionCompanyPhone")]
    [JsonPropertyOrder(320)]
    public string PartitionCompanyPhone { get; set; }

    /// <summary>
    /// Company country for subscriptions.
    /// </summary>
    [JsonProperty("PartitionCompanyCountry", Order = 330)]
    [JsonPropertyName("PartitionCompanyCountry")]
    [JsonPropertyOrder(330)]
    public string PartitionCompanyCountry { get; set; }
    
    /// <summary>
    /// City of the subscription company address.
    /// </summary>
    [JsonProperty("PartitionCompanyCity", Order = 340)]
    [JsonPropertyName("PartitionCompanyCity")]
    [JsonPropertyOrder(340)]
    public string PartitionCompanyCity { get; set; }
    
    /// <summary>
    /// Email address of the subscription company administrator.
    /// </summary>
    [JsonProperty("PartitionCompanyEmailAddress", Order = 350)]
    [JsonPropertyName("PartitionCompanyEmailAddress")]
    [JsonPropertyOrder(350)]
    public string PartitionCompanyEmailAddress { get; set; }
    
    /// <summary>
    /// Name of the company at which the partition (administration) has been defined.
    /// </summary>
    [JsonProperty("PartitionOwnerCompanyName", Order = 380)]
    [JsonPropertyName("PartitionOwnerCompanyName")]
    [JsonPropertyOrder(380)]
    public string PartitionOwnerCompanyName { get; set; }

    [JsonProperty("PartitionOwnerCompanyAddressLine1", Order = 390)]
    [JsonPropertyName("PartitionOwnerCompanyAddressLine1")]
    [JsonPropertyOrder(390)]
    public string PartitionOwnerCompanyAddressLine1 { get; set; }

    [JsonProperty("PartitionOwnerCompanyAddressLine2", Order = 400)]
    [JsonPropertyName("PartitionOwnerCompanyAddressLine2")]
    [JsonPropertyOrder(400)]
    public string PartitionOwnerCompanyAddressLine2 { get; set; }

    [JsonProperty("PartitionOwnerCompanyAddressLine3", Order = 410)]
    [JsonPropertyName("PartitionOwnerCompanyAddressLine3")]
    [JsonPropertyOrder(410)]
    public string PartitionOwnerCompanyAddressLine3 { get; set; }

    /// <summary>
    /// City at which the partition (administration) has been defined.
    /// </summary>
    [JsonProperty("PartitionOwnerCompanyCity", Order = 420)]
    [JsonPropertyName("PartitionOwnerCompanyCity")]
    [JsonPropertyOrder(420)]
    public string PartitionOwnerCompanyCity { get; set; }

    /// <summary>
    /// KvK number at which the partition (administration) has been defined.
    /// </summary>
    [JsonProperty("PartitionOwnerCompanyCocNumber", Order = 430)]
    [JsonPropertyName("PartitionOwnerCompanyCocNumber")]
    [JsonPropertyOrder(430)]
    public string PartitionOwnerCompanyCocNumber { get; set; }

    [JsonProperty("PartitionOwnerCompanyCode", Order = 440)]
    [JsonPropertyName("PartitionOwnerCompanyCode")]
    [JsonPropertyOrder(440)]
    public string PartitionOwnerCompanyCode { get; set; }

    /// <summary>
    /// Country at which the partition (administration) has been defined.
    /// </summary>
    [JsonProperty("PartitionOwnerCompanyCountry", Order = 450)]
    [JsonPropertyName("PartitionOwnerCompanyCountry")]
    [JsonPropertyOrder(450)]
    public string PartitionOwnerCompanyCountry { get; set; }

    /// <summary>
    /// VAT number at which the partition (administration) has been defined.
    /// </summary>
    [JsonProperty("PartitionOwnerCompanyVatNumber", Order = 460)]
    [JsonPropertyName("PartitionOwnerCompanyVatNumber")]
    [JsonPropertyOrder(460)]
    public string PartitionOwnerCompanyVatNumber { get; set; }

    [JsonProperty("PartitionOwnerCompanyCompanyWebSite", Order = 470)]
    [JsonPropertyName("PartitionOwnerCompanyCompanyWebSite")]
    [JsonPropertyOrder(470)]
    public string PartitionOwnerCompanyCompanyWebSite { get; set; }

    [JsonProperty("PartitionOwnerCompanyPostalCode", Order = 480)]
    [JsonPropertyName("PartitionOwnerCompanyPostalCode")]
    [JsonPropertyOrder(480)]
    public string PartitionOwnerCompanyPostalCode { get; set; }

    [JsonProperty("BillingId", Order = 490)]
    [JsonPropertyName("BillingId")]
    [JsonPropertyOrder(490)]
    public string BillingId { get; set; }

    [JsonProperty("BillingPoolIdentityId", Order = 500)]
    [JsonPropertyName("BillingPoolIdentityId")]
    [JsonPropertyOrder(500)]
    public string BillingPoolIdentityId { get; set; }

    [JsonProperty("GuiAction", Order = 510)]
    [JsonPropertyName("GuiAction")]
    [JsonPropertyOrder(510)]
    public string GuiAction { get; set; }

    [JsonProperty("GuiExternalIpV6Address", Order = 520)]
    [JsonPropertyName("GuiExternalIpV6Address")]
    [JsonPropertyOrder(520)]
    public string GuiExternalIpV6Address { get; set; }

    /// <summary>
    /// The nullable ushort limits a port to 0–65535 and allows it to be absent.
    /// </summary>
    [JsonProperty("GuiExternalIpV6Port", Order = 530)]
    [JsonPropertyName("GuiExternalIpV6Port")]
    [JsonPropertyOrder(530)]
    public ushort? GuiExternalIpV6Port { get; set; }

    [JsonProperty("GuiModuleName", Order = 540)]
    [JsonPropertyName("GuiModuleName")]
    [JsonPropertyOrder(540)]
    public string GuiModuleName { get; set; }

    [JsonProperty("GuiModuleVersion", Order = 550)]
    [JsonPropertyName("GuiModuleVersion")]
    [JsonPropertyOrder(550)]
    public string GuiModuleVersion { get; set; }

    [JsonProperty("RequestId", Order = 560)]
    [JsonPropertyName("RequestId")]
    [JsonPropertyOrder(560)]
    public string RequestId { get; set; }

    [JsonProperty("SessionId", Order = 570)]
    [JsonPropertyName("SessionId")]
    [JsonPropertyOrder(570)]
    public string SessionId { get; set; }

    /// <summary>
    /// Its JSON name starts in lower case, unlike the others. Files already written use exactly
    /// this key.
    /// </summary>
    [JsonProperty("metadataHttpCacheId", Order = 600)]
    [JsonPropertyName("metadataHttpCacheId")]
    [JsonPropertyOrder(600)]
    public string MetadataHttpCacheId { get; set; }

    /// <summary>
    /// Stored apart from DataFiles. GetChunkNames treats any mismatch with DataFiles.Count as an
    /// unusable chunk list.
    /// </summary>
    [JsonProperty("NumberOfDataFiles", Order = 580)]
    [JsonPropertyName("NumberOfDataFiles")]
    [JsonPropertyOrder(580)]
    public int? NumberOfDataFiles { get; set; }

    [JsonProperty("NumberOfStatistics", Order = 590)]
    [JsonPropertyName("NumberOfStatistics")]
    [JsonPropertyOrder(590)]
    public int? NumberOfStatistics
    {
      get
      {
        // This is derived from Statistics and has no setter, so a stored value is not read back. A
        // null list gives 0, not null.
        return Statistics?.Count ?? 0;
      }
    }

    [JsonProperty("NumberOfEventLogEntries", Order = 610)]
    [JsonPropertyName("NumberOfEventLogEntries")]
    [JsonPropertyOrder(610)]
    public int? NumberOfEventLogEntries
    {
      get
      {
        // This is derived from EventLogEntries the same way, giving 0 for a null list.
        return EventLogEntries?.Count ?? 0;
      }
    }

    [JsonProperty("EventLogEntries", Order = 630)]
    [JsonPropertyName("EventLogEntries")]
    [JsonPropertyOrder(630)]
    public List<EventLogEntry> EventLogEntries = new List<EventLogEntry>();

    [JsonProperty("DataFiles", Order = 620)]
    [JsonPropertyName("DataFiles")]
    [JsonPropertyOrder(620)]
    public List<ExactOnlineIncrementalDataFile> DataFiles { get; set; }

    [JsonProperty("Statistics", Order = 640)]
    [JsonPropertyName("Statistics")]
    [JsonPropertyOrder(640)]
    public List<ExactOnlineIncrementalStatistic> Statistics = new List<ExactOnlineIncrementalStatistic>();

    /// <summary>
    /// This is get-only and always the full name of this type, so a reader of the file can tell
    /// which metadata shape it holds.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(ExactOnlineIncrementalMetadata).FullName;


    /// <summary>
    /// Maps a login code to a fixed-length folder name. The code is lower-cased with the invariant
    /// culture first, so codes differing only in case share a folder, and null is hashed as the
    /// empty string instead of throwing. The result is the first 8 bytes of the SHA-256 hash as 16
    /// lowercase hex characters.
    /// </summary>
    public static string GetLogOnCodePathPart(string logOnCode)
    {
      var logOnCodeBytes = Encoding.UTF8.GetBytes((logOnCode ?? string.Empty).ToLowerInvariant());

      byte[] hashBytes;
      using (var sha256 = SHA256.Create())
      {
        hashBytes = sha256.ComputeHash(logOnCodeBytes);
      }

      var hexBuilder = new StringBuilder(LogOnCodePathPartLength);
      // The byte count 8 here alone sets the output length. LogOnCodePathPartLength only sizes the
      // builder, so changing that constant does not change the result.
      for (int i = 0; i < 8; i++)
      {
        hexBuilder.Append(hashBytes[i].ToString("x2", CultureInfo.InvariantCulture));
      }

      return hexBuilder.ToString();

    }

    /// <summary>
    /// Legacy chunk names are suffixed only with the chunk sequence number.
    /// </summary>
    public static string GetLegacyChunkNameMask(string imageName)
    {
      // Example: "Accounts" gives "Accounts-chunk-{0}". There is no generation part, so
      // IsObsoleteChunkFile matches it through the "-chunk-" prefix.
      return imageName + ChunkSeparator + "{0}";
    }

    /// <summary>
    /// Chunk names are suffixed with a unique generation of twelve characters, followed by the chunk sequence number.
    /// </summary>
    public static string GetChunkNameMask(string imageName, string generation)
    {

      // The "{0}" is a format placeholder for the chunk sequence number. Example: ("Accounts",
      // "0123456789ab") gives "Accounts-g0123456789ab-chunk-{0}".
      return imageName + GenerationSeparator + generation + ChunkSeparator + "{0}";
    }

    /// <summary>
    /// The "N" format gives 32 hex digits without hyphens. Only the first GenerationLength (12) are
    /// kept, which IsObsoleteChunkFile relies on to find "-chunk-".
    /// </summary>
    public static string NewChunkGeneration()
    {
      return Guid.NewGuid().ToString("N").Substring(0, GenerationLength);
    }

    /// <summary>
    /// Returns chunk names without ".cache", or null when the list cannot be trusted. That is the
    /// case when DataFiles is null or empty, or its count differs from NumberOfDataFiles (a null
    /// NumberOfDataFiles always differs). It is also the case when any entry fails the checks
    /// below. No partial list is ever returned.
    /// </summary>
    public List<string> GetChunkNames()
    {
      var dataFiles = this.DataFiles;
      if (dataFiles == null 
          || dataFiles.Count == 0
          || dataFiles.Count != this.NumberOfDataFiles
        )
      {
        return null;
      }

      var result = new List<string>(dataFiles.Count);
      foreach (var dataFile in dataFiles)
      {
        var fileName = dataFile.FileName;
        // Rejects empty names, names without the ordinal ".cache" suffix, and a bare ".cache", so
        // no returned name is empty.
        if (
          string.IsNullOrEmpty(fileName)
          || !fileName.EndsWith(FileExtension, StringComparison.Ordinal)
          || fileName.Length == FileExtension.Length
        )
        {
          return null;
        }

        // Example: "Accounts-g0123456789ab-chunk-0.cache" becomes
        // "Accounts-g0123456789ab-chunk-0".
        result.Add(fileName.Substring(0, fileName.Length - FileExtension.Length));
      }

      return result;
    }

    /// <summary>
    /// Tells whether a file in the cache folder is a chunk of this image that is no longer listed.
    /// It returns false for anything not shaped like a chunk file, so other files are never picked
    /// out.
    /// </summary>
    public static bool IsObsoleteChunkFile(string fileName, string imageName, ICollection<string> currentFileNames)
    {
      // This guard keeps the Substring length below from going negative. A name equal to imageName
      // plus ".cache" passes with an empty chunk part and then matches neither pattern.
      if (
        fileName.Length < imageName.Length + FileExtension.Length
        || !fileName.StartsWith(imageName, StringComparison.Ordinal)
        || !fileName.EndsWith(FileExtension, StringComparison.Ordinal)
      )
      {
        return false;
      }

      var chunkNamePart = fileName.Substring(
        imageName.Length,
        fileName.Length - imageName.Length - FileExtension.Length
      );

      var legacyChunk = chunkNamePart.StartsWith(ChunkSeparator, StringComparison.Ordinal);
      // A generated chunk needs "-chunk-" to start right after "-g" and twelve generation
      // characters, at index 2 + 12 = 14. Example: for image "Accounts",
      // "Accounts-g0123456789ab-chunk-3.cache" gives "-g0123456789ab-chunk-3", which matches.
      // "Accounts-chunk-3.cache" gives "-chunk-3", which matches the legacy pattern. The text
      // after "-chunk-" is not checked.
      var generatedChunk = chunkNamePart.StartsWith(GenerationSeparator, StringComparison.Ordinal)
        && chunkNamePart.IndexOf(ChunkSeparator, StringComparison.Ordinal)
          == (GenerationSeparator.Length + GenerationLength);

      // The full file name, extension included, is looked up with the collection's own comparer.
      // Callers must pass current names in that same form.
      return (legacyChunk || generatedChunk) && !currentFileNames.Contains(fileName);
    }
    
    /// <summary>
    /// Summary of version, creation time, row count and number of files.
    /// </summary>
    public override string ToString()
    {
      // Null values print as empty text. Number and date formatting follow the current culture.
      return $"{Version:N0} of {CreatedUtc}: {RowCount:N0} rows in {NumberOfDataFiles:N0} files";
    }
  }
}
