using System;
using System.Collections.Generic;
using System.Net;
using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;
using static Draritix.Web.Core.AspNetCoreHelper;

namespace Draritix.Web.Core.TestEndpoint;

/// <summary>
/// Current state of a node, including its health.
/// </summary>
[JsonDocumentation(
     "The response of the extended test endpoint: the health of the node, the calling request's identity and IP address, the node's process and product identity, and its calculation/exception counters.",
     Title = "Test Endpoint Response"
   , AvailableSince = "24.0"
   )]
public class TestEndpointResponse
  {
    /// <summary>
    /// Built once per type and shared by every instance. It only serves to derive the default
    /// execution options below.
    /// </summary>
    private static readonly GlobalState _owner = GlobalState
                                                   .ForMethod(nameof(TestEndpointResponse));

    /// <summary>
    /// This must stay below _owner: static field initializers run in textual order, so if the two
    /// were swapped, _owner would still be null when passed here.
    /// </summary>
    private static readonly ExecutionOptions _executionOptions = GetDefaultExecutionOptions(
                                                                                            _owner
                                                                                          );

    /// <summary>
    /// Parameterless constructor that fills in defaults. Counters start at zero, the event gets a
    /// fresh Guid, and the timestamp is taken at construction. Every instance created this way
    /// therefore has its own EventUid and NowUtc, while ProcessUid is shared with the whole
    /// process.
    /// </summary>
    public TestEndpointResponse()
      : this(
          _owner
        , _executionOptions
        , "itgentre001"                     /* MessageCode */
        , null                              /* Source */
        , "itgentte014"                     /* HealthCode */
        , null                              /* IsHealthy */
        , null                              /* MessageText */
        , true                              /* Successful */
        , DateTime.UtcNow                   /* NowUtc */
        , Guid.NewGuid()                    /* EventUid */
        , null                              /* IPAddressRequester */
        , null                              /* IPPortRequester */
        , null                              /* ProductName */
        , null                              /* ProductVersion */
        , null                              /* ProcessStartUtc */
        , "DEFAULT"                         /* InstanceIdentification */
        , null                              /* NumberOfSessions */
        , null                              /* IncludesSensitiveData */
        , 0                                 /* CalculationNumber */
        , 0                                 /* CalculationNumberFail */
        , null                              /* IpNetwork */
        , null                              /* IpCountryCode */
        , null                              /* ExceptionIntervalMs */
        , null                              /* ExceptionRatio */
        , GlobalState.ProcessUid            /* ProcessUid */
        )
      {
      // No action.
      }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="owner">Owner of the API call.</param>
    /// <param name="executionOptions">Execution options for the session.</param>
    /// <param name="messageCode">Message code.</param>
    /// <param name="source">Source.</param>
    /// <param name="healthCode">Health-indicator code.</param>
    /// <param name="isHealthy">Is healthy?</param>
    /// <param name="messageText">Message text.</param>
    /// <param name="successful">Whether test was successful.</param>
    /// <param name="nowUtc">Current moment in UTC.</param>
    /// <param name="eventUid">Event ID.</param>
    /// <param name="ipAddressRequester">IP address of the requester.</param>
    /// <param name="ipPortRequester">IP port of the requester.</param>
    /// <param name="productName">Product name.</param>
    /// <param name="productVersion">Product version.</param>
    /// <param name="processStartUtc">Moment of process start in UTC.</param>
    /// <param name="instanceIdentification">Identification of this API instance.</param>
    /// <param name="numberOfSessions">Number of sessions.</param>
    /// <param name="includesSensitiveData">Whether this information also includes sensitive
    /// data.</param>
    /// <param name="calculationNumber">Number of calculations.</param>
    /// <param name="calculationNumberFail">Number of calculations with failure.</param>
    /// <param name="ipNetwork">IP network.</param>
    /// <param name="ipCountry">IP country.</param>
    /// <param name="exceptionIntervalMs">The exception interval in milliseconds.</param>
    /// <param name="exceptionRatio">The exception ratio.</param>
    /// <param name="processUid">UID of the process.</param>
    public TestEndpointResponse(
      GlobalState    owner
    , ExecutionOptions executionOptions 
    , string         messageCode
    , string?        source
    , string         healthCode
    , bool?          isHealthy
    , string?        messageText
    , bool?          successful
    , DateTime       nowUtc
    , Guid           eventUid
    , IPAddress?     ipAddressRequester
    , ushort?        ipPortRequester
    , string?        productName
    , string?        productVersion
    , DateTime?      processStartUtc
    , string?        instanceIdentification
    , int?           numberOfSessions
    , bool?          includesSensitiveData
    , long           calculationNumber
    , long           calculationNumberFail,
    string?          ipNetwork,
    string?          ipCountry
    , double?      exceptionIntervalMs
    , double?      exceptionRatio
    , Guid        processUid
    )
      {
      CalculationNumber          = calculationNumber;
      CalculationNumberFail      = calculationNumberFail;
      EventUid                   = eventUid;
      ExceptionIntervalMs        = exceptionIntervalMs;
      ExceptionRatio             = exceptionRatio;
      HealthCode                 = healthCode;
      IncludesSensitiveData      = includesSensitiveData;
      InstanceIdentification     = instanceIdentification;
      IPAddressRequester         = ipAddressRequester;
      IPPortRequester            = ipPortRequester;
      IsHealthy                  = isHealthy;
      MessageCode                = messageCode;
      MessageText                = messageText;
      NowUtc                     = nowUtc;
      NumberOfSessions           = numberOfSessions;
      ProcessStartUtc            = processStartUtc;
      ProcessUid                 = processUid;
      ProductName                = productName;
      ProductVersion             = productVersion;
      // Request ID, user agent and inbound correlation IDs come from the execution options rather
      // than from parameters, so they always describe the session the reply is built for. They are
      // read once, here; later changes to the options are not reflected.
      RequestId                  = executionOptions.RequestId;
      Source                     = source;
      Successful                 = successful;
      // The user agent is taken from the caller's client identifier in the execution options.
      UserAgent                  = executionOptions.CallerClientIdentifier;
      IpNetwork                  = ipNetwork;
      IpCountryCode              = ipCountry;
      // The inbound correlation IDs come from the same options as the request ID, so both trace
      // back to one session.
      InboundCorrelationIds      = executionOptions.InboundCorrelationIds;
      }

    /// <summary>
    /// Fixed to typeof(TestEndpointResponse) rather than GetType(), so a derived type still reports
    /// this type's full name. The property has no setter, so JSON input cannot change it.
    /// </summary>
    [JsonDocumentation(
         "Full name of the .NET type of this object, Draritix.Web.Core.TestEndpoint.TestEndpointResponse, which tells a reader what shape the JSON has."
      ,  Example = "Draritix.Web.Core.TestEndpoint.TestEndpointResponse"
      , AvailableSince = "24.0"
      )]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; }  = typeof(TestEndpointResponse).FullName!;

    /// <summary>
    /// Message code.
    /// </summary>
    [JsonDocumentation(
         "Message code."
       , AvailableSince = "24.0"
       )]
    [JsonProperty("MessageCode")]
    [JsonPropertyName("MessageCode")]
    public string MessageCode
      { get; set; }

    /// <summary>
    /// Source.
    /// </summary>
    [JsonDocumentation(
         "Source."
       , AvailableSince = "24.0"
       )]
    [JsonProperty("Source")]
    [JsonPropertyName("Source")]
    public string? Source
      { get; set; }

    /// <summary>
    /// Health-indicator code.
    /// </summary>
    [JsonDocumentation(
         "Health-indicator code."
       , AvailableSince = "24.0"
       )]
    [JsonProperty("HealthCode")]
    [JsonPropertyName("HealthCode")]
    public string HealthCode
      { get; set; }

    /// <summary>
    /// Is healthy?
    /// </summary>
    [JsonDocumentation(
         "Is healthy?"
       , AvailableSince = "25.0"
       )]
    [JsonProperty("IsHealthy")]
    [JsonPropertyName("IsHealthy")]
    public bool? IsHealthy
      { get; set; }

    /// <summary>
    /// Message text.
    /// </summary>
    [JsonDocumentation(
         "Message text."
       , AvailableSince = "24.0"
       )]
    [JsonProperty("MessageText")]
    [JsonPropertyName("MessageText")]
    public string? MessageText
      { get; set; }

    /// <summary>
    /// Whether successful.
    /// </summary>
    [JsonDocumentation(
         "Whether the test completed successfully."
       , AvailableSince = "24.0"
       )]
    [JsonProperty("Successful")]
    [JsonPropertyName("Successful")]
    public bool? Successful
      { get; set; }

    /// <summary>
    /// Whether output contains sensitive data.
    /// </summary>
    [JsonDocumentation(
         "Whether the output contains sensitive data."
       , AvailableSince = "24.0"
       )]
    [JsonProperty("IncludesSensitiveData")]
    [JsonPropertyName("IncludesSensitiveData")]
    public bool? IncludesSensitiveData
      { get; set; }

    /// <summary>
    /// Current moment in UTC.
    /// </summary>
    [JsonDocumentation(
         "Event moment (UTC)."
       , Example = "2022-11-21T15:32:47Z"
       , AvailableSince = "24.0"
       )]
    [JsonProperty("NowUtc")]
    [JsonPropertyName("NowUtc")]
    public DateTime NowUtc
      { get; }

    /// <summary>
    /// Identification of the API instance.
    /// </summary>
    [JsonDocumentation(
         "Instance identification."
       , AvailableSince = "24.0"
       )]
    [JsonProperty("InstanceIdentification")]
    [JsonPropertyName("InstanceIdentification")]
    public string? InstanceIdentification
      { get; }

    /// <summary>
    /// ID of the request.
    /// </summary>
    [JsonDocumentation(
         "Request ID."
       , AvailableSince = "24.0"
       )]
    [JsonProperty("RequestId")]
    [JsonPropertyName("RequestId")]
    public string RequestId
      { get; }

    /// <summary>
    /// Number of sessions.
    /// </summary>
    [JsonDocumentation(
         "Number of sessions."
       , AvailableSince = "24.0"
       )]
    [JsonProperty("NumberOfSessions")]
    [JsonPropertyName("NumberOfSessions")]
    public int? NumberOfSessions
      { get; }

    /// <summary>
    /// Count of calculations.
    /// </summary>
    [JsonDocumentation(
         "Calculation number."
       , AvailableSince = "24.0"
       )]
    [JsonProperty("CalculationNumber")]
    [JsonPropertyName("CalculationNumber")]
    public long CalculationNumber
      { get; }

    /// <summary>
    /// Count of calculations with failure.
    /// </summary>
    [JsonDocumentation(
         "Calculation number with failure."
       , AvailableSince = "26.0"
       )]
    [JsonProperty("CalculationNumberFail")]
    [JsonPropertyName("CalculationNumberFail")]
    public long CalculationNumberFail
      { get; }

    /// <summary>
    /// The interval of forced exceptions in milliseconds.
    /// </summary>
    [JsonDocumentation(
         "Exception interval (ms)."
       , AvailableSince = "26.0"
       )]
    [JsonProperty("ExceptionIntervalMs")]
    [JsonPropertyName("ExceptionIntervalMs")]
    public double? ExceptionIntervalMs
      { get; }

    /// <summary>
    /// The ratio of forced exceptions.
    /// </summary>
    [JsonDocumentation(
         "Exception ratio."
       , AvailableSince = "26.0"
       )]
    [JsonProperty("ExceptionRatio")]
    [JsonPropertyName("ExceptionRatio")]
    public double? ExceptionRatio
      { get; }

    /// <summary>
    /// ID of the event.
    /// </summary>
    [JsonDocumentation(
         "Event ID."
       , AvailableSince = "24.0"
       )]
    [JsonProperty("EventUid")]
    [JsonPropertyName("EventUid")]
    public Guid EventUid
      { get; }

    /// <summary>
    /// IP address of the requester.
    /// </summary>
    [JsonDocumentation(
         "IP address requester."
       , AvailableSince = "24.0"
       , Format = "ipv6"
       )]
    [JsonProperty("IPAddressRequester")]
    [JsonPropertyName("IPAddressRequester")]
    public IPAddress? IPAddressRequester
      { get; }

    /// <summary>
    /// IP port of the requester.
    /// </summary>
    [JsonDocumentation(
         "IP port requester."
       , AvailableSince = "24.0"
       )]
    [JsonProperty("IPPortRequester")]
    [JsonPropertyName("IPPortRequester")]
    public ushort? IPPortRequester
      { get; set; }

    /// <summary>
    /// Version of the product.
    /// </summary>
    [JsonDocumentation(
         "Product version."
       , AvailableSince = "24.0"
       )]
    [JsonProperty("ProductVersion")]
    [JsonPropertyName("ProductVersion")]
    public string? ProductVersion
      { get; }

    /// <summary>
    /// Name of the product.
    /// </summary>
    [JsonDocumentation(
         "Product name."
       , AvailableSince = "24.0"
       )]
    [JsonProperty("ProductName")]
    [JsonPropertyName("ProductName")]
    public string? ProductName
      { get; }

    /// <summary>
    /// IP Country code.
    /// </summary>
    [JsonDocumentation(
         "IP country code."
       , AvailableSince = "25.0"
       )]
    [JsonProperty("IpCountryCode")]
    [JsonPropertyName("IpCountryCode")]
    public string? IpCountryCode
      { get; }

    /// <summary>
    /// IP network.
    /// </summary>
    [JsonDocumentation(
         "IP network."
       , AvailableSince = "25.0"
       )]
    [JsonProperty("IpNetwork")]
    [JsonPropertyName("IpNetwork")]
    public string? IpNetwork
      { get; }

    /// <summary>
    /// Moment of the process start in UTC.
    /// </summary>
    [JsonDocumentation(
         "Process start (UTC)."
       , Example = "2022-11-21T15:32:47Z"
       , AvailableSince = "24.0"
       )]
    [JsonProperty("ProcessStartUtc")]
    [JsonPropertyName("ProcessStartUtc")]
    public DateTime? ProcessStartUtc
      { get; }

    /// <summary>
    /// Number of milliseconds used for the latest calculation.
    /// </summary>
    [JsonDocumentation(
         "Calculation duration (ms)."
       , AvailableSince = "24.0"
       )]
    [JsonProperty("CalculationDurationMs")]
    [JsonPropertyName("CalculationDurationMs")]
    public long? CalculationDurationMs
      { get; set; }

    /// <summary>
    /// Total number of milliseconds used for calculations.
    /// </summary>
    [JsonDocumentation(
         "Total calculation duration (ms)."
       , AvailableSince = "24.0"
       )]
    [JsonProperty("TotalCalculationDurationMs")]
    [JsonPropertyName("TotalCalculationDurationMs")]
    public long? TotalCalculationDurationMs
      { get; set; }

    /// <summary>
    /// Number of milliseconds used for the slowest calculation.
    /// </summary>
    [JsonDocumentation(
         "Maximum duration of the calculation (ms)."
       , AvailableSince = "24.0"
       )]
    [JsonProperty("MaxCalculationDurationMs")]
    [JsonPropertyName("MaxCalculationDurationMs")]
    public long MaxCalculationDurationMs
      { get; set; }

    /// <summary>
    /// UID identifying the executing process.
    /// </summary>
    [JsonDocumentation(
         "A UID to identify the execute process."
       , AvailableSince = "26.0"
       )]
    [JsonProperty("ProcessUid")]
    [JsonPropertyName("ProcessUid")]
    public Guid ProcessUid
      { get; set; }

    /// <summary>
    /// Uptime measured in seconds
    /// </summary>
    [JsonDocumentation(
         "Uptime (seconds)"
       , AvailableSince = "24.0"
       )]
    [JsonProperty("UptimeSec")]
    [JsonPropertyName("UptimeSec")]
    public long? UptimeSec
      {
        // Computed on every read and never stored, so two serializations of the same object can
        // report different uptimes. For example, a process started at 10:00:00 and read at
        // 10:01:30.9 gives 90 seconds, because the cast to long truncates the fraction.
        get
          {
            // Any exception while reading the process start time yields null instead of failing
            // the serialization of the whole reply.
            try
              {
                // Uses the process startup time from BaseSystemHelper, not ProcessStartUtc on this
                // object, so the two can differ when ProcessStartUtc was supplied by the caller.
                var timeSpan = DateTime.UtcNow - BaseSystemHelper.ProcessStartupTimeUtc;

                return (long)timeSpan.TotalSeconds;
              }
            catch ( Exception )
              {
                return null;
              }
          }
      }

    /// <summary>
    /// User agent.
    /// </summary>
    [JsonDocumentation(
         "HTTP user agent."
       , AvailableSince = "26.0"
       )]
    [JsonProperty(propertyName: "UserAgent")]
    [JsonPropertyName("UserAgent")]
    public string? UserAgent
      { get; set; }

    /// <summary>
    /// Inbound correlation ID.
    /// </summary>
    [JsonDocumentation(
         "Inbound correlation IDs."
       , AvailableSince = "26.0"
       )]
    [JsonProperty("InboundCorrelationIds")]
    [JsonPropertyName("InboundCorrelationIds")]
    public string? InboundCorrelationIds
      { get; set; }

    /// <summary>
    /// Application specific things.
    /// </summary>
    [JsonDocumentation(
         "App-specific metrics."
       , AvailableSince = "24.0"
       )]
    [JsonProperty("AppData")]
    [JsonPropertyName("AppData")]
    public Dictionary<string, object?>? AppData
      { get; set; }
  }
