/*
 * Serializable statistics record for one incremental download: identity, timing, row counts, phase
 * durations, and billing and GUI context. Every property carries matching Newtonsoft and
 * System.Text.Json attributes, so both serializers produce the same names and order. Uid defaults
 * to a new UUIDv7 and CreatedUtc to the current UTC time, so each new instance gets fresh values
 * unless deserialization overwrites them. Most other figures are nullable and start as null, which
 * keeps "not measured" apart from zero.
 */
using System;
using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Statistics of an incremental download from Exact Online based on timestamp.
/// </summary>
/// <remarks>
/// API for serialization.
/// </remarks>
internal partial class ExactOnlineIncrementalStatistic
{
  /// <summary>
  /// UUIDv7 for the created download.
  /// </summary>
  /// <remarks>
  /// Lexicographically sorted for chronological sorting.
  /// API for serialization.
  /// </remarks>
  [JsonProperty(Order = 10)]
  [JsonPropertyName(nameof(Uid))]
  [JsonPropertyOrder(10)]
  public Guid Uid { get; set; } = Uuid7Utility.CreateNew();

  /// <summary>
  /// Metadata version.
  /// </summary>
  [JsonProperty(Order = 20)]
  [JsonPropertyName(nameof(Version))]
  [JsonPropertyOrder(20)]
  public int? Version { get; set; }

  /// <summary>
  /// Creation timestamp in UTC.
  /// </summary>
  [JsonProperty(Order = 30)]
  [JsonPropertyName(nameof(CreatedUtc))]
  [JsonPropertyOrder(30)]
  public DateTime CreatedUtc { get; set; } = DateTime.UtcNow;

  /// <summary>
  /// Order values step by ten and are set the same way for both serializers; the gaps leave room to
  /// insert a property between neighbours without renumbering, as long as both attributes are
  /// changed together.
  /// </summary>
  [JsonProperty(Order = 40)]
  [JsonPropertyName(nameof(TimestampEnvironment))]
  [JsonPropertyOrder(40)]
  public string TimestampEnvironment { get; set; }

  [JsonProperty(Order = 50)]
  [JsonPropertyName(nameof(TableNameRequested))]
  [JsonPropertyOrder(50)]
  public string TableNameRequested { get; set; }

  [JsonProperty(Order = 60)]
  [JsonPropertyName(nameof(ServiceUrlRequested))]
  [JsonPropertyOrder(60)]
  public string ServiceUrlRequested { get; set; }

  /// <summary>
  /// The JSON name drops the "Long" suffix, so stored files read "MaxSeenTimestampCurrent" while
  /// the DateTime form below keeps its own property name; renaming the C# property does not change
  /// the stored JSON, but changing this string does.
  /// </summary>
  [JsonProperty("MaxSeenTimestampCurrent", Order = 70)]
  [JsonPropertyName("MaxSeenTimestampCurrent")]
  [JsonPropertyOrder(70)]
  public long? MaxSeenTimestampCurrentLong { get; set; }

  [JsonProperty(Order = 80)]
  [JsonPropertyName(nameof(MaxSeenTimestampCurrentDateTime))]
  [JsonPropertyOrder(80)]
  public DateTime? MaxSeenTimestampCurrentDateTime { get; set; }

  /// <summary>
  /// Same naming split as the current timestamp: the long value is stored as
  /// "MaxSeenTimestampOriginal", and its DateTime counterpart is a separate property set
  /// independently.
  /// </summary>
  [JsonProperty("MaxSeenTimestampOriginal", Order = 90)]
  [JsonPropertyName("MaxSeenTimestampOriginal")]
  [JsonPropertyOrder(90)]
  public long? MaxSeenTimestampOriginalLong { get; set; }

  [JsonProperty(Order = 100)]
  [JsonPropertyName(nameof(MaxSeenTimestampOriginalDateTime))]
  [JsonPropertyOrder(100)]
  public DateTime? MaxSeenTimestampOriginalDateTime { get; set; }

  [JsonProperty(Order = 110)]
  [JsonPropertyName(nameof(DeletedRowsFoundCountTotal))]
  [JsonPropertyOrder(110)]
  public long? DeletedRowsFoundCountTotal { get; set; }

  /// <summary>
  /// RowCount is the figure shown by ToString; null leaves that part of the text empty.
  /// </summary>
  [JsonProperty(Order = 120)]
  [JsonPropertyName(nameof(RowCount))]
  [JsonPropertyOrder(120)]
  public long? RowCount { get; set; }

  [JsonProperty(Order = 130)]
  [JsonPropertyName(nameof(RowCountPrevious))]
  [JsonPropertyOrder(130)]
  public long? RowCountPrevious { get; set; }

  [JsonProperty(Order = 140)]
  [JsonPropertyName(nameof(OldRowsIncludedUnchangedCount))]
  [JsonPropertyOrder(140)]
  public long? OldRowsIncludedUnchangedCount { get; set; }

  [JsonProperty(Order = 150)]
  [JsonPropertyName(nameof(OldRowsIncludedModifiedCount))]
  [JsonPropertyOrder(150)]
  public long? OldRowsIncludedModifiedCount { get; set; }

  [JsonProperty(Order = 160)]
  [JsonPropertyName(nameof(OldRowsDeletedCount))]
  [JsonPropertyOrder(160)]
  public long? OldRowsDeletedCount { get; set; }

  [JsonProperty(Order = 170)]
  [JsonPropertyName(nameof(NewRowsCount))]
  [JsonPropertyOrder(170)]
  public long? NewRowsCount { get; set; }

  [JsonProperty(Order = 180)]
  [JsonPropertyName(nameof(DownloadDurationDeletedRowsLast))]
  [JsonPropertyOrder(180)]
  public TimeSpan? DownloadDurationDeletedRowsLast { get; set; }

  [JsonProperty(Order = 190)]
  [JsonPropertyName(nameof(DownloadDurationDeletedRowsTotal))]
  [JsonPropertyOrder(190)]
  public TimeSpan? DownloadDurationDeletedRowsTotal { get; set; }

  [JsonProperty(Order = 200)]
  [JsonPropertyName(nameof(DownloadDurationModifiedRowsLast))]
  [JsonPropertyOrder(200)]
  public TimeSpan? DownloadDurationModifiedRowsLast { get; set; }

  [JsonProperty(Order = 210)]
  [JsonPropertyName(nameof(DownloadDurationModifiedRowsTotal))]
  [JsonPropertyOrder(210)]
  public TimeSpan? DownloadDurationModifiedRowsTotal { get; set; }

  [JsonProperty(Order = 220)]
  [JsonPropertyName(nameof(DownloadDurationPreviousRowsLast))]
  [JsonPropertyOrder(220)]
  public TimeSpan? DownloadDurationPreviousRowsLast { get; set; }

  [JsonProperty(Order = 230)]
  [JsonPropertyName(nameof(DownloadDurationPreviousRowsTotal))]
  [JsonPropertyOrder(230)]
  public TimeSpan? DownloadDurationPreviousRowsTotal { get; set; }

  [JsonProperty(Order = 240)]
  [JsonPropertyName(nameof(DeletedRowCount))]
  [JsonPropertyOrder(240)]
  public long? DeletedRowCount { get; set; }

  [JsonProperty(Order = 250)]
  [JsonPropertyName(nameof(PartitionCompanyName))]
  [JsonPropertyOrder(250)]
  public string PartitionCompanyName { get; set; }

  [JsonProperty(Order = 260)]
  [JsonPropertyName(nameof(BillingId))]
  [JsonPropertyOrder(260)]
  public string BillingId { get; set; }

  [JsonProperty(Order = 270)]
  [JsonPropertyName(nameof(BillingPoolIdentityId))]
  [JsonPropertyOrder(270)]
  public string BillingPoolIdentityId { get; set; }

  [JsonProperty(Order = 280)]
  [JsonPropertyName(nameof(GuiAction))]
  [JsonPropertyOrder(280)]
  public string GuiAction { get; set; }

  [JsonProperty(Order = 290)]
  [JsonPropertyName(nameof(GuiExternalIpV6Address))]
  [JsonPropertyOrder(290)]
  public string GuiExternalIpV6Address { get; set; }

  /// <summary>
  /// As an unsigned 16-bit value, the port is limited to 0 through 65535; a JSON number outside
  /// that range cannot be read into this property.
  /// </summary>
  [JsonProperty(Order = 300)]
  [JsonPropertyName(nameof(GuiExternalIpV6Port))]
  [JsonPropertyOrder(300)]
  public ushort? GuiExternalIpV6Port { get; set; }

  [JsonProperty(Order = 310)]
  [JsonPropertyName(nameof(GuiModuleName))]
  [JsonPropertyOrder(310)]
  public string GuiModuleName { get; set; }

  [JsonProperty(Order = 320)]
  [JsonPropertyName(nameof(GuiModuleVersion))]
  [JsonPropertyOrder(320)]
  public string GuiModuleVersion { get; set; }

  [JsonProperty(Order = 330)]
  [JsonPropertyName(nameof(RequestId))]
  [JsonPropertyOrder(330)]
  public string RequestId { get; set; }

  [JsonProperty(Order = 340)]
  [JsonPropertyName(nameof(SessionId))]
  [JsonPropertyOrder(340)]
  public string SessionId { get; set; }

  /// <summary>
  /// Deleted row identifiers are held as one string, not a list, so callers must encode and parse
  /// any set of identifiers themselves.
  /// </summary>
  [JsonProperty(Order = 350)]
  [JsonPropertyName(nameof(DeletedRowIDs))]
  [JsonPropertyOrder(350)]
  public string DeletedRowIDs { get; set; }

  /// <summary>
  /// Formats with N0, which uses the current culture's group separator and no decimals. For
  /// example, Version 3 and RowCount 1234567 give "3: 1,234,567 rows of " followed by CreatedUtc
  /// under en-US. Null values print as empty text.
  /// </summary>
  public override string ToString()
  {
    return $"{Version:N0}: {RowCount:N0} rows of {CreatedUtc}";
  }

    /// <summary>
    /// This property is get-only and initialized to this class's full name, so serialized output
    /// identifies its type; on reading it keeps that value whatever the JSON holds. With no order
    /// value, it is written ahead of the numbered properties.
    /// </summary>
    [JsonProperty]
    [JsonPropertyName(nameof(MetadataType))]
    public string MetadataType { get; } = typeof(ExactOnlineIncrementalStatistic).FullName;
}
