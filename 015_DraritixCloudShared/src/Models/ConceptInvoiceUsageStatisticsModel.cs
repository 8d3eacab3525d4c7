using System;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using System.Text;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Usage figures underlying a party's concept invoice for one cut-off period: agreements, users, partitions, devices,
/// API calls and data traffic, plus the resulting fair-use cost and perceived value.
/// </summary>
[JsonDocumentation(
    "Usage figures underlying a party's concept invoice for one cut-off period: agreements, users, partitions, devices, API calls and data traffic, plus the resulting fair-use cost and perceived value.",
    Title = "Concept Invoice Usage Statistics",
    AvailableSince = "22.0")]
public class ConceptInvoiceUsageStatisticsModel
{
    /// <summary>
    /// Identifier of the party these usage statistics were computed for.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the party these usage statistics were computed for.",
        Example = "12345",
        AvailableSince = "22.0")]
    [JsonProperty("PartyId")]
    [JsonPropertyName("PartyId")]
    [ObtaRelbaseColumnName("pty_id")]
    public long PartyId
    {
        // Not nullable; a missing party stays 0. With DateCutOff it identifies one statistics row
        // for one period.
        get; set;
    }

    /// <summary>
    /// Code of the party these usage statistics were computed for.
    /// </summary>
    [JsonDocumentation(
        "Code of the party these usage statistics were computed for.",
        Example = "INV001",
        AvailableSince = "22.0")]
    [JsonProperty("PartyCode")]
    [JsonPropertyName("PartyCode")]
    [ObtaRelbaseColumnName("pty_code")]
    public string PartyCode
    {
        get; set;
    }

    /// <summary>
    /// Name of the party these usage statistics were computed for.
    /// </summary>
    [JsonDocumentation(
        "Name of the party these usage statistics were computed for.",
        Example = "Draritix B.V.",
        AvailableSince = "22.0")]
    [JsonProperty("PartyName")]
    [JsonPropertyName("PartyName")]
    [ObtaRelbaseColumnName("pty_name")]
    public string PartyName
    {
        get; set;
    }

    /// <summary>
    /// Date and time up to which usage was measured for this statistics row.
    /// </summary>
    [JsonDocumentation(
        "Date and time up to which usage was measured for this statistics row.",
        Example = "2026-09-01T00:00:00Z",
        AvailableSince = "22.0")]
    [JsonProperty("DateCutOff")]
    [JsonPropertyName("DateCutOff")]
    [ObtaRelbaseColumnName("date_cut_off")]
    public DateTime DateCutOff
    {
        // Not nullable either. An absent value becomes DateTime.MinValue rather than null, and its
        // kind is not enforced.
        get; set;
    }

    /// <summary>
    /// Fair-use cost computed from this party's usage, in whole currency units.
    /// </summary>
    [JsonDocumentation(
        "Fair-use cost computed from this party's usage, in whole currency units.",
        Example = "150",
        AvailableSince = "22.0")]
    [JsonProperty("CostFairUse")]
    [JsonPropertyName("CostFairUse")]
    [ObtaRelbaseColumnName("cost_fair_use")]
    public int CostFairUse
    {
        // Whole units in an int: fractions are not representable, and values are limited to
        // 2,147,483,647.
        get; set;
    }

    /// <summary>
    /// Fair-use cost per partition computed from this party's usage, in whole currency units.
    /// </summary>
    [JsonDocumentation(
        "Fair-use cost per partition computed from this party's usage, in whole currency units.",
        Example = "30",
        AvailableSince = "22.0")]
    [JsonProperty("PartitionCostFairUse")]
    [JsonPropertyName("PartitionCostFairUse")]
    [ObtaRelbaseColumnName("partition_cost_fair_use")]
    public int PartitionCostFairUse
    {
        // Stored as given. With the documented examples (150 total, 4 partitions, 30 per
        // partition), the per-partition value is not CostFairUse divided by PartitionCount, so do
        // not derive one from the other here.
        get; set;
    }

    /// <summary>
    /// Net amount computed for this usage, before VAT.
    /// </summary>
    [JsonDocumentation(
        "Net amount computed for this usage, before VAT.",
        Example = "1000.00",
        AvailableSince = "22.0")]
    [JsonProperty("AmountNet")]
    [JsonPropertyName("AmountNet")]
    [ObtaRelbaseColumnName("amountnet")]
    public decimal AmountNet
    {
        get; set;
    }

    /// <summary>
    /// Number of agreements of this party that were actually used in the period.
    /// </summary>
    [JsonDocumentation(
        "Number of agreements of this party that were actually used in the period.",
        Example = "3",
        AvailableSince = "22.0")]
    [JsonProperty("AgreementsUsedCount")]
    [JsonPropertyName("AgreementsUsedCount")]
    [ObtaRelbaseColumnName("agreement_used_cnt")]
    public int AgreementsUsedCount
    {
        // Nothing enforces AgreementsUsedCount <= AgreementCount; the examples give 3 of 5.
        get; set;
    }

    /// <summary>
    /// Total number of agreements of this party in the period.
    /// </summary>
    [JsonDocumentation(
        "Total number of agreements of this party in the period.",
        Example = "5",
        AvailableSince = "22.0")]
    [JsonProperty("AgreementCount")]
    [JsonPropertyName("AgreementCount")]
    [ObtaRelbaseColumnName("agreement_cnt")]
    public int AgreementCount
    {
        get; set;
    }

    /// <summary>
    /// Number of distinct users of this party in the period.
    /// </summary>
    [JsonDocumentation(
        "Number of distinct users of this party in the period.",
        Example = "12",
        AvailableSince = "22.0")]
    [JsonProperty("UserCount")]
    [JsonPropertyName("UserCount")]
    [ObtaRelbaseColumnName("user_cnt")]
    public int UserCount
    {
        get; set;
    }

    /// <summary>
    /// Number of distinct partitions of this party in the period.
    /// </summary>
    [JsonDocumentation(
        "Number of distinct partitions of this party in the period.",
        Example = "4",
        AvailableSince = "22.0")]
    [JsonProperty("PartitionCount")]
    [JsonPropertyName("PartitionCount")]
    [ObtaRelbaseColumnName("partition_cnt")]
    public int PartitionCount
    {
        get; set;
    }

    /// <summary>
    /// Number of distinct devices of this party in the period.
    /// </summary>
    [JsonDocumentation(
        "Number of distinct devices of this party in the period.",
        Example = "8",
        AvailableSince = "22.0")]
    [JsonProperty("DeviceCount")]
    [JsonPropertyName("DeviceCount")]
    [ObtaRelbaseColumnName("device_cnt")]
    public int DeviceCount
    {
        get; set;
    }

    /// <summary>
    /// Number of Draritix Data Guard calls made in the period, in thousands.
    /// </summary>
    [JsonDocumentation(
        "Number of Draritix Data Guard calls made in the period, in thousands.",
        Example = "42",
        AvailableSince = "22.0")]
    [JsonProperty("NumberOfKCallsCloud")]
    [JsonPropertyName("NumberOfKCallsCloud")]
    [ObtaRelbaseColumnName("api_cloud_call_k")]
    public int NumberOfKCallsCloud
    {
        // In thousands: the example 42 stands for about 42,000 calls. Sub-thousand remainders are
        // not carried by this int.
        get; set;
    }

    /// <summary>
    /// Number of megabytes downloaded from the underlying database in the period.
    /// </summary>
    [JsonDocumentation(
        "Number of megabytes downloaded from the underlying database in the period.",
        Example = "1024",
        AvailableSince = "22.0")]
    [JsonProperty("DownloadDatabaseMb")]
    [JsonPropertyName("DownloadDatabaseMb")]
    [ObtaRelbaseColumnName("download_database_mb")]
    public int DownloadDatabaseMb
    {
        // An int of megabytes tops out at 2,147,483,647 MB per period.
        get; set;
    }

    /// <summary>
    /// Number of megabytes downloaded from Draritix Cloud in the period.
    /// </summary>
    [JsonDocumentation(
        "Number of megabytes downloaded from Draritix Cloud in the period.",
        Example = "256",
        AvailableSince = "22.0")]
    [JsonProperty("DownloadCloudMb")]
    [JsonPropertyName("DownloadCloudMb")]
    [ObtaRelbaseColumnName("download_cloud_mb")]
    public int DownloadCloudMb
    {
        get; set;
    }

    /// <summary>
    /// Number of megabytes uploaded to the underlying database in the period.
    /// </summary>
    [JsonDocumentation(
        "Number of megabytes uploaded to the underlying database in the period.",
        Example = "128",
        AvailableSince = "22.0")]
    [JsonProperty("UploadDatabaseMb")]
    [JsonPropertyName("UploadDatabaseMb")]
    [ObtaRelbaseColumnName("upload_database_mb")]
    public int UploadDatabaseMb
    {
        get; set;
    }

    /// <summary>
    /// Number of megabytes uploaded to Draritix Cloud in the period.
    /// </summary>
    [JsonDocumentation(
        "Number of megabytes uploaded to Draritix Cloud in the period.",
        Example = "64",
        AvailableSince = "22.0")]
    [JsonProperty("UploadCloudMb")]
    [JsonPropertyName("UploadCloudMb")]
    [ObtaRelbaseColumnName("upload_cloud_mb")]
    public int UploadCloudMb
    {
        get; set;
    }

    /// <summary>
    /// Total number of megabytes of traffic in the period, upload and download combined.
    /// </summary>
    [JsonDocumentation(
        "Total number of megabytes of traffic in the period, upload and download combined.",
        Example = "1472",
        AvailableSince = "22.0")]
    [JsonProperty("TrafficMb")]
    [JsonPropertyName("TrafficMb")]
    [ObtaRelbaseColumnName("traffic_mb")]
    public int TrafficMb
    {
        // Stored, not computed. The example equals the four traffic fields summed (1024 + 256 +
        // 128 + 64 = 1472), but nothing here keeps it in sync when one of them changes.
        get; set;
    }

    /// <summary>
    /// Estimated value this usage represents to the customer, in whole currency units.
    /// </summary>
    [JsonDocumentation(
        "Estimated value this usage represents to the customer, in whole currency units.",
        Example = "2500.00",
        AvailableSince = "22.0")]
    [JsonProperty("CustomerPerceivedValue")]
    [JsonPropertyName("CustomerPerceivedValue")]
    [ObtaRelbaseColumnName("customer_perceived_value")]
    public decimal CustomerPerceivedValue
    {
        // A decimal although described in whole units; the example 2500.00 carries two decimals,
        // and fractions are not rejected.
        get; set;
    }

    /// <summary>
    /// Not part of the JSON contract; kept for the application's own use.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Label
    {
        // Ignored by both JSON serializers and without a column name, so this is only computed in
        // memory on each read.
        get
        {
            // 128 is only an initial capacity; longer party names make the builder grow.
            var lrSb = new StringBuilder(128);
            // A null PartyName appends nothing, leaving the label starting with ": ".
            lrSb.Append(PartyName);
            lrSb.Append(": ");
            // Appending a decimal formats with the current culture, so the separator varies, e.g.
            // "1000.00" or "1000,00". Do not parse this label back.
            lrSb.Append(AmountNet);
            lrSb.Append(' ');
            lrSb.Append(TrafficMb);
            lrSb.Append(' ');
            lrSb.Append(UserCount);

            // With the documented examples this yields "Draritix B.V.: 1000.00 1472 12".
            return lrSb.ToString();
        }
    }

    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ConceptInvoiceUsageStatisticsModel, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ConceptInvoiceUsageStatisticsModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.ConceptInvoiceUsageStatisticsModel",
        AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(ConceptInvoiceUsageStatisticsModel).FullName;
}
