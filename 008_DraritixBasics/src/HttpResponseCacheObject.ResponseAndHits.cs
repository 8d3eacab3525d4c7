/*
 * Builds one cached HTTP answer for a text or a binary body, fills in the context of the call, and
 * stores the body compressed with Zstandard or left as is. The public constructors chain to a
 * private one for the shared context. They then call KeepRequest and Compress, and Compress
 * records in CompressionMethod how the bytes were stored; Decompress reads that value back later
 * in GetResponseTextBody and GetResponseBinaryBody. Hit counts and hit times live only in memory,
 * while ToJson and FromJson round-trip the rest of the entry for the disk cache.
 */
using System.Net;
using System.Threading;

using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// The answer itself and the moment, owner and hits of a cached HTTP answer.
/// </summary>
public partial class HttpResponseCacheObject
{
    /// <summary>
    /// Changed only through Interlocked. It is private, so JsonConvert does not serialize it, and
    /// an entry read back by FromJson starts again at zero hits.
    /// </summary>
    private long hits;

    /// <summary>
    /// Gives JsonConvert in FromJson a way to create an empty object and then fill it from the JSON
    /// properties, without stamping a new creation time.
    /// </summary>
    public HttpResponseCacheObject()
    {
    }

    /// <summary>
    /// Keeps a text answer, compressed with Zstandard at <paramref name="compressionLevel"/>; uncompressed when null.
    /// </summary>
    public HttpResponseCacheObject(GlobalState owner, ExecutionOptions executionOptions, string? responseTextBody, Dictionary<string, string>? responseHeaders, string? url, string? method, string? requestBody, int? compressionLevel, string? uniqueHttpCallIdentifier, string? dataContainerId, string? userLogOnCode, string? responseContentType, HttpStatusCode? responseStatusCode, string? partitionCode, string? objectName, ExecutionStatistics? executionStatistics)
        : this(executionOptions, responseHeaders, url, uniqueHttpCallIdentifier, dataContainerId, userLogOnCode, responseContentType, responseStatusCode, partitionCode, executionStatistics)
    {
        // This runs Compress for the request body, which already sets CompressionMethod. The body
        // below uses the same compressionLevel, so both land on the same method.
        KeepRequest(owner, executionOptions, method, requestBody, compressionLevel);

        if (responseTextBody != null)
        {
            // The length kept is in UTF-8 bytes, not characters: "é" counts 2.
            byte[] bytes = EncodingUtility.Utf8NoBom.GetBytes(responseTextBody);
            ResponseTextBodyLength = bytes.Length;
            ResponseTextBodyCompressed = Compress(owner, executionOptions, bytes, compressionLevel);
        }
    }

    /// <summary>
    /// Keeps a binary answer, compressed with Zstandard at <paramref name="compressionLevel"/>; uncompressed when null.
    /// </summary>
    public HttpResponseCacheObject(GlobalState owner, ExecutionOptions executionOptions, byte[]? responseBinaryBody, Dictionary<string, string>? responseHeaders, string? url, string? method, string? requestBody, int? compressionLevel, string? uniqueHttpCallIdentifier, string? dataContainerId, string? userLogOnCode, string? responseContentType, HttpStatusCode? responseStatusCode, string? partitionCode, string? objectName, ExecutionStatistics? executionStatistics)
        : this(executionOptions, responseHeaders, url, uniqueHttpCallIdentifier, dataContainerId, userLogOnCode, responseContentType, responseStatusCode, partitionCode, executionStatistics)
    {
        KeepRequest(owner, executionOptions, method, requestBody, compressionLevel);

        if (responseBinaryBody != null)
        {
            ResponseBinaryBodyLength = responseBinaryBody.Length;
            ResponseBinaryBodyCompressed = Compress(owner, executionOptions, responseBinaryBody, compressionLevel);
        }
    }

    /// <summary>
    /// Shared by both public constructors. It stamps the creation time used by HitsPerHour and
    /// copies logged-session details when executionStatistics carries them.
    /// </summary>
    private HttpResponseCacheObject(ExecutionOptions executionOptions, Dictionary<string, string>? responseHeaders, string? url, string? uniqueHttpCallIdentifier, string? dataContainerId, string? userLogOnCode, string? responseContentType, HttpStatusCode? responseStatusCode, string? partitionCode, ExecutionStatistics? executionStatistics)
    {
        CreationDateUtc = DateTime.UtcNow;
        Id = uniqueHttpCallIdentifier;
        Url = url;
        DataContainerId = dataContainerId;
        LogOnCode = userLogOnCode;
        PartitionCode = partitionCode;
        ResponseHeaders = responseHeaders;
        ResponseContentType = responseContentType;
        ResponseStatusCode = responseStatusCode;
        RemoteCorrelationIds = executionStatistics?.RemoteCorrelationIds;
        LoggedSessionIO? io = executionStatistics?.LoggedSessionIO;
        // Without logged session I/O, the internal-only flag comes from the execution options, and
        // the shared-environment flag defaults to false.
        IsInternalOnly = io?.IsInternalOnly ?? executionOptions.SessionIOIsInternalOnly;
        IsSharedEnvironment = io?.IsSharedEnvironment ?? false;
        UserAgent = io?.UserAgent;
        RequestId = io?.RequestId;
    }

    public DateTime CreationDateUtc { get; set; }
    public string? Method { get; set; }
    public long RequestTextBodyLength { get; set; }
    public long RequestTextBodyCompressedLength { get; set; }
    public string? LogOnCode { get; set; }
    public Dictionary<string, string>? ResponseHeaders { get; set; }
    public string? ResponseContentType { get; set; }
    public HttpStatusCode? ResponseStatusCode { get; set; }
    public string? RemoteCorrelationIds { get; set; }
    public bool IsSharedEnvironment { get; set; }
    public bool IsInternalOnly { get; set; }
    public HttpResponseCacheObjectCompressionMethod CompressionMethod { get; set; }
    public long ResponseTextBodyLength { get; set; }
    public byte[]? ResponseBinaryBodyCompressed { get; set; }
    public long ResponseBinaryBodyLength { get; set; }
    /// <summary>
    /// These derived lengths are recomputed from the stored arrays and are 0 when an array is null.
    /// They are left out of the JSON.
    /// </summary>
    [JsonIgnore]
    public long ResponseBinaryBodyCompressedLength => ResponseBinaryBodyCompressed?.LongLength ?? 0;
    [JsonIgnore]
    public long ResponseTextBodyCompressedLength => ResponseTextBodyCompressed?.LongLength ?? 0;

    /// <summary>
    /// Hits since the answer was kept, and the moments of the first and the last one; null without hits.
    /// </summary>
    [JsonIgnore]
    public int Hits => (int)Interlocked.Read(ref hits);
    [JsonIgnore]
    public DateTime? FirstHitUtc { get; private set; }
    [JsonIgnore]
    public DateTime? LastHitUtc { get; private set; }

    /// <summary>
    /// Hits per hour since the answer was kept.
    /// </summary>
    [JsonIgnore]
    public double HitsPerHour => Interlocked.Read(ref hits) / Math.Max((DateTime.UtcNow - CreationDateUtc).TotalHours, 1d / 60);

    /// <summary>
    /// The count is incremented atomically, and every hit overwrites the last-hit time. The
    /// first-hit time is set only while it is still null, so it keeps the moment of the first hit.
    /// </summary>
    public void RegisterHit(GlobalState owner, ExecutionOptions executionOptions)
    {
        Interlocked.Increment(ref hits);
        LastHitUtc = DateTime.UtcNow;
        FirstHitUtc ??= LastHitUtc;
    }

    /// <summary>
    /// The body is decompressed anew on every call; nothing is cached. A null compressed body
    /// yields null instead of an empty string.
    /// </summary>
    public string? GetResponseTextBody(GlobalState owner, ExecutionOptions executionOptions)
        => ResponseTextBodyCompressed == null ? null : EncodingUtility.Utf8NoBom.GetString(Decompress(owner, executionOptions, ResponseTextBodyCompressed));

    public byte[]? GetResponseBinaryBody(GlobalState owner, ExecutionOptions executionOptions)
        => ResponseBinaryBodyCompressed == null ? null : Decompress(owner, executionOptions, ResponseBinaryBodyCompressed);

    /// <summary>
    /// The answer with its preamble, as JSON, as it is kept in the disk cache.
    /// </summary>
    public byte[] ToJson(GlobalState owner, ExecutionOptions executionOptions)
        => EncodingUtility.Utf8NoBom.GetBytes(JsonConvert.SerializeObject(this, JsonSettings));

    /// <summary>
    /// An answer kept with its preamble as JSON (<see cref="ToJson"/>); null with the reason in
    /// <paramref name="unsupportedFormatMessage"/> when the contents are not such an answer.
    /// </summary>
    /// <param name="requireUrl">Whether an answer without a URL is refused.</param>
    public static HttpResponseCacheObject? FromJson(GlobalState owner, ExecutionOptions executionOptions, byte[]? json, bool requireUrl, out string? unsupportedFormatMessage)
    {
        try
        {
            // A null input gives a null result, which is reported as "No contents.".
            HttpResponseCacheObject? result = json == null ? null : JsonConvert.DeserializeObject<HttpResponseCacheObject>(EncodingUtility.Utf8NoBom.GetString(json), JsonSettings);
            // A URL is checked only when requireUrl is set, and an empty string counts as missing.
            // Whenever a message is set, the method returns null even though the object was
            // parsed.
            unsupportedFormatMessage = result == null ? "No contents." : requireUrl && string.IsNullOrEmpty(result.Url) ? "No URL." : null;

            return unsupportedFormatMessage == null ? result : null;
        }
        catch (JsonException exception)
        {
            // Only JSON parsing errors are caught here. Other exceptions reach the caller.
            unsupportedFormatMessage = exception.Message;
            return null;
        }
    }

    /// <summary>
    /// Null properties are omitted from the JSON, so on reading they keep the values the
    /// parameterless constructor gives them.
    /// </summary>
    private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

    /// <summary>
    /// Keeps the method of the request and the length of its text body, plain and compressed as the answer is.
    /// </summary>
    private void KeepRequest(GlobalState owner, ExecutionOptions executionOptions, string? method, string? requestBody, int? compressionLevel)
    {
        Method = method;

        // Only the lengths of the request body are kept, not its text; the compressed bytes are
        // measured and then dropped.
        if (requestBody != null)
        {
            byte[] bytes = EncodingUtility.Utf8NoBom.GetBytes(requestBody);
            RequestTextBodyLength = bytes.Length;
            RequestTextBodyCompressedLength = Compress(owner, executionOptions, bytes, compressionLevel).LongLength;
        }
    }

    private byte[] Compress(GlobalState owner, ExecutionOptions executionOptions, byte[] data, int? compressionLevel)
    {
        // There is one CompressionMethod per entry. Decompress relies on every compressed array in
        // the entry using the method set by the last call here.
        CompressionMethod = compressionLevel.HasValue ? HttpResponseCacheObjectCompressionMethod.Zstd : HttpResponseCacheObjectCompressionMethod.None;
        return compressionLevel.HasValue ? CompressionUtility.ZstdCompressBytes(owner, executionOptions, data, compressionLevel.Value) : data;
    }

    /// <summary>
    /// Anything not marked Zstd is returned unchanged, as the same array.
    /// </summary>
    private byte[] Decompress(GlobalState owner, ExecutionOptions executionOptions, byte[] data)
        => CompressionMethod == HttpResponseCacheObjectCompressionMethod.Zstd ? CompressionUtility.ZstdDecompressBytes(owner, executionOptions, data) : data;
}
