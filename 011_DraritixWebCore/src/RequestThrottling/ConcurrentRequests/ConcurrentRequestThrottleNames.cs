namespace Draritix.Web.Core.RequestThrottling.ConcurrentRequests;

/// <summary>
/// String constants for throttle names.
/// </summary>
public static class ConcurrentRequestThrottleNames
{
    /// <summary>
    /// The name prefix for throttle names.
    /// </summary>
    public const string THROTTLE_PREFIX = "Throttle_";

    /// <summary>
    /// Throttling based on change in processing time.
    /// </summary>
    public const string PROCESSING_TIME_NAME      = "ProcessingTimeMs";

    /// <summary>
    /// Throttling based on identical requests from IP address(es).
    /// </summary>
    public const string IDENTICAL_REQUESTS_NAME   = "IdenticalRequests";

    /// <summary>
    /// Limit the number of active requests via the instance configuration.
    /// </summary>
    public const string INSTANCE_MAX_ACTIVE_REQUESTS = "InstanceMaxActiveRequests";
    
    /// <summary>
    /// Limit the number of active requests as configured for the license.
    /// </summary>
    public const string LICENSE_MAX_ACTIVE_REQUESTS = "LicenseMaxActiveRequests";

    /// <summary>
    /// Bypass the throttling validation based on a check on the endpoint name.
    /// </summary>
    public const string ENDPOINT_WITHOUT_THROTTLING = "EndpointWithoutThrottling";

    /// <summary>
    /// Throttling between call attempts based on license and response time.
    /// </summary>
    public const string THROTTLING_BASED_ON_LICENSE = "ThrottlingBasedOnLicense";

    /// <summary>
    /// Monitoring requests.
    /// </summary>
    public const string MONITORING_WS_REQUESTS = "MonitoringRequests";
    
    /// <summary>
    /// Requests that do not match more specific category of requests.
    /// </summary>
    public const string GENERAL_REQUESTS            = "GeneralRequests";
}
