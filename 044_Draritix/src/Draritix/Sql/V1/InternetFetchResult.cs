using Draritix.Basics;

using Draritix.Data;

using Microsoft.Net.Http.Headers;

using Newtonsoft.Json;

using System;

using System.Collections.Generic;

using System.IO;

using System.Linq;

using System.Net;

using System.Net.Http;

using System.Security.Cryptography.X509Certificates;

using System.Text;

using System.Text.Json;

using System.Text.Json.Serialization;

using System.Text.RegularExpressions;

using System.Threading.Tasks;



using JsonIgnoreAttribute = Newtonsoft.Json.JsonIgnoreAttribute;



namespace Draritix.Sql.V1;



/// <summary>
/// Result of a single HTTP fetch of a URL: the request as sent, the response status,
/// headers and body, and the TLS certificate of the server, as used by the SQL functions
/// HTTPGET, HTTPPOST, HTTPDOWNLOAD and INTERNETTABLE.
/// </summary>
[JsonDocumentation("Result of a single HTTP fetch of a URL: the request as sent, the response status, headers and body, and the TLS certificate of the server, as used by the SQL functions HTTPGET, HTTPPOST, HTTPDOWNLOAD and INTERNETTABLE.", Title = "Internet Fetch Result", AvailableSince = "20.0")]
public class InternetFetchResult
{
    #region Uid

    /// <summary>
    /// Unique identifier of this fetch.
    /// </summary>
    [JsonDocumentation("Unique identifier of this fetch.", AvailableSince = "24.0", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301")]
    [JsonProperty(PropertyName = "Uid", Order = 10)]
    [JsonPropertyName("Uid")]
    [JsonPropertyOrder(10)]
    public Guid Uid { get; set; }

    #endregion Uid

    /// <summary>
    /// Name of the .NET type of this object, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Sql.V1.InternetFetchResult, which tells a reader what shape the JSON has.", AvailableSince = "24.0", Example = "Draritix.Sql.V1.InternetFetchResult")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(InternetFetchResult).FullName;

    #region Url

    /// <summary>
    /// Address that was requested.
    /// </summary>
    [JsonDocumentation("Address that was requested.", AvailableSince = "20.0", Format = "uri")]
    [JsonProperty(PropertyName = "Url", Order = 20)]
    [JsonPropertyName("Url")]
    [JsonPropertyOrder(20)]
    public string Url { get; set; }

    #endregion Url

    #region ReturnedUrl

    /// <summary>
    /// Address the response actually came from, after any redirects. Absent when the request
    /// failed before a response arrived.
    /// </summary>
    [JsonDocumentation("Address the response actually came from, after any redirects. Absent when the request failed before a response arrived.", AvailableSince = "20.0", Format = "uri")]
    [JsonProperty(PropertyName = "ReturnedUrl", Order = 30)]
    [JsonPropertyName("ReturnedUrl")]
    [JsonPropertyOrder(30)]
    public string ReturnedUrl { get; set; }

    #endregion ReturnedUrl

    #region MimeType

    /// <summary>
    /// MIME type of the HTTP response.
    /// </summary>
    [JsonDocumentation("MIME type of the HTTP response.", AvailableSince = "20.0", Example = "application/json")]
    [JsonProperty(PropertyName = "MimeType", Order = 40)]
    [JsonPropertyName("MimeType")]
    [JsonPropertyOrder(40)]
    public string MimeType { get; set; }

    #endregion MimeType

    #region HttpStatusCode

    /// <summary>
    /// HTTP status code of the response. Absent when no response arrived.
    /// </summary>
    [JsonDocumentation("HTTP status code of the response. Absent when no response arrived.", AvailableSince = "20.0", Example = "200")]
    [JsonProperty(PropertyName = "HttpStatusCode", Order = 50)]
    [JsonPropertyName("HttpStatusCode")]
    [JsonPropertyOrder(50)]
    public HttpStatusCode? HttpStatusCode { get; set; }

    #endregion HttpStatusCode

    #region StartUtc

    /// <summary>
    /// Moment the HTTP request was started, in UTC.
    /// </summary>
    [JsonDocumentation("Moment the HTTP request was started, in UTC.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "StartUtc", Order = 60)]
    [JsonPropertyName("StartUtc")]
    [JsonPropertyOrder(60)]
    public DateTime StartUtc { get; set; }

    #endregion StartUtc

    #region DurationMs

    /// <summary>
    /// Time between starting the request and receiving the response, in milliseconds.
    /// </summary>
    [JsonDocumentation("Time between starting the request and receiving the response, in milliseconds.", AvailableSince = "20.0", Example = "120")]
    [JsonProperty(PropertyName = "DurationMs", Order = 70)]
    [JsonPropertyName("DurationMs")]
    [JsonPropertyOrder(70)]
    public double DurationMs { get; set; }

    #endregion DurationMs

    #region BytesRetrievedBody

    /// <summary>
    /// Size of the response body received, in bytes.
    /// </summary>
    [JsonDocumentation("Size of the response body received, in bytes.", AvailableSince = "20.0", Example = "1024")]
    [JsonProperty(PropertyName = "BytesRetrievedBody", Order = 80)]
    [JsonPropertyName("BytesRetrievedBody")]
    [JsonPropertyOrder(80)]
    public long BytesRetrievedBody { get; set; }

    #endregion BytesRetrievedBody

    #region ParentUrl

    /// <summary>
    /// Address of the page which linked to 'Url', on a recursive retrieval. Excluded from JSON: not part of the
    /// answer a caller reads back.
    /// </summary>
    [JsonDocumentation("Address of the page which linked to 'Url', on a recursive retrieval. Excluded from JSON: not part of the answer a caller reads back.", AvailableSince = "20.0")]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string ParentUrl { get; set; }

    #endregion ParentUrl

    #region CurrentDepth

    /// <summary>
    /// Recursion depth of this fetch, on a recursive retrieval. Excluded from JSON: not part of the answer a caller
    /// reads back.
    /// </summary>
    [JsonDocumentation("Recursion depth of this fetch, on a recursive retrieval. Excluded from JSON: not part of the answer a caller reads back.", AvailableSince = "20.0")]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int CurrentDepth { get; set; }

    #endregion CurrentDepth

    #region IsSuccessful

    /// <summary>
    /// Whether the fetch succeeded: a response arrived and the request was not cancelled.
    /// </summary>
    [JsonDocumentation("Whether the fetch succeeded: a response arrived and the request was not cancelled.", AvailableSince = "20.0", Example = "true")]
    [JsonProperty(PropertyName = "IsSuccessful", Order = 90)]
    [JsonPropertyName("IsSuccessful")]
    [JsonPropertyOrder(90)]
    public bool IsSuccessful { get; set; }

    #endregion IsSuccessful

    #region LastModifiedUtc

    /// <summary>
    /// Value of the Last-Modified response header, in UTC. Absent when the header is absent, lies in the future, or
    /// is the default .NET date.
    /// </summary>
    [JsonDocumentation("Value of the Last-Modified response header, in UTC. Absent when the header is absent, lies in the future, or is the default .NET date.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "LastModifiedUtc", Order = 100)]
    [JsonPropertyName("LastModifiedUtc")]
    [JsonPropertyOrder(100)]
    public DateTime? LastModifiedUtc { get; set; }

    #endregion LastModifiedUtc

    #region ExceptionMessageCode

    /// <summary>
    /// Message code of the exception raised during retrieval, if any. Absent when 'IsSuccessful' is true.
    /// </summary>
    [JsonDocumentation("Message code of the exception raised during retrieval, if any. Absent when 'IsSuccessful' is true.", AvailableSince = "20.0", Example = "itgensql500")]
    [JsonProperty(PropertyName = "ExceptionMessageCode", Order = 110)]
    [JsonPropertyName("ExceptionMessageCode")]
    [JsonPropertyOrder(110)]
    public string ExceptionMessageCode { get; set; }

    #endregion ExceptionMessageCode

    #region ExceptionMessageText

    /// <summary>
    /// Message text of the exception raised during retrieval, if any. Absent when 'IsSuccessful' is true.
    /// </summary>
    [JsonDocumentation("Message text of the exception raised during retrieval, if any. Absent when 'IsSuccessful' is true.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "ExceptionMessageText", Order = 120)]
    [JsonPropertyName("ExceptionMessageText")]
    [JsonPropertyOrder(120)]
    public string ExceptionMessageText { get; set; }

    #endregion ExceptionMessageText

    #region RequestIncludeDraritixSourceHeaders

    /// <summary>
    /// Whether the request added the Draritix HTTP source headers.
    /// </summary>
    [JsonDocumentation("Whether the request added the Draritix HTTP source headers.", AvailableSince = "22.0", Example = "false")]
    [JsonProperty(PropertyName = "RequestIncludeDraritixSourceHeaders", Order = 130)]
    [JsonPropertyName("RequestIncludeDraritixSourceHeaders")]
    [JsonPropertyOrder(130)]
    public bool RequestIncludeDraritixSourceHeaders { get; private set; }

    #endregion RequestIncludeDraritixSourceHeaders

    #region RequestTimeoutInitialMs

    /// <summary>
    /// Initial request timeout, in milliseconds, before a retry.
    /// </summary>
    [JsonDocumentation("Initial request timeout, in milliseconds, before a retry.", AvailableSince = "22.0", Example = "30000")]
    [JsonProperty(PropertyName = "RequestTimeoutMs", Order = 140)]
    [JsonPropertyName("RequestTimeoutMs")]
    [JsonPropertyOrder(140)]
    public double RequestTimeoutInitialMs { get; private set; }

    #endregion RequestTimeoutMs

    #region RequestTimeoutMaxOnRetryMs

    /// <summary>
    /// Maximum request timeout, in milliseconds, applied on a retry.
    /// </summary>
    [JsonDocumentation("Maximum request timeout, in milliseconds, applied on a retry.", AvailableSince = "22.0", Example = "60000")]
    [JsonProperty(PropertyName = "RequestTimeoutMaxOnRetryMs", Order = 150)]
    [JsonPropertyName("RequestTimeoutMaxOnRetryMs")]
    [JsonPropertyOrder(150)]
    public double RequestTimeoutMaxOnRetryMs { get; private set; }

    #endregion RequestTimeoutMaxOnRetryMs

    #region MaxAutomaticRedirections

    /// <summary>
    /// Maximum number of automatic HTTP redirections followed. Reduced from the .NET default of 50 to 5.
    /// </summary>
    [JsonDocumentation("Maximum number of automatic HTTP redirections followed. Reduced from the .NET default of 50 to 5.", AvailableSince = "22.0", Example = "5")]
    [JsonProperty(PropertyName = "MaxAutomaticRedirections", Order = 160)]
    [JsonPropertyName("MaxAutomaticRedirections")]
    [JsonPropertyOrder(160)]
    public int MaxAutomaticRedirections { get; private set; }

    #endregion MaxAutomaticRedirections

    #region RequestMethod

    /// <summary>
    /// HTTP method of the request.
    /// </summary>
    [JsonDocumentation("HTTP method of the request.", AvailableSince = "22.0", Example = "GET")]
    [JsonProperty(PropertyName = "RequestMethod", Order = 170)]
    [JsonPropertyName("RequestMethod")]
    [JsonPropertyOrder(170)]
    public string RequestMethod { get; private set; }

    #endregion RequestMethod

    #region UserAgent

    /// <summary>
    /// User agent sent with the request.
    /// </summary>
    [JsonDocumentation("User agent sent with the request.", AvailableSince = "22.0")]
    [JsonProperty(PropertyName = "UserAgent", Order = 180)]
    [JsonPropertyName("UserAgent")]
    [JsonPropertyOrder(180)]
    public string UserAgent { get; private set; }

    #endregion UserAgent

    #region RequestPayloadBlob

    /// <summary>
    /// Payload body sent with the request. Absent when the request carries no body.
    /// </summary>
    [JsonDocumentation("Payload body sent with the request. Absent when the request carries no body.", AvailableSince = "22.0")]
    [JsonProperty(PropertyName = "RequestPayloadBlob", Order = 190)]
    [JsonPropertyName("RequestPayloadBlob")]
    [JsonPropertyOrder(190)]
    public byte[] RequestPayloadBlob { get; set; }

    #endregion RequestPayloadBlob

    #region RequestPayloadBlobLength

    /// <summary>
    /// Size of 'RequestPayloadBlob', in bytes. Absent when the request carries no body.
    /// </summary>
    [JsonDocumentation("Size of 'RequestPayloadBlob', in bytes. Absent when the request carries no body.", AvailableSince = "22.0", Example = "256")]
    [JsonProperty(PropertyName = "RequestPayloadBlobLength", Order = 200)]
    [JsonPropertyName("RequestPayloadBlobLength")]
    [JsonPropertyOrder(200)]
    public long? RequestPayloadBlobLength { get; set; }

    #endregion RequestPayloadBlobLength

    #region RequestContentType

    /// <summary>
    /// Content type sent with the request body.
    /// </summary>
    [JsonDocumentation("Content type sent with the request body.", AvailableSince = "22.0", Example = "application/json")]
    [JsonProperty(PropertyName = "RequestContentType", Order = 210)]
    [JsonPropertyName("RequestContentType")]
    [JsonPropertyOrder(210)]
    public string RequestContentType { get; set; }

    #endregion RequestContentType

    #region RequestHeaders

    /// <summary>
    /// Headers sent with the request, as text.
    /// </summary>
    [JsonDocumentation("Headers sent with the request, as text.", AvailableSince = "22.0")]
    [JsonProperty(PropertyName = "RequestHeaders", Order = 220)]
    [JsonPropertyName("RequestHeaders")]
    [JsonPropertyOrder(220)]
    public string RequestHeaders { get; set; }

    #endregion RequestHeaders

    #region RequestCookies

    /// <summary>
    /// Cookies sent with the request, as text.
    /// </summary>
    [JsonDocumentation("Cookies sent with the request, as text.", AvailableSince = "24.0")]
    [JsonProperty(PropertyName = "RequestCookies", Order = 230)]
    [JsonPropertyName("RequestCookies")]
    [JsonPropertyOrder(230)]
    public string RequestCookies { get; set; }

    #endregion RequestCookies

    #region ResponseCookies

    /// <summary>
    /// Cookies received with the response.
    /// </summary>
    [JsonDocumentation("Cookies received with the response.", AvailableSince = "24.0")]
    [JsonProperty(PropertyName = "ResponseCookies", Order = 240)]
    [JsonPropertyName("ResponseCookies")]
    [JsonPropertyOrder(240)]
    public List<Cookie> ResponseCookies { get; set; }

    #endregion ResponseCookies

    #region Source

    /// <summary>
    /// Where this fetch was initiated from. Excluded from JSON: not part of the answer a caller reads back.
    /// </summary>
    [JsonDocumentation("Where this fetch was initiated from. Excluded from JSON: not part of the answer a caller reads back.", AvailableSince = "22.0")]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Source { get; set; }

    #endregion Source

    #region ManagedThreadID

    /// <summary>
    /// Managed thread ID the fetch ran on.
    /// </summary>
    [JsonDocumentation("Managed thread ID the fetch ran on.", AvailableSince = "24.0", Example = "12")]
    [JsonProperty(PropertyName = "ManagedThreadId", Order = 250)]
    [JsonPropertyName("ManagedThreadId")]
    [JsonPropertyOrder(250)]
    public int? ManagedThreadId { get; private set; }

    #endregion ManagedThreadID

    #region TaskId

    /// <summary>
    /// ID of the task the fetch ran from, when it ran from a task. Absent otherwise.
    /// </summary>
    [JsonDocumentation("ID of the task the fetch ran from, when it ran from a task. Absent otherwise.", AvailableSince = "24.0", Example = "3")]
    [JsonProperty(PropertyName = "TaskId", Order = 260)]
    [JsonPropertyName("TaskId")]
    [JsonPropertyOrder(260)]
    public int? TaskId { get; private set; }

    #endregion TaskId

    #region RequestId

    /// <summary>
    /// Identifier assigned to the request when it was created.
    /// </summary>
    [JsonDocumentation("Identifier assigned to the request when it was created.", AvailableSince = "24.0")]
    [JsonProperty(PropertyName = "RequestId", Order = 270)]
    [JsonPropertyName("RequestId")]
    [JsonPropertyOrder(270)]
    public string RequestId { get; private set; }

    #endregion RequestId

    #region HeaderETag

    /// <summary>
    /// Value of the ETag response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the ETag response header. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderETag", Order = 280)]
    [JsonPropertyName("HeaderETag")]
    [JsonPropertyOrder(280)]
    public string HeaderETag { get; set; }

    #endregion HeaderETag

    #region HeaderContentDisposition

    /// <summary>
    /// Value of the Content-Disposition response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Content-Disposition response header. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderContentDisposition", Order = 290)]
    [JsonPropertyName("HeaderContentDisposition")]
    [JsonPropertyOrder(290)]
    public string HeaderContentDisposition { get; set; }

    #endregion HeaderContentDisposition

    #region HeaderCacheControl

    /// <summary>
    /// Value of the Cache-Control response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Cache-Control response header. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderCacheControl", Order = 300)]
    [JsonPropertyName("HeaderCacheControl")]
    [JsonPropertyOrder(300)]
    public string HeaderCacheControl { get; set; }

    #endregion HeaderCacheControl

    #region HeaderContentEncoding

    /// <summary>
    /// Value of the Content-Encoding response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Content-Encoding response header. Absent when the header is absent.", AvailableSince = "20.0", Example = "gzip")]
    [JsonProperty(PropertyName = "HeaderContentEncoding", Order = 310)]
    [JsonPropertyName("HeaderContentEncoding")]
    [JsonPropertyOrder(310)]
    public string HeaderContentEncoding { get; set; }

    #endregion HeaderContentEncoding

    #region HeaderExpiresAsDateUtc

    /// <summary>
    /// Value of the Expires response header, in UTC. Absent when the header is absent or lies before 'StartUtc'.
    /// </summary>
    [JsonDocumentation("Value of the Expires response header, in UTC. Absent when the header is absent or lies before 'StartUtc'.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderExpiresAsDateUtc", Order = 320)]
    [JsonPropertyName("HeaderExpiresAsDateUtc")]
    [JsonPropertyOrder(320)]
    public DateTime? HeaderExpiresAsDateUtc { get; set; }

    #endregion HeaderExpiresAsDateUtc

    #region HeaderContentType

    /// <summary>
    /// Value of the Content-Type response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Content-Type response header. Absent when the header is absent.", AvailableSince = "20.0", Example = "application/json")]
    [JsonProperty(PropertyName = "HeaderContentType", Order = 330)]
    [JsonPropertyName("HeaderContentType")]
    [JsonPropertyOrder(330)]
    public string HeaderContentType { get; set; }

    #endregion HeaderContentType

    #region HeaderContentMD5

    /// <summary>
    /// Value of the Content-MD5 response header, for a message integrity check. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Content-MD5 response header, for a message integrity check. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderContentMd5", Order = 340)]
    [JsonPropertyName("HeaderContentMd5")]
    [JsonPropertyOrder(340)]
    public string HeaderContentMd5 { get; set; }

    #endregion HeaderContentMD5

    #region HeaderContentLanguage

    /// <summary>
    /// Value of the Content-Language response header, the language intended for the audience. Absent when the
    /// header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Content-Language response header, the language intended for the audience. Absent when the header is absent.", AvailableSince = "20.0", Example = "en-GB")]
    [JsonProperty(PropertyName = "HeaderContentLanguage", Order = 350)]
    [JsonPropertyName("HeaderContentLanguage")]
    [JsonPropertyOrder(350)]
    public string HeaderContentLanguage { get; set; }

    #endregion HeaderContentLanguage

    #region HeaderAgeSec

    /// <summary>
    /// Value of the Age response header, the time in seconds the object has been in a proxy cache. Absent when the
    /// header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Age response header, the time in seconds the object has been in a proxy cache. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderAgeSec", Order = 360)]
    [JsonPropertyName("HeaderAgeSec")]
    [JsonPropertyOrder(360)]
    public int? HeaderAgeSec { get; set; }

    #endregion HeaderAgeSec

    #region HeaderDate

    /// <summary>
    /// Value of the Date response header, in UTC. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Date response header, in UTC. Absent when the header is absent.", AvailableSince = "22.0")]
    [JsonProperty(PropertyName = "HeaderDate", Order = 370)]
    [JsonPropertyName("HeaderDate")]
    [JsonPropertyOrder(370)]
    public DateTime? HeaderDateUtc { get; set; }

    #endregion HeaderDate

    #region HeaderContentSecurityPolicy

    /// <summary>
    /// Value of the Content-Security-Policy response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Content-Security-Policy response header. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderContentSecurityPolicy", Order = 380)]
    [JsonPropertyName("HeaderContentSecurityPolicy")]
    [JsonPropertyOrder(380)]
    public string HeaderContentSecurityPolicy { get; set; }

    #endregion HeaderContentSecurityPolicy

    #region HeaderContentLength

    /// <summary>
    /// Value of the Content-Length response header, in bytes. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Content-Length response header, in bytes. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderContentLength", Order = 390)]
    [JsonPropertyName("HeaderContentLength")]
    [JsonPropertyOrder(390)]
    public long? HeaderContentLength { get; set; }

    #endregion HeaderContentLength

    #region HeaderConnection

    /// <summary>
    /// Value of the Connection response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Connection response header. Absent when the header is absent.", AvailableSince = "20.0", Example = "keep-alive")]
    [JsonProperty(PropertyName = "HeaderConnection", Order = 400)]
    [JsonPropertyName("HeaderConnection")]
    [JsonPropertyOrder(400)]
    public string HeaderConnection { get; set; }

    #endregion HeaderConnection

    #region HeaderKeepAlive

    /// <summary>
    /// Value of the Keep-Alive response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Keep-Alive response header. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderKeepAlive", Order = 410)]
    [JsonPropertyName("HeaderKeepAlive")]
    [JsonPropertyOrder(410)]
    public string HeaderKeepAlive { get; set; }

    #endregion HeaderKeepAlive

    #region HeaderServer

    /// <summary>
    /// Value of the Server response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Server response header. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderServer", Order = 420)]
    [JsonPropertyName("HeaderServer")]
    [JsonPropertyOrder(420)]
    public string HeaderServer { get; set; }

    #endregion HeaderServer

    #region HeaderStrictTransportSecurity

    /// <summary>
    /// Value of the Strict-Transport-Security response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Strict-Transport-Security response header. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderStrictTransportSecurity", Order = 430)]
    [JsonPropertyName("HeaderStrictTransportSecurity")]
    [JsonPropertyOrder(430)]
    public string HeaderStrictTransportSecurity { get; set; }

    #endregion HeaderStrictTransportSecurity

    #region HeaderTransferEncoding

    /// <summary>
    /// Value of the Transfer-Encoding response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Transfer-Encoding response header. Absent when the header is absent.", AvailableSince = "20.0", Example = "chunked")]
    [JsonProperty(PropertyName = "HeaderTransferEncoding", Order = 440)]
    [JsonPropertyName("HeaderTransferEncoding")]
    [JsonPropertyOrder(440)]
    public string HeaderTransferEncoding { get; set; }

    #endregion HeaderTransferEncoding

    #region HeaderVia

    /// <summary>
    /// Value of the Via response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Via response header. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderVia", Order = 450)]
    [JsonPropertyName("HeaderVia")]
    [JsonPropertyOrder(450)]
    public string HeaderVia { get; set; }

    #endregion HeaderVia

    #region HeaderXContentTypeOptions

    /// <summary>
    /// Value of the X-Content-Type-Options response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the X-Content-Type-Options response header. Absent when the header is absent.", AvailableSince = "20.0", Example = "nosniff")]
    [JsonProperty(PropertyName = "HeaderXContentTypeOptions", Order = 460)]
    [JsonPropertyName("HeaderXContentTypeOptions")]
    [JsonPropertyOrder(460)]
    public string HeaderXContentTypeOptions { get; set; }

    #endregion HeaderXContentTypeOptions

    #region HeaderXFrameOptions

    /// <summary>
    /// Value of the X-Frame-Options response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the X-Frame-Options response header. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderXFrameOptions", Order = 470)]
    [JsonPropertyName("HeaderXFrameOptions")]
    [JsonPropertyOrder(470)]
    public string HeaderXFrameOptions { get; set; }

    #endregion HeaderXFrameOptions

    #region HeaderXPoweredBy

    /// <summary>
    /// Value of the X-Powered-By response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the X-Powered-By response header. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderXPoweredBy", Order = 480)]
    [JsonPropertyName("HeaderXPoweredBy")]
    [JsonPropertyOrder(480)]
    public string HeaderXPoweredBy { get; set; }

    #endregion HeaderXPoweredBy

    #region HeaderXAspnetVersion

    /// <summary>
    /// Value of the X-AspNet-Version response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the X-AspNet-Version response header. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderXAspnetVersion", Order = 490)]
    [JsonPropertyName("HeaderXAspnetVersion")]
    [JsonPropertyOrder(490)]
    public string HeaderXAspnetVersion { get; set; }

    #endregion HeaderXAspnetVersion

    #region HeaderXRobotsTag

    /// <summary>
    /// Value of the X-Robots-Tag response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the X-Robots-Tag response header. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderXRobotsTag", Order = 500)]
    [JsonPropertyName("HeaderXRobotsTag")]
    [JsonPropertyOrder(500)]
    public string HeaderXRobotsTag { get; set; }

    #endregion HeaderXRobotsTag

    #region HeaderXXssProtection

    /// <summary>
    /// Value of the X-XSS-Protection response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the X-XSS-Protection response header. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderXXssProtection", Order = 510)]
    [JsonPropertyName("HeaderXXssProtection")]
    [JsonPropertyOrder(510)]
    public string HeaderXXssProtection { get; set; }

    #endregion HeaderXXssProtection

    #region HeaderReferrerPolicy

    /// <summary>
    /// Value of the Referrer-Policy response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Referrer-Policy response header. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderReferrerPolicy", Order = 520)]
    [JsonPropertyName("HeaderReferrerPolicy")]
    [JsonPropertyOrder(520)]
    public string HeaderReferrerPolicy { get; set; }

    #endregion HeaderReferrerPolicy

    #region HeaderPermissionsPolicy

    /// <summary>
    /// Value of the Permissions-Policy response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Permissions-Policy response header. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderPermissionsPolicy", Order = 530)]
    [JsonPropertyName("HeaderPermissionsPolicy")]
    [JsonPropertyOrder(530)]
    public string HeaderPermissionsPolicy { get; set; }

    #endregion HeaderPermissionsPolicy

    #region HeaderXAspNetMvcVersion

    /// <summary>
    /// Value of the X-AspNetMvc-Version response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the X-AspNetMvc-Version response header. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderXAspNetMvcVersion", Order = 540)]
    [JsonPropertyName("HeaderXAspNetMvcVersion")]
    [JsonPropertyOrder(540)]
    public string HeaderXAspNetMvcVersion { get; set; }

    #endregion HeaderXAspNetMvcVersion

    #region HeaderXCache

    /// <summary>
    /// Value of the X-Cache response header, whether the response was served from a CDN cache. Absent when the
    /// header is absent.
    /// </summary>
    [JsonDocumentation("Value of the X-Cache response header, whether the response was served from a CDN cache. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderXCache", Order = 550)]
    [JsonPropertyName("HeaderXCache")]
    [JsonPropertyOrder(550)]
    public string HeaderXCache { get; set; }

    #endregion HeaderXCache

    #region HeaderExpectCT

    /// <summary>
    /// Value of the Expect-CT response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Expect-CT response header. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderExpectCT", Order = 560)]
    [JsonPropertyName("HeaderExpectCT")]
    [JsonPropertyOrder(560)]
    public string HeaderExpectCT { get; set; }

    #endregion HeaderExpectCT

    #region HeaderFeaturePolicy

    /// <summary>
    /// Value of the Feature-Policy response header. Absent when the header is absent.
    /// </summary>
    [JsonDocumentation("Value of the Feature-Policy response header. Absent when the header is absent.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "HeaderFeaturePolicy", Order = 570)]
    [JsonPropertyName("HeaderFeaturePolicy")]
    [JsonPropertyOrder(570)]
    public string HeaderFeaturePolicy { get; set; }

    #endregion HeaderFeaturePolicy

    #region CertificateSubject

    /// <summary>
    /// Subject of the TLS certificate of the server, for an HTTPS address. Absent for a non-HTTPS address or
    /// when the certificate could not be obtained.
    /// </summary>
    [JsonDocumentation("Subject of the TLS certificate of the server, for an HTTPS address. Absent for a non-HTTPS address or when the certificate could not be obtained.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "CertificateSubject", Order = 580)]
    [JsonPropertyName("CertificateSubject")]
    [JsonPropertyOrder(580)]
    public string CertificateSubject { get; set; }

    #endregion CertificateSubject

    #region CertificateNotAfter

    /// <summary>
    /// Moment the TLS certificate of the server expires, in UTC. Absent for a non-HTTPS address or when the
    /// certificate could not be obtained.
    /// </summary>
    [JsonDocumentation("Moment the TLS certificate of the server expires, in UTC. Absent for a non-HTTPS address or when the certificate could not be obtained.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "CertificateNotAfter", Order = 590)]
    [JsonPropertyName("CertificateNotAfter")]
    [JsonPropertyOrder(590)]
    public DateTime? CertificateNotAfter { get; set; }

    #endregion CertificateNotAfter

    #region CertificateNotBefore

    /// <summary>
    /// Moment the TLS certificate of the server becomes valid, in UTC. Absent for a non-HTTPS address or when the
    /// certificate could not be obtained.
    /// </summary>
    [JsonDocumentation("Moment the TLS certificate of the server becomes valid, in UTC. Absent for a non-HTTPS address or when the certificate could not be obtained.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "CertificateNotBefore", Order = 600)]
    [JsonPropertyName("CertificateNotBefore")]
    [JsonPropertyOrder(600)]
    public DateTime? CertificateNotBefore { get; set; }

    #endregion CertificateNotBefore

    #region CertificateSignatureAlgorithm

    /// <summary>
    /// Signature algorithm of the TLS certificate of the server. Absent for a non-HTTPS address or when the
    /// certificate could not be obtained.
    /// </summary>
    [JsonDocumentation("Signature algorithm of the TLS certificate of the server. Absent for a non-HTTPS address or when the certificate could not be obtained.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "CertificateSignatureAlgorithm", Order = 610)]
    [JsonPropertyName("CertificateSignatureAlgorithm")]
    [JsonPropertyOrder(610)]
    public string CertificateSignatureAlgorithm { get; set; }

    #endregion CertificateSignatureAlgorithm

    #region CertificateIssuer

    /// <summary>
    /// Issuer of the TLS certificate of the server. Absent for a non-HTTPS address or when the certificate could
    /// not be obtained.
    /// </summary>
    [JsonDocumentation("Issuer of the TLS certificate of the server. Absent for a non-HTTPS address or when the certificate could not be obtained.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "CertificateIssuer", Order = 620)]
    [JsonPropertyName("CertificateIssuer")]
    [JsonPropertyOrder(620)]
    public string CertificateIssuer { get; set; }

    #endregion CertificateIssuer

    #region CertificateSerialNumber

    /// <summary>
    /// Serial number of the TLS certificate of the server. Absent for a non-HTTPS address or when the certificate
    /// could not be obtained.
    /// </summary>
    [JsonDocumentation("Serial number of the TLS certificate of the server. Absent for a non-HTTPS address or when the certificate could not be obtained.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "CertificateSerialNumber", Order = 630)]
    [JsonPropertyName("CertificateSerialNumber")]
    [JsonPropertyOrder(630)]
    public string CertificateSerialNumber { get; set; }

    #endregion CertificateSerialNumber

    #region IsOnHstsPreloadList

    /// <summary>
    /// Whether the host name is on the HSTS preload list. Absent when this could not be established.
    /// </summary>
    [JsonDocumentation("Whether the host name is on the HSTS preload list. Absent when this could not be established.", AvailableSince = "20.0", Example = "false")]
    [JsonProperty(PropertyName = "IsOnHstsPreloadList", Order = 640)]
    [JsonPropertyName("IsOnHstsPreloadList")]
    [JsonPropertyOrder(640)]
    public bool? IsOnHstsPreloadList { get; set; }

    #endregion IsOnHstsPreloadList

    #region ResponseString

    /// <summary>
    /// Response body, decoded to text. Absent when the response is not text or the request failed.
    /// </summary>
    [JsonDocumentation("Response body, decoded to text. Absent when the response is not text or the request failed.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "ResponseString", Order = 650)]
    [JsonPropertyName("ResponseString")]
    [JsonPropertyOrder(650)]
    public string ResponseString { get; set; }

    #endregion ResponseString

    #region ResponseBlob

    /// <summary>
    /// Response body as the bytes received, kept only when the caller asked for the raw bytes back (the SQL functions
    /// HTTPGET and HTTPPOST) rather than the decoded text in 'ResponseString'. Absent otherwise or when the request
    /// failed.
    /// </summary>
    [JsonDocumentation("Response body as the bytes received, kept only when the caller asked for the raw bytes back (the SQL functions HTTPGET and HTTPPOST) rather than the decoded text in 'ResponseString'. Absent otherwise or when the request failed.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "ResponseBlob", Order = 660)]
    [JsonPropertyName("ResponseBlob")]
    [JsonPropertyOrder(660)]
    public byte[] ResponseBlob { get; set; }

    #endregion ResponseBlob

    /// <summary>
    /// Fills every response header, date, certificate and HSTS field from one response. It must run
    /// after 'StartUtc' is set, because the Expires and Last-Modified checks compare against it.
    /// Header names are looked up by the accessor, so the casing of the literal names such as
    /// "x-cache" is left to it.
    /// </summary>
    internal void CompleteHeaders(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IDraritixHttpAnswerFacts response,
        IBasicProviderManager manager)
    {
        // Pay attention ordering!
        //
        HeaderContentType = response.GetResponseHeader(HeaderNames.ContentType);
        HeaderContentEncoding = response.GetResponseHeader(HeaderNames.ContentEncoding);
        HeaderETag = response.GetResponseHeader(HeaderNames.ETag);
        HeaderContentDisposition = response.GetResponseHeader(HeaderNames.ContentDisposition);
        HeaderCacheControl = response.GetResponseHeader(HeaderNames.CacheControl);
        HeaderContentLanguage = response.GetResponseHeader(HeaderNames.ContentLanguage);
        HeaderContentMd5 = response.GetResponseHeader(HeaderNames.ContentMD5);
        HeaderContentSecurityPolicy = response.GetResponseHeader(HeaderNames.ContentSecurityPolicy);
        HeaderConnection = response.GetResponseHeader(HeaderNames.Connection);
        HeaderKeepAlive = response.GetResponseHeader("Keep-Alive");
        HeaderServer = response.GetResponseHeader(HeaderNames.Server);
        HeaderStrictTransportSecurity = response.GetResponseHeader(HeaderNames.StrictTransportSecurity);
        HeaderTransferEncoding = response.GetResponseHeader(HeaderNames.TransferEncoding);
        HeaderVia = response.GetResponseHeader(HeaderNames.Via);
        HeaderXContentTypeOptions = response.GetResponseHeader("X-Content-Type-Options");
        HeaderXFrameOptions = response.GetResponseHeader("X-Frame-Options");
        HeaderXPoweredBy = response.GetResponseHeader("X-Powered-By");
        HeaderXAspnetVersion = response.GetResponseHeader("X-Aspnet-Version");
        HeaderXRobotsTag = response.GetResponseHeader("X-Robots-Tag");
        HeaderXXssProtection = response.GetResponseHeader("X-Xss-Protection");
        HeaderReferrerPolicy = response.GetResponseHeader("Referrer-Policy");
        HeaderPermissionsPolicy = response.GetResponseHeader("Permissions-Policy");
        HeaderXAspNetMvcVersion = response.GetResponseHeader("X-Aspnetmvc-Version");
        HeaderXCache = response.GetResponseHeader("x-cache");
        HeaderExpectCT = response.GetResponseHeader("Expect-CT");
        HeaderFeaturePolicy = response.GetResponseHeader("Feature-Policy");

        // Date headers are parsed in the RFC 7231 HTTP-date format and converted to UTC. An empty
        // or missing header yields an absent value rather than a default date.
        string expiresAsText = response.GetResponseHeader(HeaderNames.Expires);

        if (!string.IsNullOrEmpty(expiresAsText))
        {
            // The comparison below is lifted over a nullable. If the parser gives no value, the
            // comparison is false and the value stays absent.
            HeaderExpiresAsDateUtc = HttpHelper.ParseRfc7231DateToUtc(expiresAsText);

            // An expiry earlier than the moment the request started cannot describe this response,
            // so it is dropped. This relies on 'StartUtc' being set first, by the constructor,
            // before headers are filled in. For example, a request started at 10:00 UTC with
            // "Expires" at 09:59 leaves the value absent.
            if (HeaderExpiresAsDateUtc < StartUtc) // Invalid when expiry before request.
            {
                HeaderExpiresAsDateUtc = null;
            }
        }
        else
        {
            HeaderExpiresAsDateUtc = null;
        }

        string lastModifiedAsText = response.GetResponseHeader(HeaderNames.LastModified);

        if (!string.IsNullOrEmpty(lastModifiedAsText))
        {
            LastModifiedUtc = HttpHelper.ParseRfc7231DateToUtc(lastModifiedAsText);

            // 'StartUtc' is the lower bound for Expires and the upper bound for Last-Modified. A
            // Last-Modified of 10:05 on a request started at 10:00 is dropped, while 09:00 is
            // kept.
            if (LastModifiedUtc > StartUtc)
            {
                // Modifications in the future is invalid.
                //
                LastModifiedUtc = null;
            }

            if (!LastModifiedUtc.HasValue)
            {
                LastModifiedUtc = null;
            }
        }
        else
        {
            LastModifiedUtc = null;
        }

        string dateAsText = response.GetResponseHeader(HeaderNames.Date);

        if (!string.IsNullOrEmpty(dateAsText))
        {
            HeaderDateUtc = HttpHelper.ParseRfc7231DateToUtc(dateAsText);
        }
        else
        {
            HeaderDateUtc = null;
        }

        string contentLength = response.GetResponseHeader(HeaderNames.ContentLength);
        if (!string.IsNullOrEmpty(contentLength))
        {
            // The Content-Length header is stored as sent. It is independent of
            // 'BytesRetrievedBody', which counts what actually arrived, and the two can differ,
            // for example under a Content-Encoding such as gzip.
            HeaderContentLength = DataUtility.ConvertToLong(owner, executionOptions, contentLength);
        }
        else
        {
            HeaderContentLength = null;
        }

        string ageAsText = response.GetResponseHeader(HeaderNames.Age);
        if (!string.IsNullOrEmpty(ageAsText))
        {
            // Age is converted through long and then narrowed to int. This matches the int-typed
            // property, which holds a count of seconds.
            HeaderAgeSec = (int?)DataUtility.ConvertToLong(owner, executionOptions, ageAsText);
        }
        else
        {
            HeaderAgeSec = null;
        }

        // The final address after redirects is taken from the response, not from the request.
        // Certificate and HSTS details below are therefore about the host that actually answered,
        // which may differ from 'Url'.
        ReturnedUrl = response.ResponseUri?.AbsoluteUri;

        // The scheme compare is exact and case-sensitive against lowercase "https". Uri normalises
        // the scheme to lowercase, so an absolute https address always matches here.
        if (response.ResponseUri?.Scheme == "https")
        {
            // The certificate lookup asks for the full chain. Its result is cached per host and
            // port, so repeated fetches to one server do not open a new TLS connection each time.
            bool fullChain = true;
            X509Certificate2 sslCertificate = HttpHelper.GetSslCertificateCached(owner, executionOptions,
                response.ResponseUri!.DnsSafeHost, response.ResponseUri.Port, fullChain);

            if (sslCertificate != null)
            {
                CertificateSubject = sslCertificate.Subject;
                // Certificate validity dates come back in local time and are converted, so that
                // every moment on this object is in UTC like 'StartUtc'.
                CertificateNotAfter = sslCertificate.NotAfter.ToUniversalTime();
                CertificateNotBefore = sslCertificate.NotBefore.ToUniversalTime();
                CertificateSignatureAlgorithm = sslCertificate.SignatureAlgorithm.FriendlyName;
                CertificateIssuer = sslCertificate.Issuer;
                CertificateSerialNumber = sslCertificate.SerialNumber;
            }
            else
            {
                // Certificate fields are cleared explicitly in both fallback branches. This object
                // can be refilled, and stale values from an earlier host must not survive a lookup
                // that found nothing.
                CertificateSubject = null;
                CertificateNotAfter = null;
                CertificateNotBefore = null;
                CertificateSignatureAlgorithm = null;
                CertificateIssuer = null;
                CertificateSerialNumber = null;
            }
        }
        else
        {
            CertificateSubject = null;
            CertificateNotAfter = null;
            CertificateNotBefore = null;
            CertificateSignatureAlgorithm = null;
            CertificateIssuer = null;
            CertificateSerialNumber = null;
        }

        // The HSTS preload status is only refreshed when a response address exists. Otherwise any
        // earlier value is left as it was; 'ResetResponseHeaders' is what clears it.
        if (response.ResponseUri != null)
        {
            IsOnHstsPreloadList = HttpHelper.IsOnHstsPreloadListCached(owner, executionOptions,
                response.ResponseUri.DnsSafeHost, manager);
        }
    }

    /// <summary>
    /// Clears everything 'CompleteHeaders' can set, including 'ReturnedUrl' and the HSTS flag, so
    /// the object looks as if no response arrived. Request fields, status, timing and bodies are
    /// kept.
    /// </summary>
    public void ResetResponseHeaders()
    {
        HeaderContentType = null;
        HeaderContentEncoding = null;
        HeaderETag = null;
        HeaderContentDisposition = null;
        HeaderCacheControl = null;
        HeaderExpiresAsDateUtc = null;
        LastModifiedUtc = null;
        HeaderContentLength = null;
        HeaderContentLanguage = null;
        HeaderAgeSec = null;

        HeaderContentMd5 = null;
        HeaderContentSecurityPolicy = null;
        HeaderDateUtc = null;
        HeaderConnection = null;
        HeaderKeepAlive = null;
        HeaderServer = null;
        HeaderStrictTransportSecurity = null;
        HeaderTransferEncoding = null;
        HeaderVia = null;
        HeaderXContentTypeOptions = null;
        HeaderXFrameOptions = null;
        HeaderXPoweredBy = null;
        HeaderXAspnetVersion = null;
        HeaderXRobotsTag = null;
        HeaderXXssProtection = null;
        HeaderReferrerPolicy = null;
        HeaderPermissionsPolicy = null;
        HeaderXAspNetMvcVersion = null;
        HeaderXCache = null;
        HeaderExpectCT = null;
        HeaderFeaturePolicy = null;

        CertificateSubject = null;
        CertificateNotAfter = null;
        CertificateNotBefore = null;
        CertificateSignatureAlgorithm = null;
        CertificateIssuer = null;
        CertificateSerialNumber = null;

        ReturnedUrl = null;
        IsOnHstsPreloadList = null;
    }

    /// <summary>
    /// Fetches the URL once, and again after a timeout or an HTTP 429 answer while retries are left
    /// (the retries with 'TimeoutMaxOnRetryMs' instead of 'TimeoutInitialMs'). The answer fills the
    /// status, headers, certificate and body. A failure leaves 'IsSuccessful' false with its message
    /// code and text, and is thrown after that unless <paramref name="ignoreErrors"/>.
    /// </summary>
    /// <param name="keepResponseBlob">Whether the body is kept as bytes in 'ResponseBlob'.</param>
    /// <param name="keepResponseString">Whether the body is kept decoded to text in 'ResponseString'.</param>
    /// <param name="useCookies">Whether the cookies of the URL are sent and those of the answer kept in 'ResponseCookies'.</param>
    /// <param name="isSessionMaintaining">Whether the connection is asked to stay open.</param>
    /// <param name="includeDraritixSourceHeaders">Whether the module, language and request of the execution options are sent as Draritix headers.</param>
    /// <param name="maximumRetries">Number of retries after a timeout or an HTTP 429 answer.</param>
    /// <param name="acceptHeader">Accept header; null for none.</param>
    /// <param name="referer">Referer header; null for the page that linked to the URL.</param>
    /// <param name="userAgent">User agent; null for the one of the product.</param>
    /// <param name="ignoreErrors">Whether a failure is only recorded on the result instead of thrown.</param>
    internal static InternetFetchResult GetInternetFetchResult(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        InternetUrlToFetch urlToFetch,
        bool keepResponseBlob,
        bool keepResponseString,
        bool useCookies,
        bool isSessionMaintaining,
        bool includeDraritixSourceHeaders,
        int maximumRetries,
        string acceptHeader,
        string referer,
        string userAgent,
        bool ignoreErrors)
    {
        InternetFetchResult result = new InternetFetchResult(owner, executionOptions, urlToFetch);

        result.UserAgent = userAgent ?? HttpHelper.GetDraritixProductUserAgent(owner, executionOptions);
        result.RequestIncludeDraritixSourceHeaders = includeDraritixSourceHeaders;

        for (int attempt = 0; ; attempt++)
        {
            try
            {
                IDraritixHttpRequest request = HttpHelper.GetHttpPostRequest(
                    owner,
                    executionOptions,
                    manager,
                    urlToFetch.Url,
                    acceptHeader,
                    result.UserAgent,
                    attempt == 0 ? urlToFetch.TimeoutInitialMs : urlToFetch.TimeoutMaxOnRetryMs,
                    attempt == 0 ? urlToFetch.TimeoutInitialMs : urlToFetch.TimeoutMaxOnRetryMs,
                    null,
                    useCookies,
                    urlToFetch.ContentType,
                    urlToFetch.Method,
                    referer ?? urlToFetch.ParentUrl,
                    isSessionMaintaining,
                    maximumAutomaticRedirections: urlToFetch.MaxAutomaticRedirections);

                if (urlToFetch.HeaderValues != null)
                {
                    foreach (KeyValuePair<string, object> header in urlToFetch.HeaderValues)
                    {
                        request.Headers[header.Key] = Convert.ToString(header.Value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                if (includeDraritixSourceHeaders)
                {
                    AddHeaderWhenFilled(request, "X-Draritix-Module-Name", executionOptions.GuiModuleName);
                    AddHeaderWhenFilled(request, "X-Draritix-Module-Version", executionOptions.GuiModuleVersion);
                    AddHeaderWhenFilled(request, "X-Draritix-Language", executionOptions.GuiLanguage);
                    AddHeaderWhenFilled(request, "X-Draritix-Request-Id", executionOptions.RequestId);
                }

                if (useCookies && urlToFetch.RequestCookies != null)
                {
                    foreach (Cookie cookie in urlToFetch.RequestCookies.Where(x => x != null))
                    {
                        request.CookieContainer.Add(request.RequestUri, cookie);
                    }
                }

                if (urlToFetch.PayloadBlob != null)
                {
                    request.ContentLength = urlToFetch.PayloadBlob.Length;

                    using (Stream requestStream = request.GetRequestStream(owner, executionOptions))
                    {
                        requestStream.Write(urlToFetch.PayloadBlob, 0, urlToFetch.PayloadBlob.Length);
                    }

                    urlToFetch.BytesSent = urlToFetch.PayloadBlob.Length;
                }

                using IDraritixHttpResponse response = request.GetResponse(owner, executionOptions);

                byte[] body;

                using (MemoryStream bodyStream = new MemoryStream())
                {
                    response.GetResponseStream(owner, executionOptions).CopyTo(bodyStream);
                    body = bodyStream.ToArray();
                }

                result.HttpStatusCode = response.StatusCode;
                result.MimeType = MediaTypeHeaderValue.TryParse(response.ContentType, out MediaTypeHeaderValue mediaType)
                    ? mediaType.MediaType.Value
                    : response.ContentType;
                result.BytesRetrievedBody = body.Length;
                result.ResponseBlob = keepResponseBlob ? body : null;
                result.ResponseString = keepResponseString ? ExtractString(owner, executionOptions, body) : null;
#if NETFRAMEWORK
                result.ResponseCookies = useCookies ? response.GetCookies(owner, executionOptions).Cast<Cookie>().ToList() : null;
#else
                result.ResponseCookies = useCookies ? response.GetCookies(owner, executionOptions).ToList() : null;
#endif
                result.CompleteHeaders(owner, executionOptions, response, manager);
                result.IsSuccessful = true;
                result.ExceptionMessageCode = null;
                result.ExceptionMessageText = null;
                break;
            }
            catch (Exception exception) when (exception is DraritixHttpException or IOException or TimeoutException or InvalidOperationException or UriFormatException or ArgumentException
                                              && !executionOptions.CancellationToken.IsCancellationRequested)
            {
                DraritixHttpException httpException = HttpHelper.TryTranslateTransportFailure(owner, executionOptions, exception);

                result.ResetResponseHeaders();
                result.IsSuccessful = false;
                result.HttpStatusCode = httpException?.StatusCode;
                result.ResponseBlob = null;
                result.ResponseString = null;
                result.ExceptionMessageCode = httpException?.StatusCode is System.Net.HttpStatusCode statusCode
                    ? HttpHelper.GetHttpResponseMessageCode(owner, executionOptions, statusCode)
                    : exception.GetMessageCode(owner, executionOptions, httpException?.TransportStatus == WebExceptionStatus.Timeout ? "itgenifr002" : "itgenifr001");
                result.ExceptionMessageText = exception.Message;

                bool retry = attempt < maximumRetries
                             && (httpException?.StatusCode == System.Net.HttpStatusCode.TooManyRequests || httpException?.TransportStatus == WebExceptionStatus.Timeout);

                DraritixTrace.WriteLine(owner, executionOptions, $"Retrieval of '{urlToFetch.Url}' failed with {result.ExceptionMessageCode}{(retry ? ", retry" : string.Empty)}: {exception.Message}", "itgenifr003", LoggingLevel.Debug);

                if (retry)
                {
                    continue;
                }

                if (!ignoreErrors)
                {
                    throw;
                }

                break;
            }
        }

        result.DurationMs = (DateTime.UtcNow - result.StartUtc).TotalMilliseconds;

        return result;
    }

    private static void AddHeaderWhenFilled(IDraritixHttpRequest request, string name, string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            request.Headers[name] = HttpHelper.ToHeaderSafeValue(value);
        }
    }

    private static readonly Regex jsessionIdRegex = new Regex(";jsessionid=[0-9A-F]*", RegexOptions.Compiled);

    /// <summary>
    /// Fills identity, thread, and request details at construction. With no URL to fetch, as in
    /// 'Clone', only identity and a zero duration are set, and the caller copies the rest.
    /// </summary>
    private static void SetDefaults(
        GlobalState owner,
        ExecutionOptions executionOptions,
        InternetUrlToFetch internetUrlToFetch,
        InternetFetchResult result)
    {
        result.Uid = Guid.NewGuid();
        // The thread and task are captured where the result is created, not where the request
        // later completes. 'Task.CurrentId' is null outside a task, which leaves 'TaskId' absent.
        result.ManagedThreadId = Environment.CurrentManagedThreadId;
        result.TaskId = Task.CurrentId;
        result.RequestId = executionOptions.RequestId;

        if (internetUrlToFetch != null)
        {
            result.Url = internetUrlToFetch.Url;
            result.ParentUrl = internetUrlToFetch.ParentUrl;
            result.CurrentDepth = internetUrlToFetch.Depth;
            result.RequestTimeoutInitialMs = internetUrlToFetch.TimeoutInitialMs;
            result.RequestTimeoutMaxOnRetryMs = internetUrlToFetch.TimeoutMaxOnRetryMs;
            result.MaxAutomaticRedirections = internetUrlToFetch.MaxAutomaticRedirections;

            result.RequestMethod = internetUrlToFetch.Method;
            result.RequestPayloadBlob = internetUrlToFetch.PayloadBlob;
            // A request without a body records a length of 0 rather than absent, because of the
            // "?? 0".
            result.RequestPayloadBlobLength = internetUrlToFetch.PayloadBlob?.Length ?? 0;
            result.RequestContentType = internetUrlToFetch.ContentType;
            // Request headers are flattened to "name=value" pairs joined by ", ", for example
            // "Accept=text/html, X-A=1".
            result.RequestHeaders = StringifyFormat.JoinNull(", ",
                internetUrlToFetch.HeaderValues?.Select(x => $"{x.Key}={x.Value}"));
            // Null cookie entries are skipped, so a list holding only nulls adds no pairs to the
            // text.
            result.RequestCookies = StringifyFormat.JoinNull(", ",
                internetUrlToFetch.RequestCookies?.Where(x => x != null)
                    .Select(x => x.Name + "=" + x.Value));
            // Response cookies start empty and are only filled once a response arrives.
            result.ResponseCookies = null;

            // The start is the moment the fetch request was created, not when the result object is
            // built. The duration at this point is therefore the time spent so far, and it is
            // expected to be overwritten when the response completes.
            result.StartUtc = internetUrlToFetch.CreationDateUtc;
            result.DurationMs = (DateTime.UtcNow - result.StartUtc).TotalMilliseconds;
            result.RequestIncludeDraritixSourceHeaders = false;
        }
        else
        {
            result.StartUtc = DateTime.UtcNow;
            result.DurationMs = 0;
        }
    }

    /// <summary>
    /// Parameterless constructor for both JSON libraries. It skips 'SetDefaults', so deserialised
    /// objects keep their stored 'Uid' and times instead of fresh ones.
    /// </summary>
    [Newtonsoft.Json.JsonConstructor]
    [System.Text.Json.Serialization.JsonConstructor]
    private InternetFetchResult()
    {
    }

    public InternetFetchResult(
        GlobalState owner,
        ExecutionOptions executionOptions,
        InternetUrlToFetch urlToFetch)
    {
        SetDefaults(owner, executionOptions, urlToFetch, this);
    }

    /// <summary>
    /// Decodes bytes to text. The reader detects a byte order mark and otherwise uses UTF-8. A null
    /// body gives null, while an empty array gives an empty string.
    /// </summary>
    private static string ExtractString(
        GlobalState owner,
        ExecutionOptions executionOptions,
        byte[] responseFromServer)
    {
        if (responseFromServer == null)
        {
            return null;
        }

        using Stream stream = new MemoryStream(responseFromServer);
        using StreamReader reader = new(stream, true);
        return reader.ReadToEnd();
    }

    private static bool IsSameHostName(
        string host1,
        string host2)
    {
        string host1Corrected = host1;
        if (host1Corrected.StartsWith("www."))
        {
            host1Corrected = host1Corrected["www.".Length..];
        }

        string host2Corrected = host2;
        if (host2Corrected.StartsWith("www."))
        {
            host2Corrected = host2Corrected["www.".Length..];
        }

        return host1Corrected.Equals(host2Corrected, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Picks the base for resolving page links. The final response address is used when it is
    /// absolute, and the requested URL otherwise. A base href taken from the page overrides both,
    /// but only when it resolves to http or https, so a base such as "javascript:" is ignored.
    /// </summary>
    private static Uri GetLinkBaseUri(
        string requestedUrl,
        string returnedUrl,
        string baseHref)
    {
        if (!Uri.TryCreate(returnedUrl, UriKind.Absolute, out Uri? resolvedReturnedUrl))
        {
            // The fallback requires 'requestedUrl' to be an absolute URI; the Uri constructor
            // throws on anything else.
            resolvedReturnedUrl = new Uri(requestedUrl);
        }

        if (!string.IsNullOrEmpty(baseHref) &&
            Uri.TryCreate(resolvedReturnedUrl, baseHref, out Uri? resolvedBaseHref) &&
            (resolvedBaseHref.Scheme == Uri.UriSchemeHttp || resolvedBaseHref.Scheme == Uri.UriSchemeHttps))
        {
            return resolvedBaseHref;
        }

        return resolvedReturnedUrl;
    }

    public static Uri ResolveLinkUri(
        Uri linkBaseUri,
        string childUrl)
    {
        if (!Uri.TryCreate(childUrl, UriKind.RelativeOrAbsolute, out Uri? childUri))
        {
            return null;
        }

        return childUri.IsAbsoluteUri
            ? childUri
            : new Uri(linkBaseUri, childUri);
    }

    /// <summary>
    /// Undoes HTML entity escaping of "&amp;" in links copied out of page markup, for example
    /// "a?x=1&amp;amp;y=2" becomes "a?x=1&amp;y=2". The rewrite is used only when the result still
    /// parses as a URI; otherwise the input is returned unchanged.
    /// </summary>
    private static string RewriteAmpInUrl(
        string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return url;
        }

        if (!url.Contains("&amp;"))
        {
            // No correction needed.
            //
            return url;
        }

        string newProposedSolution = url.Replace("&amp;", "&");
        if (Uri.TryCreate(newProposedSolution, UriKind.RelativeOrAbsolute, out Uri? result))
        {
            return newProposedSolution;
        }

        return url;
    }

    /// <summary>
    /// Copies this result into a new instance. The body and payload arrays are shared, not
    /// duplicated, when 'includeLargeProperties' is true, and dropped when it is false.
    /// 'RequestPayloadBlobLength' is kept either way, so a dropped payload still reports its size.
    /// The response cookie list is shared as well.
    /// </summary>
    public InternetFetchResult Clone(
        GlobalState owner,
        ExecutionOptions executionOptions,
        bool includeLargeProperties)
    {
        // The constructor gives a fresh 'Uid', thread and start time. All of these are overwritten
        // below, so the clone reports the identity of the original.
        InternetFetchResult result = new InternetFetchResult(owner, executionOptions, null);

        if (includeLargeProperties)
        {
            result.ResponseBlob = ResponseBlob;
            result.ResponseString = ResponseString;
            result.RequestPayloadBlob = RequestPayloadBlob;
        }
        else
        {
            result.ResponseBlob = null;
            result.ResponseString = null;
            result.RequestPayloadBlob = null;
        }

        result.BytesRetrievedBody = BytesRetrievedBody;
        result.CertificateIssuer = CertificateIssuer;
        result.CertificateNotAfter = CertificateNotAfter;
        result.CertificateNotBefore = CertificateNotBefore;
        result.CertificateSerialNumber = CertificateSerialNumber;
        result.CertificateSignatureAlgorithm = CertificateSignatureAlgorithm;
        result.CertificateSubject = CertificateSubject;
        result.CurrentDepth = CurrentDepth;
        result.DurationMs = DurationMs;
        result.ExceptionMessageCode = ExceptionMessageCode;
        result.ExceptionMessageText = ExceptionMessageText;
        result.HeaderAgeSec = HeaderAgeSec;
        result.HeaderCacheControl = HeaderCacheControl;
        result.HeaderConnection = HeaderConnection;
        result.HeaderContentDisposition = HeaderContentDisposition;
        result.HeaderContentEncoding = HeaderContentEncoding;
        result.HeaderContentLanguage = HeaderContentLanguage;
        result.HeaderContentLength = HeaderContentLength;
        result.HeaderContentMd5 = HeaderContentMd5;
        result.HeaderContentSecurityPolicy = HeaderContentSecurityPolicy;
        result.HeaderContentType = HeaderContentType;
        result.HeaderDateUtc = HeaderDateUtc;
        result.HeaderETag = HeaderETag;
        result.HeaderExpectCT = HeaderExpectCT;
        result.HeaderExpiresAsDateUtc = HeaderExpiresAsDateUtc;
        result.HeaderFeaturePolicy = HeaderFeaturePolicy;
        result.HeaderKeepAlive = HeaderKeepAlive;
        result.HeaderPermissionsPolicy = HeaderPermissionsPolicy;
        result.HeaderReferrerPolicy = HeaderReferrerPolicy;
        result.HeaderServer = HeaderServer;
        result.HeaderStrictTransportSecurity = HeaderStrictTransportSecurity;
        result.HeaderTransferEncoding = HeaderTransferEncoding;
        result.HeaderVia = HeaderVia;
        result.HeaderXAspNetMvcVersion = HeaderXAspNetMvcVersion;
        result.HeaderXAspnetVersion = HeaderXAspnetVersion;
        result.HeaderXCache = HeaderXCache;
        result.HeaderXContentTypeOptions = HeaderXContentTypeOptions;
        result.HeaderXFrameOptions = HeaderXFrameOptions;
        result.HeaderXPoweredBy = HeaderXPoweredBy;
        result.HeaderXRobotsTag = HeaderXRobotsTag;
        result.HeaderXXssProtection = HeaderXXssProtection;
        result.HttpStatusCode = HttpStatusCode;
        result.IsOnHstsPreloadList = IsOnHstsPreloadList;
        result.IsSuccessful = IsSuccessful;
        result.LastModifiedUtc = LastModifiedUtc;
        result.MaxAutomaticRedirections = MaxAutomaticRedirections;
        result.MimeType = MimeType;
        result.ParentUrl = ParentUrl;
        result.RequestContentType = RequestContentType;
        result.RequestHeaders = RequestHeaders;
        result.RequestCookies = RequestCookies;
        result.RequestIncludeDraritixSourceHeaders = RequestIncludeDraritixSourceHeaders;
        result.RequestMethod = RequestMethod;
        result.RequestPayloadBlobLength = RequestPayloadBlobLength;
        result.RequestTimeoutInitialMs = RequestTimeoutInitialMs;
        result.RequestTimeoutMaxOnRetryMs = RequestTimeoutMaxOnRetryMs;
        result.ResponseCookies = ResponseCookies;
        result.ReturnedUrl = ReturnedUrl;
        result.Source = Source;
        result.StartUtc = StartUtc;
        result.Url = Url;
        result.UserAgent = UserAgent;

        result.ManagedThreadId = ManagedThreadId;
        result.TaskId = TaskId;

        // The 'Uid' is copied last among the identity fields, so the clone carries the same
        // identifier as the original and both count as one fetch.
        result.Uid = Uid;

        result.RequestId = RequestId;
        return result;
    }
}
