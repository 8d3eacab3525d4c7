using Draritix.Basics;

namespace Draritix.Data
{
  /// <summary>
  /// Request for a service.
  /// </summary>
  public class ServiceRequest
  {
    /// <summary>
    /// Requested URL.
    /// </summary>
    private string _serviceUrl;

    /// <summary>
    /// Requested URL for metadata.
    /// </summary>
    private string _metadataUrl;

    /// <summary>
    /// Partition code.
    /// </summary>
    private string _partitionCode;

    /// <summary>
    /// Unique response cache identifier.
    /// </summary>
    private string _resultSetCacheId;

    /// <summary>
    /// Additional result set information.
    /// </summary>
    private AdditionalResultInformation _additionalInfo;

    /// <summary>
    /// Capabilities of request.
    /// </summary>
    private bool _clientSideCacheable;

    /// <summary>
    /// Requested server side filters.
    /// </summary>
    private ServerSideFilters _serverSideFilters;

    /// <summary>
    /// Initializes a new instance of the <see cref="ServiceRequest"/> class.
    /// </summary>
    /// <param name="serviceUrl">Requested URL.</param>
    /// <param name="metadataUrl">URL to retrieve metadata.</param>
    /// <param name="resultSetCacheId">Unique response cache identifier.</param>
    /// <param name="additionalInfo">Additional information to be sent with this request.</param>
    /// <param name="partitionCode">Specific partition to retrieve data for.</param>
    /// <param name="clientSideCacheable">Specifies whether a client can cache this request.</param>
    /// <param name="serverSideFilters">Server-side filters.</param>
    /// <param name="providerMaxUrlLength">Maximum length for the URL.</param>
    /// <exception cref="DraritixSystemException">When there is a configuration issue.</exception>
    public ServiceRequest(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string serviceUrl,
      string metadataUrl,
      string resultSetCacheId,
      string partitionCode,
      AdditionalResultInformation additionalInfo,
      bool clientSideCacheable,
      ServerSideFilters serverSideFilters,
      int? providerMaxUrlLength)
    {
      // Null or empty is rejected first, so the length check below never reads the length of a
      // null URL.
      if (string.IsNullOrEmpty(serviceUrl))
      {
        throw new DraritixSystemException(
          owner, executionOptions, "itgensrt001",
          $"Service URL not defined.");
      }

      // When providerMaxUrlLength is null, the lifted comparison is false and no limit applies.
      // With a limit of 2048, a URL of 2100 characters throws.
      if (serviceUrl.Length > providerMaxUrlLength)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensrt002",
          $"Service URL too long. Length: {serviceUrl.Length:N0}, allowed length: {providerMaxUrlLength:N0}.");
      }

      // Validation happens only in the constructor. The public setters accept any value later,
      // including an empty URL.
      ServiceUrl = serviceUrl;
      MetadataUrl = metadataUrl;
      ResultSetCacheId = resultSetCacheId;
      AdditionalInfo = additionalInfo;
      PartitionCode = partitionCode;
      // Other arguments are stored as given, and null is accepted for each.
      ClientSideCacheable = clientSideCacheable;
      ServerSideFilters = serverSideFilters;
    }

    /// <summary>
    /// Requested URL.
    /// </summary>
    public string ServiceUrl
    {
      get => _serviceUrl;
      set => _serviceUrl = value;
    }

    /// <summary>
    /// URL to retrieve metadata.
    /// </summary>
    public string MetadataUrl
    {
      get => _metadataUrl;
      set => _metadataUrl = value;
    }

    /// <summary>
    /// Partition code.
    /// </summary>
    public string PartitionCode
    {
      get => _partitionCode;
      set => _partitionCode = value;
    }

    /// <summary>
    /// Unique response cache identifier.
    /// </summary>
    public string ResultSetCacheId
    {
      get => _resultSetCacheId;
      set => _resultSetCacheId = value;
    }

    /// <summary>
    /// Additional result set information.
    /// </summary>
    public AdditionalResultInformation AdditionalInfo
    {
      get => _additionalInfo;
      set => _additionalInfo = value;
    }

    /// <summary>
    /// Capabilities of request.
    /// </summary>
    public bool ClientSideCacheable
    {
      get => _clientSideCacheable;
      set => _clientSideCacheable = value;
    }

    /// <summary>
    /// Requested server-side filters.
    /// </summary>
    public ServerSideFilters ServerSideFilters
    {
      get => _serverSideFilters;
      set => _serverSideFilters = value;
    }
  }
}
