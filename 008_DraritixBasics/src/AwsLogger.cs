using System.Collections.Concurrent;
using System.Globalization;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Draritix.Basics;

/// <summary>
/// Sends the trace to AWS CloudWatch Logs while <see cref="DraritixTrace.LogTraceToAwsCloudWatch"/>
/// is on and the CloudWatch runtime settings hold a key, a secret and a region. Lines are queued and
/// sent in batches every few seconds, or when flushed, with the PutLogEvents call of CloudWatch Logs,
/// signed with AWS Signature Version 4, to one log stream per process.
/// </summary>
public static class AwsLogger
{
    private const string SERVICE = "logs";
    private const int MAX_QUEUED_MESSAGES = 10000;
    private const int MAX_BATCH_MESSAGES = 1000;
    private const int FLUSH_INTERVAL_MS = 5000;

    private static readonly ConcurrentQueue<(long timestampMs, string message)> queue = new ConcurrentQueue<(long, string)>();
    private static readonly object flushLock = new object();
    private static readonly HttpClient httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
    private static readonly string logStreamName = $"{Environment.MachineName}-{Environment.ProcessId}-{DateTime.UtcNow:yyyyMMddHHmmss}";
    private static Timer flushTimer;
    private static bool logStreamCreated;
    private static string derivedGroup;

    private static TraceCloudWatchRuntimeSettings Settings => RuntimeSettings.Current?.Basics?.Trace?.CloudWatch;

    /// <summary>
    /// Whether the trace goes to CloudWatch: switched on and the settings are complete.
    /// </summary>
    public static bool IsActive
    {
        get
        {
            TraceCloudWatchRuntimeSettings settings = Settings;

            return DraritixTrace.LogTraceToAwsCloudWatch
                && settings != null
                && !string.IsNullOrEmpty(settings.AccessKey)
                && !string.IsNullOrEmpty(settings.SecretKey)
                && !string.IsNullOrEmpty(settings.Region);
        }
    }

    /// <summary>
    /// The AWS region of the log group.
    /// </summary>
    public static string Region => Settings?.Region ?? string.Empty;

    /// <summary>
    /// The log group: the setting, else one derived from the license contract code.
    /// </summary>
    public static string Group
    {
        get
        {
            string group = Settings?.Group;

            return string.IsNullOrEmpty(group) ? derivedGroup ?? string.Empty : group;
        }
    }

    /// <summary>
    /// Queues a trace line for CloudWatch; beyond the maximum the oldest lines are dropped.
    /// </summary>
    public static void AddMessage(GlobalState owner, ExecutionOptions executionOptions, TraceContext traceContext)
    {
        if (traceContext == null)
        {
            return;
        }

        queue.Enqueue((new DateTimeOffset(DateTime.SpecifyKind(traceContext.OccurredUtc, DateTimeKind.Utc)).ToUnixTimeMilliseconds(), traceContext.ToJson(owner, executionOptions)));

        while (queue.Count > MAX_QUEUED_MESSAGES && queue.TryDequeue(out _))
        {
        }

        if (flushTimer == null)
        {
            Interlocked.CompareExchange(ref flushTimer, new Timer(_ => FlushQuietly(), null, FLUSH_INTERVAL_MS, FLUSH_INTERVAL_MS), null);
        }
    }

    /// <summary>
    /// Sends the queued lines to CloudWatch.
    /// </summary>
    public static void Flush(GlobalState owner, ExecutionOptions executionOptions)
    {
        lock (flushLock)
        {
            if (!IsActive || queue.IsEmpty)
            {
                return;
            }

            string group = Settings.Group;

            if (string.IsNullOrEmpty(group))
            {
                derivedGroup ??= "/draritix/" + (LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode ?? "unlicensed") + "/trace";
                group = derivedGroup;
            }

            if (!logStreamCreated)
            {
                Send("CreateLogStream", JsonSerializer.Serialize(new { logGroupName = group, logStreamName }), true);
                logStreamCreated = true;
            }

            while (!queue.IsEmpty)
            {
                List<(long timestampMs, string message)> batch = new List<(long, string)>();

                while (batch.Count < MAX_BATCH_MESSAGES && queue.TryDequeue(out (long, string) item))
                {
                    batch.Add(item);
                }

                var logEvents = batch.OrderBy(item => item.timestampMs).Select(item => new { timestamp = item.timestampMs, message = item.message });

                Send("PutLogEvents", JsonSerializer.Serialize(new { logGroupName = group, logStreamName, logEvents }), false);
            }
        }
    }

    private static void FlushQuietly()
    {
        try
        {
            Flush(GlobalStates.DRARITIX_DATA_FRAMEWORK, null);
        }
        catch (Exception)
        {
            // The trace may never fail the process; the lines of a failed batch are lost.
        }
    }

    /// <summary>
    /// Calls an action of CloudWatch Logs, signed with AWS Signature Version 4.
    /// </summary>
    /// <param name="alreadyExistsIsFine">Whether an answer that the resource exists already counts as success.</param>
    private static void Send(string action, string body, bool alreadyExistsIsFine)
    {
        TraceCloudWatchRuntimeSettings settings = Settings;
        string region = settings.Region;
        string host = $"{SERVICE}.{region}.amazonaws.com";
        DateTime now = DateTime.UtcNow;
        string amzDate = now.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
        string date = now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        string contentType = "application/x-amz-json-1.1";
        string target = "Logs_20140328." + action;
        string signedHeaders = "content-type;host;x-amz-date;x-amz-target";
        byte[] bodyBytes = Encoding.UTF8.GetBytes(body);

        string canonicalRequest = $"POST\n/\n\ncontent-type:{contentType}\nhost:{host}\nx-amz-date:{amzDate}\nx-amz-target:{target}\n\n{signedHeaders}\n{Hex(SHA256.HashData(bodyBytes))}";
        string scope = $"{date}/{region}/{SERVICE}/aws4_request";
        string stringToSign = $"AWS4-HMAC-SHA256\n{amzDate}\n{scope}\n{Hex(SHA256.HashData(Encoding.UTF8.GetBytes(canonicalRequest)))}";

        byte[] key = Hmac(Encoding.UTF8.GetBytes("AWS4" + settings.SecretKey), date);
        key = Hmac(key, region);
        key = Hmac(key, SERVICE);
        key = Hmac(key, "aws4_request");
        string signature = Hex(Hmac(key, stringToSign));

        using HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, $"https://{host}/");
        request.Content = new ByteArrayContent(bodyBytes);
        request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
        request.Headers.TryAddWithoutValidation("X-Amz-Date", amzDate);
        request.Headers.TryAddWithoutValidation("X-Amz-Target", target);
        request.Headers.TryAddWithoutValidation("Authorization", $"AWS4-HMAC-SHA256 Credential={settings.AccessKey}/{scope}, SignedHeaders={signedHeaders}, Signature={signature}");

        using HttpResponseMessage response = httpClient.Send(request);

        if (!response.IsSuccessStatusCode)
        {
            string answer = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

            if (!(alreadyExistsIsFine && answer.Contains("ResourceAlreadyExistsException", StringComparison.Ordinal)))
            {
                throw new HttpRequestException($"CloudWatch Logs answered {(int)response.StatusCode} on {action}: {answer}");
            }
        }
    }

    private static byte[] Hmac(byte[] key, string data) => HMACSHA256.HashData(key, Encoding.UTF8.GetBytes(data));

    private static string Hex(byte[] bytes) => Convert.ToHexString(bytes).ToLowerInvariant();
}
