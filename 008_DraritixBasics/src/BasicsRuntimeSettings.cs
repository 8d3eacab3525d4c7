namespace Draritix.Basics
{
  /// <summary>
  /// Settings of Draritix.Basics.
  /// </summary>
  [JsonDocumentation (
  "Settings of Draritix.Basics.",
  Title          = "Draritix Basics Runtime Settings",
  AvailableSince = "27.1")]
  public class BasicsRuntimeSettings
  {
    /// <summary>
    /// Settings of the trace.
    /// </summary>
    [JsonDocumentation (
    "Settings of the trace.",
    AvailableSince = "27.1")]
    public TraceRuntimeSettings Trace { get; set; } =
      new TraceRuntimeSettings ();

    /// <summary>
    /// Settings of the detection of the operating system and of the checks at the start of a
    /// product.
    /// </summary>
    [JsonDocumentation (
    "Settings of the detection of the operating system and of the checks at the start of a " +
    "product.",
    Title          = "Os Platform Runtime Settings",
    AvailableSince = "27.1")]
    public OsPlatformRuntimeSettings OsPlatform { get; set; } =
      new OsPlatformRuntimeSettings ();

    /// <summary>
    /// Settings of the HTTP clients of the products.
    /// </summary>
    [JsonDocumentation (
    "Settings of the HTTP clients of the products.",
    AvailableSince = "27.1")]
    public HttpRuntimeSettings Http { get; set; } =
      new HttpRuntimeSettings ();

    /// <summary>
    /// Settings of the connection of a product with Draritix Customer Service.
    /// </summary>
    [JsonDocumentation (
    "Settings of the connection of a product with Draritix Customer Service.",
    Title          = "Customer Service Runtime Settings",
    AvailableSince = "27.1")]
    public CustomerServiceRuntimeSettings CustomerService { get; set; } =
      new CustomerServiceRuntimeSettings ();

    /// <summary>
    /// Settings of the internal consistency checks of the engine and of the start-up.
    /// </summary>
    [JsonDocumentation (
    "Settings of the internal consistency checks of the engine and of the start-up.",
    Title          = "Checks Runtime Settings",
    AvailableSince = "27.1")]
    public ChecksRuntimeSettings Checks { get; set; } =
      new ChecksRuntimeSettings ();

    /// <summary>
    /// Settings of the default thread pool.
    /// </summary>
    [JsonDocumentation (
    "Settings of the default thread pool.",
    Title          = "Thread Pool Runtime Settings",
    AvailableSince = "27.1")]
    public ThreadPoolRuntimeSettings ThreadPool { get; set; } =
      new ThreadPoolRuntimeSettings ();
  }

  /// <summary>
  /// Settings of the HTTP clients of the products.
  /// </summary>
  [JsonDocumentation (
  "Settings of the HTTP clients of the products.",
  Title          = "Http Runtime Settings",
  AvailableSince = "27.1")]
  public class HttpRuntimeSettings
  {
    /// <summary>
    /// Which compressions of a response an HTTP client asks for and decompresses by itself.
    /// </summary>
    [JsonDocumentation (
    "Which compressions of a response an HTTP client asks for and decompresses by itself.",
    AvailableSince = "27.1")]
    public HttpDecompressionRuntimeSettings Decompression { get; set; } =
      new HttpDecompressionRuntimeSettings ();
  }

  /// <summary>
  /// Which compressions of a response an HTTP client asks for and decompresses by itself.
  ///
  /// A compression which is switched off is neither asked for nor decompressed, so that a
  /// counterparty answers uncompressed or with another compression.
  /// </summary>
  [JsonDocumentation (
  "Which compressions of a response an HTTP client asks for and decompresses by itself. " +
  "A compression which is switched off is neither asked for nor decompressed, so that a " +
  "counterparty answers uncompressed or with another compression.",
  Title          = "Http Decompression Runtime Settings",
  AvailableSince = "27.1")]
  public class HttpDecompressionRuntimeSettings
  {
    /// <summary>
    /// Whether the compression gzip, content coding gzip, is asked for and decompressed in the
    /// response to an HTTP request.
    /// </summary>
    [JsonDocumentation (
    "Whether the compression gzip, content coding gzip, is asked for and decompressed in the " +
    "response to an HTTP request.",
    Example        = "true",
    Default        = true,
    AvailableSince = "27.1")]
    public bool GzipEnabled { get; set; } = true;

    /// <summary>
    /// Whether the compression deflate, content coding deflate, is asked for and decompressed in the
    /// response to an HTTP request.
    ///
    /// The older content coding compress is not supported by .NET and is never asked for.
    /// </summary>
    [JsonDocumentation (
    "Whether the compression deflate, content coding deflate, is asked for and decompressed in " +
    "the response to an HTTP request. The older content coding compress is not supported by " +
    ".NET and is never asked for.",
    Example        = "true",
    Default        = true,
    AvailableSince = "27.1")]
    public bool DeflateEnabled { get; set; } = true;

    /// <summary>
    /// Whether the compression Brotli, content coding br, is asked for and decompressed in the
    /// response to an HTTP request.
    ///
    /// Switch it off to avoid decompressing Brotli data of a counterparty which is not trusted,
    /// such as with CVE-2026-111497 in a .NET runtime older than 10.0.14.
    ///
    /// Applies to .NET 10 only; .NET Framework does not support Brotli.
    /// </summary>
    [JsonDocumentation (
    "Whether the compression Brotli, content coding br, is asked for and decompressed in the " +
    "response to an HTTP request. Switch it off to avoid decompressing Brotli data of a " +
    "counterparty which is not trusted, such as with CVE-2026-111497 in a .NET runtime older " +
    "than 10.0.14. Applies to .NET 10 only; .NET Framework does not support Brotli.",
    Example        = "true",
    Default        = true,
    AvailableSince = "27.1")]
    public bool BrotliEnabled { get; set; } = true;
  }

  /// <summary>
  /// Settings of the trace.
  /// </summary>
  [JsonDocumentation (
  "Settings of the trace.",
  Title          = "Trace Runtime Settings",
  AvailableSince = "27.1")]
  public class TraceRuntimeSettings
  {
    /// <summary>
    /// The maximum number of trace records which wait for the forwarder.
    ///
    /// Above it the oldest records at debug level are dropped and the drop is reported as a
    /// warning; warnings and more severe records are never dropped.
    ///
    /// A record holds some 760 bytes.
    ///
    /// A value of at most 0 restores the default.
    /// </summary>
    [JsonDocumentation (
    "The maximum number of trace records which wait for the forwarder. " +
    "Above it the oldest records at debug level are dropped and the drop is reported as a warning; " +
    "warnings and more severe records are never dropped. " +
    "A record holds some 760 bytes. " +
    "A value of at most 0 restores the default.",
    Example        = "50000",
    Default        = 50000,
    AvailableSince = "27.1")]
    public int MaxQueuedRecords { get; set; } = 50000;

    /// <summary>
    /// Settings of the shipping of spans to an OTLP receiver.
    /// </summary>
    [JsonDocumentation (
    "Settings of the shipping of spans to an OTLP receiver.",
    AvailableSince = "27.1")]
    public TraceOtlpRuntimeSettings Otlp { get; set; } =
      new TraceOtlpRuntimeSettings ();

    /// <summary>
    /// Whether the stack trace and the other details of an exception which Draritix raises
    /// itself are written to the trace.
    /// </summary>
    [JsonDocumentation (
    "Whether the stack trace and the other details of an exception which Draritix raises itself " +
    "are written to the trace.",
    Example        = "false",
    AvailableSince = "27.1")]
    public bool OwnExceptionDetailsEnabled { get; set; }

    /// <summary>
    /// Settings of the trace to AWS CloudWatch.
    /// </summary>
    [JsonDocumentation (
    "Settings of the trace to AWS CloudWatch.",
    Title          = "Trace Cloud Watch Runtime Settings",
    AvailableSince = "27.1")]
    public TraceCloudWatchRuntimeSettings CloudWatch { get; set; } =
      new TraceCloudWatchRuntimeSettings ();

    /// <summary>
    /// Settings of the former trace to Elastic APM; accepted and ignored since 27.0.
    /// </summary>
    [JsonDocumentation (
    "Settings of the former trace to Elastic APM; accepted and ignored since 27.0.",
    Title          = "Trace Elastic Apm Runtime Settings",
    AvailableSince = "27.1")]
    public TraceElasticApmRuntimeSettings ElasticApm { get; set; } =
      new TraceElasticApmRuntimeSettings ();

    /// <summary>
    /// Settings of the trace files.
    /// </summary>
    [JsonDocumentation (
    "Settings of the trace files.",
    Title          = "Trace File Runtime Settings",
    AvailableSince = "27.1")]
    public TraceFileRuntimeSettings File { get; set; } =
      new TraceFileRuntimeSettings ();
  }
}
