/*
 * Holds one aggregated row of monthly session I/O usage as a flat set of public auto-properties,
 * with no constructor logic or validation. Each stored property carries three names: a snake_case
 * name in the ObtaRelbaseColumnName attribute, and the same PascalCase JSON name in both the
 * Newtonsoft.Json and System.Text.Json attributes, so either serializer produces the same JSON.
 * Label builds a one-line text from six properties on every read, and both serializers skip it.
 * MetadataType has no setter and is fixed to the type's full name when the object is created.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Text;
using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Draritix Cloud Identity model for monthly I/O data.
/// </summary>
[JsonDocumentation(
    "One month's worth of session I/O aggregated by provider, party and call, so that usage can be reported without keeping every individual call.",
    Title = "Monthly Aggregated Session I/O",
    AvailableSince = "22.0")]
public class MonthlyAggregatedSessionIoModel
{
    /// <summary>
    /// Provider name.
    /// </summary>
    [JsonDocumentation(
        "Name of the driver that handled the aggregated calls.",
        Example = "ExactOnlineRest",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("provider_name")]
    [JsonProperty(PropertyName = "ProviderName")]
    [JsonPropertyName("ProviderName")]
    public string ProviderName
    {
        // There is no initializer, so a new instance holds null here until a setter or a
        // deserializer assigns it. Label does not read this property, so a null provider name does
        // not affect the label text.
        get;
        set;
    }

    /// <summary>
    /// License.
    /// </summary>
    [JsonDocumentation(
        "License contract code the aggregated calls were billed under.",
        Example = "ABC123",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("license_contract_code")]
    [JsonProperty(PropertyName = "LicenseContractCode")]
    [JsonPropertyName("LicenseContractCode")]
    public string LicenseContractCode
    {
        // Label reads this property second, right after the Guid. If it is null,
        // StringBuilder.Append(string) adds nothing, and the label then reads "uid:  PartyName
        // ..." with two spaces.
        get;
        set;
    }

    /// <summary>
    /// Data container.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the data container the aggregated calls ran against.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("data_container_id")]
    [JsonProperty(PropertyName = "DataContainerId")]
    [JsonPropertyName("DataContainerId")]
    public string DataContainerId
    {
        // The value is typed as a string rather than a Guid, so nothing here parses it or checks
        // that it has GUID form, even though the documented example is GUID-shaped text.
        get;
        set;
    }

    /// <summary>
    /// Environment.
    /// </summary>
    [JsonDocumentation(
        "Application partition code the aggregated calls ran under.",
        Example = "001",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("appl_partition_c")]
    [JsonProperty(PropertyName = "Partition")]
    [JsonPropertyName("Partition")]
    public string Partition
    {
        // The JSON name "Partition" and the column name appl_partition_c are unrelated spellings.
        // Renaming the JSON attributes changes the wire format without touching the column
        // mapping, and the reverse also holds.
        get;
        set;
    }

    /// <summary>
    /// Both JSON attributes below must carry the same name. If Newtonsoft.Json and System.Text.Json
    /// disagree on "CallSafeName", the same object serializes to different field names depending on
    /// the library used.
    /// </summary>
    [JsonDocumentation(
        "Safe-for-logging name of the call that the aggregated rows represent.",
        Example = "SelectAccounts",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("call_safe_name")]
    [JsonProperty(PropertyName = "CallSafeName")]
    [JsonPropertyName("CallSafeName")]
    public string CallSafeName
    {
        get;
        set;
    }

    /// <summary>
    /// Successful execution of the request.
    /// </summary>
    [JsonDocumentation(
        "Whether the aggregated calls this row represents completed successfully.",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("successful_flag")]
    [JsonProperty(PropertyName = "Successful")]
    [JsonPropertyName("Successful")]
    public bool Successful
    {
        // Being a plain bool, the value defaults to false. A row whose successful_flag column or
        // JSON field is never assigned therefore reads as unsuccessful rather than unknown.
        get;
        set;
    }

    /// <summary>
    /// IP address.
    /// </summary>
    [JsonDocumentation(
        "External IP address of the client that sent the aggregated calls.",
        Format = @"ipv6",
        Example = "2001:db8::1",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("ip_address_external_sender")]
    [JsonProperty(PropertyName = "IpAddressExternalSender")]
    [JsonPropertyName("IpAddressExternalSender")]
    public IPAddress IpAddressExternalSender
    {
        // The ipv6 Format appears only in the documentation attribute. The IPAddress type itself
        // holds IPv4 and IPv6 addresses alike, so an IPv4 sender can still be stored here.
        get;
        set;
    }

    /// <summary>
    /// Action.
    /// </summary>
    [JsonDocumentation(
        "Name of the action performed by the aggregated calls.",
        Example = "Query",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("action")]
    [JsonProperty(PropertyName = "Action")]
    [JsonPropertyName("Action")]
    public string? Action
    {
        // Action is the only string property in this type declared as string?, so it is the one
        // where null is an expected value rather than an unassigned default.
        get;
        set;
    }

    /// <summary>
    /// Number of occurrences.
    /// </summary>
    [JsonDocumentation(
        "Number of individual calls aggregated into this row.",
        Example = "42",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("aggregation_count")]
    [JsonProperty(PropertyName = "AggregationCount")]
    [JsonPropertyName("AggregationCount")]
    [DisplayFormat(DataFormatString = "{0:N0}")]
    public long AggregationCount
    {
        // The {0:N0} display format shows the count with group separators and no decimals. For
        // example, 1234567 is shown as "1,234,567" under an English culture, while the stored long
        // is unchanged.
        get;
        set;
    }

    /// <summary>
    /// Number of bytes received.
    /// </summary>
    [JsonDocumentation(
        "Total number of bytes received across the aggregated calls.",
        Example = "10240",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("bytes_received")]
    [JsonProperty(PropertyName = "BytesReceived")]
    [JsonPropertyName("BytesReceived")]
    [DisplayFormat(DataFormatString = "{0:N0}")]
    public long BytesReceived
    {
        // The value is a long total summed across the aggregated calls. It uses the same N0
        // display format, so a value such as 10240 is shown as "10,240".
        get;
        set;
    }

    /// <summary>
    /// Number of bytes sent.
    /// </summary>
    [JsonDocumentation(
        "Total number of bytes sent across the aggregated calls.",
        Example = "2048",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("bytes_sent")]
    [JsonProperty(PropertyName = "BytesSent")]
    [JsonPropertyName("BytesSent")]
    [DisplayFormat(DataFormatString = "{0:N0}")]
    public long BytesSent
    {
        // The value pairs with BytesReceived but is stored in its own bytes_sent column. Both
        // totals are longs, so they hold sums far beyond what an int could hold.
        get;
        set;
    }

    /// <summary>
    /// Total number of seconds the driver waited for data, including time needed for disk IO.
    /// </summary>
    [JsonDocumentation(
        "Total wall-clock duration in seconds across the aggregated calls.",
        Example = "3.5",
        AvailableSince = "24.0")]
    [Draritix.Data.ObtaRelbaseColumnName("duration_sec")]
    [JsonProperty(PropertyName = "DurationClockSec")]
    [JsonPropertyName("DurationClockSec")]
    [DisplayFormat(DataFormatString = "{0:N0}")]
    public double DurationClockSec
    {
        // The JSON name DurationClockSec differs from the column name duration_sec. The value is a
        // double, yet its display format is N0, so display rounds to whole seconds while the
        // stored value keeps its fraction.
        get;
        set;
    }

    /// <summary>
    /// Total number of seconds the driver used CPU.
    /// </summary>
    [JsonDocumentation(
        "Total CPU time in seconds across the aggregated calls.",
        Example = "1.2",
        AvailableSince = "24.0")]
    [Draritix.Data.ObtaRelbaseColumnName("duration_cpu_sec")]
    [JsonProperty(PropertyName = "DurationCpuSec")]
    [JsonPropertyName("DurationCpuSec")]
    [DisplayFormat(DataFormatString = "{0:N0}")]
    public double DurationCpuSec
    {
        // With the N0 display format, a stored 1.2 seconds of CPU time is shown as "1". The JSON
        // and column values keep the full double.
        get;
        set;
    }

    /// <summary>
    /// Total number of seconds the driver waited for IO.
    /// </summary>
    [JsonDocumentation(
        "Total I/O wait time in seconds across the aggregated calls.",
        Example = "0.8",
        AvailableSince = "24.0")]
    [Draritix.Data.ObtaRelbaseColumnName("duration_io_sec")]
    [JsonProperty(PropertyName = "DurationIoSec")]
    [JsonPropertyName("DurationIoSec")]
    [DisplayFormat(DataFormatString = "{0:N0}")]
    public double DurationIoSec
    {
        // The stored value keeps its fraction, but a display through N0 rounds it. For example,
        // 0.8 seconds of I/O wait is shown as "1".
        get;
        set;
    }

    /// <summary>
    /// Total number of seconds of sleeping (for instance, rate limiting).
    /// </summary>
    [JsonDocumentation(
        "Total time in seconds the aggregated calls spent sleeping, for example on rate limiting.",
        Example = "0.3",
        AvailableSince = "24.0")]
    [Draritix.Data.ObtaRelbaseColumnName("duration_sleep_sec")]
    [JsonProperty(PropertyName = "DurationSleepSec")]
    [JsonPropertyName("DurationSleepSec")]
    [DisplayFormat(DataFormatString = "{0:N0}")]
    public double DurationSleepSec
    {
        // Small sleep totals disappear on display. For example, 0.3 seconds is shown as "0"
        // through the N0 format, even though the double still holds 0.3.
        get;
        set;
    }

    /// <summary>
    /// Period.
    /// </summary>
    [JsonDocumentation(
        "Calendar period the aggregation covers.",
        Example = "2026-09",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("period")]
    [JsonProperty(PropertyName = "Period")]
    [JsonPropertyName("Period")]
    public string Period
    {
        // The period is kept as plain text, so no parsing or range check of the period value
        // happens in this type.
        get;
        set;
    }

    /// <summary>
    /// Unique identification.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of this aggregated row.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("uid")]
    [JsonProperty(PropertyName = "Uid")]
    [JsonPropertyName("Uid")]
    public Guid Uid
    {
        // Guid is a value type, so every instance has a Uid even if nothing assigns one. Label
        // writes this value first, in the Guid's default hyphenated form.
        get;
        set;
    }

    /// <summary>
    /// Billing identifier.
    /// </summary>
    [JsonDocumentation(
        "Identifier used to bill the aggregated calls.",
        Example = "INV-2026-001",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("billing_id")]
    [JsonProperty(PropertyName = "BillingId")]
    [JsonPropertyName("BillingId")]
    public string BillingId
    {
        // The value is a free string mapped to billing_id. Nothing here ties it to
        // BillingReference or checks its format.
        get;
        set;
    }

    /// <summary>
    /// Billing additional reference.
    /// </summary>
    [JsonDocumentation(
        "Free-text reference accompanying the billing identifier.",
        Example = "Project Alpha",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("billing_reference")]
    [JsonProperty(PropertyName = "BillingReference")]
    [JsonPropertyName("BillingReference")]
    public string BillingReference
    {
        // The value is a plain string mapped to billing_reference. It is serialized alongside
        // BillingId but not used in Label.
        get;
        set;
    }

    /// <summary>
    /// Application version.
    /// </summary>
    [JsonDocumentation(
        "Version of the application that made the aggregated calls.",
        Example = "26.0.123",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("application_version")]
    [JsonProperty(PropertyName = "ApplicationVersion")]
    [JsonPropertyName("ApplicationVersion")]
    public string ApplicationVersion
    {
        // The version is kept as a string rather than a System.Version, so values of any shape
        // pass through without parsing.
        get;
        set;
    }

    /// <summary>
    /// Application name.
    /// </summary>
    [JsonDocumentation(
        "Name of the application that made the aggregated calls.",
        Example = "Draritix Query Tool",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("application_name")]
    [JsonProperty(PropertyName = "ApplicationName")]
    [JsonPropertyName("ApplicationName")]
    public string ApplicationName
    {
        // The value is mapped to application_name. Like the other descriptive strings here, it
        // starts as null when unassigned.
        get;
        set;
    }

    /// <summary>
    /// Total number of network roundtrips across the aggregated calls.
    /// </summary>
    [JsonDocumentation(
        "Total number of network roundtrips across the aggregated calls.",
        Example = "15",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("roundtrips")]
    [JsonProperty(PropertyName = "Roundtrips")]
    [JsonPropertyName("Roundtrips")]
    [DisplayFormat(DataFormatString = "{0:N0}")]
    public long Roundtrips
    {
        // The value is a long total with the N0 display format. For example, 15 roundtrips are
        // shown as "15" and 1500 as "1,500".
        get;
        set;
    }

    /// <summary>
    /// Number of rows returned.
    /// </summary>
    [JsonDocumentation(
        "Total number of rows returned across the aggregated calls.",
        Example = "1000",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("row_count")]
    [JsonProperty(PropertyName = "RowCount")]
    [JsonPropertyName("RowCount")]
    [DisplayFormat(DataFormatString = "{0:N0}")]
    public long RowCount
    {
        // Label uses this value as the first of its three trailing numbers. An unassigned row
        // shows 0 there.
        get;
        set;
    }

    /// <summary>
    /// Number of different license keys.
    /// </summary>
    [JsonDocumentation(
        "Number of distinct license keys used by the aggregated calls.",
        Example = "3",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("license_key_count")]
    [JsonProperty(PropertyName = "LicenseKeyCount")]
    [JsonPropertyName("LicenseKeyCount")]
    [DisplayFormat(DataFormatString = "{0:N0}")]
    public long LicenseKeyCount
    {
        // This is a distinct-key count rather than a sum. Unlike the other two distinct counts,
        // Label does not include it.
        get;
        set;
    }

    /// <summary>
    /// Number of different pool identities.
    /// </summary>
    [JsonDocumentation(
        "Number of distinct pool identities used by the aggregated calls.",
        Example = "2",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("pool_identity_count")]
    [JsonProperty(PropertyName = "PoolIdentityCount")]
    [JsonPropertyName("PoolIdentityCount")]
    [DisplayFormat(DataFormatString = "{0:N0}")]
    public long PoolIdentityCount
    {
        // Label writes this value last, after DraretroCount, so the label's trailing numbers
        // appear in the order rows, draretro count, pool identity count.
        get;
        set;
    }

    /// <summary>
    /// Number of different Draritix Installation Identification Data.
    /// </summary>
    [JsonDocumentation(
        "Number of distinct Draritix installation identifiers (DRARETRO) involved in the aggregated calls.",
        Example = "1",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("draretro_count")]
    [JsonProperty(PropertyName = "DraretroCount")]
    [JsonPropertyName("DraretroCount")]
    [DisplayFormat(DataFormatString = "{0:N0}")]
    public long DraretroCount
    {
        // Label writes this value between RowCount and PoolIdentityCount. It defaults to 0 when
        // the column or JSON field is absent.
        get;
        set;
    }

    /// <summary>
    /// Draritix User Identification Data.
    /// </summary>
    [JsonDocumentation(
        "Draritix user identifier (IUID) that made the aggregated calls.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("iuid")]
    [JsonProperty(PropertyName = "Iuid")]
    [JsonPropertyName("Iuid")]
    public string Iuid
    {
        // The identifier is stored as a string, not a Guid, so no GUID parsing or validation
        // happens on assignment.
        get;
        set;
    }

    /// <summary>
    /// Party identification.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the party the aggregated calls were billed to.",
        Example = "12345",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("pty_id")]
    [JsonProperty(PropertyName = "PartyId")]
    [JsonPropertyName("PartyId")]
    public long PartyId
    {
        // The value is a non-nullable long that defaults to 0. The JSON name PartyId differs from
        // the column name pty_id.
        get;
        set;
    }

    /// <summary>
    /// Party name.
    /// </summary>
    [JsonDocumentation(
        "Name of the party the aggregated calls were billed to.",
        Example = "Draritix B.V.",
        AvailableSince = "22.0")]
    [Draritix.Data.ObtaRelbaseColumnName("pty_name")]
    [JsonProperty(PropertyName = "PartyName")]
    [JsonPropertyName("PartyName")]
    public string PartyName
    {
        // Label places this value after the contract code. Because a party name can itself contain
        // spaces, the label's space separators do not split back into fields reliably; the text is
        // for reading only.
        get;
        set;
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
        // The label is rebuilt on every read with no caching, so it always reflects the current
        // values of the six properties it uses.
        get
        {
            // 128 is only a starting capacity. StringBuilder grows past it when a long party name
            // or contract code needs more room.
            var sb = new StringBuilder(128);

            // The Guid is written in its default hyphenated form, e.g.
            // "3f2504e0-4f89-11d3-9a0c-0305e82c3301: ABC123 Draritix B.V. 1000 1 2".
            sb.Append(Uid);
            // A colon and space separate the Guid from the rest. After this, single spaces join
            // the remaining five values.
            sb.Append(": ");
            sb.Append(LicenseContractCode);
            sb.Append(' ');
            sb.Append(PartyName);
            sb.Append(' ');
            // This is the start of the three numeric counts. Each long is appended in its plain
            // form, without the N0 grouping used by the display attributes, so 1000 appears as
            // "1000".
            sb.Append(RowCount);
            sb.Append(' ');
            sb.Append(DraretroCount);
            sb.Append(' ');
            sb.Append(PoolIdentityCount);

            // The label is returned as a fresh string on each read. For example, a row with
            // RowCount 1000, DraretroCount 1 and PoolIdentityCount 2 ends in "1000 1 2".
            return sb.ToString();
        }
    }

    /// <summary>
    /// Full name of the .NET type of this object, <c>Draritix.Cloud.Shared.Models.MonthlyAggregatedSessionIoModel</c>, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.MonthlyAggregatedSessionIoModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.MonthlyAggregatedSessionIoModel",
        AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(MonthlyAggregatedSessionIoModel).FullName!;
}
