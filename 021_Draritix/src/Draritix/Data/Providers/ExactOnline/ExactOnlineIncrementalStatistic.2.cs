/*
 * Holds counts, timestamps, durations and request details for one run as a flat property bag that
 * round-trips through both Newtonsoft.Json and System.Text.Json. Every property except
 * MetadataType carries matching name and order attributes for both libraries, so either one writes
 * the same keys in the same sequence. Only Uid, CreatedUtc and MetadataType have values on
 * construction, and every other member stays null until it is set from outside. Apart from the
 * ToString summary, the class computes nothing itself.
 */
namespace Draritix.Data.Providers.ExactOnline;

using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

using Draritix.Basics;

internal class ExactOnlineIncrementalStatistic
{
    /// <summary>
    /// Orders climb in steps of 10 from 10 to 350, which leaves room to place a property between
    /// two others without renumbering. Both serializers build the object through its parameterless
    /// constructor. When the JSON has no Uid key, the instance therefore keeps the fresh value from
    /// Uuid7Utility.CreateNew rather than an empty Guid.
    /// </summary>
    [JsonProperty("Uid", Order = 10)]
    [System.Text.Json.Serialization.JsonPropertyOrder(10)]
    [System.Text.Json.Serialization.JsonPropertyName("Uid")]
    public Guid Uid { get; set; } = Uuid7Utility.CreateNew();

    /// <summary>
    /// Nullable, so a missing Version stays null, and ToString then prints nothing before the
    /// colon.
    /// </summary>
    [JsonProperty("Version", Order = 20)]
    [System.Text.Json.Serialization.JsonPropertyOrder(20)]
    [System.Text.Json.Serialization.JsonPropertyName("Version")]
    public int? Version { get; set; }

    /// <summary>
    /// Set from the clock at construction, so a record read back from JSON without CreatedUtc shows
    /// the time it was deserialized, not the time it was written. A deserialized value takes
    /// whatever Kind the serializer derives from the JSON text, not necessarily UTC.
    /// </summary>
    [JsonProperty("CreatedUtc", Order = 30)]
    [System.Text.Json.Serialization.JsonPropertyOrder(30)]
    [System.Text.Json.Serialization.JsonPropertyName("CreatedUtc")]
    public DateTime CreatedUtc { get; set; } = DateTime.UtcNow;

    [JsonProperty("TimestampEnvironment", Order = 40)]
    [System.Text.Json.Serialization.JsonPropertyOrder(40)]
    [System.Text.Json.Serialization.JsonPropertyName("TimestampEnvironment")]
    public string? TimestampEnvironment { get; set; }

    [JsonProperty("TableNameRequested", Order = 50)]
    [System.Text.Json.Serialization.JsonPropertyOrder(50)]
    [System.Text.Json.Serialization.JsonPropertyName("TableNameRequested")]
    public string? TableNameRequested { get; set; }

    [JsonProperty("ServiceUrlRequested", Order = 60)]
    [System.Text.Json.Serialization.JsonPropertyOrder(60)]
    [System.Text.Json.Serialization.JsonPropertyName("ServiceUrlRequested")]
    public string? ServiceUrlRequested { get; set; }

    /// <summary>
    /// The C# name ends in Long but the JSON key is MaxSeenTimestampCurrent, so anything reading
    /// the stored JSON must use the key, not the property name.
    /// </summary>
    [JsonProperty("MaxSeenTimestampCurrent", Order = 70)]
    [System.Text.Json.Serialization.JsonPropertyOrder(70)]
    [System.Text.Json.Serialization.JsonPropertyName("MaxSeenTimestampCurrent")]
    public long? MaxSeenTimestampCurrentLong { get; set; }

    /// <summary>
    /// Nothing in this class derives this DateTime from the long form or checks that the two agree;
    /// each is stored on its own.
    /// </summary>
    [JsonProperty("MaxSeenTimestampCurrentDateTime", Order = 80)]
    [System.Text.Json.Serialization.JsonPropertyOrder(80)]
    [System.Text.Json.Serialization.JsonPropertyName("MaxSeenTimestampCurrentDateTime")]
    public DateTime? MaxSeenTimestampCurrentDateTime { get; set; }

    /// <summary>
    /// Uses the same naming split as the current pair: the JSON key drops the Long suffix.
    /// </summary>
    [JsonProperty("MaxSeenTimestampOriginal", Order = 90)]
    [System.Text.Json.Serialization.JsonPropertyOrder(90)]
    [System.Text.Json.Serialization.JsonPropertyName("MaxSeenTimestampOriginal")]
    public long? MaxSeenTimestampOriginalLong { get; set; }

    [JsonProperty("MaxSeenTimestampOriginalDateTime", Order = 100)]
    [System.Text.Json.Serialization.JsonPropertyOrder(100)]
    [System.Text.Json.Serialization.JsonPropertyName("MaxSeenTimestampOriginalDateTime")]
    public DateTime? MaxSeenTimestampOriginalDateTime { get; set; }

    /// <summary>
    /// DeletedRowsFoundCountTotal and DeletedRowCount are independent fields; neither is computed
    /// here from the other or from DeletedRowIDs.
    /// </summary>
    [JsonProperty("DeletedRowsFoundCountTotal", Order = 110)]
    [System.Text.Json.Serialization.JsonPropertyOrder(110)]
    [System.Text.Json.Serialization.JsonPropertyName("DeletedRowsFoundCountTotal")]
    public long? DeletedRowsFoundCountTotal { get; set; }

    [JsonProperty("RowCount", Order = 120)]
    [System.Text.Json.Serialization.JsonPropertyOrder(120)]
    [System.Text.Json.Serialization.JsonPropertyName("RowCount")]
    public long? RowCount { get; set; }

    [JsonProperty("RowCountPrevious", Order = 130)]
    [System.Text.Json.Serialization.JsonPropertyOrder(130)]
    [System.Text.Json.Serialization.JsonPropertyName("RowCountPrevious")]
    public long? RowCountPrevious { get; set; }

    /// <summary>
    /// The old-row, new-row and total counts are stored as given; the class does not check that
    /// they add up to RowCount.
    /// </summary>
    [JsonProperty("OldRowsIncludedUnchangedCount", Order = 140)]
    [System.Text.Json.Serialization.JsonPropertyOrder(140)]
    [System.Text.Json.Serialization.JsonPropertyName("OldRowsIncludedUnchangedCount")]
    public long? OldRowsIncludedUnchangedCount { get; set; }

    [JsonProperty("OldRowsIncludedModifiedCount", Order = 150)]
    [System.Text.Json.Serialization.JsonPropertyOrder(150)]
    [System.Text.Json.Serialization.JsonPropertyName("OldRowsIncludedModifiedCount")]
    public long? OldRowsIncludedModifiedCount { get; set; }

    [JsonProperty("OldRowsDeletedCount", Order = 160)]
    [System.Text.Json.Serialization.JsonPropertyOrder(160)]
    [System.Text.Json.Serialization.JsonPropertyName("OldRowsDeletedCount")]
    public long? OldRowsDeletedCount { get; set; }

    [JsonProperty("NewRowsCount", Order = 170)]
    [System.Text.Json.Serialization.JsonPropertyOrder(170)]
    [System.Text.Json.Serialization.JsonPropertyName("NewRowsCount")]
    public long? NewRowsCount { get; set; }

    /// <summary>
    /// Each kind of row has a Last and a Total duration, and no code here adds Last into Total.
    /// Both libraries write a TimeSpan as text such as 00:01:30 rather than as a number.
    /// </summary>
    [JsonProperty("DownloadDurationDeletedRowsLast", Order = 180)]
    [System.Text.Json.Serialization.JsonPropertyOrder(180)]
    [System.Text.Json.Serialization.JsonPropertyName("DownloadDurationDeletedRowsLast")]
    public TimeSpan? DownloadDurationDeletedRowsLast { get; set; }

    [JsonProperty("DownloadDurationDeletedRowsTotal", Order = 190)]
    [System.Text.Json.Serialization.JsonPropertyOrder(190)]
    [System.Text.Json.Serialization.JsonPropertyName("DownloadDurationDeletedRowsTotal")]
    public TimeSpan? DownloadDurationDeletedRowsTotal { get; set; }

    [JsonProperty("DownloadDurationModifiedRowsLast", Order = 200)]
    [System.Text.Json.Serialization.JsonPropertyOrder(200)]
    [System.Text.Json.Serialization.JsonPropertyName("DownloadDurationModifiedRowsLast")]
    public TimeSpan? DownloadDurationModifiedRowsLast { get; set; }

    [JsonProperty("DownloadDurationModifiedRowsTotal", Order = 210)]
    [System.Text.Json.Serialization.JsonPropertyOrder(210)]
    [System.Text.Json.Serialization.JsonPropertyName("DownloadDurationModifiedRowsTotal")]
    public TimeSpan? DownloadDurationModifiedRowsTotal { get; set; }

    [JsonProperty("DownloadDurationPreviousRowsLast", Order = 220)]
    [System.Text.Json.Serialization.JsonPropertyOrder(220)]
    [System.Text.Json.Serialization.JsonPropertyName("DownloadDurationPreviousRowsLast")]
    public TimeSpan? DownloadDurationPreviousRowsLast { get; set; }

    [JsonProperty("DownloadDurationPreviousRowsTotal", Order = 230)]
    [System.Text.Json.Serialization.JsonPropertyOrder(230)]
    [System.Text.Json.Serialization.JsonPropertyName("DownloadDurationPreviousRowsTotal")]
    public TimeSpan? DownloadDurationPreviousRowsTotal { get; set; }

    [JsonProperty("DeletedRowCount", Order = 240)]
    [System.Text.Json.Serialization.JsonPropertyOrder(240)]
    [System.Text.Json.Serialization.JsonPropertyName("DeletedRowCount")]
    public long? DeletedRowCount { get; set; }

    [JsonProperty("PartitionCompanyName", Order = 250)]
    [System.Text.Json.Serialization.JsonPropertyOrder(250)]
    [System.Text.Json.Serialization.JsonPropertyName("PartitionCompanyName")]
    public string? PartitionCompanyName { get; set; }

    [JsonProperty("BillingId", Order = 260)]
    [System.Text.Json.Serialization.JsonPropertyOrder(260)]
    [System.Text.Json.Serialization.JsonPropertyName("BillingId")]
    public string? BillingId { get; set; }

    [JsonProperty("BillingPoolIdentityId", Order = 270)]
    [System.Text.Json.Serialization.JsonPropertyOrder(270)]
    [System.Text.Json.Serialization.JsonPropertyName("BillingPoolIdentityId")]
    public string? BillingPoolIdentityId { get; set; }

    [JsonProperty("GuiAction", Order = 280)]
    [System.Text.Json.Serialization.JsonPropertyOrder(280)]
    [System.Text.Json.Serialization.JsonPropertyName("GuiAction")]
    public string? GuiAction { get; set; }

    [JsonProperty("GuiExternalIpV6Address", Order = 290)]
    [System.Text.Json.Serialization.JsonPropertyOrder(290)]
    [System.Text.Json.Serialization.JsonPropertyName("GuiExternalIpV6Address")]
    public string? GuiExternalIpV6Address { get; set; }

    /// <summary>
    /// ushort limits the port to 0 through 65535, so a larger or negative number in the JSON makes
    /// deserialization fail rather than wrap.
    /// </summary>
    [JsonProperty("GuiExternalIpV6Port", Order = 300)]
    [System.Text.Json.Serialization.JsonPropertyOrder(300)]
    [System.Text.Json.Serialization.JsonPropertyName("GuiExternalIpV6Port")]
    public ushort? GuiExternalIpV6Port { get; set; }

    [JsonProperty("GuiModuleName", Order = 310)]
    [System.Text.Json.Serialization.JsonPropertyOrder(310)]
    [System.Text.Json.Serialization.JsonPropertyName("GuiModuleName")]
    public string? GuiModuleName { get; set; }

    [JsonProperty("GuiModuleVersion", Order = 320)]
    [System.Text.Json.Serialization.JsonPropertyOrder(320)]
    [System.Text.Json.Serialization.JsonPropertyName("GuiModuleVersion")]
    public string? GuiModuleVersion { get; set; }

    [JsonProperty("RequestId", Order = 330)]
    [System.Text.Json.Serialization.JsonPropertyOrder(330)]
    [System.Text.Json.Serialization.JsonPropertyName("RequestId")]
    public string? RequestId { get; set; }

    [JsonProperty("SessionId", Order = 340)]
    [System.Text.Json.Serialization.JsonPropertyOrder(340)]
    [System.Text.Json.Serialization.JsonPropertyName("SessionId")]
    public string? SessionId { get; set; }

    /// <summary>
    /// Deleted row IDs are kept as one string, not a list, so both serializers write them as a
    /// single JSON string.
    /// </summary>
    [JsonProperty("DeletedRowIDs", Order = 350)]
    [System.Text.Json.Serialization.JsonPropertyOrder(350)]
    [System.Text.Json.Serialization.JsonPropertyName("DeletedRowIDs")]
    public string? DeletedRowIDs { get; set; }

    public override string ToString()
    {
        // With Version 3 and RowCount 12345 this gives "3: 12,345 rows of " followed by
        // CreatedUtc, using the current culture for the group separator and the date format. A
        // null Version or RowCount prints as empty text.
        return $"{Version:N0}: {RowCount:N0} rows of {CreatedUtc}";
    }

    /// <summary>
    /// Has no Order, so both libraries place it ahead of the numbered properties when writing.
    /// Having no setter, it is skipped when reading and always reports this class's full type name.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(ExactOnlineIncrementalStatistic).FullName;
}
