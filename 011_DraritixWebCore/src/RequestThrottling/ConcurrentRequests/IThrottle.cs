using System;
using System.Collections.Concurrent;

namespace Draritix.Web.Core.RequestThrottling.ConcurrentRequests;

/// <summary>
/// A throttle of the requests of one group: at most a number of them are handled at a time.
/// </summary>
public interface IThrottle
{
    /// <summary>The configuration the throttle was made from.</summary>
    RequestThrottleConfiguration RequestThrottleConfiguration { get; }

    /// <summary>The group of requests that share the throttle.</summary>
    string CapGroup { get; }

    /// <summary>The licence contract the throttle counts for; null when none.</summary>
    string? LicenseContractCode { get; }

    /// <summary>The most requests handled at a time.</summary>
    int MaxActiveRequestCount { get; }

    /// <summary>The requests being handled now, by identifier.</summary>
    ConcurrentDictionary<string, ThrottleActiveRequest> ActiveRequests { get; }

    /// <summary>When the throttle was made (UTC).</summary>
    DateTime CreatedUtc { get; }

    /// <summary>Whether no request is in flight and every slot is free.</summary>
    bool IsIdle { get; }
}
