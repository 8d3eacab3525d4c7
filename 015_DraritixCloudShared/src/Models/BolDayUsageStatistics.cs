/*
 * Holds one organization's usage counters for one UTC day. For each of rows, bytes, duration in
 * milliseconds and request count, it keeps three parts: served from the response cache, fresh, and
 * other. The constructor sets all twelve counters and the last registration time in one call.
 * Afterwards callers can change the cache and fresh counters in place, because they are public
 * fields, while the other counters and the time can only change inside the class. Each field is
 * serialized through a hidden read-only property whose JSON name is the field's own name, for both
 * Newtonsoft.Json and System.Text.Json.
 */
using System;
using System.ComponentModel;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
///     Daily usage of an organization.
///     Daily as calculated in UTC, where reset is at 0 UTC.
/// </summary>
public class BolDayUsageStatistics
{
    /// <summary>
    /// Arguments are stored as given, with no range or sign check. The parameters are grouped by
    /// measure (rows, bytes, duration, requests), which is not the order in which the members are
    /// declared, so callers must match arguments carefully.
    /// </summary>
    public BolDayUsageStatistics(DateTime lastRegistrationUtc, long rowsFromResponseCache, long rowsFresh, long rowsOther, long bytesFromResponseCache, long bytesFresh, long bytesOther, long durationMsFromResponseCache, long durationMsFresh, long durationMsOther, long requestCountFromResponseCache, long requestCountFresh, long requestCountOther)
    {
        LastRegistrationUtc = lastRegistrationUtc;

        RowsFromResponseCache = rowsFromResponseCache;
        RowsFresh = rowsFresh;
        RowsOther = rowsOther;

        BytesFromResponseCache = bytesFromResponseCache;
        BytesFresh = bytesFresh;
        BytesOther = bytesOther;

        DurationMsFromResponseCache = durationMsFromResponseCache;
        DurationMsFresh = durationMsFresh;
        DurationMsOther = durationMsOther;

        RequestCountFromResponseCache = requestCountFromResponseCache;
        RequestCountFresh = requestCountFresh;
        RequestCountOther = requestCountOther;
    }

    /// <summary>
    ///     Type of metadata.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(BolDayUsageStatistics).FullName;

    /// <summary>
    /// The private setter means that in the shown code only the constructor sets this value, and
    /// nothing checks that its Kind is Utc.
    /// </summary>
    [JsonProperty("LastRegistrationUtc")]
    [JsonPropertyName("LastRegistrationUtc")]
    public DateTime LastRegistrationUtc { get; private set; }

    /// <summary>
    /// Because this is a field rather than a property, it can be passed by ref, for example to
    /// Interlocked.Add. Its JSON output comes from the hidden property below, which the editor does
    /// not offer in completion lists.
    /// </summary>
    public long RequestCountFromResponseCache;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [JsonProperty("RequestCountFromResponseCache")]
    [JsonPropertyName("RequestCountFromResponseCache")]
    public long __RequestCountFromResponseCache => RequestCountFromResponseCache;

    public long RequestCountFresh;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [JsonProperty("RequestCountFresh")]
    [JsonPropertyName("RequestCountFresh")]
    public long __RequestCountFresh => RequestCountFresh;

    /// <summary>
    /// Unlike the cache and fresh counters, the other counts have a private setter, so outside code
    /// cannot change them after construction.
    /// </summary>
    [JsonProperty("RequestCountOther")]
    [JsonPropertyName("RequestCountOther")]
    public long RequestCountOther { get; private set; }

    public long DurationMsFromResponseCache;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [JsonProperty("DurationMsFromResponseCache")]
    [JsonPropertyName("DurationMsFromResponseCache")]
    public long __DurationMsFromResponseCache => DurationMsFromResponseCache;

    public long DurationMsFresh;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [JsonProperty("DurationMsFresh")]
    [JsonPropertyName("DurationMsFresh")]
    public long __DurationMsFresh => DurationMsFresh;

    [JsonProperty("DurationMsOther")]
    [JsonPropertyName("DurationMsOther")]
    public long DurationMsOther { get; private set; }

    public long RowsFromResponseCache;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [JsonProperty("RowsFromResponseCache")]
    [JsonPropertyName("RowsFromResponseCache")]
    public long __RowsFromResponseCache => RowsFromResponseCache;

    public long RowsFresh;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [JsonProperty("RowsFresh")]
    [JsonPropertyName("RowsFresh")]
    public long __RowsFresh => RowsFresh;

    [JsonProperty("RowsOther")]
    [JsonPropertyName("RowsOther")]
    public long RowsOther { get; private set; }

    public long BytesFromResponseCache;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [JsonProperty("BytesFromResponseCache")]
    [JsonPropertyName("BytesFromResponseCache")]
    public long __BytesFromResponseCache => BytesFromResponseCache;

    public long BytesFresh;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [JsonProperty("BytesFresh")]
    [JsonPropertyName("BytesFresh")]
    public long __BytesFresh => BytesFresh;

    [JsonProperty("BytesOther")]
    [JsonPropertyName("BytesOther")]
    public long BytesOther { get; private set; }
}
