using Draritix.Basics;


namespace Draritix.Data;

/// <summary>
/// Informaton about the service request.
/// </summary>
public class ServiceRequest
{
    /// <summary>
    /// Service URL to call.
    /// </summary>
    public string ServiceUrl { get; set; }

    /// <summary>
    /// URL describing the metadata.
    /// </summary>
    public string MetadataUrl { get; set; }

    /// <summary>
    /// Code of the partition.
    /// </summary>
    public string PartitionCode { get; set; }

    /// <summary>
    /// Logical ID under which the results are cached.
    /// </summary>
    public string ResultSetCacheId { get; set; }

    /// <summary>
    /// Additional information to get passed down to access the results.
    /// </summary>
    public AdditionalResultInformation AdditionalInfo { get; set; }

    /// <summary>
    /// Sets whether the result set can be cached client side or providers are supposed to cache themselves.
    /// </summary>
    public bool ClientSideCacheable { get; set; }

    /// <summary>
    /// Filters which are pushed down to the data source.
    /// </summary>
    public ServerSideFilters ServerSideFilters { get; set; }

    /// <summary>
    /// Only ServiceUrl is validated; every other argument is stored as given, including nulls.
    /// </summary>
    public ServiceRequest(GlobalState owner, ExecutionOptions executionOptions, string serviceUrl, string metadataUrl, 
        string resultSetCacheId, string partitionCode, AdditionalResultInformation additionalInfo, bool clientSideCacheable, ServerSideFilters serverSideFilters, int? providerMaxUrlLength)
    {
        // Null or empty is rejected first, so the Length read below never sees null.
        if (string.IsNullOrEmpty(serviceUrl))
            throw new DraritixSystemException(owner, executionOptions, "itgensrt001", $"Service URL not defined.");

        // The lifted int? comparison is false when providerMaxUrlLength is null, so no limit
        // applies then. With a limit of 2,048, a 2,100-character URL throws itgensrt002.
        if (serviceUrl.Length > providerMaxUrlLength)
            throw new DraritixSystemException(owner, executionOptions, "itgensrt002", $"Service URL too long. Length: {serviceUrl.Length:N0}, allowed length: {providerMaxUrlLength:N0}.");

        ServiceUrl = serviceUrl;
        MetadataUrl = metadataUrl;
        ResultSetCacheId = resultSetCacheId;
        AdditionalInfo = additionalInfo;
        PartitionCode = partitionCode;
        ClientSideCacheable = clientSideCacheable;
        ServerSideFilters = serverSideFilters;
    }
}
