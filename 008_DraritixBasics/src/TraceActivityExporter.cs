using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;



namespace Draritix.Basics
{
  /// <summary>
  /// Ships the <see cref="TraceActivity"/> spans of local tracing as OpenTelemetry spans over
  /// OTLP/HTTP (JSON) to a running backend such as Jaeger (<c>http://localhost:4318</c>).
  /// </summary>
  /// <remarks>
  /// Started via <see cref="Start(GlobalState, ExecutionOptions, String, String, Int32, String, Boolean)"/>
  /// or via <see cref="StartFromEnvironment(GlobalState, ExecutionOptions, String)"/> when
  /// <c>DRARITIX_TRACE_OTLP_ENDPOINT</c> names a backend. Shipping is strictly optional and never
  /// affects query execution: finished spans are queued by a .NET <see cref="ActivityListener"/>
  /// registration and shipped asynchronously. A full queue never blocks the thread that emits
  /// the span but counts a drop instead.
  /// </remarks>
  public static class TraceActivityExporter
  {
    /// <summary>Milliseconds between the shipment of buffered spans.</summary>
    public const Int32 DEFAULT_FLUSH_INTERVAL_MS = 2000;

    /// <summary>Capacity of the span queue; more spans than this since the last shipment are dropped.</summary>
    public const Int32 MAX_QUEUE_LENGTH = 10000;

    /// <summary>Maximum number of spans per shipment.</summary>
    public const Int32 MAX_SPANS_PER_BATCH = 512;

    private static readonly ConcurrentQueue<Activity> pendingActivities = new ConcurrentQueue<Activity>();

    private static readonly Object syncRoot = new Object();

    private static readonly DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private static ActivityListener listener;

    private static CancellationTokenSource cancellationTokenSource;

    private static Task shipLoopTask;

    private static HttpClient httpClient;

    private static String tracesEndpoint;

    private static String serviceName = "Draritix";

    private static Boolean compressEnabled = true;

    private static Int64 bytesRendered;

    private static Int64 bytesShipped;

    private static Int32 queueLength;

    private static Int64 spansExported;

    private static Int64 spansDropped;

    private static Int64 batchesFailed;

    private static Boolean isRunning;

    /// <summary>
    /// Milliseconds between the shipment of buffered spans, read from <see cref="RuntimeSettings"/>.
    /// Falls back to <see cref="DEFAULT_FLUSH_INTERVAL_MS"/> when not set or not positive.
    /// </summary>
    public static Int32 FlushIntervalMs
    {
      get
      {
        // Zero, negative or unset values fall back to 2,000 ms.
        return RuntimeSettings.Current.Basics.Trace.Otlp.FlushMs is Int32 bufferedInMsNonNull && bufferedInMsNonNull > 0 ? bufferedInMsNonNull : DEFAULT_FLUSH_INTERVAL_MS;
      }
    }

    /// <summary>Whether the shipment of rendered batches is gzip-compressed.</summary>
    public static Boolean CompressShipments
    {
      get
      {
        return Volatile.Read(ref compressEnabled);
      }
    }

    /// <summary>Number of buffered spans awaiting their shipment.</summary>
    public static Int32 QueueLength
    {
      get
      {
        return Volatile.Read(ref queueLength);
      }
    }

    /// <summary>Indicates whether an exporter currently ships the local spans.</summary>
    public static Boolean IsRunning
    {
      get
      {
        return isRunning;
      }

      private set
      {
        isRunning = value;
      }
    }

    /// <summary>Number of spans shipped to the backend and answered with a success status.</summary>
    public static Int64 SpansExported
    {
      get
      {
        return Interlocked.Read(ref spansExported);
      }
    }

    /// <summary>Number of spans dropped because the queue was full or the shipment failed.</summary>
    public static Int64 SpansDropped
    {
      get
      {
        return Interlocked.Read(ref spansDropped);
      }
    }

    /// <summary>Volume in bytes of all OTLP/JSON batches rendered before compression.</summary>
    public static Int64 BytesRendered
    {
      get
      {
        return Interlocked.Read(ref bytesRendered);
      }
    }

    /// <summary>Volume in bytes actually shipped, after compression if <see cref="CompressShipments"/> is true.</summary>
    public static Int64 BytesShipped
    {
      get
      {
        return Interlocked.Read(ref bytesShipped);
      }
    }

    /// <summary>Number of shipments that failed either on the HTTP protocol status or at transport level.</summary>
    public static Int64 BatchesFailed
    {
      get
      {
        return Interlocked.Read(ref batchesFailed);
      }
    }

    /// <summary>
    /// Starts the shipment of the local spans to an OTLP/HTTP receiver.
    /// </summary>
    /// <param name="owner">Owner state for error and operational logging.</param>
    /// <param name="executionOptions">Execution options for error and operational logging.</param>
    /// <param name="endpointUrl">Base URL of the OTLP/HTTP receiver, e.g. <c>http://localhost:4318</c>.</param>
    /// <param name="serviceNameToReport">Value of the <c>service.name</c> resource attribute.</param>
    /// <param name="flushIntervalMs">Milliseconds between the shipments of buffered spans.</param>
    /// <param name="headers">Comma separated name=value pairs added to every shipment, e.g. for tenant and authorization information.</param>
    /// <param name="compress">Indicates whether shipments are gzip-compressed.</param>
    /// <returns>True if the shipment is active.</returns>
    public static Boolean Start(GlobalState owner, ExecutionOptions executionOptions, String endpointUrl, String serviceNameToReport, Int32 flushIntervalMs = DEFAULT_FLUSH_INTERVAL_MS, String headers = null, Boolean compress = true)
    {
      lock (syncRoot)
      {
        if (IsRunning)
        {
          // A second Start while running is refused and keeps the first configuration.
          return false;
        }

        try
        {
          tracesEndpoint = endpointUrl.TrimEnd('/') + "/v1/traces";
          compressEnabled = compress;
          serviceName = serviceNameToReport;
          // The timeout bounds how long one synchronous shipment can block the loop or Stop.
          httpClient = new HttpClient() { Timeout = TimeSpan.FromSeconds(10) };

          ApplyHeaders(owner, executionOptions, httpClient, headers);

          listener = new ActivityListener()
          {
            ShouldListenTo = TraceActivity.ShouldExport,
            Sample = (ref ActivityCreationOptions<ActivityContext> options) => ShouldRecord(ref options),
            SampleUsingParentId = (ref ActivityCreationOptions<String> options) => ActivitySamplingResult.AllDataAndRecorded,
            ActivityStopped = QueueActivity
          };

          ActivitySource.AddActivityListener(listener);

          // Detached, so neither the execution-scoped cancellation source nor the short
          // execution session would control the shipment; it spans all queries of the process.
          using (SessionScope.Detach())
          {
            cancellationTokenSource = new CancellationTokenSource();
            shipLoopTask = Task.Run(() => ShipLoop(owner, executionOptions, flushIntervalMs, cancellationTokenSource.Token));
          }

          IsRunning = true;

          DraritixTrace.WriteLine(owner, executionOptions, $"Shipping spans of service '{serviceName}' to '{tracesEndpoint}' every {flushIntervalMs:N0} ms.", "itgenbed041", LoggingLevel.Debug, tags: LoggingTags.TracingTags);

          return true;
        }
        catch (Exception exception)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Spans will not be shipped to '" + endpointUrl + "': " + exception.Message, "itgenbed045", LoggingLevel.Warning, stackTrace: exception.StackTrace, tags: LoggingTags.TracingTags);
          return false;
        }
      }
    }

    /// <summary>
    /// Starts the shipment of the local spans when the environment variable
    /// <c>DRARITIX_TRACE_OTLP_ENDPOINT</c> names an OTLP/HTTP receiver.
    /// </summary>
    /// <param name="owner">Owner state for error and operational logging.</param>
    /// <param name="executionOptions">Execution options for error and operational logging.</param>
    /// <param name="defaultServiceName">Value of the <c>service.name</c> resource attribute if <c>DRARITIX_TRACE_SERVICE_NAME</c> is not set.</param>
    /// <returns>True if the shipment is active.</returns>
    public static Boolean StartFromEnvironment(GlobalState owner, ExecutionOptions executionOptions, String defaultServiceName)
    {
      try
      {
        String endpoint = Environment.GetEnvironmentVariable("DRARITIX_TRACE_OTLP_ENDPOINT");

        if (String.IsNullOrEmpty(endpoint))
        {
          return false;
        }

        // Only an unset variable falls back to the default. An empty value is used as it is.
        String serviceName = Environment.GetEnvironmentVariable("DRARITIX_TRACE_SERVICE_NAME") ?? defaultServiceName ?? "Draritix";

        return Start(
          owner
        , executionOptions
        , endpoint
        , serviceName
        , FlushIntervalMs
        , Environment.GetEnvironmentVariable("DRARITIX_TRACE_OTLP_HEADERS")
        , RuntimeSettings.Current.Basics.Trace.Otlp.CompressionEnabled
        );
      }
      catch (Exception exception)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Spans will not be shipped: " + exception.Message, "itgenbed051", LoggingLevel.Warning, stackTrace: exception.StackTrace, tags: LoggingTags.TracingTags);
        return false;
      }
    }

    /// <summary>
    /// Adds the comma separated name=value pairs as default request headers to the client.
    /// </summary>
    private static void ApplyHeaders(GlobalState owner, ExecutionOptions executionOptions, HttpClient client, String headers)
    {
      if (String.IsNullOrEmpty(headers))
      {
        return;
      }

      foreach (String header in headers.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
      {
        Int32 separator = header.IndexOf('=');

        // A separator at 0 means an empty name, and -1 means there is no '=' at all. Both are
        // skipped.
        if (0 >= separator)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "A header for the shipment of spans is not of the form name=value and is skipped.", "itgenbed052", LoggingLevel.Warning, tags: LoggingTags.TracingTags);
          continue;
        }

        String name = header.Substring(0, separator).Trim();
        String value = header.Substring(separator + 1).Trim();

        try
        {
          // Removing first makes a repeated header name keep its last value instead of collecting
          // values.
          client.DefaultRequestHeaders.Remove(name);
          client.DefaultRequestHeaders.Add(name, value);
        }
        catch (Exception e)
        {
          // A refused header is logged and skipped, so one bad pair does not stop the shipment
          // from starting.
          DraritixTrace.WriteLine(owner, executionOptions, "The header '" + name + "' for the shipment of spans was refused: " + e.Message, "itgenbed053", LoggingLevel.Warning, tags: LoggingTags.TracingTags);
        }
      }
    }

    /// <summary>
    /// Stops the shipment after shipping the remaining buffered spans.
    /// </summary>
    /// <param name="owner">Owner state for error and operational logging.</param>
    /// <param name="executionOptions">Execution options for error and operational logging.</param>
    /// <remarks>
    /// Exporting is only stopped. The registration of <see cref="TraceActivity"/> remains active.
    /// </remarks>
    public static void Stop(GlobalState owner, ExecutionOptions executionOptions)
    {
      lock (syncRoot)
      {
        if (!IsRunning)
        {
          return;
        }

        // The flag is cleared under the lock first, so a concurrent Start waits and then sees a
        // stopped exporter.
        IsRunning = false;

        try
        {
          // Disposing the listener first stops the listener from queuing new spans, so the final
          // flush drains a queue that no longer grows from it.
          listener?.Dispose();
          listener = null;

          cancellationTokenSource?.Cancel();

          // The final flush must run before the client is disposed and nulled, since ShipBatch
          // drops every batch once the client is null.
          Flush(owner, executionOptions);

          shipLoopTask = null;

          httpClient?.Dispose();
          httpClient = null;

          DraritixTrace.WriteLine(owner, executionOptions, $"Stopped shipping spans after {SpansExported:N0} exported, {SpansDropped:N0} dropped and {BatchesFailed:N0} failed shipments.", "itgenbed042", LoggingLevel.Debug, tags: LoggingTags.TracingTags);
        }
        catch (Exception exception)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Stopping the shipment of spans failed with: " + exception.Message, "itgenbed043", LoggingLevel.Warning, stackTrace: exception.StackTrace, tags: LoggingTags.TracingTags);
        }
      }
    }

    /// <summary>
    /// Shipment-loop that ships buffered spans every <paramref name="flushIntervalMs"/> milliseconds
    /// until cancelled or stopped.
    /// </summary>
    private static async Task ShipLoop(GlobalState owner, ExecutionOptions executionOptions, Int32 flushIntervalMs, CancellationToken cancellationToken)
    {
      while (!cancellationToken.IsCancellationRequested)
      {
        try
        {
          // Cancelling the delay is the normal way the loop ends when Stop runs.
          await Task.Delay(flushIntervalMs, cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
          break;
        }

        try
        {
          Flush(owner, executionOptions);
        }
        catch (Exception)
        {
          // Failures of a shipment must never terminate this loop.
        }
      }
    }

    /// <summary>
    /// Ships all currently buffered spans as batches of at most <see cref="MAX_SPANS_PER_BATCH"/>.
    /// </summary>
    /// <param name="owner">Owner state for error logging.</param>
    /// <param name="executionOptions">Execution options for error logging.</param>
    /// <returns>The number of successfully shipped spans.</returns>
    /// <remarks>
    /// Called from both the shipment loop and <see cref="Stop(GlobalState, ExecutionOptions)"/>, independent of <see cref="IsRunning"/>.
    /// </remarks>
    public static Int32 Flush(GlobalState owner, ExecutionOptions executionOptions)
    {
      Int32 shipped = 0;
      List<Activity> batch;

      // Draining repeats until the queue is empty, so spans queued while earlier batches were sent
      // go out in the same call.
      while ((batch = DrainBatch()).Count > 0)
      {
        if (ShipBatch(owner, executionOptions, batch))
        {
          // Only batches answered with success count. Failed ones are already counted as dropped
          // in ShipBatch.
          shipped += batch.Count;
        }
      }

      return shipped;
    }

    private static ActivitySamplingResult ShouldRecord(ref ActivityCreationOptions<ActivityContext> options)
    {
      return TraceActivity.ShouldExport(options.Source, options.Parent) ? ActivitySamplingResult.AllDataAndRecorded : ActivitySamplingResult.None;
    }

    /// <summary>
    /// Queues a finished span for shipment.
    /// </summary>
    private static void QueueActivity(Activity activity)
    {
      // Spans that sampling rejected carry no data, so they are neither queued nor counted as
      // dropped.
      if (!activity.IsAllDataRequested)
      {
        return;
      }

      // The slot is reserved by incrementing first and is given back if that overshoots. This
      // keeps the check and the count atomic without a lock. With 10,000 queued, the next span
      // raises the count to 10,001, is dropped, and the count returns to 10,000.
      if (Interlocked.Increment(ref queueLength) > MAX_QUEUE_LENGTH)
      {
        Interlocked.Decrement(ref queueLength);
        Interlocked.Increment(ref spansDropped);
        return;
      }

      pendingActivities.Enqueue(activity);
    }

    /// <summary>
    /// Dequeues at most <see cref="MAX_SPANS_PER_BATCH"/> spans.
    /// </summary>
    private static List<Activity> DrainBatch()
    {
      // The capacity is sized to the expected batch. With 3 queued it is 3, with 2,000 queued it
      // is 512, and with an empty queue it is 1, because a capacity of 0 is avoided.
      List<Activity> batch = new List<Activity>(Math.Min(MAX_SPANS_PER_BATCH, Math.Max(queueLength, 1)));

      while (batch.Count < MAX_SPANS_PER_BATCH && pendingActivities.TryDequeue(out Activity activity))
      {
        // The counter drops for every dequeued entry, null ones included, so it keeps matching the
        // queue content.
        Interlocked.Decrement(ref queueLength);

        if (activity != null)
        {
          batch.Add(activity);
        }
      }

      return batch;
    }

    private static Boolean ShipBatch(GlobalState owner, ExecutionOptions executionOptions, List<Activity> batch)
    {
      // The fields are read once into locals because Stop may null them while a shipment runs.
      // Without a client or endpoint, the batch is counted as dropped rather than sent.
      HttpClient client = httpClient;
      String endpoint = tracesEndpoint;

      if (client == null || String.IsNullOrEmpty(endpoint))
      {
        Interlocked.Add(ref spansDropped, batch.Count);
        return false;
      }

      try
      {
        Byte[] body = Render(batch);

        // This counts the size before compression. The size after compression is counted
        // separately below, so the two counters show the compression ratio.
        Interlocked.Add(ref bytesRendered, body.Length);

        using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, endpoint))
        {
          request.Headers.Accept.ParseAdd("application/json");

          if (compressEnabled)
          {
            body = Compress(body);
          }

          Interlocked.Add(ref bytesShipped, body.Length);

          request.Content = new ByteArrayContent(body);
          request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

          if (compressEnabled)
          {
            request.Content.Headers.ContentEncoding.Add("gzip");
          }

          Activity suppressedCurrent = Activity.Current;

          // Clearing the ambient span keeps the HTTP request of the shipment from being parented
          // to whatever span is current on this thread. It is restored in the finally block so the
          // caller's context is unchanged even when the send throws.
          Activity.Current = null;

          HttpResponseMessage sentResponse;

          try
          {
            sentResponse = client.SendAsync(request).GetAwaiter().GetResult();
          }
          finally
          {
            Activity.Current = suppressedCurrent;
          }

          using (HttpResponseMessage response = sentResponse)
          {
            if (!response.IsSuccessStatusCode)
            {
              // The response body is read only for the log and cut to 240 characters.
              String responseBody = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

              Interlocked.Increment(ref batchesFailed);
              Interlocked.Add(ref spansDropped, batch.Count);

              DraritixTrace.WriteLine(owner, executionOptions, $"Shipping {batch.Count:N0} spans to '{endpoint}' was answered with {(Int32)response.StatusCode}: {responseBody.Substring(0, Math.Min(responseBody.Length, 240))}", "itgenbed050", LoggingLevel.Warning, tags: LoggingTags.TracingTags, rowsProcessed: batch.Count);

              return false;
            }

            Interlocked.Add(ref spansExported, batch.Count);

            return true;
          }
        }
      }
      catch (Exception exception)
      {
        Interlocked.Increment(ref batchesFailed);
        Interlocked.Add(ref spansDropped, batch.Count);

        DraritixTrace.WriteLine(owner, executionOptions, $"Shipping {batch.Count:N0} spans to '{endpoint}' failed with: {exception.Message}", "itgenbed044", LoggingLevel.Warning, tags: LoggingTags.TracingTags, rowsProcessed: batch.Count, stackTrace: exception.StackTrace);

        return false;
      }
    }

    private static Byte[] Compress(Byte[] content)
    {
      // The initial capacity is a guess of one eighth of the input. The stream grows if the output
      // is larger.
      using (MemoryStream result = new MemoryStream(content.Length / 8))
      {
        // The gzip stream leaves the target open and must be disposed before ToArray, because only
        // disposal writes the final block and trailer.
        using (GZipStream gzip = new GZipStream(result, CompressionLevel.Fastest, true))
        {
          gzip.Write(content, 0, content.Length);
        }

        return result.ToArray();
      }
    }

    /// <summary>
    /// Renders spans as an OTLP/JSON ExportTraceServiceRequest.
    /// </summary>
    /// <param name="batch">Spans to render.</param>
    /// <returns>UTF-8 encoded request body.</returns>
    public static Byte[] Render(List<Activity> batch)
    {
      using (MemoryStream stream = new MemoryStream(4096))
      {
        using (Utf8JsonWriter json = new Utf8JsonWriter(stream))
        {
          json.WriteStartObject();
          json.WriteStartArray("resourceSpans");
          json.WriteStartObject();

          json.WriteStartObject("resource");
          json.WriteStartArray("attributes");

          // The batch is rendered as one resource with one scope, and service.name is its only
          // resource attribute.
          WriteStringAttribute(json, "service.name", serviceName);

          json.WriteEndArray();
          json.WriteEndObject();

          json.WriteStartArray("scopeSpans");
          json.WriteStartObject();

          json.WriteStartObject("scope");
          json.WriteString("name", "Draritix");
          json.WriteEndObject();

          json.WriteStartArray("spans");

          foreach (Activity activity in batch)
          {
            WriteSpan(json, activity);
          }

          json.WriteEndArray();
          json.WriteEndObject();
          json.WriteEndArray();
          json.WriteEndObject();
          json.WriteEndArray();
          json.WriteEndObject();
        }

        return stream.ToArray();
      }
    }

    private static void WriteSpan(Utf8JsonWriter json, Activity activity)
    {
      json.WriteStartObject();

      json.WriteString("traceId", activity.TraceId.ToHexString());
      json.WriteString("spanId", activity.SpanId.ToHexString());

      // Root spans have no parent, so the field is left out instead of being written as zeros.
      if (activity.ParentSpanId != default(ActivitySpanId))
      {
        json.WriteString("parentSpanId", activity.ParentSpanId.ToHexString());
      }

      json.WriteString("name", activity.DisplayName);
      // OTLP numbers span kinds as 1 internal, 2 server, 3 client, 4 producer and 5 consumer.
      json.WriteNumber("kind", MapKind(activity.Kind));

      Int64 startNanoseconds = UnixNanoseconds(activity.StartTimeUtc);

      // OTLP/JSON encodes 64-bit integers as decimal strings. The invariant culture keeps group
      // separators and other local formatting out of them.
      json.WriteString("startTimeUnixNano", startNanoseconds.ToString(CultureInfo.InvariantCulture));
      // The end time is derived from the start time plus the duration. A 1.5 ms span ends
      // 1,500,000 ns after its start.
      json.WriteString("endTimeUnixNano", (startNanoseconds + (Int64)(activity.Duration.TotalMilliseconds * 1000000.0)).ToString(CultureInfo.InvariantCulture));

      json.WriteStartArray("attributes");

      foreach (KeyValuePair<String, Object> tag in activity.TagObjects)
      {
        // Every tag value is shipped as a string attribute. A null value becomes an empty string.
        WriteStringAttribute(json, tag.Key, tag.Value?.ToString());
      }

      json.WriteEndArray();

      Boolean eventsWritten = false;
      Int32 eventsWritten2 = 0;

      foreach (ActivityEvent traceEvent in activity.Events)
      {
        // At most 128 events are shipped per span.
        if (eventsWritten2 >= 128)
        {
          break;
        }

        // The events array is opened only when a first event exists, so spans without events carry
        // no empty array.
        if (!eventsWritten)
        {
          json.WriteStartArray("events");

          eventsWritten = true;
        }

        json.WriteStartObject();
        json.WriteString("timeUnixNano", UnixNanoseconds(traceEvent.Timestamp.UtcDateTime).ToString(CultureInfo.InvariantCulture));
        json.WriteString("name", traceEvent.Name);

        json.WriteStartArray("attributes");

        foreach (KeyValuePair<String, Object> tag in traceEvent.Tags)
        {
          WriteStringAttribute(json, tag.Key, tag.Value?.ToString());
        }

        json.WriteEndArray();
        json.WriteEndObject();
        ++eventsWritten2;
      }

      if (eventsWritten)
      {
        json.WriteEndArray();
      }

      // Only error status is written. In OTLP, code 2 marks an error, and a span without status
      // counts as unset.
      if (activity.Status == ActivityStatusCode.Error)
      {
        json.WriteStartObject("status");
        json.WriteNumber("code", 2);

        if (!String.IsNullOrEmpty(activity.StatusDescription))
        {
          json.WriteString("message", activity.StatusDescription);
        }

        json.WriteEndObject();
      }

      json.WriteEndObject();
    }

    private static void WriteStringAttribute(Utf8JsonWriter json, String key, String value)
    {
      json.WriteStartObject();
      json.WriteString("key", key);

      json.WriteStartObject("value");
      json.WriteString("stringValue", value ?? String.Empty);

      json.WriteEndObject();
      json.WriteEndObject();
    }

    /// <summary>
    /// Every kind not listed, including internal, maps to 1.
    /// </summary>
    private static Int32 MapKind(ActivityKind kind)
    {
      switch (kind)
      {
        case ActivityKind.Server:
          return 2;
        case ActivityKind.Client:
          return 3;
        case ActivityKind.Producer:
          return 4;
        case ActivityKind.Consumer:
          return 5;
        default:
          return 1;
      }
    }

    private static Int64 UnixNanoseconds(DateTime utc)
    {
      // .NET ticks are 100 ns.
      return (utc.ToUniversalTime().Ticks - unixEpoch.Ticks) * 100;
    }
  }
}
