using System;
using System.Collections.Generic;
using System.Net;

using Draritix.Basics;


namespace Draritix.Sql.V1
{
  /// <summary>
  /// Source for data on the Internet.
  /// </summary>
  public class InternetUrlToFetch
  {
    /// <summary>
    /// Default timeout on a retry of a retrieval of Internet data. 
    /// </summary>
    internal const int DefaultTimeoutMaxOnRetryMs = 65000;

    /// <summary>
    /// Standard maximum numbers of automatic redirections via presenting a location header.
    /// </summary>
    internal const int DefaultMaxAutomaticRedirections = 5;

    // Note: URLs can be very long, so no maxima on this type.
    private string _url;
    private string _contentType;
    private DateTime _creationDateUtc;
    private byte[] _payloadBlob;
    private Dictionary<string, object> _headerValues;
    private List<Cookie> _requestCookies;
    private string _method;
    private long _timeoutInitialMs;
    private long _timeoutMaxOnRetryMs;
    private int _maxAutomaticRedirections;
    private Uri _startUri;
    private string _parentUrl;
    private int _depth;
    /// <summary>
    /// Null until a send has been recorded; zero means a send happened with no bytes.
    /// </summary>
    private long? _bytesSent;

    /// <summary>
    /// Instantiates a new Internet URL to fetch via GET.
    /// </summary>
    public InternetUrlToFetch(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string url,
      int depth,
      string parentUrl,
      Uri startUri,
      string method = "GET",
      long? timeoutInitialMs = null,
      int? maxAutomaticRedirections = null,
      byte[] payloadBlob = null,
      string contentType = null,
      Dictionary<string, object> headerValues = null,
      List<Cookie> cookies = null)
    {
      // The local is never assigned, so TimeoutMaxOnRetryMs always starts at
      // DefaultTimeoutMaxOnRetryMs; callers can change it only through the property after
      // construction.
      long? timeoutMaxOnRetryMs = null;

      // No checks are made on the values passed in: a null URL, a negative depth or a null method
      // are stored unchanged.
      Url = url;
      Depth = depth;
      ParentUrl = parentUrl;
      StartUri = startUri;
      // The initial attempt also falls back to DefaultTimeoutMaxOnRetryMs, so when no timeout is
      // given the first try and every retry each allow 65000 ms.
      TimeoutInitialMs = timeoutInitialMs ?? DefaultTimeoutMaxOnRetryMs;
      TimeoutMaxOnRetryMs = timeoutMaxOnRetryMs ?? DefaultTimeoutMaxOnRetryMs;
      // Null means the standard limit of 5 redirections; an explicit 0 is kept as is and is not
      // replaced by the default.
      MaxAutomaticRedirections = maxAutomaticRedirections ?? DefaultMaxAutomaticRedirections;

      Method = method;
      // Payload, headers and cookies keep the references the caller passed, so later changes by
      // the caller show through here; null means none.
      PayloadBlob = payloadBlob;
      ContentType = contentType;
      HeaderValues = headerValues;
      RequestCookies = cookies;
      
      // Set last and only here, so the time reflects when construction finished; the setter is
      // private, so it cannot change afterwards.
      CreationDateUtc = DateTime.UtcNow;
    }

    /// <summary>
    /// Instantiates a new Internet URL to fetch.
    /// </summary>
    public InternetUrlToFetch(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string url,
      Uri startUri,
      string method = "GET")
      : this(
          owner,
          executionOptions,
          url,
          depth: 0,
          parentUrl: null,
          startUri,
          method)
    {
    }

    /// <summary>
    /// URL being fetched.
    /// </summary>
    public string Url
    {
      get { return _url; }
      set { _url = value; }
    }

    /// <summary>
    /// Content type of the posted data.
    /// </summary>
    public string ContentType
    {
      get { return _contentType; }
      set { _contentType = value; }
    }

    /// <summary>
    /// When was this object created in UTC (GMT).
    /// </summary>
    public DateTime CreationDateUtc
    {
      get { return _creationDateUtc; }
      private set { _creationDateUtc = value; }
    }

    /// <summary>
    /// Blob of data to submit with the request.
    /// </summary>
    public byte[] PayloadBlob
    {
      get { return _payloadBlob; }
      set { _payloadBlob = value; }
    }

    /// <summary>
    /// Header values resulting from the presentation of previous requests.
    /// </summary>
    public Dictionary<string, object> HeaderValues
    {
      get { return _headerValues; }
      set { _headerValues = value; }
    }

    /// <summary>
    /// Cookies available for the new request.
    /// </summary>
    public List<Cookie> RequestCookies
    {
      get { return _requestCookies; }
      set { _requestCookies = value; }
    }

    /// <summary>
    /// HTTP method of the request.
    /// </summary>
    public string Method
    {
      get { return _method; }
      set { _method = value; }
    }

    /// <summary>
    /// Timeout in ms for the initial attempt at retrieval.
    /// TimeoutInitial(A) + TimeoutInitial(B) + TimeoutInitial(C) + TimeoutMaxOnRetry*(T-3) &lt; 100000
    /// </summary>
    public long TimeoutInitialMs
    {
      get { return _timeoutInitialMs; }
      set { _timeoutInitialMs = value; }
    }

    /// <summary>
    /// Maximum amount of milliseconds allowed on a retry of retrieval. Retries are done after a timeout or after a failure with status code 429.
    /// TimeoutInitial(A) + TimeoutInitial(B) + TimeoutInitial(C) + TimeoutMaxOnRetry*(T-3) &lt; 100000
    /// </summary>
    public long TimeoutMaxOnRetryMs
    {
      get { return _timeoutMaxOnRetryMs; }
      set { _timeoutMaxOnRetryMs = value; }
    }

    /// <summary>
    /// Maximum allowed number of automatic presented retrievals due to HTTP headers.
    /// </summary>
    public int MaxAutomaticRedirections
    {
      get { return _maxAutomaticRedirections; }
      set { _maxAutomaticRedirections = value; }
    }

    /// <summary>
    /// URL where this web search starts.
    /// </summary>
    public Uri StartUri
    {
      get { return _startUri; }
      set { _startUri = value; }
    }

    /// <summary>
    /// Parent URL from which this URL was found, if any.
    /// </summary>
    public string ParentUrl
    {
      get { return _parentUrl; }
      set { _parentUrl = value; }
    }

    /// <summary>
    /// At which depth was this URL found: 0 for the start URL.
    /// </summary>
    public int Depth
    {
      get { return _depth; }
      set { _depth = value; }
    }

    /// <summary>
    /// Number of bytes sent.
    /// </summary>
    public long? BytesSent
    {
      get { return _bytesSent; }
      set { _bytesSent = value; }
    }

    /// <summary>
    /// Returns only the URL, so logs and debug views show the address without the method or
    /// payload; it is null when the URL is null.
    /// </summary>
    public override string ToString()
    {
      return Url;
    }
  }
}
